// A plain stand-in for the game engine, written from what the scripts in src/ call: it keeps a scene's
// objects and runs their frames, with box colliders and falling bodies. It draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3 {
    public float x, y, z;
    public static Vector3 zero;
    public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Quaternion { public static Quaternion identity; }
public enum KeyCode { Space }

public struct LayerMask {
    public int value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public static class Mathf {
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
}

/// <summary>
/// deltaTime stays at 1/64 s on every frame here, where Unity measures each frame's real duration.
/// </summary>
public static class Time { public static float deltaTime = 1f / 64f, time; }

public static class Random {
    static readonly System.Random random = new System.Random();
    public static float Range(float min, float max) => min + (max - min) * random.NextSingle();
}

// Set by the host for the next frame; the presses last that frame only.
public static class Input {
    public static bool mouseHeld, mouseDown, spaceDown;
    public static Vector3 mousePosition;
    public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    public static bool GetKeyDown(KeyCode key) => key == KeyCode.Space && spaceDown;
}

public class Object {
    internal bool destroyed;
    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
        // Only the object and its components are copied, and the rotation argument is ignored.
        // Unity also copies child objects and gives the copy the rotation passed in.
        var copy = (GameObject)original.MemberwiseClone();
        copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
        copy.components.ForEach(c => c.gameObject = copy);
        copy.transform.position = position;
        Engine.objects.Add(copy);
        return copy;
    }

    public static void Destroy(GameObject obj) => Engine.destroying.Add(obj);
}

public class GameObject : Object {
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    internal List<Component> components = new();

    // An original for Instantiate is made with inScene false.
    public GameObject(bool inScene = true) {
        AddComponent<Transform>();
        if (inScene) Engine.objects.Add(this);
    }

    public Transform transform => GetComponent<Transform>();
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new() {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component {
    public Transform parent;
    public Vector3 localPosition, eulerAngles;

    public Vector3 position {
        // Parent rotation and scale are not applied, unlike Unity's world position.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
}

public class MonoBehaviour : Component {
    internal bool started;

    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        Engine.invokes.Add((this, methodName, Time.time + time, repeatRate));

    internal void Call(string method, params object[] args) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class Camera : Component {
    public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

    /// <summary>
    /// The stub uses a fixed 100 pixels per unit from the camera's position, unlike Unity, which
    /// uses the camera's projection.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 point) => transform.position + new Vector3(point.x / 100f, point.y / 100f);
}

public class Rigidbody2D : Component { public Vector2 velocity; }

public class Collider2D : Component {
    public Vector2 size = new Vector2(1f, 1f);
    public bool isTrigger;

    // From a point to this box grown by a margin.
    internal float Distance(Vector2 p, Vector2 margin = default) {
        Vector3 c = transform.position;
        float dx = Math.Max(Math.Abs(p.x - c.x) - (size.x + margin.x) / 2, 0f), dy = Math.Max(Math.Abs(p.y - c.y) - (size.y + margin.y) / 2, 0f);
        return MathF.Sqrt(dx * dx + dy * dy);
    }
}

public static class Physics2D {
    public static float gravity = -9.81f;
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask) =>
        Engine.Live<Collider2D>().FirstOrDefault(c => (layerMask.value & 1 << c.gameObject.layer) != 0 && c.Distance(point) <= radius);

    // Moves bodies, lands falling ones on solid boxes, reports new trigger overlaps.
    internal static void Step() {
        HashSet<(Collider2D, Collider2D)> now = new();
        foreach (var body in Engine.Live<Rigidbody2D>().ToList()) {
            Transform t = body.transform;
            body.velocity.y += gravity * Time.deltaTime;
            t.position += new Vector3(body.velocity.x * Time.deltaTime, body.velocity.y * Time.deltaTime);
            var mine = body.GetComponent<Collider2D>();
            foreach (var other in Engine.Live<Collider2D>().Where(c => mine && c != mine && c.Distance(t.position, mine.size) == 0).ToList()) {
                Vector3 at = t.position, below = other.transform.position;
                if (!mine.isTrigger && !other.isTrigger && body.velocity.y <= 0 && at.y > below.y) {
                    t.position = new Vector3(at.x, below.y + (mine.size.y + other.size.y) / 2, at.z);
                    body.velocity.y = 0f;
                } else if ((mine.isTrigger || other.isTrigger) && now.Add((mine, other)) && !touching.Contains((mine, other))) {
                    // Only entering is reported. Unity also sends OnTriggerStay2D and
                    // OnTriggerExit2D, which this stub never calls.
                    foreach (var (to, from) in new[] { (mine, other), (other, mine) })
                        to.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call("OnTriggerEnter2D", from));
                }
            }
        }
        touching = now;
    }
}

// The host's side: the build list (names and builders), scene loads and the frame loop.
public static class Engine {
    public static readonly List<(string name, Action build)> buildList = new();
    public static readonly List<GameObject> objects = new();
    public static Action<string> loaded;
    internal static readonly List<(MonoBehaviour target, string method, float due, float rate)> invokes = new();
    internal static readonly List<GameObject> destroying = new();
    internal static int loading = -1;

    internal static IEnumerable<T> Live<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>());

    public static void Load(int index) {
        destroying.AddRange(objects);
        Remove();
        loading = -1;
        buildList[index].build();
        loaded?.Invoke(buildList[index].name);
    }

    public static void Frame() {
        Time.time += Time.deltaTime;
        var live = Live<MonoBehaviour>().ToList();
        foreach (var behaviour in live.Where(b => !b.started)) {
            behaviour.started = true;
            behaviour.Call("Start");
        }
        // FixedUpdate runs exactly once per frame here. Unity runs it on its own fixed timestep,
        // which can be zero or several times in a frame.
        live.ForEach(b => b.Call("FixedUpdate"));
        Physics2D.Step();
        live.ForEach(b => b.Call("Update"));
        for (int i = 0; i < invokes.Count; i++) {
            var (target, method, due, rate) = invokes[i];
            for (; due <= Time.time; due += rate) target.Call(method);
            invokes[i] = (target, method, due, rate);
        }
        Remove();
        Input.mouseDown = Input.spaceDown = false;
        if (loading >= 0) Load(loading);
    }

    static void Remove() {
        foreach (var o in destroying) {
            objects.Remove(o);
            o.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
        }
        destroying.Clear();
        invokes.RemoveAll(i => i.target.destroyed);
    }
}
