/// <summary>
/// Steps of tutorial stage two; each name is the coroutine YMTutorialScene02 starts for it. None
/// means no step is running.
/// </summary>
public enum YMTutorailSceneType02
{
    None = 0,
    UseItemDesc,
    PickupItem,
    UseRandombox,
    MakeItem,
    EnchantItem,
    SelectSpaceshipMap,
    ChangeMap,
}
