// Helpers for building the scenes in code: what Unity's scene and prefab files would hold.
using System;
using UnityEngine;

public static class B
{
    // Prefabs live under an inactive root, as nothing under it runs; made anew for each scene.
    public static Transform Prefabs;

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    public static GameObject Prefab(string name)
    {
        if (Prefabs == null)
        {
            var root = new GameObject("Prefabs");
            root.SetActive(false);
            Prefabs = root.transform;
        }
        return Obj(name, Prefabs);
    }

    public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
    {
        T c = go.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    public static GameObject Button(string name, Transform parent, Action<string> onClick, bool active = true)
    {
        GameObject go = Obj(name, parent);
        go.Add<ClickButton>(b => b.onClick = onClick);
        go.SetActive(active);
        return go;
    }

    public static Sprite Art(string name = "blank") => new Sprite { name = name };

    public static AudioClip Clip(string name) => new AudioClip { name = name };
}
