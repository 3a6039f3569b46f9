// The start: does what the Unity player does for the game. It starts the stand-in game server,
// loads the boot scene, runs frames of game time and reads typed commands from standard input,
// one a line (see README).
using System;
using System.Globalization;
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        // The game's endpoints data points at this port; GAME_SERVER moves the server, and the endpoints' host
        // (127.0.0.1) is sent to it. The outside services that the game names (geolocation, the remote config)
        // are answered by the same server.
        var address = new Uri(Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:47321/");
        var server = GameServer.Server.Start(address.Port);
        var local = address.GetLeftPart(UriPartial.Authority);
        var hosts = Environment.GetEnvironmentVariable("GAME_HTTP_HOSTS") ?? "www.geoplugin.net=" + local + ",abconfig.example=" + local;
        Environment.SetEnvironmentVariable("GAME_HTTP_HOSTS", hosts + ",127.0.0.1=" + local);
        // The remote display's server program (a stand-in) hears what the game's link sends to its server end.
        RemoteDisplay.Server.Start();
        Zalvevex.Common.NetworkLink.ServerRecievedFromClient += RemoteDisplay.Server.Received;
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("RunPrinter").AddComponent<RunPrinter>().gameObject);
        Zalvevex.Scenes.SceneList.Register();
        SceneManager.LoadScene(Zalvevex.Scenes.SceneList.Boot);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
                break;
            try
            {
                Run(words, line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e);
            }
        }
        Engine.Quit();
        server.Stop();
        return 0;
    }

    static void Run(string[] words, string line)
    {
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                Pointer(line.Substring(words[0].Length).Trim(), ExecuteEvents.pointerClickHandler, null);
                break;
            case "press":
                var x = float.Parse(words[2], CultureInfo.InvariantCulture);
                var position = new Vector3(x, Screen.height / 2f, 0f);
                Input.SimulateMouse(0, true, position);
                Pointer(words[1], ExecuteEvents.pointerDownHandler, position);
                break;
            case "release":
                Input.SimulateMouse(0, false, Input.mousePosition);
                Pointer(words[1], ExecuteEvents.pointerUpHandler, Input.mousePosition);
                break;
            case "key":
                Input.SimulateKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Engine.Step();
                break;
            case "type":
                var field = GameObject.Find(words[1]);
                if (field == null || field.GetComponent<TMPro.TMP_InputField>() == null)
                    Console.WriteLine("Error: no active input field " + words[1]);
                else
                    field.GetComponent<TMPro.TMP_InputField>().text = words.Length > 2 ? line.Substring(line.IndexOf(words[1]) + words[1].Length).Trim() : "";
                break;
            case "screen":
                Console.Write(ScreenPrinter.Print());
                break;
            default:
                CommandHandlers.Execute(line);
                break;
        }
    }

    static void Pointer<T>(string name, ExecuteEvents.EventFunction<T> handler, Vector3? position) where T : IEventSystemHandler
    {
        var target = GameObject.Find(name);
        if (target == null || target.GetComponent<T>() == null)
        {
            Console.WriteLine("Error: no active " + name + " to point at");
            return;
        }
        var data = new PointerEventData(EventSystem.current);
        if (position.HasValue)
            data.position = data.pressPosition = position.Value;
        ExecuteEvents.Execute(target, data, handler);
    }
}
