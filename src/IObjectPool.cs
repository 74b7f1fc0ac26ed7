/*
 * Pool contract: initialize with a type, arguments and size bounds, rent objects, then return them
 * by hash code.
 */
using System;
public interface IObjectPool
{
	event CallBackObjPool PoolShrinked;

	event CallBackObjPool MemoryUseOut;

	bool Initialize(Type objType, object[] cArgs, int minNum, int maxNum);

	object RentObject();

	void GiveBackObject(int objHashCode);

	void Dispose();
}
