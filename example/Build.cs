using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers for making a scene's objects the way the editor would: named objects in a tree,
/// components with their inspector fields, buttons wired to script methods.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> wire = null) where T : Component
    {
        T component = go.AddComponent<T>();
        if (wire != null)
        {
            wire(component);
        }
        return component;
    }

    public static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        Text label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A panel with one Text child, as the popups and messages are made.
    /// </summary>
    public static GameObject Panel(string name, GameObject parent, bool active = false, string text = "")
    {
        GameObject panel = Obj(name, parent, active);
        Label(name + "Text", panel, text);
        return panel;
    }

    public static Button Btn(string name, GameObject parent, params UnityAction[] onClick)
    {
        Button button = Obj(name, parent).AddComponent<Button>();
        foreach (UnityAction action in onClick)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }

    public static InputField Field(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<InputField>();
    }

    public static Image Img(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<Image>();
    }

    /// <summary>
    /// Missing art: a blank placeholder sprite.
    /// </summary>
    public static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero, 100f);
        sprite.name = name;
        return sprite;
    }
}
