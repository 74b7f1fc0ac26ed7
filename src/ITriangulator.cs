/// <summary>
/// Fill hands back three int arrays through out parameters: edges, triangles, triangle edges.
/// </summary>
public interface ITriangulator
{
	void Fill(out int[] newEdges, out int[] newTriangles, out int[] newTriangleEdges);
}
