/*
 * Record pairing a float scalar with two Edge values, splitA and splitB.
 */
namespace HullSpace
{
	public struct EdgeHit
	{
		public float scalar;
		public Edge splitA;
		public Edge splitB;
	}
}
