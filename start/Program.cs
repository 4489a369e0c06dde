// The start: does Unity's part. It registers the scene builders, loads scene 0 (the city) and runs
// the player loop in game time, taking the player's touches as typed controls from standard input,
// one a line:
//   stick X Y                 hold whichever joystick is on (walking, shooting or car) at X, Y in -1..1
//   release                   let go of the held sticks and the touch pad
//   pad X Y                   hold the touch pad (camera, tank barrel, the open map's pan) at X, Y
//   wait SECONDS              play on for that much game time
//   OBJECT METHOD [ARG]       a UI button: the public method it calls on that object's scripts,
//                             e.g. "MainPlayer SitInCar", "MainPlayer StartDrive true"
// After each control it runs one frame and prints the HUD. At the end of input it quits.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static readonly string[] WeaponNames = { "hand", "bat", "pistol", "rifle", "machine gun" };

    public static void Main()
    {
        Host.Reset();
        Scenes.Register();
        Host.LoadScene(0);

        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Control(line);
            if (Host.Quit)
            {
                break;
            }
            Host.Step();
            Console.WriteLine(Hud());
        }
    }

    /// <summary>Carries out one typed control (without the frame that follows it).</summary>
    public static void Control(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "stick":
                ETCJoystick stick = ActiveControl<ETCJoystick>();
                if (stick != null)
                {
                    stick.Touch(new Vector2(Number(words[1]), Number(words[2])));
                }
                break;
            case "pad":
                ETCTouchPad pad = ActiveControl<ETCTouchPad>();
                if (pad != null)
                {
                    pad.Touch(new Vector2(Number(words[1]), Number(words[2])));
                }
                break;
            case "release":
                foreach (GameObject go in Host.AllObjects)
                {
                    foreach (ETCBase control in go.GetComponents<ETCBase>())
                    {
                        control.Release();
                    }
                }
                break;
            case "wait":
                Host.Run(Number(words[1]));
                break;
            default:
                Button(words[0], words.Length > 1 ? words[1] : null, words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : null);
                break;
        }
    }

    /// <summary>The first control of that kind that takes touches: activated and on in the hierarchy.</summary>
    static T ActiveControl<T>() where T : ETCBase
    {
        foreach (GameObject go in Host.AllObjects)
        {
            foreach (T control in go.GetComponents<T>())
            {
                if (control.activated && control.isActiveAndEnabled)
                {
                    return control;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A UI button: the public method on one of the object's scripts, with its argument read as the
    /// parameter's type. A button calls the method and nothing more, so a returned IEnumerator is
    /// not run. A button may also switch its target object on or off (SetActive).
    /// </summary>
    static void Button(string objectName, string method, string arg)
    {
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            // A button holds its target even while that is off.
            foreach (GameObject go in Host.AllObjects)
            {
                if (go.name == objectName)
                {
                    target = go;
                    break;
                }
            }
        }
        if (target == null || method == null)
        {
            Console.Error.WriteLine("unknown control: " + objectName + " " + method);
            return;
        }
        int argCount = arg == null ? 0 : 1;
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] parameters = m.GetParameters();
                if (m.Name != method || parameters.Length != argCount)
                {
                    continue;
                }
                object[] args = argCount == 0 ? null : new object[] { Argument(arg, parameters[0].ParameterType) };
                try
                {
                    m.Invoke(script, args);
                }
                catch (TargetInvocationException e)
                {
                    Host.Report(e);
                }
                return;
            }
        }
        if (method == "SetActive" && arg != null)
        {
            target.SetActive(bool.Parse(arg));
            return;
        }
        Console.Error.WriteLine("unknown control: " + objectName + " " + method);
    }

    static object Argument(string arg, Type type)
    {
        if (type == typeof(int))
        {
            return int.Parse(arg, CultureInfo.InvariantCulture);
        }
        if (type == typeof(float))
        {
            return Number(arg);
        }
        if (type == typeof(bool))
        {
            return bool.Parse(arg);
        }
        return arg;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>The player's script in the scene, or null (it may be off, as after the final door).</summary>
    public static PlayerScript Player()
    {
        foreach (GameObject go in Host.AllObjects)
        {
            PlayerScript player = go.GetComponent<PlayerScript>();
            if (player != null)
            {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// One line of HUD: clock, health, money, stars, weapon and ammo, mission text, help message,
    /// and speed and fuel while driving.
    /// </summary>
    public static string Hud()
    {
        PlayerScript player = Player();
        if (player == null)
        {
            return "scene " + Host.CurrentScene + " | " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s";
        }
        StringBuilder hud = new StringBuilder();
        hud.Append(player.currentTimeText.text);
        hud.Append(" | health ").Append(PlayerScript.currentHealth);
        hud.Append(" | ").Append(player.currentMoneyText.text);
        hud.Append(" | stars ").Append(PlayerScript._CurrentStar);
        hud.Append(" | ").Append(WeaponNames[PlayerScript._WeaponState]);
        if (player.bulletText.enabled)
        {
            hud.Append(" ").Append(player.bulletText.text);
        }
        hud.Append(" | mission: ").Append(player.missionInfo.text);
        if (player.textImageMessageHelp.activeInHierarchy)
        {
            hud.Append(" | help: ").Append(player.textImageMessageHelp.GetComponentInChildren<Text>().text);
        }
        if (PlayerScript._IsCarControll)
        {
            if (player.carSppedText.activeInHierarchy)
            {
                hud.Append(" | speed ").Append(player.carSppedText.GetComponent<Text>().text);
            }
            if (player._CarFuelSlider.activeInHierarchy)
            {
                hud.Append(" | fuel ").Append(player._CarFuelSlider.GetComponentInChildren<Slider>().value.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }
        return hud.ToString();
    }
}
