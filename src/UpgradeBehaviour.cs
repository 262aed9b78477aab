/*
 * Shows the purchase panel for three board packs and runs the buy and restore flow. Awake chooses
 * the upsell or upgrade view and the restore button by platform type; OnShow fills button labels
 * with store prices, titles and contents, and hides the buy button of each owned pack.
 * PurchasePremium checks connectivity, blocks repeat taps with attemptingPurchase, shows a
 * spinning wait panel and asks the store to buy. PurchaseWasSuccessful unlocks the pack and, for a
 * fresh purchase, shows a thank-you box whose reply hides the panel; FinishThePurchase stops the
 * spinner and allows the next attempt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UpgradeBehaviour : NorvitiaPanel
{
	public override Transform GetPanelTransform(){ return SceneMain.Instance.TransformPanelRightUpgrade; }
	public override PANEL_TYPE GetPanelType(){ return PANEL_TYPE.MAIN; }

    public GameObject GoUpgrade;
    public GameObject GoUpsell;
    public GameObject GoPromocode;
    public GameObject GoRestore;
	
	public tk2dTextMesh LabelUpsellMessage;
	public tk2dTextMesh LabelUpsellHeader;
	public tk2dTextMesh LabelUpsellButtonUpgrade;

	public bool wasFullscreen;

	/// <summary>
	/// Set when a purchase starts and cleared only by FinishThePurchase; while it is true, further
	/// buy taps are ignored.
	/// </summary>
	public bool attemptingPurchase;
	private bool didFinishPurchase;
	
	public tk2dTextMesh LabelPack1Header;
	public tk2dTextMesh LabelPack1Description;
	public tk2dTextMesh LabelPack1Button;
	
	public tk2dTextMesh LabelPack2Header;
	public tk2dTextMesh LabelPack2Description;
	public tk2dTextMesh LabelPack2Button;
	
	public tk2dTextMesh LabelPack3Header;
	public tk2dTextMesh LabelPack3Description;
	public tk2dTextMesh LabelPack3Button;
	
	public GameObject GoPackButtonBuy1;
	public GameObject GoPackButtonBuy2;
	public GameObject GoPackButtonBuy3;
	
	public GuiAnchor AnchorControls;
	public GuiAnchor AnchorBackground;
	
	public bool isExiting;
	public bool isNag;
	
	// waiting dots
	public GameObject PanelWaiting;
	public tk2dTextMesh LabelWaiting;
	public tk2dBaseSprite SpriteWaiting;
	public Transform TransformSpriteWaiting;
	public bool RotatingWaiting;
	
	// END
	
	public override bool HasAds(){ return false; }
	
	// Use this for initialization
	public void Awake ()
	{
		// Web shows the upsell group and every other platform shows the upgrade group; the promo
		// code group is always hidden.
		if( NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.Web )
		{
			GoUpsell.SetActive(true);
		}else{
			GoUpgrade.SetActive(true);
		}
		
		GoPromocode.SetActive(false);
		
		// The restore button is shown only for the AppStore and MacAppStore platform types.
		if( NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.AppStore || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.MacAppStore )
		{
			GoRestore.SetActive(true);
		}else{
			GoRestore.SetActive(false);
		}
	}
	
	public override void OnHide()
	{
	}
	
	public override void OnShow()
	{
		if( isNag )
		{
			AnchorControls.anchorOffset = Vector2.zero;
			AnchorBackground.anchorOffset = Vector2.zero;
			AnchorBackground.slicedSpriteSubtractDimensions = Vector2.zero;
		}else{
			AnchorControls.anchorOffset = new Vector2(0, 0);
			AnchorBackground.anchorOffset = new Vector2(0, 0);
			AnchorBackground.slicedSpriteSubtractDimensions = new Vector2(0, 0);
		}
		AnchorControls.Setup();
		AnchorBackground.Setup();
		
		string price = NorvitiaIapSystem.Instance.GetItemPrice("pack1");
		// A null or empty store price falls back to "$2.99", which replaces each "#" in the
		// localized button text.
		price = string.IsNullOrEmpty( price ) ? "$2.99" : price;
		LabelPack1Button.text = Globals.textManager.GetText("BUTTON BUY PACK" ).Replace( "#", price );
		LabelPack1Button.maxChars = LabelPack1Button.text.Length;
		LabelPack1Button.Commit();
		
		price = NorvitiaIapSystem.Instance.GetItemPrice("pack2");
		price = string.IsNullOrEmpty( price ) ? "$2.99" : price;
		LabelPack2Button.text = Globals.textManager.GetText("BUTTON BUY PACK" ).Replace( "#", price );
		LabelPack2Button.maxChars = LabelPack2Button.text.Length;
		LabelPack2Button.Commit();
		
		price = NorvitiaIapSystem.Instance.GetItemPrice("pack3");
		price = string.IsNullOrEmpty( price ) ? "$2.99" : price;
		LabelPack3Button.text = Globals.textManager.GetText("BUTTON BUY PACK" ).Replace( "#", price );
		LabelPack3Button.maxChars = LabelPack3Button.text.Length;
		LabelPack3Button.Commit();
		
		// header
		LabelPack1Header.text = Globals.textManager.GetText("PACK NUMBER" ).Replace( "#", "#1" );
		LabelPack1Header.maxChars = LabelPack1Header.text.Length;
		LabelPack1Header.Commit();
		
		LabelPack2Header.text = Globals.textManager.GetText("PACK NUMBER" ).Replace( "#", "#2" );
		LabelPack2Header.maxChars = LabelPack2Header.text.Length;
		LabelPack2Header.Commit();
		
		LabelPack3Header.text = Globals.textManager.GetText("PACK NUMBER" ).Replace( "#", "#3" );
		LabelPack3Header.maxChars = LabelPack3Header.text.Length;
		LabelPack3Header.Commit();
		
		// description
		LabelPack1Description.text = Globals.textManager.GetText("PACK CONTENTS" ).Replace( "#", "200" );
		LabelPack1Description.maxChars = LabelPack1Description.text.Length;
		LabelPack1Description.Commit();
		
		LabelPack2Description.text = Globals.textManager.GetText("PACK CONTENTS" ).Replace( "#", "200" );
		LabelPack2Description.maxChars = LabelPack2Description.text.Length;
		LabelPack2Description.Commit();
		
		LabelPack3Description.text = Globals.textManager.GetText("PACK CONTENTS" ).Replace( "#", "200" );
		LabelPack3Description.maxChars = LabelPack3Description.text.Length;
		LabelPack3Description.Commit();
		
		// KulKar, KulKar2 and KulKar3 belong to pack1, pack2 and pack3, as UnlockPurchase sets
		// them.
		GoPackButtonBuy1.SetActive( !Globals.options.KulKar );
		GoPackButtonBuy2.SetActive( !Globals.options.KulKar2 );
		GoPackButtonBuy3.SetActive( !Globals.options.KulKar3 );
	}
	
	public void ButtonRestore()
	{
        // The spinner stays up until FinishThePurchase calls StopWaiting.
        StartWaiting(Globals.textManager.GetText("please wait"));
        NorvitiaIapSystem.Instance.RestoreItems();
	}
	
	public void ButtonContinue()
	{
		if( isExiting )
		{
			Application.Quit();
		}else{
			Activate();
			
			// Keeps the menu buttons hidden while TutorialTouchMessage is set, since Activate is
			// called just before.
			if( SceneMain.Instance.TheTutorial.TutorialTouchMessage )
			{
				SceneMain.Instance.GoButtonMenu.SetActive(false);
				SceneMain.Instance.GoButtonPuzzleMenu.SetActive(false);
			}
		}
	}
	
	public void ButtonBuyPack1()
	{
		PurchasePremium("pack1");
	}
	
	public void ButtonBuyPack2()
	{
		PurchasePremium("pack2");
	}
	
	public void ButtonBuyPack3()
	{
		PurchasePremium("pack3");
	}
	
	public void ButtonCheckOut()
	{
		// Opens a web page whose query string is the platform type name in lower case.
		Application.OpenURL( "http://www.games.example/mahjongsolitairetitan/?" + NorvitiaPlatform.platformType.ToString().ToLower() );
	}
	
	public void StartWaiting( string message )
	{
		LabelWaiting.text = message;
		LabelWaiting.maxChars = LabelWaiting.text.Length;
		LabelWaiting.Commit();
		
		// The spinner starts upright, and Update turns it while RotatingWaiting is true.
		TransformSpriteWaiting.localRotation = Quaternion.identity;
		RotatingWaiting = true;
		
		PanelWaiting.SetActive(true);
	}
	
	public void StopWaiting()
	{
		PanelWaiting.SetActive(false);
		RotatingWaiting = false;
	}
		
	public void PurchaseWasSuccessful( bool restoring, string pack )
	{
		didFinishPurchase = true;
		
		// Unlocks the pack for restores and fresh purchases alike.
		UnlockPurchase( pack );
		
		if( !restoring )
		{
			int packBoards = 0;
			int packBoardsTo = 0;
			
			if( SceneMain.Instance.TheBoardGroupList != null )
			{
				if( pack == "pack1" )
				{
					// Board range shown to the player: with pack1BoardNum 400 this gives 401 to
					// 600; with no board group list, or an unknown pack, both stay 0 and the text
					// reads "0-0".
					packBoards		= SceneMain.Instance.TheBoardGroupList.pack1BoardNum + 1;
					packBoardsTo	= ( packBoards - 1 ) + 200;
				}
				if( pack == "pack2" )
				{
					packBoards		= SceneMain.Instance.TheBoardGroupList.pack2BoardNum + 1;
					packBoardsTo	= ( packBoards - 1 ) + 200;
				}
				if( pack == "pack3" )
				{
					packBoards		= SceneMain.Instance.TheBoardGroupList.pack3BoardNum + 1;
					packBoardsTo	= ( packBoards - 1 ) + 200;
				}
			}
		
			SceneMain.Instance.TheMessageBoxBehaviour.Show( MessageBoxBehaviour.MSGBOX_TYPE.OK,  
				Globals.textManager.GetText( "thanks for your purchase" ).Replace( "#", packBoards + "-" + packBoardsTo ),
				Globals.textManager.GetText("ok"),
				string.Empty,
				string.Empty,
				MessageBoxPurchasedReply );
			
			SceneMain.Instance.PlaySoundClip( SceneMain.Instance.TheSoundCore.SoundStar, false );
			SceneMain.Instance.AnalyticsLogEvent("Purchased Pack", pack);
			
			try
			{
				// Logs whole days between the stored install date and today; any exception from
				// the date conversion is discarded and the flow carries on.
				SceneMain.Instance.AnalyticsLogEventWithParameters("Purchase Done After Days", new Dictionary<string, object> {
					{ "Days", Globals.GetIntDateAsDateTime( Globals.GetTodaysDateAsInt() ).Subtract( Globals.GetIntDateAsDateTime( Globals.options.InstallDate ) ).Days }
				});
			}catch( System.Exception ){
				
			}
		}else if( IsActive ){
			// A restore shows no message box and only hides the panel if it is open.
			Hide(0.01f);
		}
	}
	
	public void UnlockPurchase( string pack )
	{
		// Without options nothing is unlocked, saved or refreshed.
		if( Globals.options == null ) return;
		
		if( pack.CompareTo("pack1") == 0 )
		{
			Globals.options.KulKar = true;
			// Adds "pack1-001-200," only once; the check on "pack1-001" stops a restore from
			// adding it again, and D3 pads 1 to "001".
			if( !Globals.options.SortBoards.Contains("pack1-001") )
			{
				Globals.options.SortBoards += string.Format("pack1-{0:D3}-{1:D3},", 1, 200);
			}
		}
		
		if( pack.CompareTo("pack2") == 0 )
		{
			Globals.options.KulKar2 = true;
			if( !Globals.options.SortBoards.Contains("pack2-001") )
			{
				Globals.options.SortBoards += string.Format("pack2-{0:D3}-{1:D3},", 1, 200);
			}
		}
		
		if( pack.CompareTo("pack3") == 0 )
		{
			Globals.options.KulKar3 = true;
			if( !Globals.options.SortBoards.Contains("pack3-001") )
			{
				Globals.options.SortBoards += string.Format("pack3-{0:D3}-{1:D3},", 1, 200);
			}
		}
		
		// After the flags change: ad usage set to 0, save game and PlayerPrefs written, board list
		// rebuilt, banner ad hidden.
		if( NorvitiaNetwork.Instance != null ) NorvitiaNetwork.Instance.SetAdCheckUsage(0);
		
		if( Globals.savegame != null ) Globals.savegame.Save(false, true);
		
		PlayerPrefs.Save();
		
		if( SceneMain.Instance.TheBoardGroupList != null )
		{
			SceneMain.Instance.TheBoardGroupList.ForceSetup();
		}
		
		if( NorvitiaAdSystem.Instance != null )
		{
			NorvitiaAdSystem.Instance.HideBannerAd();
		}
	}
	
	public void FinishThePurchase()
	{
		StopWaiting();
		// Whatever the flag held, the spinner stops and a new purchase may start.
		if( didFinishPurchase )
		{
			didFinishPurchase = false;
		}
		attemptingPurchase = false;
	}
	
	public void PurchasePremium( string pack )
	{
		// Offline, only a message box is shown and attemptingPurchase is left untouched.
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			SceneMain.Instance.TheMessageBoxBehaviour.Show( MessageBoxBehaviour.MSGBOX_TYPE.OK,  
				Globals.textManager.GetText( "internet unavailable" ),
				Globals.textManager.GetText("OK"), string.Empty, string.Empty, null );
			return;
		}
		
		if( !attemptingPurchase )
		{
			Debug.Log("Attempting purchase.");
			attemptingPurchase = true;
			StartWaiting( Globals.textManager.GetText("please wait") );
            NorvitiaIapSystem.Instance.BuyItem(pack);
		}
	}
	
	public bool KjoptIngenPakker()
	{
		// Missing options count as nothing bought; this method and KjoptEnPakke always return
		// opposite values.
		if( Globals.options == null ) return true;
		return !Globals.options.KulKar && !Globals.options.KulKar2 && !Globals.options.KulKar3;
	}
	
	public bool KjoptEnPakke()
	{
		if( Globals.options == null ) return false;
		return Globals.options.KulKar || Globals.options.KulKar2 || Globals.options.KulKar3;
	}
	
	public bool IkkeKjoptAllePakker()
	{
		// True when at least one flag is unset; always the opposite of KjoptAllePakker, including
		// when options are missing.
		if( Globals.options == null ) return true;
		return !Globals.options.KulKar || !Globals.options.KulKar2 || !Globals.options.KulKar3;
	}
	
	public bool KjoptAllePakker()
	{
		if( Globals.options == null ) return false;
		return Globals.options.KulKar && Globals.options.KulKar2 && Globals.options.KulKar3;
	}
	
	public void MessageBoxPurchasedReply( MessageBoxBehaviour.MSGBOX_RESULT result )
	{
		// Any reply hides the panel at once.
		Hide( 0 );
	}
	
	// Update is called once per frame
	void Update ()
	{
	 	if( RotatingWaiting )
		{
			if( TransformSpriteWaiting != null )
			{
				// Turns the spinner one full circle per second about the z axis, scaled by frame
				// time.
				TransformSpriteWaiting.Rotate(-Vector3.forward * 360 * Time.deltaTime);
			}
		}
	}
}
