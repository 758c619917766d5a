/// <summary>
/// Requests sent to the platform plug-in.
/// </summary>
public enum YMRequestType
{
    YMRT_VERSION = 0,
}
