// The start's commands, one a line, as a player's touches and keys would reach the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Objects on which "drag" has begun a drag that "release" has not yet ended.
    /// </summary>
    static readonly HashSet<GameObject> _dragging = new HashSet<GameObject>();

    /// <summary>Runs one command line; returns what it prints (empty for none).</summary>
    public static string Execute(string line)
    {
        // Words are split on spaces with empty entries dropped, so a blank line prints nothing.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return string.Empty;
        switch (w[0])
        {
            case "wait":
                // Seconds are parsed with the invariant culture, so "0.5" works whatever the
                // machine's locale.
                EngineHost.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                return string.Empty;
            case "key":
                // Key names match KeyCode members ignoring case, so "escape" gives KeyCode.Escape.
                EngineHost.SendKey(Enum.Parse<KeyCode>(w[1], true));
                EngineHost.Run(Time.fixedDeltaTime);
                return string.Empty;
            case "prefs":
                return Prefs(w.Length > 1 ? w[1] : null);
            case "show":
                return Show(w[1]);
        }
        // Every command from here on names an object in w[1]. If no active object matches, a
        // message is returned and nothing runs.
        GameObject go = Find(w[1]);
        if (go == null) return "no active object " + w[1];
        switch (w[0])
        {
            case "click":
                // A toggle has its isOn flipped. Otherwise the object's Button onClick runs, and
                // an object with neither does nothing.
                if (go.GetComponent<Toggle>() is Toggle t) t.isOn = !t.isOn;
                else go.GetComponent<Button>()?.onClick.Invoke();
                break;
            case "send":
                // The words from the fourth on are joined back into one argument; for example,
                // "send PlayScene ToggleControlType 1" passes int 1.
                if (w.Length > 3) go.SendMessage(w[2], Arg(string.Join(" ", w.Skip(3))));
                else go.SendMessage(w[2]);
                break;
            case "type":
                InputField f = go.GetComponent<InputField>();
                // The text is everything after the object name and one space, with inner spaces
                // kept: "type Input_Coupon AB 12" gives "AB 12". The search starts at index 5,
                // past "type ", so the command word itself is never matched.
                f.text = w.Length > 2 ? line.Trim().Substring(line.Trim().IndexOf(w[1], 5, StringComparison.Ordinal) + w[1].Length + 1) : string.Empty;
                // onEndEdit then receives the text, as if editing had just finished.
                f.onEndEdit.Invoke(f.text);
                break;
            case "press":
                // Every pointer-down handler on the object gets a fresh, empty event.
                foreach (IPointerDownHandler h in EngineHost.Components(go).OfType<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData());
                break;
            case "release":
                foreach (IPointerUpHandler h in EngineHost.Components(go).OfType<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
                // End-drag is sent only if a drag had begun on this object.
                if (_dragging.Remove(go))
                    foreach (IEndDragHandler h in EngineHost.Components(go).OfType<IEndDragHandler>()) h.OnEndDrag(new PointerEventData());
                break;
            case "drag":
                PointerEventData data = new PointerEventData { position = new Vector2(float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture)) };
                // The first drag on an object only begins it; later drags move it. For example,
                // "drag X 10 20" then "drag X 30 20" gives OnBeginDrag at (10, 20), then OnDrag at
                // (30, 20).
                if (_dragging.Add(go))
                    foreach (IBeginDragHandler h in EngineHost.Components(go).OfType<IBeginDragHandler>()) h.OnBeginDrag(data);
                else
                    foreach (IDragHandler h in EngineHost.Components(go).OfType<IDragHandler>()) h.OnDrag(data);
                break;
            case "touch":
                // Both objects must be found active before the touch is sent.
                GameObject other = Find(w[2]);
                if (other == null) return "no active object " + w[2];
                EngineHost.Touch(go, other);
                break;
            default:
                return "unknown command " + w[0];
        }
        // Every object command ends by advancing the engine one fixed step.
        EngineHost.Run(Time.fixedDeltaTime);
        return string.Empty;
    }

    /// <summary>The active object of that name; "NAME#N" picks the Nth (from 0) of several of that name.</summary>
    static GameObject Find(string name)
    {
        // Only the last # splits the name. "Bullet#2" returns the third object named Bullet, and
        // an index past the end returns null.
        int hash = name.LastIndexOf('#');
        if (hash < 0) return GameObject.Find(name);
        GameObject[] all = EngineHost.FindAll(name.Substring(0, hash));
        int index = int.Parse(name.Substring(hash + 1));
        return index < all.Length ? all[index] : null;
    }

    static object Arg(string text)
    {
        // The order of these checks matters: "3" becomes an int, "2.5" a float, "true" or "False"
        // a bool, then an active object with that name, and otherwise the text itself.
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        if (bool.TryParse(text, out bool b)) return b;
        return (object)GameObject.Find(text) ?? text;
    }

    static string Show(string name)
    {
        // Names with # go through Find; other names go through EngineHost.FindAny.
        GameObject go = name.Contains('#') ? Find(name) : EngineHost.FindAny(name);
        if (go == null) return name + ": none";
        StringBuilder sb = new StringBuilder(name + ": active=" + go.activeInHierarchy);
        // Newlines are escaped so that each object prints on one line.
        if (go.GetComponent<Text>() is Text t) sb.Append(" text=\"" + t.text.Replace("\n", "\\n") + "\"");
        if (go.GetComponent<InputField>() is InputField f) sb.Append(" input=\"" + f.text + "\"");
        // Fill and alpha print with at most two decimals: 0.333 prints as 0.33 and 1 as 1.
        if (go.GetComponent<Image>() is Image i) sb.Append(" image=" + (i.sprite == null ? "none" : i.sprite.name ?? "sprite") + " fill=" + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
        if (go.GetComponent<Toggle>() is Toggle g) sb.Append(" isOn=" + g.isOn);
        if (go.GetComponent<TextMesh>() is TextMesh m) sb.Append(" textMesh=\"" + m.text + "\"");
        if (go.GetComponent<CanvasGroup>() is CanvasGroup c) sb.Append(" alpha=" + c.alpha.ToString("0.##", CultureInfo.InvariantCulture));
        if (go.GetComponent<Animator>() is Animator a) sb.Append(" animator=\"" + (a.calls.LastOrDefault() ?? "none") + "\"");
        if (go.GetComponent<DG.Tweening.DOTweenAnimation>() is DG.Tweening.DOTweenAnimation d) sb.Append(" tween=\"" + (d.Calls.LastOrDefault() ?? "none") + "\"");
        sb.Append(" position=" + go.transform.position);
        sb.Append(" rotation=" + go.transform.eulerAngles);
        return sb.ToString();
    }

    static string Prefs(string key)
    {
        if (key != null) return key + "=" + (PlayerPrefs.HasKey(key) ? PrefsValue(key) : "(none)");
        // With no key given, every key prints in ordinal order, one per line, so uppercase names
        // sort before lowercase ones.
        return string.Join("\n", EngineHost.Prefs.Keys.OrderBy(k => k, StringComparer.Ordinal).Select(k => k + "=" + PrefsValue(k)));
    }

    /// <summary>
    /// The invariant culture makes float values print with a dot.
    /// </summary>
    static string PrefsValue(string key) => Convert.ToString(EngineHost.Prefs[key], CultureInfo.InvariantCulture);
}
