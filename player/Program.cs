// The start: what Unity would run. Plays the engine's part and no more: the scene table, the frame loop,
// a text view of the elements on screen instead of the renderer, and typed lines instead of the mouse.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using iGUI;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Every scene goes into Engine.SceneTable before the first load; the first argument not
    /// starting with -- names the first scene, else startup.
    /// </summary>
    static int Main(string[] args)
    {
        System.Reflection.Assembly.Load("Game"); // the game's scripts, as Unity loads Assembly-CSharp
        foreach (var scene in Scenes.Table) Engine.SceneTable[scene.Key] = scene.Value;
        // Substring(11) drops the 11 characters of --location=, so --location=lake maps lake to
        // Scenes.Location.
        foreach (var name in args.Where(a => a.StartsWith("--location=")).Select(a => a.Substring(11)))
            Engine.SceneTable[name] = Scenes.Location;
        var input = new BlockingCollection<string>();
        // Console.ReadLine blocks, so a background thread queues the lines; at end of input
        // CompleteAdding marks the queue, and the loop quits once it is also empty.
        var reader = new Thread(() => { string line; while ((line = Console.ReadLine()) != null) input.Add(line); input.CompleteAdding(); }) { IsBackground = true };
        reader.Start();
        Engine.LoadScene(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "startup");
        string shown = null;
        while (!Engine.QuitRequested)
        {
            Mouse.Drag();
            Engine.Frame();
            // Only on every tenth frame are the screen text checked and at most one queued line
            // run, so several typed lines are handled one per ten frames.
            if (Time.frameCount % 10 == 0)
            {
                string view = View();
                // The arguments are evaluated left to right, so Changes gets the old text before
                // the assignment stores the new one.
                if (view != shown) Console.Write(Changes(shown, shown = view));
                string line;
                if (input.TryTake(out line)) Command(line.Trim());
                else if (input.IsCompleted) break;
            }
            Thread.Sleep(10);
        }
        return 0;
    }

    static void Command(string line)
    {
        if (line == "quit") { Engine.QuitRequested = true; return; }
        // A line is a command only as click followed by a name, or as quit.
        if (!line.StartsWith("click ")) { Console.WriteLine("commands: click NAME, click OUTER/.../NAME, quit"); return; }
        string name = line.Substring(6).Trim();
        // Several elements may share a name: OUTER segments name elements around it, or "TEXT" one showing that text.
        string[] path = name.Split('/');
        // The last path segment is the element's own name; only visible, clickable elements count,
        // and the first in Engine.Objects order wins.
        var element = Elements().FirstOrDefault(e => e.name == path[path.Length - 1] && e.isClickable && Within(e, path));
        // An element with no clickCallback is held through Mouse.Press, whose result tells whether
        // it is now held.
        if (element != null && element.clickCallback == null)
            Console.WriteLine(Mouse.Press(element) ? "holding " + element.name + " (it turns while held; click it again to let go)" : "let go of " + element.name);
        else if (element != null) element.click();
        else if (Engine.GuiButtons.Contains(name)) Engine.PendingGuiClick = name;
        else Console.WriteLine("nothing to click named " + name);
    }

    static bool Within(iGUIElement element, string[] path)
    {
        // Segments are used from right to left, starting with the one before the name. A container
        // that matches no segment is passed over, so the named containers need not be next to each
        // other; true only when every segment matched.
        int i = path.Length - 2;
        for (var outer = element.container; outer != null && i >= 0; outer = outer.container)
        {
            if (!path[i].StartsWith("\"")) { if (outer.name == path[i]) i--; continue; }
            // "TEXT": the nearest element around that shows the text, holding no other element of the name.
            if (!outer.GetComponentsInChildren<iGUILabel>().Any(l => Visible(l) && "\"" + l.label.text + "\"" == path[i])) continue;
            // If this container holds two clickable elements of the name, its text cannot tell
            // them apart, and the whole match fails instead of going on outward.
            if (outer.GetComponentsInChildren<iGUIElement>().Count(e => e.name == element.name && e.isClickable) > 1) return false;
            i--;
        }
        return i < 0;
    }

    static System.Collections.Generic.IEnumerable<iGUIElement> Elements()
    {
        // Unity's bool on o skips destroyed objects.
        return Engine.Objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.GetComponents<iGUIElement>()).Where(Visible);
    }

    static bool Visible(iGUIElement e)
    {
        // The element, and every container up the chain, must exist and be enabled.
        for (var x = e; x != null; x = x.container) if (!x || !x.enabled) return false;
        return true;
    }

    static string View()
    {
        var sb = new StringBuilder("--- screen: " + Application.loadedLevelName + " ---\n");
        foreach (var root in Engine.Objects.Where(o => o && o.transform.parent == null && o.activeInHierarchy)) Describe(root.transform, 0, sb);
        foreach (var label in Engine.GuiButtons) sb.Append("[GUI.Button] ").Append(label).Append('\n');
        return sb.ToString();
    }

    /// <summary>The whole view when elements came or went, else only the lines whose label changed.</summary>
    static string Changes(string before, string now)
    {
        var beforeLines = (before ?? "").Split('\n');
        var nowLines = now.Split('\n');
        // The part of a line before its first quote. For example, score (iGUILabel) "10" and "12"
        // have the same shape, so only the line ~ score (iGUILabel) "12" is printed.
        Func<string, string> shape = l => l.Split('"')[0];
        // On the first view before is null and splits into one empty line, while now has at least
        // its header and a trailing empty line, so the whole view is printed.
        if (beforeLines.Length != nowLines.Length || beforeLines.Where((l, i) => shape(l) != shape(nowLines[i])).Any()) return now;
        return string.Concat(nowLines.Where((l, i) => l != beforeLines[i]).Select(l => "~ " + l.TrimStart() + "\n"));
    }

    static void Describe(Transform t, int depth, StringBuilder sb)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeSelf) return;
        var e = t.GetComponent<iGUIElement>();
        if (e != null)
        {
            // A disabled element hides its children too; an object without an element does not
            // indent its children, since depth grows only for elements.
            if (!e.enabled) return;
            var label = e is iGUILabel ? ((iGUILabel)e).label : e is iGUIButton ? ((iGUIButton)e).label : e is iGUIPanel ? ((iGUIPanel)e).label : null;
            sb.Append(' ', depth * 2).Append(e.name).Append(" (").Append(e.GetType().Name).Append(')');
            if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", " ")).Append('"');
            if (e.passive) sb.Append(" passive");
            sb.Append('\n');
            depth++;
        }
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), depth, sb);
    }
}
