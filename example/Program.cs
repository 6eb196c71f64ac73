// The start: does the engine's part and no more. It registers the scene builders, loads the first
// scene, runs frames on simulated time and turns typed lines into the player's input:
//   wait N | click <object name or path end> | swipe left|right|up|down | tap | doubletap | back | show | quit
// Arguments (device settings): language=English|Korean country=<code> offline prefs=<file>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner-example", "prefs.json");
            foreach (string a in args) if (a.StartsWith("prefs=")) prefs = a.Substring(6);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
            Scenes.Start(prefs);
            foreach (string a in args)
            {
                string[] kv = a.Split('=', 2);
                if (kv[0] == "language") Engine.SystemLanguage = Enum.Parse<SystemLanguage>(kv[1]);
                if (kv[0] == "country") Engine.DeviceSettings["network_country"] = kv[1];
                if (kv[0] == "offline") Engine.InternetReachability = NetworkReachability.NotReachable;
            }
            Engine.PersistentDataPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(prefs)), "data");
            Engine.LoadScene(Scenes.First);
            Engine.Step();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (line.Trim() == "quit") break;
                try { Player.Do(line.Trim()); }
                catch (Exception e) { Console.WriteLine("! " + e.Message); }
            }
            Engine.ApplicationQuit();
            Console.WriteLine("> the game quit");
        }
    }

    /// <summary>The screen and keys: what a player's typed line does, then a frame runs.</summary>
    public static class Player
    {
        public static void Do(string line)
        {
            string[] w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = w.Length > 1 ? w[1].Trim() : "";
            switch (w.Length > 0 ? w[0] : "")
            {
                case "": return;
                case "wait": Engine.RunSeconds(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return;
                case "click": PointerInput.Click(Find(arg).gameObject); break;
                case "swipe": Swipe(arg); break;
                case "tap": Tap(); break;
                case "doubletap": Tap(); Engine.Step(); Tap(); break;
                case "back": Engine.PressKey(KeyCode.Escape); break;
                case "show": Console.Write(Show()); return;
                default: throw new ArgumentException("unknown command: " + w[0]);
            }
            Engine.Step();
        }

        /// <summary>The active button (or toggle) whose object's name (or path end, "Parent/Child") is given;
        /// "name#N" is the N-th of them (from 0, as show numbers them), else the last.</summary>
        public static Selectable Find(string name)
        {
            string[] parts = name.Split('#');
            Selectable[] all = Clickable().Where(x => Path(x.transform).EndsWith("/" + parts[0])).ToArray();
            int n = parts.Length > 1 ? int.Parse(parts[1]) : all.Length - 1;
            return n >= 0 && n < all.Length ? all[n] : throw new ArgumentException("no active button " + name);
        }

        // Every object active in the hierarchy, roots in scene order, each tree depth first.
        static IEnumerable<Transform> Visible() => UnityEngine.Object.FindObjectsOfType<GameObject>()
            .Where(g => g.transform.parent == null).SelectMany(g => Tree(g.transform));

        // A UI object moved above the screen (a banner that slid away) is not visible either.
        static IEnumerable<Transform> Tree(Transform t) => !t.gameObject.activeInHierarchy || t is RectTransform r && r.anchoredPosition.y >= Scenes.AboveScreen ? Enumerable.Empty<Transform>()
            : new[] { t }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Tree(t.GetChild(i))));

        static IEnumerable<Selectable> Clickable() => Visible().Select(t => t.GetComponent<Selectable>())
            .Where(x => (x is Button || x is Toggle) && x.enabled && x.IsInteractable());

        static string Path(Transform t) => t == null ? "" : Path(t.parent) + "/" + t.name;

        // Taps land on the top-most full-screen touch area (the last active EventTrigger), as the mouse button.
        static GameObject Surface() => UnityEngine.Object.FindObjectsOfType<EventTrigger>().Select(e => e.gameObject).LastOrDefault();

        static void Tap()
        {
            Engine.PressMouse(0);
            GameObject s = Surface();
            if (s != null) PointerInput.Click(s, new Vector2(500, 500));
        }

        static void Swipe(string dir)
        {
            Vector2 from = new Vector2(500, 500), d = dir switch
            {
                "left" => new Vector2(-100, 0), "right" => new Vector2(100, 0),
                "up" => new Vector2(0, 100), "down" => new Vector2(0, -100),
                _ => throw new ArgumentException("swipe left|right|up|down")
            };
            PointerInput.Swipe(Surface() ?? throw new ArgumentException("nothing to swipe"), from, from + d);
        }

        /// <summary>The texts, sliders and buttons of the visible UI, in hierarchy order; a button whose
        /// name repeats is shown as name#N.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            var seen = new Dictionary<string, int>();
            var clickable = new HashSet<Selectable>(Clickable());
            foreach (Transform t in Visible())
            {
                Text text = t.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.AppendLine("  " + t.name + ": " + text.text.Replace("\n", " "));
                if (t.GetComponent<Slider>() is Slider slider) sb.AppendLine("  " + t.name + ": " + slider.value);
                if (!clickable.Contains(t.GetComponent<Selectable>())) continue;
                int n = seen.TryGetValue(t.name, out int k) ? k + 1 : 0;
                seen[t.name] = n;
                sb.AppendLine("  [" + t.name + (clickable.Count(x => x.name == t.name) > 1 ? "#" + n : "") + "]");
            }
            return sb.ToString();
        }
    }
}
