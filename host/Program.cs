// The start: plays the engine's part for the game. Loads scene 0, runs the frames and turns typed commands into input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static GameObject hovered;

    public static int Main()
    {
        bool fast = Environment.GetEnvironmentVariable("HOST_FAST") == "1";
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        Boot();
        var clock = Stopwatch.StartNew();
        long frame = 0;
        float waitUntil = 0f;
        while (!Application.quitRequested)
        {
            if (Time.unscaledTime >= waitUntil)
            {
                if (commands.TryTake(out string command))
                {
                    waitUntil = Run(command, waitUntil);
                }
                else if (commands.IsCompleted)
                {
                    break;
                }
            }
            Frame();
            frame++;
            if (!fast)
            {
                long due = (long)(frame * 1000 / 60.0) - clock.ElapsedMilliseconds;
                if (due > 0)
                {
                    Thread.Sleep((int)due);
                }
            }
        }

        EngineLoop.Shutdown();
        return 0;
    }

    /// <summary>Hands the scene loader to the engine stand-in and loads scene 0, as the engine does at start.</summary>
    public static void Boot()
    {
        SceneManager.sceneNames = Scenes.Names;
        SceneManager.sceneBuilder = Scenes.Build;
        EngineLoop.Boot();
    }

    /// <summary>One frame: network messages in, the scripts' frame, then the platform's callbacks.</summary>
    public static void Frame()
    {
        Mirror.NetworkLoop.Update();
        EngineLoop.Frame();
        Steamworks.SteamAPI.RunCallbacks();
    }

    /// <summary>Applies one typed command before the next frame; returns the unscaled game time until which the next one waits (a paused game still waits).</summary>
    public static float Run(string command, float waitUntil)
    {
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return waitUntil;
        }

        string rest = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "wait":
                    return Time.unscaledTime + float.Parse(rest, CultureInfo.InvariantCulture);
                case "click":
                    Click(rest);
                    break;
                case "hover":
                    Hover(Find(rest));
                    break;
                case "drag":
                    Drag(rest);
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(rest, true));
                    break;
                case "type":
                    TypeText(rest);
                    break;
                case "set":
                    SetValue(rest);
                    break;
                case "call":
                    Call(rest);
                    break;
                case "show":
                    Show(rest);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Command failed: " + command + ": " + (e.InnerException ?? e).Message);
        }

        return waitUntil;
    }

    static void Click(string args)
    {
        bool right = args.EndsWith(" right");
        GameObject target = Find(right ? args.Substring(0, args.Length - 6).Trim() : args);
        Hover(target);
        target = hovered;
        Input.PressMouseButton(right ? 1 : 0);
        var data = Pointer(target, right);
        ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
    }

    static void Hover(GameObject target)
    {
        // The pointer reaches no object whose collider is switched off, as the engine's raycasts miss it.
        if (target.GetComponent<Collider>() is Collider collider && !collider.enabled)
        {
            target = null;
        }

        if (hovered != null && hovered != target)
        {
            ExecuteEvents.ExecuteHierarchy(hovered, Pointer(hovered, false), ExecuteEvents.pointerExitHandler);
        }

        if (target != hovered)
        {
            ExecuteEvents.ExecuteHierarchy(target, Pointer(target, false), ExecuteEvents.pointerEnterHandler);
        }

        hovered = target;
        Input.objectUnderMouse = target;
    }

    // Pointer down on NAME, then a drag with the pointer at ONTO's position, as a mouse drag does.
    static void Drag(string args)
    {
        string[] parts = args.Split(' ', 2);
        GameObject from = Find(parts[0]);
        var data = new PointerEventData(EventSystem.current) { position = Find(parts[1].Trim()).transform.position };
        ExecuteEvents.Execute(from, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(from, data, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(from, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(from, data, ExecuteEvents.endDragHandler);
    }

    static PointerEventData Pointer(GameObject target, bool right) => new PointerEventData(EventSystem.current)
    {
        button = right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left,
        pointerEnter = target,
        clickCount = 1,
    };

    static void TypeText(string args)
    {
        string[] parts = args.Split(' ', 2);
        var field = Find(parts[0]).GetComponent<TMP_InputField>();
        field.text = parts.Length > 1 ? parts[1] : "";
        field.onEndEdit.Invoke(field.text);
    }

    static void SetValue(string args)
    {
        string[] parts = args.Split(' ', 2);
        GameObject target = Find(parts[0]);
        string value = parts.Length > 1 ? parts[1].Trim() : "";
        // A widget that is not interactable refuses the player, as a button does.
        if (target.GetComponent<Selectable>() is Selectable widget && !widget.IsInteractable())
        {
            throw new InvalidOperationException(parts[0] + " is not interactable");
        }

        if (target.GetComponent<Toggle>() is Toggle toggle)
        {
            toggle.isOn = bool.Parse(value);
        }
        else if (target.GetComponent<Slider>() is Slider slider)
        {
            slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (target.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
        {
            int index = dropdown.options.FindIndex(o => o.text == value);
            dropdown.value = index >= 0 ? index : int.Parse(value);
        }
        else
        {
            throw new InvalidOperationException(parts[0] + " has no toggle, slider or dropdown");
        }
    }

    static void Call(string args)
    {
        string[] parts = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int dot = parts[0].LastIndexOf('.');
        var component = FirstActive(parts[0].Substring(0, dot)) ?? throw new InvalidOperationException("no active " + parts[0].Substring(0, dot));
        string[] values = parts.Skip(1).ToArray();
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == parts[0].Substring(dot + 1) && m.GetParameters().Length == values.Length);
        object[] arguments = method.GetParameters().Select((p, i) => Convert(values[i], p.ParameterType)).ToArray();
        object result = method.Invoke(component, arguments);
        if (result is System.Collections.IEnumerator routine && component is MonoBehaviour behaviour)
        {
            behaviour.StartCoroutine(routine);
        }
    }

    static object Convert(string value, Type type) =>
        type.IsEnum ? Enum.Parse(type, value, true) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

    /// <summary>The active texts under NAME, or all of them: the screen.</summary>
    static void Show(string name)
    {
        var texts = string.IsNullOrEmpty(name)
            ? UnityEngine.Object.FindObjectsByType<TMP_Text>(FindObjectsSortMode.None)
            : Find(name).GetComponentsInChildren<TMP_Text>();
        Console.WriteLine("--- screen (scene " + SceneManager.GetActiveScene().name + ") ---");
        foreach (var text in texts.Where(t => t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text)))
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        foreach (var dropdown in UnityEngine.Object.FindObjectsByType<TMP_Dropdown>(FindObjectsSortMode.None).Where(d => d.options.Count > 0))
            Console.WriteLine(dropdown.gameObject.name + " [dropdown]: " + dropdown.options[Mathf.Clamp(dropdown.value, 0, dropdown.options.Count - 1)].text);
        Console.WriteLine("---");
    }

    /// <summary>An object's name (or path), NAME#N for the Nth active one in hierarchy order, or TYPE.FIELD for the object that a component's field points at.</summary>
    public static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int nth))
        {
            return Named(name.Substring(0, hash)).ElementAtOrDefault(nth - 1) ?? throw new InvalidOperationException("no active object " + name);
        }

        GameObject found = GameObject.Find(name);
        int dot = name.LastIndexOf('.');
        if (found == null && dot > 0 && FirstActive(name.Substring(0, dot)) is Component owner)
        {
            object value = owner.GetType().GetField(name.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(owner);
            found = value as GameObject ?? (value as Component)?.gameObject;
        }

        return found ?? throw new InvalidOperationException("no active object " + name);
    }

    // The active objects whose path ends with NAME (a name or a path), in hierarchy order.
    static IEnumerable<GameObject> Named(string name) =>
        UnityEngine.Object.FindObjectsByType<GameObject>(FindObjectsSortMode.None).Where(g => PathOf(g).EndsWith("/" + name.TrimStart('/')));

    static string PathOf(GameObject target)
    {
        string path = "";
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            path = "/" + t.name + path;
        }

        return path;
    }

    static Component FirstActive(string typeName) =>
        UnityEngine.Object.FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None).FirstOrDefault(c => c.GetType().Name == typeName);
}
