namespace TORVEVIK.UnityToolkit.Ads
{
    /// <summary>
    /// UnityMonetV3AdsProvider reports any unmapped SDK result as Failed.
    /// </summary>
    public delegate void AdCallback(AdResult result);

    public enum AdResult
    {
        Finished,
        Skipped,
        Failed
    }
}
