using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;

/// <summary>
/// Runs a scenario in a fresh copy of the game, the stand-ins and the Player (their statics start
/// anew, as at a program start), then frees it.
/// </summary>
public static class Isolated
{
    static readonly string[] Fresh = { "Game", "UnityStandIn", "Player", "Game.Tests" };

    class Context : AssemblyLoadContext
    {
        public Context() : base(isCollectible: true) { }
        protected override Assembly Load(AssemblyName name) =>
            Array.IndexOf(Fresh, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
    }

    public static void Run(Type type, string scenario)
    {
        var context = new Context();
        try
        {
            Type copy = context.LoadFromAssemblyName(type.Assembly.GetName()).GetType(type.FullName);
            copy.GetMethod(scenario, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }
}

/// <summary>The Player's host driven frame by frame, as fast as the game can run.</summary>
public class Session
{
    public readonly Host Host = new Host();

    public Session(string scene)
    {
        Host.Start(scene);
        Run(0.5f);
    }

    /// <summary>Runs frames for the given game time, commands included.</summary>
    public void Run(float seconds)
    {
        for (float t = 0; t < seconds || Host.Busy; t += Program.FrameTime) Host.Frame(Program.FrameTime);
    }

    /// <summary>Runs a Player command line, then the given game time.</summary>
    public void Do(string command, float seconds = 0.5f)
    {
        Host.Command(command);
        Run(seconds);
    }

    /// <summary>Runs frames until the condition holds, or fails after the given game time.</summary>
    public void Until(Func<bool> condition, float seconds = 20f)
    {
        for (float t = 0; !condition(); t += Program.FrameTime)
        {
            if (t > seconds) throw new TimeoutException("condition not met in " + seconds + " s");
            Host.Frame(Program.FrameTime);
            if (!Host.Busy && t > 0 && seconds > 5) System.Threading.Thread.Sleep(1);
        }
    }

    public string Screen => Host.Screen();

    public static T Panel<T>() where T : UIBasePanel => UIManager.Instance.GetPanel<T>();
    public static bool IsOpen<T>() where T : UIBasePanel => Panel<T>().gameObject.activeInHierarchy && UIManager.Instance.IsOpen(Panel<T>());
}

/// <summary>A guest of the server stand-in, logged in through the Login scene as the Player does.</summary>
public static class Guest
{
    /// <summary>Game time to wait for the server's replies (frames run much faster than real time).</summary>
    public const float Reply = 300f;

    /// <summary>The Main scene is in, every manager has loaded and MainPanel is open.</summary>
    public static bool InMain() => Engine.ActiveScene == "Main" && GlobalGameData.LoginInit && Session.IsOpen<MainPanel>();

    /// <summary>The Login scene, once the server's version reply shows its login buttons.</summary>
    public static Session LoginScreen()
    {
        var game = new Session("Login");
        game.Until(() => game.Screen.Contains("m_LoginGuestBtn"), Reply);
        return game;
    }

    /// <summary>Taps the guest login and waits for Main; a returning player may first close yesterday's rank reward.</summary>
    public static Session LogIn(bool closeRankReward = false, float then = 0f)
    {
        var game = LoginScreen();
        game.Do("tap m_LoginGuestBtn");
        game.Until(InMain, Reply);
        if (closeRankReward)
        {
            game.Until(() => game.Screen.Contains("RankRewardPanel/m_CloseBtn"), Reply);
            game.Do("tap RankRewardPanel/m_CloseBtn");
        }
        game.Run(then);
        return game;
    }

    /// <summary>
    /// Runs the scenario as a returning player: against one server, a first game ends the guide and
    /// saves; after the given real time away, the scenario runs in a fresh game, then the next one, if given.
    /// </summary>
    public static void Returning(Type type, string scenario, int awayMs = 0, string next = null)
    {
        using (new Server())
        {
            Isolated.Run(typeof(Guest), nameof(FinishGuide));
            System.Threading.Thread.Sleep(awayMs);
            Isolated.Run(type, scenario);
            if (next != null) Isolated.Run(type, next);
        }
    }

    /// <summary>A new player's guide ends as the game ends it (no offline reward during it); losing focus saves.</summary>
    public static void FinishGuide()
    {
        var game = LogIn();
        Tools.Notify(SingleDataMgr<GuideDataMgr>.Instance.OnGuideFinishNotify);
        Save(game);
    }

    /// <summary>The game loses focus, which saves the player, and the server gets some real time to reply.</summary>
    public static void Save(Session game)
    {
        game.Do("focus false");
        var clock = System.Diagnostics.Stopwatch.StartNew();
        game.Until(() => clock.ElapsedMilliseconds > 1000, Reply);
    }
}
