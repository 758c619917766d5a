/// <summary>
/// The ad networks the buff popup can show.
/// </summary>
public enum YMADType
{
    UnityAD = 0,
    TapjoyAD,
    AdColony,
}
