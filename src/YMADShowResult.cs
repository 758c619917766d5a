/// <summary>
/// How a shown ad ended, as reported to the caller's callback.
/// </summary>
public enum YMADShowResult
{
    Finished = 0,
    Skipped,
    Failed,
}
