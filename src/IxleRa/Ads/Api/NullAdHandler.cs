namespace IxleRa.Ads.Api
{
    /// <summary> The ad handler given for an unknown name: it does nothing. </summary>
    public class NullAdHandler : IAdHandler
    {
    }
}
