// Runs the game as examples/Play does: its scenes, fresh data folders and frames; and reads what the
// screen shows. The game's managers are singletons, so each test starts from Fresh().
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
    public static readonly List<string> Exceptions = new List<string>();

    static GameRun()
    {
        Scenes.Register();
    }

    /// <summary>Empty data folders, default phone, no engine objects and no game singletons.</summary>
    public static void Fresh()
    {
        EngineLoop.Reset();
        foreach (Type type in typeof(PlayerData).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly && (field.FieldType == type || typeof(Delegate).IsAssignableFrom(field.FieldType)))
                {
                    field.SetValue(null, null);
                }
            }
        }
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(folder, "PersistentData"));
        Environment.SetEnvironmentVariable("BMOB_DATA_PATH", Path.Combine(folder, "BmobData"));
        Environment.SetEnvironmentVariable("ANDROID_ID", null);
        Environment.SetEnvironmentVariable("ANDROID_CHEAT_TOOL", null);
        Environment.SetEnvironmentVariable("HTTP_PROXY", null);
        Exceptions.Clear();
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception)
            {
                Exceptions.Add(condition + "\n" + stackTrace);
            }
        };
    }

    /// <summary>Loads the first scene (version check, save check) and runs frames.</summary>
    public static void Launch(int frames = 5)
    {
        SceneManager.LoadScene("Start");
        EngineLoop.Run(frames);
    }

    /// <summary>A new player made through the creation scene; the main scene has started.</summary>
    public static PlayerData NewPlayer(string name = "勇者", int occupation = 1)
    {
        Fresh();
        Launch();
        Get<InputField>("CreatePlayerView/InputPlayerName/Window/NameInput").text = name;
        Send("CreatePlayerView", "OnConfirmName");
        if (occupation != 1)
        {
            string[] taps = { "Warrior", "Ranger", "Magician" };
            Get<Toggle>("CreatePlayerView/ChooseOccupation/Window/Taps/" + taps[occupation - 1]).isOn = true;
        }
        Send("CreatePlayerView", "OnConfirmOccupation");
        EngineLoop.Run(3);
        Assert.Empty(Exceptions);
        return DataManager.Instance.LoadJonData();
    }

    public static T Get<T>(string path) where T : Component
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "no object at " + path);
        return go.GetComponent<T>();
    }

    public static void Send(string path, string method, object arg = null)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "no object at " + path);
        if (arg == null)
        {
            go.SendMessage(method);
        }
        else
        {
            go.SendMessage(method, arg);
        }
        EngineLoop.Step();
    }

    public static void Click(string path)
    {
        Get<Button>(path).onClick.Invoke();
        EngineLoop.Step();
    }

    public static PlayerData Save()
    {
        return DataManager.Instance.LoadJonData();
    }

    /// <summary>Changes the save as a test's set-up (not a player's action).</summary>
    public static void Edit(Action<PlayerData> change)
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        change(playerData);
        DataManager.Instance.SaveJsonData(playerData);
    }

    /// <summary>The option windows on screen, oldest first, as "title|content".</summary>
    public static List<string> Options()
    {
        return EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<OptionWindowView>())
            .Select(v => v.transform.Find("Window/Header/WindowText").GetComponent<Text>().text + "|" +
                         v.transform.Find("Window/Content/WindowText").GetComponent<Text>().text)
            .ToList();
    }

    public static string LastOption()
    {
        List<string> options = Options();
        return options.Count == 0 ? "" : options[options.Count - 1];
    }

    /// <summary>Confirms the newest option window, as its confirm button would.</summary>
    public static void Confirm()
    {
        OptionWindowView[] views = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<OptionWindowView>()).ToArray();
        Assert.NotEmpty(views);
        views[views.Length - 1].OnConfirmButtonClick();
        EngineLoop.Step();
    }

    /// <summary>Every option window is dismissed.</summary>
    public static void CloseOptions()
    {
        foreach (OptionWindowView view in EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<OptionWindowView>()))
        {
            view.OnCancleButtonClick();
        }
        EngineLoop.Step();
    }

    public static string Text(string path)
    {
        return Get<Text>(path).text;
    }
}
