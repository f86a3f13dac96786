namespace IxleRa.Ads.Api
{
    /// <summary> An ad network that takes the parameters of the call that retrieves it. </summary>
    public interface IAdNetworkInit
    {
        void Init(object[] parameters);
    }
}
