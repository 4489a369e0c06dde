using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game for a test as a fresh process would: the scripts' static fields back to their
/// start values, an empty save folder, the start's scene builders registered and a scene loaded.
/// </summary>
public static class Play
{
    private static readonly Dictionary<FieldInfo, object> startValues = new Dictionary<FieldInfo, object>();

    public static void Start(int scene = 0)
    {
        string data = Path.Combine(Path.GetTempPath(), "city-game-tests");
        if (Directory.Exists(data))
        {
            Directory.Delete(data, true);
        }
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
        RestoreStatics();
        Host.Reset();
        Host.Quiet = true;
        Scenes.Register();
        Host.LoadScene(scene);
    }

    private static void RestoreStatics()
    {
        Assembly[] assemblies = { typeof(PlayerScript).Assembly, typeof(Host).Assembly };
        bool first = startValues.Count == 0;
        foreach (Assembly assembly in assemblies)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition || type == typeof(Host))
                {
                    continue;
                }
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly)
                    {
                        continue;
                    }
                    if (first)
                    {
                        object value = f.GetValue(null);
                        startValues[f] = value is Array array ? array.Clone() : value is IList list ? (object)new ArrayList(list) : value;
                    }
                    else
                    {
                        object start = startValues[f];
                        if (start is ArrayList items && f.GetValue(null) is IList now)
                        {
                            now.Clear();
                            foreach (object item in items)
                            {
                                now.Add(item);
                            }
                        }
                        else
                        {
                            f.SetValue(null, start is Array array ? array.Clone() : start);
                        }
                    }
                }
            }
        }
    }

    public static GameObject Object(string name)
    {
        foreach (GameObject go in Host.AllObjects)
        {
            if (go.name == name)
            {
                return go;
            }
        }
        throw new InvalidOperationException("no object " + name);
    }

    public static T Get<T>(string name)
    {
        return Object(name).GetComponent<T>();
    }
}
