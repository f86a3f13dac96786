namespace IxleRa.Ads.Api
{
    /// <summary> Factory for ad networks. </summary>
    public interface IAdNetworkFactory
    {
        IAdNetwork GetService(string description, params object[] parameters);
    }
}
