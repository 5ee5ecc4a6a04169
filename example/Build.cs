/*
 * Builds scene objects, components and named assets in code so the scene builders can put whole
 * scenes together without scene files. Obj is the base: it creates a GameObject with the given
 * component types, optionally parents it, and sets its own active flag. Add, Text and Button build
 * on Obj to add one component to the new object. The asset helpers create a Sprite, Texture,
 * Material or AudioClip with only its name set; Sprites numbers a series of them by suffix.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers that the scene builders use in place of Unity's scene files. Art is a blank
/// placeholder named for what it stands for.
/// </summary>
static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        // The flag is set after parenting, so an object passed active = false is inactive itself,
        // whatever its parent's state.
        go.SetActive(active);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, Vector3 position, params Type[] types)
    {
        GameObject go = Obj(name, parent, true, types);
        // With no parent the local position is the world position, so root objects land exactly at
        // the given point.
        go.transform.localPosition = position;
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static Button Button(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        // The Image is added before the Button. Scenes.Product reads this Image back as a
        // product's status image.
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    public static Dialogues Dialogue(DialogueType type, GameObject dialogue, params MusicSoundStates[] states)
    {
        return new Dialogues { dialogue_name = type, dialogue = dialogue, music_sound_states = states };
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    public static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            // The index is appended to the name, so Sprites("Weather", 5) yields Weather0 through
            // Weather4.
            sprites[i] = Sprite(name + i);
        }
        return sprites;
    }

    public static Texture Texture(string name)
    {
        return new Texture { name = name };
    }

    public static Material Material(string name)
    {
        return new Material { name = name };
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
