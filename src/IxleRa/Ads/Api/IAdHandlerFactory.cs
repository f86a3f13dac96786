namespace IxleRa.Ads.Api
{
    /// <summary> Factory for ad handlers. </summary>
    public interface IAdHandlerFactory
    {
        IAdHandler GetService(string description, params object[] parameters);
    }
}
