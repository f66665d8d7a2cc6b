// The Unity player's part: loads the one scene, then runs the frames that each typed command needs.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    public static void Main()
    {
        MainScene.Load();
        var host = new Host();
        string line;
        while ((line = Console.ReadLine()) != null && host.Run(line)) { }
    }

    /// <summary>Runs one command; false once the game has ended.</summary>
    public bool Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "send":
                GameObject target = Find(w[1]);
                if (target == null) Console.WriteLine("no object " + w[1]);
                else target.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                Frames(1);
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(w[1]));
                Frames(1);
                break;
            case "swipe":
                Swipe(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])));
                break;
            case "wait":
                Frames((int)Math.Round(F(w[1]) * 60));
                break;
            case "focus":
                Engine.Broadcast("OnApplicationFocus", bool.Parse(w[1]));
                Frames(1);
                break;
            case "show":
                GameObject shown = Find(w[1]);
                if (shown == null) Console.WriteLine("no object " + w[1]);
                else Show(shown.transform, "");
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: send OBJECT METHOD [ARG], key KEY, swipe X1 Y1 X2 Y2, wait SECONDS, focus true|false, show OBJECT, quit");
                break;
        }
        return !Application.IsQuitting;
    }

    static float F(string s) { return float.Parse(s, inv); }

    void Frames(int n)
    {
        for (int i = 0; i < n && !Application.IsQuitting; i++) Engine.Frame();
    }

    /// <summary>NAME, or NAME#n for the n-th object of that name in hierarchy order.</summary>
    static GameObject Find(string spec)
    {
        string[] p = spec.Split('#');
        int n = p.Length > 1 ? int.Parse(p[1]) : 1;
        return Engine.Hierarchy().Where(g => g.name == p[0]).Skip(n - 1).FirstOrDefault();
    }

    void Swipe(Vector2 from, Vector2 to)
    {
        const int steps = 6;
        for (int i = 0; i <= steps + 1; i++)
        {
            Vector2 at = from + (to - from) * ((float)Math.Min(i, steps) / steps);
            Input.Mouse(Camera.main.WorldToScreenPoint(at), i == 0, i > steps);
            Frames(1);
        }
    }

    /// <summary>Prints the active texts and the active parts under the object, with the positions of moving things.</summary>
    static void Show(Transform t, string indent)
    {
        GameObject g = t.gameObject;
        if (!g.activeInHierarchy) return;
        string line = indent + g.name;
        Text text = g.GetComponent<Text>();
        if (text != null) line += ": \"" + text.text.Replace("\n", " ") + "\"";
        Graphic graphic = g.GetComponent<Image>();
        if (graphic != null) line += " " + graphic.color;
        if (g.GetComponent<Rigidbody2D>() != null || g.GetComponent<MoveablePlatform>() != null || indent == "" || t.parent.name.StartsWith("LEVEL "))
            line += " at " + t.position;
        LineRenderer beam = g.GetComponent<LineRenderer>();
        if (beam != null) line += " beam " + string.Join(" ", Enumerable.Range(0, beam.positionCount).Select(i => beam.GetPosition(i)));
        if (g.GetComponent<Pipe>() != null) line += " beam length " + g.GetComponent<BoxCollider2D>().size.x.ToString("0.00", inv);
        Spine.TrackEntry playing = g.GetComponent<Spine.Unity.SkeletonGraphic>()?.AnimationState.GetCurrent(0);
        if (playing != null) line += " playing " + playing.Animation;
        Animator animator = g.GetComponent<Animator>();
        if (animator != null && animator.lastTrigger != null) line += " last trigger " + animator.lastTrigger;
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
