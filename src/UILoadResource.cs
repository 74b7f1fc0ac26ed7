/*
 * Keeps a list of resources keyed by path, so each path is recorded only once, and lets callers
 * find, count, test and remove entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UILoadResource {
	
	private List<ResourceInfo> mReourceList = new List<ResourceInfo>();
	
	public void Remove(ResourceInfo resInfo) {
		if (mReourceList.Contains(resInfo))
			mReourceList.Remove(resInfo);
	}
	
	public int Count() {
		return mReourceList.Count;
	}
	
	public ResourceInfo AddResourceInfo(string path, string name) {
		// If the path is already listed, the existing entry is returned and the new name is
		// ignored.
		ResourceInfo tmpRI = GetResourceInfo(path);
		if (tmpRI != null)
			return tmpRI;
			
		tmpRI = new ResourceInfo();
		tmpRI.mPath = path;
		tmpRI.mName = name;
		mReourceList.Add(tmpRI);
		return tmpRI;
	}
	
	public ResourceInfo GetResourceInfo(string path) {
		if (string.IsNullOrEmpty(path))
			return null;
			
		for (int i = 0; i < mReourceList.Count; i++) {
			ResourceInfo listInfo = mReourceList[i];
			if (listInfo.mPath == path)
				return listInfo;
		}
		return null;
	}
	
	public bool Contains(string path) {
		if (string.IsNullOrEmpty(path))
			return false;
			
		for (int i = 0; i < mReourceList.Count; i++) {
			ResourceInfo listInfo = mReourceList[i];
			// Unlike GetResourceInfo, which needs an exact match, this tests for a substring, so
			// "ui" matches a stored "ui/login".
			if (listInfo.mPath.Contains(path))
				return true;
		}
		return false;
	}
}
