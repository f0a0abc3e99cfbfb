// Runs the client in-process as the Launcher does (its Scenes and Commands), on a temp copy of Assets whose
// VersionInfo.txt points at a free port on 127.0.0.1, with the GameServer stand-in on that port.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Client : IDisposable
{
    public readonly string Root, Assets, Data, VersionFolder;
    public readonly int Port;
    readonly Commands commands = new Commands();
    bool serverUp;

    public Client(bool server = true, [CallerFilePath] string source = "")
    {
        // one Root for the whole run: VersionFilePath (first commit) fixes its paths from the folders at first use,
        // so each client empties and refills the same folders instead of taking new ones
        Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Assets = Path.Combine(Root, "Assets");
        Data = Path.Combine(Root, "persistent");
        // beside the client's Resources/Version as in the real start: the server reads its tables from <version>/../../Tables
        VersionFolder = Path.Combine(Root, "Assets", "Resources", "ServerVersion");
        if (Directory.Exists(Root))
            Directory.Delete(Root, true);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string repoAssets = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "Assets"));
        foreach (string file in Directory.GetFiles(repoAssets, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(Assets, Path.GetRelativePath(repoAssets, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        string versionInfo = Path.Combine(Assets, "Resources", "Version", "VersionInfo.txt");
        File.WriteAllText(versionInfo, File.ReadAllText(versionInfo).Replace("127.0.0.1:8080", "127.0.0.1:" + Port));
        Directory.CreateDirectory(VersionFolder);
        File.Copy(versionInfo, Path.Combine(VersionFolder, "VersionInfo.txt"));
        Application.persistentDataPath = Data;
        PlayerPrefs.DeleteAll();
        if (server)
            StartServer();
    }

    public void StartServer()
    {
        GameServer.Start(Port, Path.Combine(Root, "server"), VersionFolder);
        serverUp = true;
    }

    public void StopServer()
    {
        GameServer.Stop();
        serverUp = false;
    }

    /// <summary>A fresh process's start (Launcher Program.Main): folders, scenes, the first scene.</summary>
    public void Boot()
    {
        Engine.Reset();
        Application.dataPath = Assets;
        Application.streamingAssetsPath = Path.Combine(Assets, "StreamingAssets");
        Application.persistentDataPath = Data;
        // what a new process starts without: the lazily built singletons, StaticInstance's one-time setup
        typeof(VersionUpdater).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(StaticInstance).GetField("bInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // nor a stage's running events (left by a run stopped in a stage)
        SceneEventBase.IsdoingEvent = false;
        typeof(SceneEventTrigger).GetField("runningEventCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        // every scene's panel manager (the city's PanelManage, SiegePanelManage, BattlePanelManage, ...) keeps its loaded
        // panels in static lists, which a new process starts without
        foreach (Type manager in typeof(PanelLoadManage).Assembly.GetTypes())
            if (typeof(PanelLoadManage).IsAssignableFrom(manager))
                foreach (FieldInfo f in manager.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
                    if (f.FieldType.IsGenericType && f.GetValue(null) is System.Collections.IEnumerable list && !f.FieldType.IsArray)
                        f.FieldType.GetMethod("Clear").Invoke(list, null);
                    else if (f.Name == "nowPanelNum")
                        f.SetValue(null, 0);
                    else if (f.Name == "initAwake" || f.Name == "initOK")
                        f.SetValue(null, false);
        ResetTables();
        Scenes.Register();
        Engine.LoadScene(Scenes.First);
    }

    public static void ResetTables()
    {
        typeof(DataTableManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>Runs frames (as the Launcher's fast mode) until done() holds; false after `seconds` of real time.</summary>
    public bool Until(Func<bool> done, double seconds = 30)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (!done())
        {
            if (DateTime.UtcNow > end)
                return false;
            Engine.Tick(1f / 30f);
            Thread.Sleep(1);
        }
        return true;
    }

    /// <summary>What the run is at, for failure messages.</summary>
    public override string ToString()
    {
        return "scene " + Application.loadedLevelName + ", version check " + VersionUpdater.Instance.Type
            + (Engine.Exceptions.Count > 0 ? ", first exception: " + Engine.Exceptions[0] : "") + "\n" + commands.Execute("list");
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Tick(1f / 30f);
            Thread.Sleep(1);
        }
    }

    /// <summary>A typed command; fails the test when its target is not on screen.</summary>
    public string Do(string line)
    {
        string output = commands.Execute(line);
        Assert.False(output.StartsWith("no "), line + ": " + output);
        return output;
    }

    /// <summary>The login screen is up and its login link has brought the server list.</summary>
    public bool AtLogin()
    {
        return Application.loadedLevelName == "Login" && LoginBase.Instance != null && LoginBase.Instance.gameObject.activeInHierarchy
            && Login_SelectServer.Instance != null && Login_SelectServer.Instance.serverInfos.Count > 0;
    }

    /// <summary>On the login screen: opens the account panel, the register panel, and registers by typing.</summary>
    public void Register(string user, string password)
    {
        Assert.True(Until(AtLogin), "login screen\n" + this);
        Do("click LoginPanel.ClickUser");
        Do("click modiUserPanel.RegNewUser");
        Do("type registerUserPanel/usernameInput " + user);
        Do("type registerUserPanel/passwordInput " + password);
        Do("type registerUserPanel/password2Input " + password);
        Do("click registerUserPanel.ClickReg");
    }

    /// <summary>Registers, picks the server and presses login: the login link logs in, the game link opens.</summary>
    public void RegisterAndEnter(string user, string password)
    {
        Register(user, password);
        Assert.True(Until(() => ((LoginPanel)LoginBase.Instance).usernameLabel.text == user), "registered\n" + this);
        Do("click LoginPanel.ClickSelectServer");
        Do("click serverGrid/1");
        Do("click LoginPanel.ClickLogin");
        Assert.True(Until(() => MessageDispatcher.instance.Connected && ChatNetwork.Instance.Connected), "game link\n" + this);
    }

    /// <summary>A new account's way to the city (as CityTests): register, log in, create the character (its first stage,
    /// the guide), then start again and log in.</summary>
    public void EnterCity(string user, string name)
    {
        CreateRole(user, name);
        LoginToCity();
    }

    /// <summary>The password CreateRole registers its accounts with.</summary>
    public const string Password = "secret1";

    /// <summary>Registers, logs in and creates the character: its first stage, the guide, begins.</summary>
    public void CreateRole(string user, string name)
    {
        RegisterAndEnter(user, Password);
        Assert.True(Until(() => Login_CreatePlayer.Instance != null && Login_CreatePlayer.Instance.IsShow()), ToString());
        Do("type Login_CreatePlayer/nameInput " + name);
        Do("click Login_CreatePlayer.OnClickCreate");
        Assert.True(Until(() => Player.Instance.PLAYERSAVEINFO.name == name && Application.loadedLevelName == "GuanQia_Guide"), ToString());
    }

    /// <summary>A new start whose login enters the city with the role the server keeps.</summary>
    public void LoginToCity()
    {
        Boot();
        Assert.True(Until(AtLogin), ToString());
        Do("click LoginPanel.ClickSelectServer");
        Do("click serverGrid/1");
        Do("click LoginPanel.ClickLogin");
        Assert.True(Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow()), ToString());
    }

    /// <summary>A new start whose login enters the city as another account CreateRole made, kept on the device as the
    /// account panel keeps it.</summary>
    public void LoginAs(string user)
    {
        PlayerPrefs.SetString("LastUserName", user);
        PlayerPrefs.SetString("LastPassWord", LoginBase.GetEncryptionstr(Password));
        LoginToCity();
    }

    /// <summary>What the role has reached (instead of playing for it): the run's one role or the one of that name, changed
    /// in the server's save, then a new login brings it.</summary>
    public void SetRole(string name, Action<JObject> change)
    {
        lock (ServerGate)
        {
            JObject role = Role(name);
            change(role);
            WriteWhole(RoleFile(role), role.ToString());
        }
        LoginToCity();
    }

    /// <summary>The run's one role, as SetRole(name, change).</summary>
    public void SetRole(Action<JObject> change)
    {
        SetRole(null, change);
    }

    /// <summary>Every role the server keeps, changed in its data folder.</summary>
    public void EditRoles(Action<JObject> edit)
    {
        lock (ServerGate)
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "server", "roles"), "*.json"))
            {
                JObject role = (JObject)Saved(Path.Combine("roles", Path.GetFileName(file)));
                edit(role);
                WriteWhole(file, role.ToString());
            }
    }

    /// <summary>The one role the server keeps in this run.</summary>
    public string RoleFile()
    {
        return Directory.GetFiles(Path.Combine(Root, "server", "roles"), "*.json").Single();
    }

    /// <summary>The file the server saves a role in (roles/its id.json).</summary>
    public string RoleFile(JObject role)
    {
        return Path.Combine(Root, "server", "roles", (string)role["mongodbID"] + ".json");
    }

    // the server stand-in's lock around its handling of each request (which loads and saves what it changes)
    static readonly object ServerGate = typeof(GameServer).GetField("gate", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    /// <summary>A file the server reads (its saves, the tables), written while no request is being handled, beside it and
    /// moved into place: no request's save of an earlier load undoes it, and no reader meets it half-written.</summary>
    public static void WriteWhole(string file, string text)
    {
        lock (ServerGate)
        {
            File.WriteAllText(file + ".part", text);
            File.Move(file + ".part", file, true);
        }
    }

    /// <summary>The server's saved role, the run's one or the one of that name (read again while the server is writing it).</summary>
    public JObject Role(string name = null)
    {
        return ReadAgain(() => Directory.GetFiles(Path.Combine(Root, "server", "roles"), "*.json").Select(f => JObject.Parse(File.ReadAllText(f))).Single(r => name == null || (string)r["name"] == name));
    }

    /// <summary>A file the server keeps in its folder (read again while the server is writing it).</summary>
    public JToken Saved(string name)
    {
        return ReadAgain(() => JToken.Parse(File.ReadAllText(Path.Combine(Root, "server", name))));
    }

    // a read of the server's files, tried again (for half a second) while the server is writing them
    static T ReadAgain<T>(Func<T> read)
    {
        for (int i = 0; ; i++)
        {
            try
            {
                return read();
            }
            catch (Exception) when (i < 50)
            {
                Thread.Sleep(10);
            }
        }
    }

    public void Dispose()
    {
        if (serverUp)
            GameServer.Stop();
        Engine.Reset();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
