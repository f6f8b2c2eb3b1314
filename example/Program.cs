/*
 * Runs the game without a window: Start sets the platform to Android, registers the scene
 * builders, queues the first scene and runs one frame so that scene is built and its scripts
 * started. Run applies one text command per input line, and every command except wait and show,
 * unknown ones included, ends with one frame so its effects settle before the next line. A click
 * goes through only when the target has an enabled Button and its nearest Canvas, if any, is
 * enabled. Show prints the scene name, then the enabled text and image sprite names of each object
 * under its full slash path from PathOf. PlayerPrefs reach disk only once input ends.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. Loads Map (or the scene named on the command line), then
/// reads commands from standard input: click PATH, drag PATH X Y, wait SECONDS, load SCENE, show.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Map");
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
        PlayerPrefs.Save();
    }

    public static void Start(string scene)
    {
        Application.platform = RuntimePlatform.Android;
        Scenes.Register();
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    public static void Run(string command)
    {
        string[] words = command.Split(' ');
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        switch (words[0])
        {
            case "click":
                Button button = target == null ? null : target.GetComponent<Button>();
                Canvas canvas = target == null ? null : target.GetComponentInParent<Canvas>();
                if (button != null && button.enabled && (canvas == null || canvas.enabled))
                    button.onClick.Invoke();
                break;
            case "drag":
                Input.mousePosition = target.transform.position;
                target.SendMessage("OnMouseDown");
                Input.mousePosition = new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0);
                target.SendMessage("OnMouseDrag");
                Console.WriteLine(words[1] + " at " + target.transform.position);
                break;
            case "wait":
                // wait runs its own frames, Math.Round(seconds / 0.02) of them, so no extra frame
                // follows; "wait 1" runs 50 frames.
                Engine.Run(double.Parse(words[1]));
                return;
            case "load":
                Application.LoadLevel(words[1]);
                break;
            case "show":
                Show();
                return;
        }
        Engine.Frame();
    }

    static void Show()
    {
        Console.WriteLine(Application.loadedLevelName);
        foreach (GameObject shown in Engine.Objects)
        {
            Text text = shown.GetComponent<Text>();
            Canvas canvas = shown.GetComponentInParent<Canvas>();
            if (text != null && text.enabled && canvas != null && canvas.enabled)
                Console.WriteLine(PathOf(shown) + ": " + text.text);
            Image image = shown.GetComponent<Image>();
            if (image != null && image.sprite != null)
                Console.WriteLine(PathOf(shown) + ": [" + image.sprite.name + "]");
        }
    }

    static string PathOf(GameObject shown)
    {
        Transform parent = shown.transform.parent;
        return parent == null ? shown.name : PathOf(parent.gameObject) + "/" + shown.name;
    }
}
