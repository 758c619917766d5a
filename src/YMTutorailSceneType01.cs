/// <summary>
/// Steps of tutorial stage one; each name is the coroutine YMTutorialScene01 starts for it. None,
/// the default, means no step is running.
/// </summary>
public enum YMTutorailSceneType01
{
    None = 0,
    CutScene,
    Story,
    ControllerMove,
    ControllerRocket,
    ControllerDrill,
    PickupItem,
    PickupItemCompletion,
    SellItem,
    BuyItem,
}
