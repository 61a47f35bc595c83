// Stand-in for the Unity engine, which is not here: the frame loop, scene loading, input, the
// immediate-mode GUI and the static services that src/ calls. Frames are a fixed 0.02 s. Nothing
// leaves the machine: level loads, URLs, quitting and errors are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host drives: the build list, scene loads, frames, messages and input.</summary>
    public static class Engine
    {
        public static readonly List<(string name, Action build)> buildList = new List<(string name, Action build)>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly SortedDictionary<string, int> prefs = new SortedDictionary<string, int>();
        /// <summary>What the last frame's OnGUI drew.</summary>
        public static readonly List<Drawn> drawn = new List<Drawn>();
        /// <summary>A GUI click for the next frame, top-left origin.</summary>
        public static Vector2? click;
        public static KeyCode? keyUp;

        internal static int frames, levelFrames;
        private static readonly List<(IEnumerator routine, float resumeAt)> coroutines = new List<(IEnumerator, float)>();
        private static int? requestedLevel;

        /// <summary>Replaces the scene's objects with those the build makes; their Start runs on the next frame.</summary>
        public static void Load(int index, string name, Action build)
        {
            objects.Clear();
            coroutines.Clear();
            requestedLevel = null;
            levelFrames = 0;
            Application.loadedLevel = index;
            Application.loadedLevelName = name;
            Console.WriteLine("scene " + index + " " + name);
            build();
        }

        internal static void Request(int index)
        {
            if (index >= 0 && index < buildList.Count)
                requestedLevel = index;
            else
                Console.WriteLine("  not in the build list: nothing loads");
        }

        /// <summary>
        /// Start for scripts not started yet, FixedUpdate, Update, coroutines, OnGUI; then input is
        /// aged, time advances and a requested level loads.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour script in Scripts())
                if (!script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            foreach (MonoBehaviour script in Scripts()) Send(script, "FixedUpdate");
            foreach (MonoBehaviour script in Scripts()) Send(script, "Update");
            foreach (var coroutine in coroutines.ToArray())
                if (Time.time > coroutine.resumeAt)
                {
                    coroutines.Remove(coroutine);
                    Step(coroutine.routine);
                }

            drawn.Clear();
            GUI.Reset();
            foreach (MonoBehaviour script in Scripts()) Send(script, "OnGUI");

            click = null;
            keyUp = null;
            touches.RemoveAll(touch => touch.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++)
                touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
            frames++;
            levelFrames++;
            if (requestedLevel is int level)
                Load(level, buildList[level].name, buildList[level].build);
        }

        /// <summary>Calls the message on each of the object's components that has it.</summary>
        public static void Send(GameObject target, string message, params object[] arguments)
        {
            foreach (Component component in target.components.ToArray())
                Send(component, message, arguments);
        }

        internal static void Send(Component target, string message, params object[] arguments)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        /// <summary>Runs the coroutine to its next yield, and keeps it until its wait is over.</summary>
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        private static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public const float deltaTime = 0.02f;
        public static float time => Engine.frames * deltaTime;
        public static float timeSinceLevelLoad => Engine.levelFrames * deltaTime;
    }

    public struct Touch
    {
        public int fingerId;
        /// <summary>From the bottom left of the screen.</summary>
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static Touch[] touches => Engine.touches.ToArray();
        public static int touchCount => Engine.touches.Count;

        public static bool GetKeyUp(KeyCode key) => Engine.keyUp == key;
    }

    public enum ScreenOrientation { LandscapeLeft }

    public static class Screen
    {
        public static int width => 800;
        public static int height => 480;
        public static ScreenOrientation orientation { get; set; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadLevel(int index)
        {
            Console.WriteLine("LoadLevel " + index);
            Engine.Request(index);
        }

        public static void LoadLevel(string name)
        {
            Console.WriteLine("LoadLevel " + name);
            Engine.Request(Engine.buildList.FindIndex(scene => scene.name == name));
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static void Quit() => Console.WriteLine("Quit");
    }

    /// <summary>Kept in memory for the process.</summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string key) => Engine.prefs.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => Engine.prefs[key] = value;

        public static void Save() { }
    }

    public static class Resources
    {
        /// <summary>Reads the Resources folder beside the program: png, wav and ttf files load.</summary>
        public static Object Load(string path)
        {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            Object asset = Path.GetExtension(file) switch
            {
                ".png" => new Texture2D(),
                ".wav" => new AudioClip(),
                ".ttf" => new Font(),
                _ => null,
            };
            if (asset != null) asset.name = path;
            return asset;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
    }

    public class GUISkin { }

    /// <summary>One thing OnGUI drew: its kind, texture name or text, rect on screen, turn and alpha.</summary>
    public record struct Drawn(string kind, string what, Rect rect, float angle, float alpha)
    {
        public override string ToString() =>
            FormattableString.Invariant($"{kind} {what} {rect} turned {angle:0.##} alpha {alpha:0.##}");
    }

    /// <summary>Draws into Engine.drawn; a button is pressed when the frame's click falls in it on screen.</summary>
    public static class GUI
    {
        public static Matrix4x4 matrix;
        public static Color color;
        public static GUISkin skin;
        private static readonly Stack<Vector2> groups = new Stack<Vector2>();
        private static Vector2 offset;

        internal static void Reset()
        {
            matrix = Matrix4x4.identity;
            color = Color.white;
            groups.Clear();
            offset = Vector2.zero;
        }

        public static void DrawTexture(Rect position, Texture image) => Draw("texture", image?.name, position);

        public static void Box(Rect position, string text) => Draw("box", text, position);

        public static void Box(Rect position, string text, GUIStyle style) => Draw("box", style.normal.background?.name ?? text, position);

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect onScreen = Draw("button", style.normal.background?.name ?? text, position);
            if (!(Engine.click is Vector2 click && onScreen.Contains(click))) return false;
            Engine.click = null;
            return true;
        }

        public static void BeginGroup(Rect position)
        {
            groups.Push(offset);
            offset = new Vector2(offset.x + position.x, offset.y + position.y);
        }

        public static void EndGroup() => offset = groups.Pop();

        /// <summary>The rect moves with the group and with GUI.matrix, which turns it about its centre.</summary>
        private static Rect Draw(string kind, string what, Rect position)
        {
            Vector2 centre = matrix.MultiplyPoint(offset.x + position.x + position.width / 2, offset.y + position.y + position.height / 2);
            Rect onScreen = new Rect(centre.x - position.width / 2, centre.y - position.height / 2, position.width, position.height);
            float angle = MathF.Atan2(matrix[1, 0], matrix[0, 0]) * 180 / MathF.PI;
            Engine.drawn.Add(new Drawn(kind, what ?? "", onScreen, angle, color.a));
            return onScreen;
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivot) =>
            GUI.matrix = Matrix4x4.Translate(pivot.x, pivot.y) * Matrix4x4.RotateZ(angle) * Matrix4x4.Translate(-pivot.x, -pivot.y) * GUI.matrix;
    }
}
