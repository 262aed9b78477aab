// Stand-in for the store (in-app purchases): it has no prices, and a second after each purchase or restore it answers
// through the UpgradeBehaviour's own calls: unpaid, unless a test's own call has marked the item paid.
using System.Collections.Generic;
using UnityEngine;

public class NorvitiaIapSystem
{
	public static NorvitiaIapSystem Instance = new NorvitiaIapSystem();
	List<string> paidItems = new List<string>();

	// Only a test calls this.
	public void MarkPaidForTest(string item) { paidItems.Add(item); }

	public string GetItemPrice(string item) { return string.Empty; }

	public void BuyItem(string item) { Answer(new List<string> { item }, false); }

	public void RestoreItems() { Answer(new List<string>(), true); }

	void Answer(List<string> items, bool restoring)
	{
		StoreAnswer answer = new GameObject("StoreAnswer").AddComponent<StoreAnswer>();
		answer.items = restoring ? paidItems : items.FindAll(paidItems.Contains);
		answer.restoring = restoring;
		answer.Invoke("Answer", 1f);
	}

	class StoreAnswer : MonoBehaviour
	{
		public List<string> items;
		public bool restoring;

		void Answer()
		{
			UpgradeBehaviour upgrade = SceneMain.Instance.TheUpgradeBehaviour;
			foreach (string item in items) upgrade.PurchaseWasSuccessful(restoring, item);
			upgrade.FinishThePurchase();
			Destroy(gameObject);
		}
	}
}
