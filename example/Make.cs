// Helpers for building scenes in code: the objects, components and wiring that Unity's scene files
// would hold. Art and sound are blank: clips have a name and a length.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    public static Text Text(GameObject parent, string name, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(GameObject parent, string name, bool active = true)
    {
        return Obj(name, parent, active: active).AddComponent<Image>();
    }

    public static Button Button(GameObject parent, string name, UnityAction onClick = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>The engine's event trigger on a button: what its press and release call.</summary>
    public static void Pointer(GameObject button, UnityAction down, UnityAction up)
    {
        PointerTrigger trigger = button.AddComponent<PointerTrigger>();
        trigger.down = down;
        trigger.up = up;
    }

    public static AudioClip Sound(string name, float length = 0.2f) { return AudioClip.Create(name, length); }

    public static Animation Animation(GameObject go, params AnimationClip[] clips)
    {
        Animation a = go.AddComponent<Animation>();
        foreach (AnimationClip c in clips) a.AddClip(c, c.name);
        return a;
    }

    public static AnimationClip Clip(string name, float length = 0.5f) { return AnimationClip.Create(name, length); }

    public static SphereCollider Sphere(GameObject go, float radius, bool trigger = false)
    {
        SphereCollider c = go.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>An object kept out of the scene, for Instantiate to copy.</summary>
    public static GameObject Prefab(string name) { return Engine.Prefab(new GameObject(name)); }
}

/// <summary>Stands in for the engine's event trigger: the host's press and release call these.</summary>
public class PointerTrigger : MonoBehaviour
{
    public UnityAction down, up;
}
