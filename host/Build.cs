/*
 * Small helpers the scene builders share: objects, texts, buttons, toggles, colliders, clips.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    // The long-press handlers of a button: the host's "hold" command calls them (EventTrigger's part).
    public static Dictionary<Button, UnityAction[]> holds = new Dictionary<Button, UnityAction[]>();

    public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the new object's local values rather than its world position, so
            // the x and y set below are relative to the parent; with no parent they are world
            // coordinates, and z is always 0.
            g.transform.SetParent(parent, false);
        }
        g.transform.localPosition = new Vector3(x, y, 0f);
        return g;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0f, float y = 0f) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    public static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Button Btn(string name, Transform parent, UnityAction call)
    {
        Button b = Add<Button>(name, parent);
        b.gameObject.AddComponent<Image>();
        if (call != null)
        {
            b.onClick.AddListener(call);
        }
        return b;
    }

    public static Toggle Tgl(string name, Transform parent, UnityAction<bool> call)
    {
        Toggle t = Add<Toggle>(name, parent);
        // The toggle is switched on before its listener is added, so starting on calls nothing.
        t.isOn = true;
        t.onValueChanged.AddListener(call);
        return t;
    }

    public static CircleCollider2D Circle(GameObject g, float radius, bool trigger)
    {
        CircleCollider2D c = g.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    // An animator whose clip calls one method at its end: once, or over and over when loop is set.
    public static Animator Anim(GameObject g, float length, string method, bool loop = false)
    {
        Animator a = g.AddComponent<Animator>();
        // A null method gives a clip with no events; otherwise its single event sits at time equal
        // to length, so Anim(g, 0.6f, "SetClose") calls SetClose at 0.6 s.
        AnimationEvent[] events = method == null ? new AnimationEvent[0] : new[] { new AnimationEvent { time = length, functionName = method } };
        a.clip = new AnimationClip { length = length, loop = loop, events = events };
        return a;
    }

    public static Sprite Blank(string name)
    {
        return Resources.Load<Sprite>(name);
    }

    public static AudioClip Clip(string name, float seconds)
    {
        // One channel at 1000 samples per second, so the sample count is seconds times 1000,
        // truncated: 0.3 s gives 300 samples and 60 s gives 60000.
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }
}
