/*
 * Boots the game through GameBoot and runs frames until a YMUILoginScene object exists, waiting up
 * to 20 seconds. It then requires live managers and a data manager other than the one taken before
 * the boot. Finally the scene manager must report YMS_LOGIN within 2 more seconds.
 */
using Shared;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootReachesTheLoginSceneWithItsManagers()
    {
        // A manager left by an earlier boot in this process must not count.
        YMDataManager EarlierDataManager = YMDataManager.GetInstance();
        GameBoot.Start();

        bool Reached = GameBoot.RunUntil(() => Object.FindObjectOfType<YMUILoginScene>() != null, 20f);

        Assert.True(Reached, "the login scene's YMUILoginScene never became active");
        Assert.True(YMManagerOfManager.GetInstance() != null, "no live YMManagerOfManager");
        Assert.NotNull(YMDataManager.GetInstance());
        Assert.NotSame(EarlierDataManager, YMDataManager.GetInstance());
        Assert.True(GameBoot.RunUntil(() => YMSceneManager.GetInstance().GetCurrentSceneID() == YMScenes.YMS_LOGIN, 2f),
            "the scene manager is not in YMS_LOGIN");
    }
}
