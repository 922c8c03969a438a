// The start: does the Unity player's part. Registers the scene and prefab builders, loads the
// first scene, runs frames in real time and takes the commands typed on standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GamePlayer
{
    public static class Program
    {
        /// <summary>
        /// At 1/30 s, each Engine.Frame call advances about 33.3 ms, and Main paces itself to 30
        /// frames per real second.
        /// </summary>
        public const float FrameTime = 1f / 30;
        public const string FirstScene = "ServerScene";
        /// <summary>Frames run after each command: a scene that it loads starts before the next command, as a person can't tap sooner.</summary>
        public const int CommandFrames = 2;

        /// <summary>
        /// The reader thread is the only caller of Console.ReadLine and hands lines over through
        /// the BlockingCollection, so the main loop never blocks on input.
        /// </summary>
        public static void Main(string[] args)
        {
            Builders.Register();
            SceneManager.LoadScene(args.Length > 0 ? args[0] : FirstScene);
            var lines = new BlockingCollection<string>();
            // A background thread does not keep the process alive. At end of input it stops adding
            // lines, and the main loop keeps running frames until a quit is requested.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
            }) { IsBackground = true }.Start();
            var clock = Stopwatch.StartNew();
            // frames counts frames run; waitUntil is the game time, in seconds of frames, before
            // which no further command is taken.
            double frames = 0, waitUntil = 0;
            while (!Engine.QuitRequested)
            {
                string line;
                // After "wait 1.5" at frame 30 (1 s), waitUntil becomes 2.5, so the next command
                // is taken at frame 75.
                if (frames * FrameTime >= waitUntil && lines.TryTake(out line))
                {
                    float seconds = Commands.Run(line);
                    // Math.Max makes at least CommandFrames frames (2/30 s) run after every
                    // command, even when Run returns 0.
                    waitUntil = frames * FrameTime + Math.Max(seconds, CommandFrames * FrameTime);
                    // The check now fails because waitUntil lies at least two frames ahead, so the
                    // next pass runs a frame.
                    continue;
                }
                Engine.Frame(FrameTime);
                frames++;
                // If after 30 frames (1000 ms of game time) only 900 ms have elapsed, the loop
                // sleeps 100 ms. When the loop is behind, it does not sleep and catches up.
                int ahead = (int)(frames * FrameTime * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) Thread.Sleep(ahead);
            }
        }
    }

    /// <summary>
    /// The Player's commands, one a line. Run returns the seconds of frames that must pass before
    /// the next command (wait).
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Any exception in a command, including a missing word or a bad number, is printed and
        /// gives a wait of 0, so the loop carries on.
        /// </summary>
        public static float Run(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return 0;
            try
            {
                switch (words[0])
                {
                    case "click": Click(words[1], words[2], words.Skip(3).ToArray()); break;
                    case "press": Own<Button>(Active(words[1])).onClick.Invoke(); break;
                    case "type": Type(Active(words[1]), string.Join(" ", words.Skip(2))); break;
                    case "touch":
                        // Without both coordinates, the position is zero.
                        Vector2 pos = words.Length > 4 ? new Vector2(Number(words[3]), Number(words[4])) : Vector2.zero;
                        Engine.Pointer(Active(words[1]), words[2], pos);
                        break;
                    // The word must spell a KeyCode member exactly, since Enum.Parse here is
                    // case-sensitive.
                    case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
                    case "wait": return Number(words[1]);
                    case "show": Console.Write(Show()); break;
                    case "quit": Engine.QuitRequested = true; break;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                // InnerException unwraps the exception that MethodInfo.Invoke wraps in Click, so
                // the called method's own error is printed.
                Console.WriteLine("command failed: " + line + ": " + (e.InnerException ?? e));
            }
            return 0;
        }

        static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        static GameObject Active(string name)
        {
            // When several active objects share the name, the order of Engine.Live decides which
            // one is used.
            GameObject go = Engine.Live.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
            if (go == null) throw new ArgumentException("no active object " + name);
            return go;
        }

        static void Click(string component, string method, string[] args)
        {
            // Components that are not Behaviours, such as Transform, count as enabled; disabled
            // Behaviours are skipped.
            Component target = Engine.Live.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.GetComponents<Component>())
                .FirstOrDefault(c => c.GetType().Name == component && (!(c is Behaviour) || ((Behaviour)c).enabled));
            if (target == null) throw new ArgumentException("no active " + component);
            // First throws when no method has that name and argument count. Among overloads with
            // the same count, the first one returned wins.
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .First(x => x.Name == method && x.GetParameters().Length == args.Length);
            // Enums are parsed by member name; other types go through Convert.ChangeType with the
            // invariant culture, so "1.5" must use a dot.
            object[] values = m.GetParameters()
                .Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
                    : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            m.Invoke(target, values);
        }

        static void Type(GameObject go, string text)
        {
            // When the object has neither an InputField nor a Text, Own returns null, and the
            // resulting exception is reported by Run.
            InputField input = Own<InputField>(go);
            if (input != null) input.text = text;
            else Own<Text>(go).text = text;
        }

        /// <summary>
        /// The screen as text: the scene, then the path and text of every active object that shows one.
        /// </summary>
        public static string Show()
        {
            var screen = new System.Text.StringBuilder("scene " + Engine.ActiveScene + "\n");
            foreach (GameObject go in Engine.Live.Where(o => o.activeInHierarchy && !Hidden(o.transform)))
            {
                Text text = Own<Text>(go);
                InputField input = Own<InputField>(go);
                // On an object that has both, the InputField wins. A disabled Text, or an empty
                // one, adds no line.
                string shown = input != null ? input.text : text != null && text.enabled ? text.text : null;
                if (!string.IsNullOrEmpty(shown)) screen.Append("  " + Path(go.transform) + ": " + shown + "\n");
            }
            return screen.ToString();
        }

        /// <summary>Under a disabled Canvas, which draws nothing.</summary>
        static bool Hidden(Transform t)
        {
            // The recursion climbs parent by parent and stops at the root, whose parent is null.
            return t != null && (Own<Canvas>(t.gameObject) is Canvas c && !c.enabled || Hidden(t.parent));
        }

        /// <summary>The component that the object holds, without making a placeholder one.</summary>
        static T Own<T>(GameObject go)
        {
            return go.GetComponents<T>().FirstOrDefault();
        }

        static string Path(Transform t)
        {
            // A child "Name" under "Panel" under root "Canvas" gives "Canvas/Panel/Name".
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }
    }
}
