/*
 * Holds one resource's path and the dependencies it needs.
 */
using System.Collections.Generic;

public class UIResourceData {
	
	public string Path;
	public List<DependsData> Dependence = new List<DependsData>();
}
