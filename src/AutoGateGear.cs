/*
 * Trigger for a gate: at start it gathers every AutoGateDoor under its parent, and while
 * triggleEnable is set the main role entering opens them all and leaving closes them all.
 */
using UnityEngine;

public class AutoGateGear : GearParent
{
	protected AutoGateDoor[] doors;
	
	void Start()
	{
		this.gearType = "AutoGateGear";
		
		// The search starts at the parent, so it finds doors on the parent, on this gear's
		// siblings and below them, skipping inactive objects.
		doors = transform.parent.gameObject.GetComponentsInChildren<AutoGateDoor>();
		triggleEnable = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		ModelData modelData = ModelDataManager.GetInstance().GetModelDataByObject(other.gameObject);
		
		if(modelData.IsMainRole() && triggleEnable)
		{
            for (int i = 0; i < doors.Length; i++)
            {
                doors[i].Open();
            }
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		ModelData modelData = ModelDataManager.GetInstance().GetModelDataByObject(other.gameObject);
		
		if(modelData.IsMainRole() && triggleEnable)
		{
			for(int i=0; i<doors.Length; i++)
            {
                doors[i].Close();
            }
		}
	}
	private void OnTriggerStay(Collider other)
	{
	}

}
