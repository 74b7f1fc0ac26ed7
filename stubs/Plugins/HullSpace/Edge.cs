// Stand-in of the mesh-shatter plug-in's HullSpace.Edge: the plug-in can't be had; no file of the game reads its members.
namespace HullSpace
{
    public class Edge
    {
    }
}
