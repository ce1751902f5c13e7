// Stand-in for the Unity engine: the frame loop, box physics, scenes and quitting. Engine is the
// host's side of it: a host registers scene builders, holds keys and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static Dictionary<string, Action> scenes = new();
    internal static List<Routine> routines = new();
    internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();
    internal static bool loading;

    public static bool quit { get; internal set; }

    // Registers the builder that makes the named scene's objects (the build settings).
    public static void AddScene(string name, Action build) => scenes[name] = build;

    // Holds the key down during the next frame.
    public static void Hold(string key) => Input.held.Add(key);

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
        {
            Frame();
        }
    }

    public static void Frame()
    {
        Time.now += Time.deltaTime;
        var scripts = Scene<MonoBehaviour>();
        foreach (var script in scripts.Where(s => !s.started))
        {
            script.started = true;
            Send(script, "Start");
        }
        Physics();
        foreach (var script in scripts.Where(s => !s.destroyed))
        {
            Send(script, "Update");
        }
        // Routines resume after Update: WaitForSeconds once its time has passed, WaitForEndOfFrame
        // in the same frame.
        foreach (var routine in routines.ToArray())
        {
            bool due = Time.now >= routine.resumeAt - 1e-6;
            if (routine.owner.destroyed || routine.owner.gameObject.activeInHierarchy && due && !Step(routine))
            {
                routines.Remove(routine);
            }
        }
        Input.held.Clear();
    }

    internal static T[] Scene<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

    // Moves bodies and lands them on solid boxes, then sends each touch that begins.
    static void Physics()
    {
        var boxes = Scene<BoxCollider2D>().Where(b => b.enabled).ToArray();
        foreach (var body in Scene<Rigidbody2D>())
        {
            var box = body.GetComponent<BoxCollider2D>();
            float bottom = box.min.y;
            body.velocity += new Vector3(0f, -9.81f) * Time.deltaTime;
            body.transform.position += body.velocity * Time.deltaTime;
            foreach (var solid in boxes.Where(b => b != box && !b.isTrigger && !box.isTrigger && body.velocity.y <= 0f && bottom >= b.max.y - 1e-4f && Overlaps(box, b)))
            {
                body.transform.position += new Vector3(0f, solid.max.y - box.min.y);
                body.velocity = new Vector3();
            }
        }
        var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        for (int i = 0; i < boxes.Length; i++)
        {
            for (int j = i + 1; j < boxes.Length; j++)
            {
                if (boxes[i].gameObject != boxes[j].gameObject && Overlaps(boxes[i], boxes[j]))
                {
                    now.Add((boxes[i], boxes[j]));
                }
            }
        }
        foreach (var (a, b) in now.Except(touching).ToArray())
        {
            if (a.enabled && b.enabled)
            {
                Touch(a, b);
                Touch(b, a);
            }
        }
        touching = now;
    }

    static bool Overlaps(BoxCollider2D a, BoxCollider2D b) =>
        a.min.x <= b.max.x + 1e-4f && b.min.x <= a.max.x + 1e-4f && a.min.y <= b.max.y + 1e-4f && b.min.y <= a.max.y + 1e-4f;

    static void Touch(Collider2D self, Collider2D other)
    {
        bool trigger = self.isTrigger || other.isTrigger;
        foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
        {
            Send(script, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
        }
    }

    // Calls the script's message method if it has one; an exception is printed and the game goes
    // on, as in the engine.
    static void Send(MonoBehaviour script, string message, params object[] args)
    {
        try
        {
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }
        catch (TargetInvocationException e)
        {
            Print(e.InnerException.Message);
        }
    }

    // Awake on each script, here and below, that is active and not yet awake.
    internal static void Wake(GameObject gameObject)
    {
        if (gameObject.activeInHierarchy)
        {
            foreach (var script in gameObject.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToArray())
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            foreach (Transform child in gameObject.transform)
            {
                Wake(child.gameObject);
            }
        }
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
    {
        var routine = new Routine { owner = owner, body = body };
        if (Step(routine))
        {
            routines.Add(routine);
        }
    }

    static bool Step(Routine routine)
    {
        if (!routine.body.MoveNext())
        {
            return false;
        }
        routine.resumeAt = Time.now + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
        return true;
    }

    internal static void Print(string line)
    {
        if (!loading)
        {
            Console.WriteLine($"[{Time.now.ToString("0.00", CultureInfo.InvariantCulture)}] {line}");
        }
    }
}

class Routine
{
    public MonoBehaviour owner;
    public IEnumerator body;
    public double resumeAt;
}

public static class Application
{
    public static void Quit()
    {
        Engine.Print("quit");
        Engine.quit = true;
    }
}
