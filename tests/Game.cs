using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using DalreTro.StandIn;
using Xunit;

[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection { }

// One run of the game from its start, as the start program builds it. Each run loads the game, the engine
// stand-in and the scene into a context of its own, so that its static state is new, as in a new process;
// the stand-in servers keep running across runs, as a real server would.
public sealed class Game : IDisposable
{
    /// <summary>
    /// Three ports in a row from here. The default 47210 gives 47210, 47211 and 47212. The master
    /// client connects to port + 1 and expects the game server on port + 2.
    /// </summary>
    public static readonly int port = int.Parse(Environment.GetEnvironmentVariable("DALRETRO_TEST_PORT") ?? "47210");
    /// <summary>
    /// A static constructor runs once per process, so the servers start before the first run and
    /// outlive every run.
    /// </summary>
    static Game() { StandInServers.Start(port, port + 1, port + 2); }

    sealed class Context : AssemblyLoadContext
    {
        /// <summary>
        /// Only these three assemblies load fresh in each context. For every other name, null
        /// leaves loading to the default context, so those types are shared by all runs and by the
        /// tests.
        /// </summary>
        protected override Assembly Load(AssemblyName name) =>
            name.Name == "DalreTro" || name.Name == "Unity" || name.Name == "Start"
                ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
    }

    readonly Assembly game, unity, start;
    public readonly string Data;

    /// <summary>
    /// A null data starts from a new empty folder, as a new install does. Passing an earlier run's
    /// Data with the same device resumes that install.
    /// </summary>
    public Game(string data = null, string device = null, Action<Game> build = null)
    {
        Data = data ?? Directory.CreateTempSubdirectory("dalretro").FullName;
        // These variables are process-wide, so the newest run overwrites the values an earlier run
        // set.
        Environment.SetEnvironmentVariable("DALRETRO_DATA", Data);
        Environment.SetEnvironmentVariable("DALRETRO_DEVICE_ID", device ?? Guid.NewGuid().ToString("N").Substring(0, 8));
        // BinaryFormatter keeps the types it resolved by name: a new start resolves them in its own context.
        foreach (var t in Type.GetType("System.Runtime.Serialization.Formatters.Binary.NameCache, System.Runtime.Serialization.Formatters").Assembly.GetTypes())
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (!t.ContainsGenericParameters) (f.GetValue(null) as System.Collections.IDictionary)?.Clear();
        var context = new Context();
        // The scope is never disposed, so by-name type loading on this thread keeps resolving in
        // this context until the next run enters its own.
        context.EnterContextualReflection();
        start = context.LoadFromAssemblyName(new AssemblyName("Start"));
        unity = context.LoadFromAssemblyName(new AssemblyName("Unity"));
        game = context.LoadFromAssemblyName(new AssemblyName("DalreTro"));
        foreach (var f in new[] { "localServerIp", "onlineServerIp" }) Setting("NetworkData", f, "127.0.0.1:" + port);
        Online(true);
        // build runs after the defaults and before the scene, so it can override any setting the
        // start reads.
        build?.Invoke(this);
        Call(start, "Scene", "Build");
    }

    // The internet check answers, or points at a closed port.
    public void Online(bool online) =>
        Setting("NetworkData", "internetCheckingUrl", "http://127.0.0.1:" + (online ? port : 1) + "/");

    // A field of one of the game's settings assets.
    public void Setting(string asset, string field, object value)
    {
        // The asset is the static Instance of a type in com.zalrenix.dalretro.data, named by its
        // short type name.
        var data = Get("com.zalrenix.dalretro.data." + asset, "Instance");
        // GetField with no flags finds only public instance fields.
        data.GetType().GetField(field).SetValue(data, value);
    }

    public string Screen => (string)Call(unity, "UnityEngine.Host.Host", "Screen");

    // Typed input, as a user types it into the start program; returns the screen after it.
    public string Do(string line) => (string)Call(unity, "UnityEngine.Host.Host", "Execute", line);

    /// <summary>
    /// Waits up to 15 seconds by default; returns false if the text never shows.
    /// </summary>
    public bool Shows(string text, float seconds = 15) => Until(() => Screen.Contains(text), seconds);

    // Runs the game (real time) until done() holds.
    public bool Until(Func<bool> done, float seconds = 15) => (bool)Call(unity, "UnityEngine.Host.Host", "WaitUntil", done, seconds);

    // A field of the signed-in player as the client holds it (UserInfo.Instance.playerInfo).
    public object Player(string field) => PlayerInfo.GetType().GetField(field).GetValue(PlayerInfo);
    public void SetPlayer(string field, object value) => PlayerInfo.GetType().GetField(field).SetValue(PlayerInfo, value);
    object PlayerInfo => Get("com.zalrenix.dalretro.casino.UserInfo", "Instance") is var user ? user.GetType().GetField("playerInfo").GetValue(user) : null;

    public void SignInAsGuest()
    {
        Assert.True(Shows("[SignupScreen]"), Screen);
        Do("tap SignupScreen handleGuestSignIn");
        Do("tap SignupScreen handleMaleSelection");
        Assert.True(Shows("[MainScreen]"), Screen);
    }

    public void JoinTable()
    {
        SignInAsGuest();
        Do("tap MainScreen OnClickCashGame");
        Do("tap LeaderboardManager handleVisitCasino");
        Do("tap VisitCasino onVisitCasinoComplete");
        Assert.True(Shows("[StakesDialog]"), Screen);
        Do("tap StakesDialog onSelectStakes");
        Do("tap buyInSlider/CustomSlider onUp");
        Do("tap StakesDialog OnSelectBuyIn");
        Assert.True(Shows("[HudManager]"), Screen);
    }

    public void Wait(float seconds) => Call(unity, "UnityEngine.Host.Host", "Wait", seconds);

    // A static member of the game or of a stand-in, e.g. Get("OpenIAB", "StandInPaid").
    public object Get(string type, string member) => Member(type, member, false, null);
    public void Set(string type, string member, object value) => Member(type, member, true, value);

    Type Find(string type) => game.GetType(type) ?? unity.GetType(type) ?? start.GetType(type)
        ?? throw new ArgumentException(type);

    /// <summary>
    /// A field is tried before a property. On set, the value read back afterwards is returned.
    /// </summary>
    object Member(string type, string member, bool set, object value)
    {
        var t = Find(type);
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
        var f = t.GetField(member, all);
        if (f != null) { if (set) f.SetValue(null, value); return f.GetValue(null); }
        var p = t.GetProperty(member, all);
        if (set) p.SetValue(null, value);
        return p.GetValue(null);
    }

    object Call(Assembly a, string type, string method, params object[] args)
    {
        // GetMethod with no flags finds only public methods. The inner exception is rethrown so a
        // failure inside the game surfaces as itself.
        try { return (a.GetType(type) ?? throw new ArgumentException(type)).GetMethod(method).Invoke(null, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }

    // The game ends as Unity ends it: PlayerPrefs saved, every object destroyed.
    public void Dispose()
    {
        // Prefs are saved before the reset, so a later run over the same Data reads them.
        Call(unity, "UnityEngine.PlayerPrefs", "Save");
        Call(unity, "UnityEngine.Host.Host", "Reset");
    }
}
