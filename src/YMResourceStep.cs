/// <summary>
/// Steps of the resource check, in the order YMResourceManager runs them.
/// </summary>
public enum YMResourceStep
{
    CheckVersion = 0,
    StreamingAsset,
    DownloadResource,
    CompleteFiles,
    Complete,
}
