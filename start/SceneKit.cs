// The start's small scene-building kit: what Unity's scene files and inspector do, in code.
using System;
using UnityEngine;

public static class SceneKit
{
    /// <summary>A new object under parent at a local position, with tag and layer as the inspector sets them.</summary>
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3), string tag = "Untagged", string layer = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = position;
        go.tag = tag;
        if (layer != null)
        {
            go.layer = LayerMask.NameToLayer(layer);
        }
        return go;
    }

    /// <summary>A blank placeholder for missing art: an object with a MeshRenderer.</summary>
    public static GameObject Mesh(string name, Transform parent, Vector3 position)
    {
        GameObject go = Obj(name, parent, position);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>A UI object (with a RectTransform) under parent.</summary>
    public static GameObject Ui(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>count AudioSources on go, in order, each with a blank clip of the given length.</summary>
    public static AudioSource[] Audio(GameObject go, int count, float clipLength = 1f)
    {
        AudioSource[] sources = new AudioSource[count];
        for (int i = 0; i < count; i++)
        {
            sources[i] = go.AddComponent<AudioSource>();
            sources[i].clip = new AudioClip(go.name + "Clip" + i, clipLength);
        }
        return sources;
    }

    /// <summary>An Animator whose controller maps each trigger named in pairs ("Trigger", "State", …) to a state.</summary>
    public static Animator Anim(GameObject go, params string[] triggerStatePairs)
    {
        Animator animator = go.AddComponent<Animator>();
        for (int i = 0; i + 1 < triggerStatePairs.Length; i += 2)
        {
            animator.triggerStates[triggerStatePairs[i]] = triggerStatePairs[i + 1];
        }
        return animator;
    }

    /// <summary>A UI text under parent.</summary>
    public static UnityEngine.UI.Text Text(string name, Transform parent, string text = "")
    {
        UnityEngine.UI.Text t = Ui(name, parent).AddComponent<UnityEngine.UI.Text>();
        t.text = text;
        return t;
    }

    /// <summary>A UI image under parent, with the tag the control switch reads (CarControl, PersonControl, TankControl).</summary>
    public static UnityEngine.UI.Image Img(string name, Transform parent, string tag = "Untagged")
    {
        GameObject go = Ui(name, parent);
        go.tag = tag;
        return go.AddComponent<UnityEngine.UI.Image>();
    }

    /// <summary>Children of parent as an array of their transforms.</summary>
    public static Transform[] Points(Transform parent)
    {
        Transform[] points = new Transform[parent.childCount];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = parent.GetChild(i);
        }
        return points;
    }
}
