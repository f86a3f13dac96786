namespace IxleRa.Ads.Api
{
    /// <summary> An ad network, made by its factory by name. </summary>
    public interface IAdNetwork
    {
    }
}
