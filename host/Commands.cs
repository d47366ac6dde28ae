/*
 * The player's commands: tap, wait, press, hold, show, pause. Each returns what it prints.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Parsing and printing use the invariant culture, so "0.5" is read and positions are printed
    /// with a dot whatever the system locale.
    /// </summary>
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    public static string Run(string line)
    {
        // A null separator array splits on any whitespace, and empty entries are dropped, so "tap
        // 1.5 2" becomes three words.
        string[] w = line.Trim().Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # print nothing.
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return "";
        }
        float a, b;
        switch (w[0])
        {
            case "tap":
                // A known command with the wrong word count or a non-numeric argument breaks out
                // of the switch and ends at the malformed message below.
                if (w.Length != 3 || !Num(w[1], out a) || !Num(w[2], out b))
                {
                    break;
                }
                Vector2 v = new Vector2(a, b);
                // Mouse down and mouse up each get their own frame, so the press and the release
                // fall on separate frames.
                UnityPlayer.SetMouse(v, true);
                UnityPlayer.Frame();
                UnityPlayer.SetMouse(v, false);
                UnityPlayer.Frame();
                return "";
            case "wait":
                if (w.Length != 2 || !Num(w[1], out a))
                {
                    break;
                }
                Wait(a);
                return "";
            case "press":
                if (w.Length != 2)
                {
                    break;
                }
                // A negative hold marks a plain press with no waiting.
                return Press(w[1], -1f);
            case "hold":
                if (w.Length != 3 || !Num(w[2], out a))
                {
                    break;
                }
                return Press(w[1], a);
            case "show":
                if (w.Length != 1)
                {
                    break;
                }
                return Show();
            case "pause":
                if (w.Length != 1)
                {
                    break;
                }
                UnityPlayer.Pause();
                return "";
            default:
                return "unknown command: " + line.Trim() + "\n";
        }
        return "malformed: " + line.Trim() + "\n";
    }

    static bool Num(string s, out float f)
    {
        return float.TryParse(s, NumberStyles.Float, inv, out f);
    }

    static void Wait(float seconds)
    {
        // Frames run until Time.time reaches the start time plus seconds, less a 0.0001 margin so
        // that a time a rounding error short still ends the loop; zero or negative seconds run no
        // frame.
        float end = Time.time + seconds - 0.0001f;
        while (Time.time < end)
        {
            UnityPlayer.Frame();
        }
    }

    // Every live object, depth first from the roots.
    static List<Transform> All()
    {
        List<Transform> list = new List<Transform>();
        // The delegate is declared null first so that the lambda can call itself for each child.
        System.Action<Transform> walk = null;
        walk = t =>
        {
            list.Add(t);
            for (int i = 0; i < t.childCount; i++)
            {
                walk(t.GetChild(i));
            }
        };
        // Roots is copied to an array before the walk, and null entries are skipped.
        foreach (GameObject g in UnityPlayer.Roots.ToArray())
        {
            if (g != null)
            {
                walk(g.transform);
            }
        }
        return list;
    }

    static string PathOf(Transform t)
    {
        string p = t.name;
        for (Transform q = t.parent; q != null; q = q.parent)
        {
            p = q.name + "/" + p;
        }
        return p;
    }

    static int Index(Transform t)
    {
        for (int i = 0; t.parent != null && i < t.parent.childCount; i++)
        {
            if (t.parent.GetChild(i) == t)
            {
                return i;
            }
        }
        return -1;
    }

    // The path's segments match the end of t's path; a number k picks the k-th child.
    static bool Matches(Transform t, string[] seg)
    {
        // Each segment must equal the object's name or be an integer equal to its sibling index,
        // checked from the last segment upward. "ContentBG/1/KyokaButton" matches a KyokaButton
        // whose parent is ContentBG's second child; a path longer than the object's depth fails
        // once t runs out.
        for (int i = seg.Length - 1; i >= 0; i--, t = t.parent)
        {
            int k;
            if (t == null || (t.name != seg[i] && !(int.TryParse(seg[i], out k) && Index(t) == k)))
            {
                return false;
            }
        }
        return true;
    }

    // press (hold < 0) or hold for that many seconds.
    static string Press(string name, float hold)
    {
        string[] seg = name.Split('/');
        Selectable found = null;
        foreach (Transform t in All())
        {
            Selectable s = (Selectable)t.GetComponent<Button>() ?? t.GetComponent<Toggle>();
            // The first match is kept unless it is inactive and a later match is active, so the
            // result is the first active match, or the first inactive one when none is active; a
            // bare "CloseButton" reaches whichever CloseButton comes first among open panels.
            if (s != null && Matches(t, seg) && (found == null || (!found.gameObject.activeInHierarchy && s.gameObject.activeInHierarchy)))
            {
                found = s;
            }
        }
        if (found == null)
        {
            return "no " + name + "\n";
        }
        if (!found.gameObject.activeInHierarchy)
        {
            return name + " is inactive\n";
        }
        if (!found.interactable)
        {
            return name + " is not interactable\n";
        }
        Button button = found as Button;
        // Buttons with registered hold handlers get the down handler, the wait and the up handler;
        // toggles and other buttons only wait. If the hold has left the target inactive or not
        // interactable, no click follows.
        if (hold >= 0f)
        {
            UnityEngine.Events.UnityAction[] calls = null;
            bool held = button != null && Build.holds.TryGetValue(button, out calls);
            if (held)
            {
                calls[0]();
            }
            Wait(hold);
            if (held)
            {
                calls[1]();
            }
            if (!found.interactable || !found.gameObject.activeInHierarchy)
            {
                return "";
            }
        }
        if (button != null)
        {
            button.onClick.Invoke();
        }
        else
        {
            // Setting isOn on a Unity Toggle fires its onValueChanged listeners.
            Toggle toggle = (Toggle)found;
            toggle.isOn = !toggle.isOn;
        }
        UnityPlayer.Frame();
        return "";
    }

    /// <summary>
    /// True when t or any ancestor has a name ending in "Canvas", such as CommonCanvas or
    /// EffectCanvas.
    /// </summary>
    static bool UnderCanvas(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            if (t.name.EndsWith("Canvas"))
            {
                return true;
            }
        }
        return false;
    }

    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        // Sections print in a fixed order: scene, texts, buttons and toggles, background music,
        // then world objects.
        sb.Append("scene ").Append(SceneManager.GetActiveScene().name).Append('\n');
        List<Transform> all = All();
        foreach (Transform t in all)
        {
            Text text = t.GetComponent<Text>();
            if (text != null && t.gameObject.activeInHierarchy)
            {
                // Newlines inside a text are escaped so that each text stays on one output line.
                sb.Append("text ").Append(PathOf(t)).Append(": ").Append((text.text ?? "").Replace("\n", "\\n")).Append('\n');
            }
        }
        foreach (Transform t in all)
        {
            Button button = t.GetComponent<Button>();
            Toggle toggle = t.GetComponent<Toggle>();
            if (!t.gameObject.activeInHierarchy || (button == null && toggle == null))
            {
                continue;
            }
            Selectable s = (Selectable)button ?? toggle;
            sb.Append(button != null ? "button " : "toggle ").Append(PathOf(t));
            // Toggles add on or off; a selectable that is not interactable also gets " (off)".
            sb.Append(toggle != null ? (toggle.isOn ? " on" : " off") : "").Append(s.interactable ? "" : " (off)").Append('\n');
        }
        foreach (Transform t in all)
        {
            SoundManager sound = t.GetComponent<SoundManager>();
            if (sound == null || !t.gameObject.activeInHierarchy)
            {
                continue;
            }
            foreach (AudioSource source in t.GetComponents<AudioSource>())
            {
                if (source.loop)
                {
                    sb.Append("bgm ").Append(source.isPlaying && source.clip != null ? source.clip.name : "none");
                    sb.Append(" bgmMute=").Append(sound.volume.bgmMute ? "true" : "false").Append(" seMute=").Append(sound.volume.seMute ? "true" : "false").Append('\n');
                    break;
                }
            }
            // Only the first active SoundManager is reported, and only its first looping source;
            // this break ends the search even when that manager has no looping source, in which
            // case no bgm line prints.
            break;
        }
        foreach (Transform t in all)
        {
            Collider2D col = t.GetComponent<Collider2D>();
            // World objects are those with an enabled collider, active in the hierarchy, with no
            // canvas-named ancestor and no EnemyHani component.
            if (col == null || !col.enabled || !t.gameObject.activeInHierarchy || UnderCanvas(t) || t.GetComponent<EnemyHani>() != null)
            {
                continue;
            }
            Vector3 p = t.position;
            sb.Append("object ").Append(t.name).Append(" (").Append(p.x.ToString("0.00", inv)).Append(", ").Append(p.y.ToString("0.00", inv)).Append(')');
            Enemy enemy = t.GetComponent<Enemy>();
            if (enemy != null && enemy.status != null)
            {
                sb.Append(" hp ").Append(enemy.status.hp);
            }
            sb.Append('\n');
        }
        return sb.ToString();
    }
}
