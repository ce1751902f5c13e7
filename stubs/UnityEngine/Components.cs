// Stand-in for the Unity engine: the built-in components, which print what a player would see or
// hear instead of drawing and playing it.
using System.Collections.Generic;

namespace UnityEngine;

public class Animator : Component
{
    Dictionary<string, bool> bools = new();

    public void SetBool(string parameter, bool value)
    {
        bools.TryGetValue(parameter, out bool old);
        if (old != value)
        {
            Engine.Print($"{name}: {parameter} = {value}");
        }
        bools[parameter] = value;
    }

    public void CrossFade(string stateName, float transitionDuration) => Engine.Print($"{name}: cross-fade to {stateName}");
}

public class AudioSource : Component
{
    public AudioClip clip;

    public void Play() => Engine.Print($"{name}: plays {clip?.name}");
}

// A blank placeholder for a sound, known by its name.
public class AudioClip : Object
{
    public string name;

    public AudioClip(string name)
    {
        this.name = name;
    }
}

// A blank placeholder for a picture, known by its name.
public class Sprite : Object
{
    public string name;

    public Sprite(string name)
    {
        this.name = name;
    }
}

public enum ForceMode2D
{
    Force,
    Impulse
}

// A body of mass 1 that gravity pulls down; Engine moves it and lands it on solid boxes.
public class Rigidbody2D : Component
{
    internal Vector3 velocity;

    public void AddForce(Vector2 force, ForceMode2D mode)
    {
        velocity += (Vector3)force * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
    }
}

public class Collider2D : Component
{
    public bool enabled = true;
    public bool isTrigger;
}

// An axis-aligned box of size around position + offset.
public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1f, 1f);
    public Vector2 offset;

    internal Vector3 min => transform.position + (Vector3)offset - (Vector3)size * 0.5f;
    internal Vector3 max => transform.position + (Vector3)offset + (Vector3)size * 0.5f;
}

public class Collision2D
{
    public GameObject gameObject { get; internal set; }
}
