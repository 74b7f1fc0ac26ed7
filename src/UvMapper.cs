using UnityEngine;
using System.Collections.Generic;

/// This is the base class for UV mapping classes.
/// It determines the base tangents (and thus UVs) of each segment of the mesh.

public abstract class UvMapper : MonoBehaviour
{
    /// Map all vertices in the mesh into tangents and UVs
    /// @param points    The points in the mesh aka the vertex cache.
    /// @param planeNormal    The normal of the plane the points are mapped against.
    /// @param tangentsA    The array of Vector4s representing the first tangents.
    /// @param tangentsB    The array of Vector4s representing the second tangents.
    /// @param uvsA    The array of Vector2's representing the first texture coordinates.
    /// @param uvsB    The array of Vector2's representing the second texture coordinates.
    public abstract void Map
    (
        IList<Vector3> points, Vector3 planeNormal,
        out Vector4[] tangentsA, out Vector4[] tangentsB,
        out Vector2[] uvsA, out Vector2[] uvsB
    );
}
