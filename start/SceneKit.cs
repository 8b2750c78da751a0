// The start's small toolkit for scene set-ups: what the editor does when a scene is laid out
// (objects, components, inspector values, wired buttons, placeholder art).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Kit
{
    /// <summary>A game object under a parent, with components.</summary>
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    /// <summary>A UI object (RectTransform) under a parent, with components.</summary>
    public static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        foreach (Type t in components) go.AddComponent(t);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    /// <summary>The same object, made inactive (templates, hidden panels).</summary>
    public static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent)
    {
        Image i = Ui(name, parent, typeof(Image)).GetComponent<Image>();
        i.sprite = new Sprite();
        return i;
    }

    /// <summary>A button whose onClick calls target.method, as wired in the inspector.</summary>
    public static Button Btn(string name, Transform parent, UnityEngine.Object target, string method)
    {
        Button b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (target != null) b.onClick.AddPersistentListener(target, method);
        return b;
    }

    /// <summary>A button whose onClick calls target.method with a fixed argument.</summary>
    public static Button Btn(string name, Transform parent, UnityEngine.Object target, string method, object argument)
    {
        Button b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        b.onClick.AddPersistentListener(target, method, argument);
        return b;
    }

    /// <summary>A button that starts a coroutine of target (its IEnumerator method, by name).</summary>
    public static Button Co(string name, Transform parent, MonoBehaviour target, string routine) =>
        Btn(name, parent, target, routine);

    /// <summary>A button that shows or hides a panel (GameObject.SetActive).</summary>
    public static Button Show(string name, Transform parent, GameObject panel, bool value) =>
        Btn(name, parent, panel, "SetActive", value);

    public static Toggle Tgl(string name, Transform parent, bool isOn, UnityEngine.Object target, string method)
    {
        Toggle t = Ui(name, parent, typeof(Toggle)).GetComponent<Toggle>();
        t.isOn = isOn;
        if (target != null) t.onValueChanged.AddPersistentListener(target, method);
        return t;
    }

    public static InputField Field(string name, Transform parent, UnityEngine.Object target = null, string method = null)
    {
        InputField f = Ui(name, parent, typeof(InputField)).GetComponent<InputField>();
        if (target != null) f.onEndEdit.AddPersistentListener(target, method);
        return f;
    }

    /// <summary>A blank placeholder (effect, model, sound), inactive as a template.</summary>
    public static GameObject Blank(string name, Transform parent = null) => Off(Obj(name, parent));

    public static ObjectLink Link(GameObject go, params GameObject[] objects)
    {
        ObjectLink link = go.AddComponent<ObjectLink>();
        link._object = objects;
        return link;
    }

    public static SpriteLink Sprites(GameObject go, int count)
    {
        SpriteLink link = go.AddComponent<SpriteLink>();
        link._spritese = new Sprite[count];
        for (int i = 0; i < count; i++) link._spritese[i] = new Sprite { name = go.name + "_" + i };
        return link;
    }

    /// <summary>Placeholder sounds: inactive blanks, one for each number used.</summary>
    public static ObjectLink Sounds(GameObject go, int count)
    {
        GameObject[] sounds = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            sounds[i] = Blank("Sound_" + i, go.transform);
            sounds[i].AddComponent<destroyMe>().deathtimer = 1f;
        }
        return Link(go, sounds);
    }

    /// <summary>A data file from src/Resources, copied beside the program.</summary>
    public static TextAsset Data(string file) =>
        new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", file))) { name = Path.GetFileNameWithoutExtension(file) };

    /// <summary>The shared language table holder (lives on through DontDestroyOnLoad).</summary>
    public static LanguageDataLoad Language()
    {
        LanguageDataLoad l = Obj("LanguageDataLoad", null).AddComponent<LanguageDataLoad>();
        l.LanguageData = Data("LanguageData.xml");
        l._lastTextIdNum = 40;
        return l;
    }

    /// <summary>A label that LanguageState fills from the language table.</summary>
    public static Text Lang(string name, Transform parent, int textId)
    {
        Text t = Label(name, parent);
        t.gameObject.AddComponent<LanguageState>()._textId = textId;
        return t;
    }

    /// <summary>A Text that also plays a tween on DOPlay and friends.</summary>
    public static Text TweenLabel(string name, Transform parent)
    {
        Text t = Label(name, parent);
        t.gameObject.AddComponent<DG.Tweening.DOTweenAnimation>();
        return t;
    }

    /// <summary>Registers the prefabs that Resources.Load asks for in both scenes.</summary>
    public static void Prefabs()
    {
        for (int i = 0; i < 12; i++)
        {
            GameObject head = Obj("PlayerHead_" + i, null, typeof(Renderer), typeof(MaterialLink));
            head.GetComponent<MaterialLink>()._materials = new[] { new Material(), new Material() };
            head.GetComponent<Renderer>().material = head.GetComponent<MaterialLink>()._materials[0];
            EngineHost.RegisterResource("PlayerHead/PlayerHead_" + i, head);
        }
        for (int i = 0; i < 6; i++)
        {
            GameObject weapon = Obj("Weapon_" + i, null);
            Obj("BulletSpawn", weapon.transform).transform.localPosition = new Vector3(0, 0, 1);
            EngineHost.RegisterResource("Weapon/Weapon_" + i, weapon);
        }
    }
}
