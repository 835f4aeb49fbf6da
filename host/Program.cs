using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the Unity player's part. It starts the game server stand-in (unless
/// GAME_SERVER_URL names one), lays out the first scene, runs the frame loop and reads typed lines:
/// "HandlerName [argument]" calls that public handler on the open popup or the scene's objects, as
/// a tap on its button would; "press ObjectName [N]" clicks the Button of the shown object of that name
/// (the Nth where several share it);
/// "wait N" lets N seconds pass before the next line; "quit" ends.
/// </summary>
public static class Program
{
    public static int Main(string[] _args)
    {
        GameServer.GameServerStandIn server = null;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
        {
            server = new GameServer.GameServerStandIn();
            server.Start(0);
            csStaticGameSetting.Valvivel_API_Server = server.BaseUrl;
        }
        Console.WriteLine("Game server: " + csStaticGameSetting.Valvivel_API_Server);

        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        SceneLayout.Install();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene " + scene.name);
        SceneManager.LoadScene(SceneLayout.FirstScene);

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, resumeAt = 0;
        while (!EngineLoop.quitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            EngineLoop.Step((float)Math.Min(now - last, 0.1));
            last = now;
            string line;
            if (now >= resumeAt && lines.TryTake(out line))
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 2);
                if (words[0] == "quit")
                {
                    break;
                }
                if (words[0] == "wait" && words.Length > 1)
                {
                    resumeAt = now + double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (words[0].Length > 0)
                {
                    Tap(words[0], words.Length > 1 ? words[1] : null);
                }
            }
            else if (now >= resumeAt && lines.IsCompleted)
            {
                break;
            }
            Thread.Sleep(15);
        }
        if (server != null)
        {
            server.Stop();
        }
        return 0;
    }

    /// <summary>"type FieldName text": the player's keyboard fills the shown text field of that name.</summary>
    public static bool Type(string _line)
    {
        string[] field = _line.Split(new[] { ' ' }, 2);
        UnityEngine.UI.Text shown = (UnityEngine.UI.Text)EngineLoop.ActiveBehaviours().FindLast(m => m is UnityEngine.UI.Text && m.name == field[0]);
        if (shown == null)
        {
            Console.WriteLine("No text field " + field[0] + " shown");
            return false;
        }
        Console.WriteLine("> type " + field[0]);
        shown.text = field.Length > 1 ? field[1] : string.Empty;
        return true;
    }

    /// <summary>Calls the named public handler: the open popup's first, then any active object's.</summary>
    public static bool Tap(string _handler, string _argument)
    {
        if (_handler == "press")
        {
            return Press(_argument);
        }
        if (_handler == "type")
        {
            return Type(_argument);
        }
        csPopupController popups = csPopupController.GetPopupController();
        GameObject popup = popups != null ? popups.mCurrentPopup : null;
        foreach (MonoBehaviour component in EngineLoop.ActiveBehaviours(popup))
        {
            MethodInfo method = Array.Find(component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public),
                m => m.Name == _handler && m.GetParameters().Length == (_argument == null ? 0 : 1));
            if (method == null)
            {
                continue;
            }
            Console.WriteLine("> " + component.GetType().Name + "." + _handler);
            ParameterInfo[] parameters = method.GetParameters();
            method.Invoke(component, parameters.Length == 0 ? null : new[] { Convert.ChangeType(_argument, parameters[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) });
            return true;
        }
        Console.WriteLine("No handler " + _handler + " in the scene");
        return false;
    }

    /// <summary>
    /// Clicks the Button of the shown object named _name (the newest, drawn over the others, where
    /// several share it; "Name N" picks the Nth of them in the list's order, from 1), as the
    /// player's tap on it would: its onClick listeners run, unless the object's image lets taps
    /// through (raycastTarget off).
    /// </summary>
    public static bool Press(string _name)
    {
        string[] words = _name.Split(' ');
        int which = 0;
        if (words.Length == 2 && int.TryParse(words[1], out which))
        {
            _name = words[0];
        }
        List<MonoBehaviour> shown = EngineLoop.ActiveBehaviours().FindAll(m => m is UnityEngine.UI.Button && m.name == _name
            && (m.GetComponent<UnityEngine.UI.Graphic>() == null || m.GetComponent<UnityEngine.UI.Graphic>().raycastTarget));
        string label = _name + (which > 0 ? " " + which : string.Empty);
        if (shown.Count == 0 || which < 0 || which > shown.Count)
        {
            Console.WriteLine("No button " + label + " shown");
            return false;
        }
        Console.WriteLine("> press " + label);
        ((UnityEngine.UI.Button)shown[which > 0 ? which - 1 : shown.Count - 1]).onClick.Invoke();
        return true;
    }
}
