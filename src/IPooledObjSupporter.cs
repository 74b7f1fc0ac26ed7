/// <summary>
/// Contract with a single parameterless Reset method that returns nothing.
/// </summary>
public interface IPooledObjSupporter
{
	void Reset();
}
