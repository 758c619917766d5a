/// <summary>
/// Request IDs of the asset bundle downloads, handed to WWWHelper.get and matched in its reply.
/// </summary>
public enum HTTP_REQUEST_INDEX
{
    ASSET_BUNDLE_LIST = 0,
    ASSET_BUNDLE_MANIFEST,
}
