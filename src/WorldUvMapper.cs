/*
 * Gives a cut polygon's points planar UVs by projecting them onto two axes lying in the plane. The
 * UVs are shifted so the smallest one sits at the origin, then multiplied by scale. Both sides
 * share one UV array, and their tangents differ only in the sign of w.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldUvMapper : UvMapper
{
    public Vector2 scale = Vector2.one;

    public WorldUvMapper()
    {
    }

    public override void Map(
      IList<Vector3> points,
      Vector3 planeNormal,
      out Vector4[] tangentsA,
      out Vector4[] tangentsB,
      out Vector2[] uvsA,
      out Vector2[] uvsB)
    {
        Vector3 tangent = Vector3.Cross(planeNormal, Vector3.up);
        // The cross product with up is zero when the normal is parallel to up, for example
        // (0,1,0), so forward is used instead.
        if (tangent == Vector3.zero)
           tangent = Vector3.Cross(planeNormal, Vector3.forward);
        Vector3 bitangent = Vector3.Cross(tangent, planeNormal);
        tangent.Normalize();
        bitangent.Normalize();
        // w holds the handedness, so side A gets +1 and side B gets -1 with the same tangent
        // direction.
        Vector4 tangentPositive = new Vector4(tangent.x, tangent.y, tangent.z, 1f);
        Vector4 tangentNegative = new Vector4(tangent.x, tangent.y, tangent.z, -1f);
        tangentsA = new Vector4[points.Count];
        tangentsB = new Vector4[points.Count];
        for (int index = 0; index < points.Count; ++index)
        {
           tangentsA[index] = tangentPositive;
           tangentsB[index] = tangentNegative;
        }
        Vector2[] uvs = new Vector2[points.Count];
        Vector2 minUv = Vector2.zero;
        for (int index = 0; index < points.Count; ++index)
        {
           Vector3 point = points[index];
           uvs[index].x = Vector3.Dot(point, tangent);
           uvs[index].y = Vector3.Dot(point, bitangent);
           // The first point seeds the minimum. With no points, the loops never run and every
           // output array is empty.
           if (index == 0)
              minUv = uvs[index];
           else
              minUv = Vector2.Min(uvs[index], minUv);
        }
        for (int index = 0; index < points.Count; ++index)
        {
           // Example: projections (2,3) and (5,1) give a minimum of (2,1), so they shift to (0,2)
           // and (3,0). With scale (0.5,1) they become (0,2) and (1.5,0).
           uvs[index] -= minUv;
           uvs[index].x *= this.scale.x;
           uvs[index].y *= this.scale.y;
        }
        // uvsA and uvsB point to the same array instance, so changing one changes the other.
        uvsA = uvs;
        uvsB = uvs;
    }
}
