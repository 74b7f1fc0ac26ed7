/*
 * Maps panel names to their resource path and dependency data.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPanelData {
	
	public Dictionary<string, UIResourceData> PanelInfos = new Dictionary<string, UIResourceData>();
	
	public UIResourceData GetData(string name) {
		// A null name makes ContainsKey throw.
		if (PanelInfos.ContainsKey(name))
			return PanelInfos[name];
		return null;
	}
	
	public void Clear() {
		PanelInfos.Clear();
	}
}
