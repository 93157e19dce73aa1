using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Poker48Host
{
    /// <summary>
    /// The host's input: one command a line (click, toggle, text, press, move, release, key, gui, wait, dump, quit).
    /// Each command is followed by at least one frame; quit destroys the scene's root objects first, as quitting the app does.
    /// </summary>
    public class Commands
    {
        public const int FramesPerSecond = 60;

        public bool Quit { get; private set; }

        /// <summary>Runs one line and returns what it prints (the dump, or an error); "" for none.</summary>
        public string Execute(string line)
        {
            var tokens = Tokens(line ?? "");
            if (tokens.Count == 0) return "";
            string output = "";
            int frames = 1;
            try
            {
                switch (tokens[0].Text)
                {
                    case "click":
                        var button = Shown(Arg(tokens, 1)).GetComponent<Button>();
                        if (button == null) throw new ArgumentException("no Button on " + Arg(tokens, 1));
                        button.onClick.Invoke();
                        break;
                    case "toggle":
                        var toggle = Shown(Arg(tokens, 1)).GetComponent<Toggle>();
                        if (toggle == null) throw new ArgumentException("no Toggle on " + Arg(tokens, 1));
                        var state = Arg(tokens, 2);
                        if (state != "on" && state != "off") throw new ArgumentException("toggle PATH on|off");
                        toggle.isOn = state == "on";
                        break;
                    case "text":
                        var text = Find(Arg(tokens, 1)).GetComponent<Text>();
                        if (text == null) throw new ArgumentException("no Text on " + Arg(tokens, 1));
                        text.text = Rest(line, tokens, 2);
                        break;
                    case "press":
                        EngineHost.SetMousePosition(Point(tokens));
                        EngineHost.MouseDown();
                        break;
                    case "move":
                        EngineHost.SetMousePosition(Point(tokens));
                        break;
                    case "release":
                        EngineHost.MouseUp();
                        break;
                    case "key":
                        EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), Arg(tokens, 1), true));
                        break;
                    case "gui":
                        EngineHost.ClickGui(Rest(line, tokens, 1));
                        break;
                    case "wait":
                        frames = Math.Max(1, (int)Math.Round(Number(Arg(tokens, 1)) * FramesPerSecond));
                        break;
                    case "dump":
                        output = tokens.Count > 1 ? Dump(Find(Rest(line, tokens, 1))) : Dump(null);
                        break;
                    case "quit":
                        Quit = true;
                        foreach (var root in EngineHost.Roots.ToList()) UnityEngine.Object.Destroy(root);
                        break;
                    default:
                        throw new ArgumentException("unknown command " + tokens[0].Text +
                            " (click, toggle, text, press, move, release, key, gui, wait, dump, quit)");
                }
            }
            catch (ArgumentException e)
            {
                output = "error: " + e.Message;
            }
            catch (Exception e)
            {
                output = "error: " + e;
            }
            for (int i = 0; i < frames; i++) EngineHost.Step();
            return output;
        }

        /// <summary>The active objects under root (every scene root if null), one a line, indented by depth:
        /// name, screen position, then the Text's text, the Image's sprite, [button], [on]/[off] for a Toggle, [box] for an enabled collider.</summary>
        public static string Dump(GameObject root)
        {
            var sb = new StringBuilder();
            if (root != null) DumpObject(sb, root.transform, 0, true);
            else foreach (var r in EngineHost.Roots) DumpObject(sb, r.transform, 0, false);
            return sb.ToString().TrimEnd('\n');
        }

        private static void DumpObject(StringBuilder sb, Transform t, int depth, bool always)
        {
            var go = t.gameObject;
            if (!go.activeSelf && !always) return;
            var p = t.position;
            sb.Append(' ', depth * 2).Append(Segment(t)).Append(" (").Append(Mathf.RoundToInt(p.x)).Append(',').Append(Mathf.RoundToInt(p.y)).Append(')');
            if (!go.activeInHierarchy) sb.Append(" (inactive)");
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled) sb.Append(" \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
            var image = go.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null) sb.Append(" img=").Append(image.sprite.name);
            if (go.GetComponent<Button>() != null) sb.Append(" [button]");
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) sb.Append(toggle.isOn ? " [on]" : " [off]");
            var box = go.GetComponent<BoxCollider2D>();
            if (box != null && box.enabled) sb.Append(" [box]");
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++) DumpObject(sb, t.GetChild(i), depth + 1, false);
        }

        /// <summary>
        /// The object at PATH: a path from a root ("Canvas/StartView/StartBtn"), else the one object whose path ends with PATH
        /// (so a unique name will do; among several, the one active object). Among siblings of one name, "name[i]" is the i-th.
        /// </summary>
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("missing PATH");
            var all = new List<Transform>();
            foreach (var root in EngineHost.Roots) Collect(root.transform, all);
            var exact = all.FirstOrDefault(t => PathOf(t) == path);
            if (exact != null) return exact.gameObject;
            var found = all.Where(t => ("/" + PathOf(t)).EndsWith("/" + path)).ToList();
            if (found.Count > 1)
            {
                var active = found.Where(t => t.gameObject.activeInHierarchy).ToList();
                if (active.Count > 0) found = active;
            }
            if (found.Count == 1) return found[0].gameObject;
            if (found.Count == 0) throw new ArgumentException("no object " + path);
            throw new ArgumentException("ambiguous " + path + ": " + string.Join(", ", found.Select(PathOf)));
        }

        /// <summary>The object at PATH, which a player can press only while it is active in the hierarchy.</summary>
        private static GameObject Shown(string path)
        {
            var go = Find(path);
            if (!go.activeInHierarchy) throw new ArgumentException("not on screen: " + path);
            return go;
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? Segment(t) : PathOf(t.parent) + "/" + Segment(t);
        }

        private static void Collect(Transform t, List<Transform> into)
        {
            into.Add(t);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), into);
        }

        /// <summary>The name, with "[i]" when siblings share it.</summary>
        private static string Segment(Transform t)
        {
            var siblings = new List<Transform>();
            if (t.parent == null) siblings.AddRange(EngineHost.Roots.Select(r => r.transform));
            else for (int i = 0; i < t.parent.childCount; i++) siblings.Add(t.parent.GetChild(i));
            var same = siblings.Where(s => s.name == t.name).ToList();
            return same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name;
        }

        private struct Token { public string Text; public int End; }

        // Words split at white space; "a quoted text" is one word.
        private static List<Token> Tokens(string line)
        {
            var list = new List<Token>();
            int i = 0;
            while (true)
            {
                while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
                if (i >= line.Length) return list;
                int start = i;
                if (line[i] == '"')
                {
                    int close = line.IndexOf('"', i + 1);
                    if (close < 0) close = line.Length;
                    list.Add(new Token { Text = line.Substring(i + 1, close - i - 1), End = Math.Min(close + 1, line.Length) });
                    i = Math.Min(close + 1, line.Length);
                }
                else
                {
                    while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
                    list.Add(new Token { Text = line.Substring(start, i - start), End = i });
                }
            }
        }

        private static string Arg(List<Token> tokens, int n)
        {
            if (n >= tokens.Count) throw new ArgumentException(tokens[0].Text + ": missing argument " + n);
            return tokens[n].Text;
        }

        // The rest of the line from word n on (quotes around it dropped), for texts and labels with spaces.
        private static string Rest(string line, List<Token> tokens, int n)
        {
            var rest = n < tokens.Count ? line.Substring(tokens[n - 1].End).Trim() : "";
            return rest.Length >= 2 && rest[0] == '"' && rest[rest.Length - 1] == '"' ? rest.Substring(1, rest.Length - 2) : rest;
        }

        private static float Number(string s)
        {
            float value;
            if (!float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                throw new ArgumentException("not a number: " + s);
            return value;
        }

        private static Vector3 Point(List<Token> tokens)
        {
            return new Vector3(Number(Arg(tokens, 1)), Number(Arg(tokens, 2)), 0);
        }
    }
}
