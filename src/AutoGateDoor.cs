/*
 * Gate door driven by AutoGateGear: it stores opened and closed vectors and a coordinate space,
 * and Open passes doorOpened and that space to MoveDoor.
 */
using UnityEngine;

[RequireComponent(typeof(WelrovoSimpleMotor))]
public class AutoGateDoor : GearParent {
	protected uint closingID;
	public Space coordinate = Space.World;
	public Vector3 doorOpened;
	public Vector3 doorClosed;
	public int closeDelayTime;
	// Use this for initialization
	void Start () {
		this.gearType = "AutoGateDoor";
		closingID = uint.MaxValue;
	}
	public void Open()
	{
		this.MoveDoor (doorOpened, coordinate);
	}
	public void Close()
	{
	}
	private void MoveDoor(Vector3 target, Space coordinate)
	{
	}

}
