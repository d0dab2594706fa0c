// The start: does the engine's part for the game's scripts. It registers the scenes, loads
// "Preload", runs frames until the main menu stands, takes the steps of the command line in order
// and prints the screen. The tests start the game through the same Start, Do and Screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
    static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA");
        Start(string.IsNullOrEmpty(data) ? Path.GetFullPath("save") : data);
        foreach (string step in args)
        {
            if (Host.QuitRequested)
                break;
            Do(step);
        }
        Console.WriteLine("---- screen" + (Host.QuitRequested ? " (the game quit)" : "") + " ----");
        foreach (string line in Screen())
            Console.WriteLine(line);
        return 0;
    }

    /// <summary>A fresh world whose save goes to dataPath, run from Preload to the main menu.</summary>
    public static void Start(string dataPath)
    {
        Host.Reset(dataPath);
        Scenes.Register(Path.Combine(AppContext.BaseDirectory, "Data"));
        Host.LoadScene("Preload");
        for (int i = 0; i < 300 && Host.ActiveScene != "MainUINew"; i++)
            Host.Frame();
        Host.Frame();
    }

    /// <summary>
    /// One step: Type.Method, Type#N.Method or Type.Method=ARG taps the public method on the N-th
    /// active instance (counting from 1); Type.Field=VALUE sets a public static field;
    /// wait=SECONDS runs that much game time; key=NAME presses a key or a button for a frame.
    /// </summary>
    public static void Do(string step)
    {
        int eq = step.IndexOf('=');
        string left = eq < 0 ? step : step.Substring(0, eq);
        string arg = eq < 0 ? null : step.Substring(eq + 1);
        if (left == "wait")
        {
            Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
            return;
        }
        if (left == "key")
        {
            Host.Press(arg);
            Host.Frame();
            return;
        }
        int dot = left.LastIndexOf('.');
        string typeName = left.Substring(0, dot);
        string member = left.Substring(dot + 1);
        int n = 1;
        int hash = typeName.IndexOf('#');
        if (hash >= 0)
        {
            n = int.Parse(typeName.Substring(hash + 1));
            typeName = typeName.Substring(0, hash);
        }
        Type type = FindType(typeName);
        FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Static);
        try
        {
            if (field != null)
                field.SetValue(null, Convert(arg, field.FieldType));
            else
            {
                int count = arg == null ? 0 : 1;
                MethodInfo method = Array.Find(type.GetMethods(BindingFlags.Public | BindingFlags.Instance), m => m.Name == member && m.GetParameters().Length == count);
                if (method == null)
                    throw new ArgumentException("no public method " + member + " with " + count + " parameters on " + typeName);
                List<Component> targets = Active(type);
                if (targets.Count < n)
                    throw new ArgumentException("no active " + typeName + " #" + n);
                method.Invoke(targets[n - 1], arg == null ? new object[0] : new object[] { Convert(arg, method.GetParameters()[0].ParameterType) });
            }
        }
        catch (TargetInvocationException e)
        {
            UnityEngine.Debug.LogException(e.InnerException);
        }
        catch (ArgumentException e)
        {
            UnityEngine.Debug.LogError(step + ": " + e.Message);
        }
        Host.Frame();
    }

    /// <summary>Every active UILabel's path and text, every active UISprite's sprite name.</summary>
    public static List<string> Screen()
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in Host.SceneObjects())
            if (go.transform.parent == null)
                Print(go.transform, go.name, lines);
        return lines;
    }

    static void Print(Transform t, string path, List<string> lines)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        foreach (UILabel label in t.GetComponents<UILabel>())
            lines.Add(path + " = " + label.text.Replace("\n", "\\n"));
        foreach (UISprite sprite in t.GetComponents<UISprite>())
            lines.Add(path + " [" + sprite.spriteName + "]");
        foreach (Transform child in t)
            Print(child, path + "/" + child.name, lines);
    }

    static Type FindType(string name)
    {
        foreach (Assembly a in new[] { typeof(MainUI).Assembly, typeof(GameObject).Assembly })
            foreach (Type t in a.GetTypes())
                if (t.Name == name)
                    return t;
        throw new ArgumentException("no type " + name);
    }

    static List<Component> Active(Type type)
    {
        List<Component> found = new List<Component>();
        foreach (GameObject go in Host.SceneObjects())
            if (go.activeInHierarchy)
                foreach (Component c in go.GetComponents<Component>())
                    if (type.IsInstanceOfType(c))
                        found.Add(c);
        return found;
    }

    static object Convert(string arg, Type type)
    {
        if (type == typeof(GameObject))
        {
            GameObject go = Host.SceneObjects().Find(o => o.name == arg && o.activeInHierarchy);
            if (go == null)
                throw new ArgumentException("no active object " + arg);
            return go;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            List<Component> all = Active(type);
            int n = int.Parse(arg);
            if (all.Count < n)
                throw new ArgumentException("no active " + type.Name + " #" + n);
            return all[n - 1];
        }
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }
}
