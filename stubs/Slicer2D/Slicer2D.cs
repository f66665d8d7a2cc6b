// Stand-in for the Slicer2D asset: a piece's convex outline, taken from its box and cut in two along a swipe.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Slicer2D : MonoBehaviour
{
    List<Vector2> outline; // local to transform.position

    public void Initialize()
    {
        BoxCollider2D box = GetComponent<BoxCollider2D>();
        Vector2 o = box.offset, h = box.size / 2;
        outline = new List<Vector2> { o - h, new Vector2(o.x + h.x, o.y - h.y), o + h, new Vector2(o.x - h.x, o.y + h.y) };
    }

    static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

    static float Area(List<Vector2> p)
    {
        float sum = 0;
        for (int i = 0; i < p.Count; i++) sum += Cross(p[i], p[(i + 1) % p.Count]);
        return Mathf.Abs(sum) / 2;
    }

    /// <summary>Cuts when the segment enters and leaves the outline; returns the new piece, or null.</summary>
    public GameObject Slice(Vector2 start, Vector2 end)
    {
        if (outline == null) Initialize();
        Vector2 at = transform.position, s = start - at, d = end - start;
        var sides = new[] { new List<Vector2>(), new List<Vector2>() };
        int crossings = 0;
        for (int i = 0; i < outline.Count; i++)
        {
            Vector2 a = outline[i], b = outline[(i + 1) % outline.Count], e = b - a;
            float den = Cross(d, e);
            if (Mathf.Abs(den) > 1e-9f)
            {
                float t = Cross(a - s, e) / den, u = Cross(a - s, d) / den;
                if (t >= 0 && t <= 1 && u >= 0 && u < 1) crossings++;
            }
            float da = Cross(d, a - s), db = Cross(d, b - s);
            if (da >= 0) sides[0].Add(a);
            if (da <= 0) sides[1].Add(a);
            if (da * db < 0) { Vector2 x = a + e * (da / (da - db)); sides[0].Add(x); sides[1].Add(x); }
        }
        float whole = Area(outline), area0 = Area(sides[0]), area1 = Area(sides[1]);
        if (crossings < 2 || area0 < whole * 1e-4f || area1 < whole * 1e-4f) return null;

        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        HingeJoint2D[] joints = rb == null ? new HingeJoint2D[0] : Engine.Live<HingeJoint2D>().Where(j => j.connectedBody == rb).ToArray();
        System.Func<HingeJoint2D, int> sideOf = j => Cross(d, rb.position + j.connectedAnchor - at - s) >= 0 ? 0 : 1;
        int keep = joints.Length > 0 ? sideOf(joints[0]) : area0 >= area1 ? 0 : 1;
        float mass = rb == null ? 1 : rb.mass;

        GameObject copy = Instantiate(gameObject, transform.parent);
        copy.GetComponent<Slicer2D>().Fit(sides[1 - keep], mass * (keep == 0 ? area1 : area0) / whole);
        Fit(sides[keep], mass * (keep == 0 ? area0 : area1) / whole);
        Rigidbody2D copyBody = copy.GetComponent<Rigidbody2D>();
        if (copyBody != null) copyBody.velocity = Vector2.zero;
        foreach (HingeJoint2D j in joints)
            if (sideOf(j) != keep) j.connectedBody = copyBody;
        Collider2D mine = GetComponent<Collider2D>();
        foreach (Collider2D c in copy.GetComponents<Collider2D>()) Physics2D.Inherit(mine, c);
        return copy;
    }

    void Fit(List<Vector2> piece, float mass)
    {
        outline = piece;
        Vector2 min = new Vector2(piece.Min(p => p.x), piece.Min(p => p.y)), max = new Vector2(piece.Max(p => p.x), piece.Max(p => p.y));
        // Pieces keep box colliders refitted to their bounding box, so a slanted piece collides as
        // a rectangle here, whereas Slicer2D gives each piece a collider shaped like its polygon.
        foreach (BoxCollider2D box in GetComponents<BoxCollider2D>())
        {
            box.offset = (min + max) / 2;
            box.size = max - min;
        }
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (rb != null) rb.mass = mass;
    }
}
