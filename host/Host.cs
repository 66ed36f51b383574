using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace Host
{
    // One run of the game: sets the engine up, creates ObjGlobalData, loads a scene, then runs commands
    // (handler calls, wait, look, help, quit) and returns what was printed.
    public class Session : IDisposable
    {
        static readonly Assembly game = typeof(MonoBehaviourWithInit).Assembly;

        // The folder holding Game.sln, above the running program (or the current folder).
        public static readonly string Repo = FindRepo(AppContext.BaseDirectory) ?? FindRepo(Directory.GetCurrentDirectory());

        readonly StringBuilder printed = new StringBuilder();
        readonly Action<string> echo;
        readonly bool ownsDir;
        GameObject globalData;

        public string DataDir { get; }
        public bool Ended { get; private set; }

        public Session(string lang = "ja", int seed = 1, string scene = "TitleScene", string dataDir = null, Action<string> echo = null)
        {
            this.echo = echo;
            Engine.Reset();
            ownsDir = dataDir == null;
            DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
            Application.persistentDataPath = DataDir;
            Application.streamingAssetsPath = Path.Combine(Repo, "StreamingAssets");
            Engine.ResourcesPath = Path.Combine(Repo, "Resources");
            Application.systemLanguage = lang == "en" ? SystemLanguage.English : SystemLanguage.Japanese;
            UnityEngine.Random.InitState(seed);
            Engine.Print = Print;
            Engine.OnBuilt = Filler.Fill;
            Scenes.Register();
            Engine.Build(() => globalData = Kit.Obj("ObjGlobalData", null, true, typeof(GlobalData), typeof(AudioManager),
                typeof(AdMobManager), typeof(AdfuriMovieController), typeof(UnityAnalyticsManager)));
            SceneManager.LoadScene(scene);
            Engine.Frame();
        }

        static string FindRepo(string dir)
        {
            for (; dir != null; dir = Path.GetDirectoryName(dir))
            {
                if (File.Exists(Path.Combine(dir, "Game.sln")))
                {
                    return dir;
                }
            }
            return null;
        }

        void Print(string line)
        {
            printed.AppendLine(line);
            echo?.Invoke(line);
        }

        // Runs the commands, one frame after each handler call; returns everything printed since the last Do.
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                if (!Ended)
                {
                    Run(command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                }
            }
            string output = printed.ToString();
            printed.Clear();
            return output;
        }

        void Run(string[] w)
        {
            if (w.Length == 0)
            {
                return;
            }
            switch (w[0])
            {
                case "quit":
                    Ended = true;
                    return;
                case "look":
                    var lines = new List<string>();
                    foreach (var root in Engine.Roots.Where(r => r != globalData))
                    {
                        Look(root, "", lines);
                    }
                    lines.ForEach(Print);
                    return;
                case "help":
                    foreach (var group in Handlers().Where(h => Kit.Taps.Contains(h.m.Name)).GroupBy(h => h.go))
                    {
                        Print(group.Key.name + ": " + string.Join(", ", group.Select(h => h.m.Name + (h.m.GetParameters().Length == 1 ? " n" : "")).Distinct()));
                    }
                    Print("wait <seconds>, look, help, quit; Object.handler picks one of several objects");
                    return;
                case "wait":
                    if (w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0)
                    {
                        Engine.Run(seconds);
                    }
                    else
                    {
                        Print("usage: wait <seconds>");
                    }
                    return;
            }
            int dot = w[0].LastIndexOf('.');
            string objName = dot < 0 ? null : w[0].Substring(0, dot), name = w[0].Substring(dot + 1);
            int n = 0;
            if (w.Length > 2 || (w.Length == 2 && !int.TryParse(w[1], out n)))
            {
                Print("bad number: " + string.Join(" ", w.Skip(1)));
                return;
            }
            var found = Handlers().Where(h => h.m.Name == name && (objName == null || h.go.name == objName)).ToList();
            var call = found.Where(h => h.m.GetParameters().Length == w.Length - 1).ToList();
            if (found.Count == 0)
            {
                Print("no handler " + w[0] + " here (type help)");
            }
            else if (call.Count == 0)
            {
                Print(name + (w.Length == 1 ? " needs a number" : " takes no number"));
            }
            else if (call.Select(h => h.go).Distinct().Count() > 1)
            {
                Print(name + " is on several objects, choose one: " + string.Join(", ", call.Select(h => h.go.name + "." + name).Distinct()));
            }
            else
            {
                try
                {
                    call[0].m.Invoke(call[0].c, BindingFlags.DoNotWrapExceptions, null, w.Length == 2 ? new object[] { n } : null, null);
                }
                catch (Exception e)
                {
                    var at = new System.Diagnostics.StackTrace(e).GetFrame(0)?.GetMethod();
                    Print("Exception: " + e.GetType().Name + ": " + e.Message + " at " + at?.DeclaringType?.Name + "." + at?.Name);
                }
                Engine.Frame();
            }
        }

        // The methods a command may call: public void methods taking nothing or one int, declared by the game's
        // component classes on the active objects of the loaded scene (not ObjGlobalData); `help` lists the scene's tap handlers among them.
        IEnumerable<(GameObject go, Component c, MethodInfo m)> Handlers()
        {
            var objects = new List<GameObject>();
            foreach (var root in Engine.Roots.Where(r => r != globalData))
            {
                Active(root, objects);
            }
            return from go in objects
                   from c in go.GetComponents<Component>()
                   where c.GetType().Assembly == game
                   from m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                   where m.DeclaringType.Assembly == game && m.DeclaringType != typeof(MonoBehaviourWithInit) && m.ReturnType == typeof(void)
                       && (m.GetParameters().Length == 0 || m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(int))
                   select (go, c, m);
        }

        static void Active(GameObject go, List<GameObject> objects)
        {
            if (go.activeSelf)
            {
                objects.Add(go);
                foreach (Transform child in go.transform)
                {
                    Active(child.gameObject, objects);
                }
            }
        }

        // One line per active object that shows something (a picture, a button, a text, a canvas group) or
        // carries a game component, indented under its parent, with its text, sprite, fill, alpha and tint;
        // an object moved off-screen shows as such, without its children.
        void Look(GameObject go, string indent, List<string> lines)
        {
            if (!go.activeSelf)
            {
                return;
            }
            var parts = go.GetComponents<Component>().Where(c => !(c is Transform)).ToList();
            var info = new StringBuilder();
            var games = parts.Where(c => c.GetType().Assembly == game).Select(c => c.GetType().Name).ToList();
            if (games.Count > 0)
            {
                info.Append(" (" + string.Join(", ", games) + ")");
            }
            foreach (var c in parts)
            {
                switch (c)
                {
                    case TextMeshProUGUI t:
                        info.Append(" \"" + t.text?.Replace("\n", " | ").Replace("<br>", " | ") + "\"");
                        Tint(info, t.color);
                        break;
                    case Text t:
                        info.Append(" \"" + t.text?.Replace("\n", " | ") + "\"");
                        Tint(info, t.color);
                        break;
                    case Image image:
                        info.Append(image.sprite != null ? " [" + image.sprite.name + "]" : "");
                        info.Append(image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "");
                        Tint(info, image.color);
                        break;
                    case SpriteRenderer sr:
                        info.Append(sr.sprite != null ? " [" + sr.sprite.name + "]" : "");
                        Tint(info, sr.color);
                        break;
                    case CanvasGroup g:
                        info.Append(g.alpha < 1 ? " alpha " + g.alpha.ToString("0.00", CultureInfo.InvariantCulture) : "");
                        break;
                }
            }
            var p = go.transform.position;
            if (Math.Abs(p.x) > Screen.width / 2 || Math.Abs(p.y) > Screen.height / 2)
            {
                lines.Add(indent + go.name + info + " (off-screen)");
                return;
            }
            int at = lines.Count;
            foreach (Transform child in go.transform)
            {
                Look(child.gameObject, indent + "  ", lines);
            }
            bool shows = games.Count > 0 || parts.Any(c => c is Image || c is SpriteRenderer || c is Selectable || c is CanvasGroup
                || (c as TMP_Text)?.text?.Length > 0 || (c as Text)?.text?.Length > 0);
            if (shows || lines.Count > at)
            {
                lines.Insert(at, indent + go.name + info);
            }
        }

        static void Tint(StringBuilder info, Color c)
        {
            var f = CultureInfo.InvariantCulture;
            if (c.a < 1)
            {
                info.Append(" alpha " + c.a.ToString("0.00", f));
            }
            if (c.r != 1 || c.g != 1 || c.b != 1)
            {
                info.Append(c.r == c.g && c.g == c.b ? " tint " + c.r.ToString("0.##", f) : " rgb " + c.r.ToString("0.##", f) + "," + c.g.ToString("0.##", f) + "," + c.b.ToString("0.##", f));
            }
        }

        public void Dispose()
        {
            Engine.Reset();
            if (ownsDir)
            {
                Directory.Delete(DataDir, true);
            }
        }
    }
}
