/*
 * Tests whether a point lies inside a ground strip between two anchors, and draws the same strip
 * as a debug outline. Each overload builds four corners by pushing each anchor sideways by w to
 * both sides. The sideways axis is either the Transform's right axis or a horizontal perpendicular
 * to the segment. IsPointInRect then decides by comparing areas. The point tests first move the
 * anchors to P's height, and the drawing overloads keep the anchors' own heights.
 */
using UnityEngine;

class GroundUtil
{
    public static bool IsPointInQuad(Vector3 P, Vector3 A, Vector3 B, Vector3 C, float w)
    {
        // Anchors take P's height so that a height gap adds nothing to the triangle areas; only
        // the horizontal layout decides.
        C.y = B.y = A.y = P.y;

        Vector3 ab = B - A;
        // Cross(v, up) is (-v.z, 0, v.x), so it is always horizontal; for ab = (0,0,5) it gives
        // (-5,0,0), normalized to (-1,0,0). A zero or vertical ab gives a zero vector, and both
        // corners then collapse onto A.
        Vector3 dir1 = Vector3.Cross(ab, Vector3.up).normalized ;
        Vector3 aa = A + dir1 * w;
        Vector3 dd = A - dir1 * w;

        Vector3 bc = C - B;
        // The far end's width uses the B→C direction rather than A→B, so the strip's end edge at B
        // is turned to face the next segment.
        Vector3 dir2 = Vector3.Cross(bc, Vector3.up).normalized;
        Vector3 bb = B + dir2 * w;
        Vector3 cc = B - dir2 * w;
        // The corners aa and bb lie on the + side and dd and cc on the − side; this order lets
        // IsPointInRect split the quad along the dd–bb diagonal.
        return IsPointInRect(P, aa, dd, bb, cc);
    }

    public static bool IsPointInQuad(Vector3 P, Transform ATR, Vector3 B, float w)
    {
        Vector3 A = ATR.position;
        // For a Transform facing along A→B, -right equals Cross(forward, up); with forward (0,0,1)
        // both give (-1,0,0), so both ends pair their corners on the same side.
        Vector3 dir1 = -ATR.right;
        A.y = B.y = P.y;

        Vector3 aa = A + dir1 * w;
        Vector3 dd = A - dir1 * w;

        Vector3 ab = B - A;
        Vector3 dir2 = Vector3.Cross(ab, Vector3.up).normalized;
        Vector3 bb = B + dir2 * w;
        Vector3 cc = B - dir2 * w;

        return IsPointInRect(P, aa, dd, bb, cc);
    }
    public static bool IsPointInQuad(Vector3 P, Vector3 A, Transform BTR, float w)
    {
        Vector3 B = BTR.position;
        Vector3 dir2 = -BTR.right;
        A.y = B.y = P.y;

        Vector3 ab = B - A;
        Vector3 dir1 = Vector3.Cross(ab, Vector3.up).normalized;
        Vector3 aa = A + dir1 * w;
        Vector3 dd = A - dir1 * w;

        Vector3 bb = B + dir2 * w;
        Vector3 cc = B - dir2 * w;

        return IsPointInRect(P, aa, dd, bb, cc);
    }
    public static bool IsPointInQuad(Vector3 P, Transform ATR, Transform BTR, float w)
    {
        Vector3 A = ATR.position;
        Vector3 B = BTR.position;
        A.y = B.y = P.y;

        // Here aa = A - right*w, the same side as the -right convention in the mixed overloads.
        Vector3 aa = A - ATR.right * w;
        Vector3 dd = A + ATR.right * w;

        Vector3 bb = B - BTR.right * w;
        Vector3 cc = B + BTR.right * w;
        return IsPointInRect(P, aa, dd, bb, cc);
    }

    /// <summary>
    /// Draws the outline in the order aa→dd→cc→bb→aa through Debug.DrawLine, so it shows only in
    /// the Scene view or with gizmos on.
    /// </summary>
    public static void DrawQuad(Vector3 A, Vector3 B, Vector3 C, float w)
    {
        Vector3 ab = B - A;
        Vector3 dir1 = Vector3.Cross(ab, Vector3.up).normalized;
        Vector3 aa = A + dir1 * w;
        Vector3 dd = A - dir1 * w;

        Vector3 bc = C - B;
        Vector3 dir2 = Vector3.Cross(bc, Vector3.up).normalized;
        Vector3 bb = B + dir2 * w;
        Vector3 cc = B - dir2 * w;

        Debug.DrawLine(aa, dd, Color.magenta);
        Debug.DrawLine(dd, cc, Color.magenta);
        Debug.DrawLine(cc, bb, Color.magenta);
        Debug.DrawLine(bb, aa, Color.magenta);
    }

    public static void DrawQuad(Transform ATR, Transform BTR, float w)
    {
        Vector3 A = ATR.position;
        Vector3 B = BTR.position;
        Vector3 aa = A - ATR.right * w;
        Vector3 dd = A + ATR.right * w;

        Vector3 bb = B - BTR.right * w;
        Vector3 cc = B + BTR.right * w;

        Debug.DrawLine(aa, dd, Color.magenta);
        Debug.DrawLine(dd, cc, Color.magenta);
        Debug.DrawLine(cc, bb, Color.magenta);
        Debug.DrawLine(bb, aa, Color.magenta);
    }

    public static void DrawQuad(Vector3 A, Transform Btr, float w)
    {
        Vector3 B = Btr.position;
        Vector3 Bn = -Btr.right;
        Vector3 ab = B - A;
        Vector3 dir1 = Vector3.Cross(ab, Vector3.up).normalized;
        Vector3 aa = A + dir1 * w;
        Vector3 dd = A - dir1 * w;

        Vector3 bb = B + Bn * w;
        Vector3 cc = B - Bn * w;
        Debug.DrawLine(aa, dd, Color.magenta);
        Debug.DrawLine(dd, cc, Color.magenta);
        Debug.DrawLine(cc, bb, Color.magenta);
        Debug.DrawLine(bb, aa, Color.magenta);
    }

    public static void DrawQuad(Transform Atr, Vector3 B, float w)
    {
        Vector3 A = Atr.position;
        Vector3 An = -Atr.right;
        Vector3 bc = B - A;
        Vector3 dir2 = Vector3.Cross(bc, Vector3.up).normalized;
        Vector3 aa = A + An * w;
        Vector3 dd = A - An * w;
        Vector3 bb = B + dir2 * w;
        Vector3 cc = B - dir2 * w;
        Debug.DrawLine(aa, dd, Color.magenta);
        Debug.DrawLine(dd, cc, Color.magenta);
        Debug.DrawLine(cc, bb, Color.magenta);
        Debug.DrawLine(bb, aa, Color.magenta);
    }

    /// <summary>
    /// The quad's area is the triangles A-B-C plus B-C-D; P is inside when the four triangles made
    /// from P and each edge sum to the same area. This holds only for a convex quad in the corner
    /// order used above. The 0.1 tolerance is in absolute square units and does not scale with
    /// size, so points on or just past an edge also count as inside.
    /// </summary>
    static bool IsPointInRect(Vector3 P, Vector3 A, Vector3 B, Vector3 C, Vector3 D)
    {
        float s1 = TriangleArea(A, B, C) + TriangleArea(B, C, D);
        float s2 = TriangleArea(A, P, C) + TriangleArea(A, P, B) + TriangleArea(B, P, D) + TriangleArea(C, P, D);
        if (Mathf.Abs(s2 - s1) < 0.1f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Heron's formula on the side lengths; sides 3, 4, 5 give p = 6 and sqrt(6·3·2·1) = 6.
    /// </summary>
    static float TriangleArea(Vector3 A, Vector3 B, Vector3 C)
    {
        float a = (A - B).magnitude;
        float b = (B - C).magnitude;
        float c = (C - A).magnitude;
        float p = (a + b + c) / 2;
        return Mathf.Sqrt(p * (p - a) * (p - b) * (p - c));
    }
}
