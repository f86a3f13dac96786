namespace IxleRa.Ads.Api
{
    /// <summary> An ad handler, made by its factory by name. </summary>
    public interface IAdHandler
    {
    }
}
