using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example joins it, on a simulated clock. The game and the engine keep static
/// state for the whole app run, so each test starts as a new run: every static back to its first value.
/// </summary>
public static class Play
{
    public static SmashHost Start(string data = null, float aspect = 0.5625f)
    {
        Reset();
        SmashHost host = new SmashHost(data ?? NewFolder(), aspect);
        while (!host.Started) { host.Step(SmashHost.Frame); }
        return host;
    }

    public static string NewFolder() { return Directory.CreateTempSubdirectory("smash").FullName; }

    static Dictionary<FieldInfo, object> statics;
    static readonly Dictionary<object, object[]> kept = new Dictionary<object, object[]>(ReferenceEqualityComparer.Instance);

    /// <summary>
    /// The first call runs every static initializer of the game and the engine and keeps what they made,
    /// the lists and objects they hold included; each call puts all of it back.
    /// </summary>
    public static void Reset()
    {
        if (statics == null)
        {
            Type[] types = new[] { typeof(Core).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition).ToArray();
            foreach (Type type in types) { RuntimeHelpers.RunClassConstructor(type.TypeHandle); }
            statics = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));
            foreach (object value in statics.Values) { Keep(value); }
        }
        foreach (KeyValuePair<FieldInfo, object> s in statics.Where(s => !s.Key.IsInitOnly)) { s.Key.SetValue(null, s.Value); }
        foreach (KeyValuePair<object, object[]> k in kept)
        {
            if (k.Key is IList) { ((IList)k.Key).Clear(); foreach (object item in k.Value) { ((IList)k.Key).Add(item); } }
            else if (k.Key is IDictionary) { ((IDictionary)k.Key).Clear(); foreach (DictionaryEntry e in k.Value) { ((IDictionary)k.Key).Add(e.Key, e.Value); } }
            else { FieldsOf(k.Key.GetType()).Zip(k.Value).ToList().ForEach(f => f.First.SetValue(k.Key, f.Second)); }
        }
    }

    static void Keep(object value)
    {
        if (value == null || kept.ContainsKey(value)) { return; }
        Type type = value.GetType();
        if (type.IsGenericType && value is IList) { kept[value] = ((IList)value).Cast<object>().ToArray(); }
        else if (type.IsGenericType && value is IDictionary) { kept[value] = ((IDictionary)value).Cast<object>().ToArray(); }
        else if ((type.Assembly == typeof(Core).Assembly || type.Assembly == typeof(Engine).Assembly) && !typeof(Delegate).IsAssignableFrom(type))
        {
            kept[value] = FieldsOf(type).Select(f => f.GetValue(value)).ToArray();
        }
        else { return; }
        foreach (object part in kept[value]) { Keep(part is DictionaryEntry ? ((DictionaryEntry)part).Value : part); }
    }

    static IEnumerable<FieldInfo> FieldsOf(Type type)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) { yield return f; }
        }
    }

    /// <summary>The texts on the screen of objects with that name, top to bottom.</summary>
    public static List<string> Texts(this SmashHost host, string name)
    {
        string prefix = "/" + name + ": ";
        return host.Screen().Split('\n').Where(l => l.Contains(prefix)).Select(l => l.Substring(l.IndexOf(prefix) + prefix.Length)).ToList();
    }

    public static string Text(this SmashHost host, string name) { return host.Texts(name).SingleOrDefault(); }

    /// <summary>Taps the big button (one tap each 0.15 s) while the condition holds.</summary>
    public static void TapWhile(this SmashHost host, Func<bool> condition)
    {
        for (int i = 0; i < 200 && condition(); i++)
        {
            host.Click("BigTap");
            host.Step(0.15f);
        }
    }

    public static SaveData Saved(string data)
    {
        using (FileStream file = File.OpenRead(Path.Combine(data, "savedGameFinal.gd")))
        {
            return (SaveData)new BinaryFormatter().Deserialize(file);
        }
    }

    /// <summary>What the action writes to stdout and stderr.</summary>
    public static string Out(Action action)
    {
        TextWriter output = Console.Out, errors = Console.Error;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        Console.SetError(captured);
        try { action(); }
        finally { Console.SetOut(output); Console.SetError(errors); }
        return captured.ToString();
    }
}
