namespace IxleRa.Ads.Api
{
    /// <summary> The ad network given for an unknown name: it does nothing. </summary>
    public class NullAdNetwork : IAdNetwork
    {
    }
}
