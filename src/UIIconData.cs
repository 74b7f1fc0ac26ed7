/*
 * Maps icon names to their resource data, so the path and dependencies of an icon can be looked
 * up.
 */
using System.Collections.Generic;

public class UIIconData {

	public Dictionary<string, UIResourceData> mIconDatas = new Dictionary<string, UIResourceData>();
	
	public void Clear() {
		mIconDatas.Clear();
	}
	
	public bool Contains(string name) {
		return mIconDatas.ContainsKey(name);
	}
	
	public UIResourceData GetData(string name) {
		// A null or empty name, or an unknown one, gives null rather than an exception.
		if (string.IsNullOrEmpty(name)) {
			return null;
		}
		if (mIconDatas.ContainsKey(name))
			return mIconDatas[name];
		return null;
	}
}
