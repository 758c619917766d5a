using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// The engine stand-in is one static world, so the tests that boot it run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the Player boots it (UnityEngine.ViewFile.Boot: the Assets folder beside
/// Game.sln, a fresh temporary persistent folder, the first scene of Assets/Views.txt) and runs
/// its frames. Each boot starts from the static state a new process has, as the Player does.
/// </summary>
public static class GameBoot
{
    public static string DataFolder { get; private set; }

    public static void Start()
    {
        // The last boot's folder goes; a file still held open leaves it for the system to clear.
        try
        {
            if (DataFolder != null)
                Directory.Delete(DataFolder, true);
        }
        catch (IOException)
        {
        }
        DataFolder = Path.Combine(Path.GetTempPath(), "ymgame-test-" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        ProcessStatics.Restore();
        ViewFile.Boot(ViewFile.FindAssets(), DataFolder, typeof(YMManagerOfManager).Assembly);
    }

    /// <summary>
    /// Runs frames (about 30 a second) until Condition holds or Seconds have passed; false on
    /// timeout.
    /// </summary>
    public static bool RunUntil(Func<bool> Condition, float Seconds)
    {
        return ViewFile.RunUntil(Condition, Seconds);
    }
}

/// <summary>
/// The static fields of the game's classes (and of the SDK stand-ins) as the test process loaded
/// them, put back before each boot: a boot in a test is a new start of the game, not a second one.
/// </summary>
static class ProcessStatics
{
    static readonly List<KeyValuePair<FieldInfo, object>> s_Values = new List<KeyValuePair<FieldInfo, object>>();
    static readonly HashSet<FieldInfo> s_Empty = new HashSet<FieldInfo>();

    [ModuleInitializer]
    internal static void Take()
    {
        List<Type> Types = new List<Type>(typeof(YMManagerOfManager).Assembly.GetTypes());
        foreach (Type t in typeof(EngineLoop).Assembly.GetTypes())
        {
            if (t.Namespace == null || !t.Namespace.StartsWith("UnityEngine"))
                Types.Add(t);
        }

        // Closed generic bases (MonoSingleton<YMMMServer>, ...) hold statics of their own.
        HashSet<Type> All = new HashSet<Type>();
        foreach (Type t in Types)
        {
            for (Type b = t; b != null && !b.ContainsGenericParameters; b = b.BaseType)
                All.Add(b);
        }

        foreach (Type t in All)
        {
            if (t.Assembly != typeof(YMManagerOfManager).Assembly && t.Assembly != typeof(EngineLoop).Assembly)
                continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral || f.IsInitOnly)
                    continue;
                try
                {
                    object Value = f.GetValue(null);
                    s_Values.Add(new KeyValuePair<FieldInfo, object>(f, Value));
                    if (Value is ICollection && ((ICollection)Value).Count == 0)
                        s_Empty.Add(f);
                }
                catch (Exception)
                {
                    // A class whose static set-up needs the running engine keeps its state.
                }
            }
        }
    }

    public static void Restore()
    {
        foreach (KeyValuePair<FieldInfo, object> v in s_Values)
        {
            v.Key.SetValue(null, v.Value);
            // A collection that was empty then is emptied again.
            IList List = v.Value as IList;
            if (List != null && s_Empty.Contains(v.Key) && !List.IsFixedSize && !List.IsReadOnly)
                List.Clear();
            IDictionary Dictionary = v.Value as IDictionary;
            if (Dictionary != null && s_Empty.Contains(v.Key) && !Dictionary.IsReadOnly)
                Dictionary.Clear();
        }
    }
}

/// <summary>
/// The game booted against the stand-in servers, started in this process on free loopback ports,
/// with their addresses in the game's Setting.txt; driven through its UI as a user would.
/// </summary>
public class GameSession : IDisposable
{
    public const string NickName = "Tester";

    public YMStandIn.YMServerHost Host = new YMStandIn.YMServerHost();

    public GameSession()
    {
        Host.Start(0, 0, 0);
    }

    /// <summary>
    /// Boots the game (as DeviceID when given) with the address keys of the servers in Setting.txt.
    /// </summary>
    public void Boot(string DeviceID)
    {
        GameBoot.Start();
        if (DeviceID != null)
        {
            File.WriteAllText(Path.Combine(GameBoot.DataFolder, "DeviceId.txt"), DeviceID);
        }
        File.WriteAllLines(Path.Combine(GameBoot.DataFolder, "Setting.txt"), new[]
        {
            "LoginServerHost=127.0.0.1",
            "LoginServerPort=" + Host.LoginPort,
            "WebServerHost=127.0.0.1:" + Host.HttpPort,
        });
    }

    /// <summary>
    /// Once the bundles are in: agrees to the terms and presses the login button.
    /// </summary>
    public void Login()
    {
        Xunit.Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUITermsOfUsePopup>() != null
            && YMResourceManager.GetInstance().GetResourceStep() == YMResourceStep.Complete, 60f), "the bundles or the terms popup never came");
        ViewFile.Call("Service:UIToggle.Set", "true");
        ViewFile.Call("User:UIToggle.Set", "true");
        ViewFile.Call("YMUITermsOfUsePopup.OKButtonClick");
        ViewFile.Call("YMUILoginScene.LoginButtonClick");
    }

    /// <summary>
    /// Runs frames until the game scene of MapIndex is up.
    /// </summary>
    public void WaitInGame(int MapIndex)
    {
        Xunit.Assert.True(GameBoot.RunUntil(() => YMSceneManager.GetInstance().GetCurrentSceneID() == Shared.YMScenes.YMS_GAME
            && YMMapManager.GetInstance().CurrentMapIndex == MapIndex, 60f), "the game scene of map " + MapIndex + " was not reached");
    }

    /// <summary>
    /// A player whose account exists and has done the tutorial, set up on the server as Setup says:
    /// boot, login, into the town (map 100). Returns the account on the server.
    /// </summary>
    public YMStandIn.YMAccount StartInTown(Action<YMStandIn.YMAccount> Setup = null)
    {
        string DeviceID = "test-device-" + Guid.NewGuid().ToString("N");
        YMStandIn.YMAccount Account;
        lock (Host.Accounts)
        {
            Account = Host.Accounts.Create(DeviceID, NickName, Host.Tables);
            Account.IsClearTutorial = true;
            Setup?.Invoke(Account);
        }
        Boot(DeviceID);
        Login();
        WaitInGame(100);
        return Account;
    }

    /// <summary>
    /// Closes the tips popup the town shows first.
    /// </summary>
    public void CloseTips()
    {
        Xunit.Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectOfType<YMUITooltipPopup>() != null, 5f), "the town showed no tips");
        ViewFile.Call("YMUITooltipPopup.ClosePopup");
    }

    public void Dispose()
    {
        Host.Stop();
    }
}
