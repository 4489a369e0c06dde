using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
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
                        startValues[f] = value is Array array ? array.Clone() : value is IList list ? new ArrayList(list) : value;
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

    /// <summary>Lets frames run until done holds, for at most that much game time, and asserts that it does.</summary>
    public static void WaitFor(Func<bool> done, float seconds)
    {
        for (float t = 0f; t < seconds && !done(); t += Host.FrameTime)
        {
            Host.Step();
        }
        Assert.True(done());
    }

    /// <summary>The typed control "stick X Y".</summary>
    public static void Stick(float x, float y)
    {
        Program.Control("stick " + x.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>Walks the player with the stick into the car until the car takes the bump.</summary>
    public static void WalkInto(CarScript car)
    {
        Transform player = Object("MainPlayer").transform;
        Vector3 way = car.transform.position - player.position;
        way.y = 0f;
        way = way.normalized;
        Stick(way.x, way.z);
        for (int i = 0; i < 200 && !car._IsReadyForGanged; i++)
        {
            Host.Step();
        }
        Program.Control("release");
    }

    /// <summary>Bumps the car on foot, then SitInCar, until the player has the car's controls.</summary>
    public static void Steal(CarScript car)
    {
        WalkInto(car);
        Program.Control("MainPlayer SitInCar");
        WaitFor(() => PlayerScript._IsCarControll, 10f);
    }
}
