// Stand-ins for the ad services (interstitials, banners and the ad server): none runs on this build, so their Instance
// stays null, as the callers expect it may be.
public class NorvitiaAdSystem
{
	public static NorvitiaAdSystem Instance;

	public void ShowInterstitial() { }
	public void HideBannerAd() { }
}

public class NorvitiaNetwork
{
	public static NorvitiaNetwork Instance;

	public void SetAdCheckUsage(int usage) { }
}
