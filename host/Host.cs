/*
 * Drives the game from text commands. The constructor resets the engine, points the data folder,
 * streaming assets and resources at a session folder and the repo, installs Print and Filler.Fill
 * as engine hooks, builds ObjGlobalData and loads the first scene. Do splits each command into
 * words. Run either handles a built-in command (quit, look, help, wait) or finds the single Tap
 * binding on screen whose handler, object and number match, calls that handler by reflection and
 * advances one frame. OnScreen and Look apply the same inactive and off-screen tests, so help
 * lists exactly the taps a command can reach. Printed lines collect in a buffer that Do returns
 * and clears.
 */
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
    // (taps, wait, look, help, quit) and returns what was printed.
    public class Session : IDisposable
    {
        /// <summary>
        /// Components whose type comes from this assembly count as the game's own, and Look prints
        /// their type names in parentheses.
        /// </summary>
        static readonly Assembly game = typeof(MonoBehaviourWithInit).Assembly;

        // The folder holding Game.sln, above the running program (or the current folder).
        public static readonly string Repo = FindRepo(AppContext.BaseDirectory) ?? FindRepo(Directory.GetCurrentDirectory());

        /// <summary>
        /// Holds every printed line until Do returns and clears it, so each Do result holds only
        /// the output of its own commands.
        /// </summary>
        readonly StringBuilder printed = new StringBuilder();
        /// <summary>
        /// Optional. When given, each line is also passed on as soon as it is printed, not only
        /// when Do returns.
        /// </summary>
        readonly Action<string> echo;
        /// <summary>
        /// True only when the constructor made its own temporary folder. Dispose deletes the folder
        /// only in that case, so a folder passed in keeps its saves.
        /// </summary>
        readonly bool ownsDir;
        /// <summary>
        /// The root holding GlobalData and the managers. Look leaves it out, but help and taps
        /// still search it.
        /// </summary>
        GameObject globalData;

        public string DataDir { get; }
        /// <summary>
        /// Set by quit. Do then skips the rest of its commands and any later ones.
        /// </summary>
        public bool Ended { get; private set; }

        public Session(string lang = "ja", int seed = 1, string scene = "TitleScene", string dataDir = null, Action<string> echo = null)
        {
            this.echo = echo;
            Engine.Reset();
            ownsDir = dataDir == null;
            // With no folder given, each session gets a fresh folder under the system temp path,
            // named with a GUID in format N (32 hex digits, no dashes).
            DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
            Application.persistentDataPath = DataDir;
            Application.streamingAssetsPath = Path.Combine(Repo, "StreamingAssets");
            Engine.ResourcesPath = Path.Combine(Repo, "Resources");
            // Only "en" selects English; any other value, a typo included, gives Japanese.
            Application.systemLanguage = lang == "en" ? SystemLanguage.English : SystemLanguage.Japanese;
            // A fixed seed gives the same random draws, so a command script replays the same way.
            UnityEngine.Random.InitState(seed);
            // Both hooks are installed before Engine.Build and LoadScene below, so printing and
            // the filling of empty fields also apply to ObjGlobalData and the first scene.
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
            // Walks up one folder at a time. Past the root, Path.GetDirectoryName returns null,
            // which ends the loop and yields null.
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

        // Runs the commands, one frame after each tap; returns everything printed since the last Do.
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                if (!Ended)
                {
                    // A null separator array splits on any whitespace and RemoveEmptyEntries drops
                    // the gaps. So "  wait   2 " becomes [wait, 2], and a blank line becomes no
                    // words.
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
            Engine.RunStarts();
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
                    foreach (var group in OnScreen().GroupBy(t => t.gameObject))
                    {
                        // Prints one line per object listing its handlers, each followed by its
                        // bound number if it has one, e.g. "ObjX: tapA, tapB 2".
                        Print(group.Key.name + ": " + string.Join(", ", group.Select(t => t.handler + (t.number == null ? "" : " " + t.number))));
                    }
                    Print("wait <seconds>, look, help, quit; Object.handler picks one of several objects");
                    return;
                case "wait":
                    // Takes exactly one argument, a non-negative number in invariant culture.
                    // "wait 1.5" runs 1.5 seconds, while "wait", "wait -1" or "wait 1,5" print the
                    // usage line.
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
            // The last dot splits object from handler: "BtnResultToTitle.tapResultToTitle" gives
            // objName BtnResultToTitle and name tapResultToTitle. With no dot, LastIndexOf gives
            // -1, objName stays null and Substring(0) keeps the whole word.
            string objName = dot < 0 ? null : w[0].Substring(0, dot), name = w[0].Substring(dot + 1);
            int n = 0;
            // A second word must parse as an int, and a third word is never allowed; "tapX two"
            // prints "bad number: two". With one word, n stays 0 but is not used.
            if (w.Length > 2 || (w.Length == 2 && !int.TryParse(w[1], out n)))
            {
                Print("bad number: " + string.Join(" ", w.Skip(1)));
                return;
            }
            // A binding made with a number matches only a command giving that same number, and one
            // made without a number matches only a bare command. When objName is given, it must
            // equal the object's name.
            var call = OnScreen().Where(t => t.handler == name && (objName == null || t.gameObject.name == objName)
                && (w.Length == 1 ? t.number == null : t.number == n)).ToList();
            if (call.Count == 0)
            {
                Print("nothing on screen does " + string.Join(" ", w) + " (type help)");
            }
            else if (call.Count > 1)
            {
                // Nothing is called when the match is ambiguous; the message lists the
                // Object.handler forms that would pick one.
                Print(name + " is on several objects, choose one: " + string.Join(", ", call.Select(t => t.gameObject.name + "." + name)));
            }
            else
            {
                var toggle = call[0].GetComponent<Toggle>();
                if (toggle != null)
                {
                    toggle.isOn = !toggle.isOn;   // the engine's toggle flips before its handler runs
                }
                try
                {
                    // The handler is looked up by name on the target's runtime type and gets n
                    // only when a number was given. DoNotWrapExceptions lets the handler's own
                    // exception reach the catch instead of a TargetInvocationException, so its
                    // type and message print as thrown.
                    call[0].target.GetType().GetMethod(name).Invoke(call[0].target, BindingFlags.DoNotWrapExceptions, null, w.Length == 2 ? new object[] { n } : null, null);
                }
                catch (Exception e)
                {
                    // Frame 0 of the exception's trace is the method that threw. The
                    // null-conditional calls leave the name parts empty when no frame is
                    // available.
                    var at = new System.Diagnostics.StackTrace(e).GetFrame(0)?.GetMethod();
                    Print("Exception: " + e.GetType().Name + ": " + e.Message + " at " + at?.DeclaringType?.Name + "." + at?.Name);
                }
                // Runs after the catch as well, so a handler that threw still advances one frame.
                Engine.Frame();
            }
        }

        // The taps a command may make: the bindings of the buttons and tap areas on screen (active, not off-screen,
        // as `look` shows them), but not of a disabled button, which the engine passes no tap.
        static List<Tap> OnScreen()
        {
            var taps = new List<Tap>();
            foreach (var root in Engine.Roots)
            {
                // Unlike look, this searches every root, ObjGlobalData included.
                Visible(root, taps);
            }
            return taps;
        }

        static void Visible(GameObject go, List<Tap> taps)
        {
            // An inactive or off-screen object hides its whole subtree, taps and children alike.
            if (go.activeSelf && !OffScreen(go))
            {
                // With no Selectable the result is null, which counts as enabled. A disabled
                // Selectable removes only this object's own taps, and its children are still
                // walked.
                if (go.GetComponent<Selectable>()?.enabled != false)
                {
                    taps.AddRange(go.GetComponents<Tap>());
                }
                foreach (Transform child in go.transform)
                {
                    Visible(child.gameObject, taps);
                }
            }
        }

        static bool OffScreen(GameObject go)
        {
            var p = go.transform.position;
            // Compares the world position with half the screen size using integer division. With
            // Screen.width 1080, an x above 540 or below -540 is off-screen.
            return Math.Abs(p.x) > Screen.width / 2 || Math.Abs(p.y) > Screen.height / 2;
        }

        // One line per active object that shows something (a picture, a button, a text, a canvas group, a set
        // animator parameter) or carries a game component, indented under its parent, with its text, sprite,
        // fill, alpha, tint, toggle state (on/off) and {animator parameters}; an object moved off-screen shows as such, without its children.
        void Look(GameObject go, string indent, List<string> lines)
        {
            if (!go.activeSelf)
            {
                return;
            }
            // Every object has a Transform, so it is left out of the list.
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
                        // Line breaks and <br> tags become " | " so each object stays on one line:
                        // text A, newline, B shows as "A | B". A null text prints as "".
                        info.Append(" \"" + t.text?.Replace("\n", " | ").Replace("<br>", " | ") + "\"");
                        Tint(info, t.color);
                        break;
                    case Image image:
                        info.Append(image.sprite != null ? " [" + image.sprite.name + "]" : "");
                        // Fill is shown only below 1, with two decimals: 0.5 prints " fill 0.50".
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
                    case Toggle t:
                        // Unlike the other parts, a toggle always prints its state.
                        info.Append(t.isOn ? " on" : " off");
                        break;
                    // This case applies only when the animator has at least one set parameter;
                    // otherwise nothing is added for it.
                    case Animator a when a.SetParams().Count > 0:
                        info.Append(" {" + string.Join(", ", a.SetParams()) + "}");
                        break;
                }
            }
            // An off-screen object gets its line whether or not it shows anything, and its
            // children are not listed.
            if (OffScreen(go))
            {
                lines.Add(indent + go.name + info + " (off-screen)");
                return;
            }
            // Children are listed first, then this object's line is inserted at the saved position
            // so it still appears above them. An object with nothing to show keeps its line only
            // when some child printed one.
            int at = lines.Count;
            foreach (Transform child in go.transform)
            {
                Look(child.gameObject, indent + "  ", lines);
            }
            // A text counts only when it is non-empty. A Toggle counts through Selectable, and a
            // CanvasGroup counts at any alpha.
            bool shows = games.Count > 0 || parts.Any(c => c is Image || c is SpriteRenderer || c is Selectable || c is CanvasGroup
                || (c as TextMeshProUGUI)?.text?.Length > 0 || (c as Animator)?.SetParams().Count > 0);
            if (shows || lines.Count > at)
            {
                lines.Insert(at, indent + go.name + info);
            }
        }

        static void Tint(StringBuilder info, Color c)
        {
            var f = CultureInfo.InvariantCulture;
            // Full opacity and pure white add nothing. Color (0, 0, 0, 0.75) gives " alpha 0.75
            // tint 0", because equal r, g and b print as one value in format 0.##. Color (1, 0.5,
            // 0) gives " rgb 1,0.5,0".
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
            // Resets the engine so it is left empty after this session, as the constructor also
            // resets it before building.
            Engine.Reset();
            if (ownsDir)
            {
                Directory.Delete(DataDir, true);
            }
        }
    }
}
