/// <summary>
/// Ad back ends accepted by AdsManager.Initialize; only UnityAds is defined.
/// </summary>
public enum AdsProvider
{
    UnityAds = 0
}
