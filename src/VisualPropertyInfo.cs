/*
 * Describes how to assemble a character's visuals. It holds parallel lists of part name, mesh and
 * material, plus bone, animation and prefab names and two flags. Static tables map known raw role
 * types to per-part mesh/material pairs and hold a shared list of sub-animation names. Once an
 * instance holds three or more parts, each added part triggers a search for a role table that
 * matches every part; the result is kept as the raw role type. MergeVisualInfo fills gaps in one
 * instance from another.
 */
using System.Collections.Generic;

public class VisualPropertyInfo
{
  /// <summary>
  /// The three lists are parallel: index i in each describes one part. addPartElement appends to
  /// all three together, which keeps their indexes aligned.
  /// </summary>
  private List<string> m_partNameList;
  private List<string> m_meshList;
  private List<string> m_materialList;
  private string m_BoneName;
  private string m_AnimName;
  private string m_prefabName;
  private bool m_useAbsolutePath;
  private string m_rawRoleType;
  private bool m_useSubAnimRes;

  /// <summary>
  /// Role type, then part name, then a pair of (mesh, material). It is static and shared by every
  /// instance. Matching looks parts up by their lower-cased name.
  /// </summary>
  private static Dictionary<string, Dictionary<string, KeyValuePair<string, string>>> m_rawRoleRes;

  /// <summary>
  /// GetSubAnimNameList returns this very list, so changes a caller makes to it are seen
  /// everywhere.
  /// </summary>
  private static List<string> m_subAnimNameList;

  public VisualPropertyInfo()
  {
    m_partNameList = new List<string>();
    m_meshList = new List<string>();
    m_materialList = new List<string>();
    m_prefabName = string.Empty;
    m_AnimName = string.Empty;
    m_BoneName = string.Empty;
    m_rawRoleType = string.Empty;
    m_useAbsolutePath = false;
    m_useSubAnimRes = false;
  }

  /// <summary>
  /// Runs once before first use. It seeds four roles, each with head, body and weapon entries, and
  /// the default sub-animation names.
  /// </summary>
  static VisualPropertyInfo()
  {
    var roleInfo = new Dictionary<string, Dictionary<string, KeyValuePair<string, string>>>();
    roleInfo.Add("nanzhanshi", new Dictionary<string, KeyValuePair<string, string>>() { { "head", new KeyValuePair<string, string>("nan_zhanshi_t_1_mesh", "nan_zhanshi_1_mat") },
                                                                                        { "body", new KeyValuePair<string, string>("nan_zhanshi_s_1_mesh", "nan_zhanshi_1_mat") },
                                                                                        { "weapon", new KeyValuePair<string, string>("nan_zhanshi_w_1_mesh", "nan_zhanshi_1_mat") }});

    roleInfo.Add("nvgongjianshou", new Dictionary<string, KeyValuePair<string, string>>() { { "head", new KeyValuePair<string, string>("nv_gongjianshou_t_1_mesh", "nv_gongjianshou_1_mat") },
                                                                                            { "body", new KeyValuePair<string, string>("nv_gongjianshou_s_1_mesh", "nv_gongjianshou_1_mat") },
                                                                                            { "weapon", new KeyValuePair<string, string>("nv_gongjianshou_w_1_mesh", "nv_gongjianshou_1_mat") } });

    roleInfo.Add("nanfashi", new Dictionary<string, KeyValuePair<string, string>>() { { "head", new KeyValuePair<string, string>("nan_fashi_t_1_mesh", "nan_fashi_1_mat") },
                                                                                      { "body", new KeyValuePair<string, string>("nan_fashi_s_1_mesh", "nan_fashi_1_mat") },
                                                                                      { "weapon", new KeyValuePair<string, string>("nan_fashi_w_1_mesh", "nan_fashi_1_mat") } });

    roleInfo.Add("nvmushi", new Dictionary<string, KeyValuePair<string, string>>() { { "head", new KeyValuePair<string, string>("nv_mushi_t_1_mesh", "nv_mushi_1_mat") },
                                                                                     { "body", new KeyValuePair<string, string>("nv_mushi_s_1_mesh", "nv_mushi_1_mat") },
                                                                                     { "weapon", new KeyValuePair<string, string>("nv_mushi_w_1_mesh", "nv_mushi_1_mat") } });

    m_rawRoleRes = roleInfo;


    m_subAnimNameList = new List<string>();
    m_subAnimNameList.Add("stat");
    m_subAnimNameList.Add("stat2");
    m_subAnimNameList.Add("idle");
    m_subAnimNameList.Add("idle1");
    m_subAnimNameList.Add("idle2");
    m_subAnimNameList.Add("idle3");
    m_subAnimNameList.Add("idle4");
  }

  /// <summary>
  /// Sets one part's pair for a role. If the role is missing or mapped to null, a new table is
  /// created for it. The part key is stored as given, while matching looks parts up by their
  /// lower-cased name.
  /// </summary>
  public static void SetRawRoleRes(string roleType, string part, string mesh, string mat)
  {
    Dictionary<string, KeyValuePair<string, string>> partInfo;
    if (m_rawRoleRes.TryGetValue(roleType, out partInfo) && partInfo != null)
    {
      partInfo[part] = new KeyValuePair<string, string>(mesh, mat);
    }
    else
    {
      m_rawRoleRes[roleType] = new Dictionary<string, KeyValuePair<string, string>>();
      m_rawRoleRes[roleType][part] = new KeyValuePair<string, string>(mesh, mat);
    }
  }

  /// <summary>
  /// newInfo takes the bone and animation from oldInfo only when it has no bone of its own. A part
  /// is copied only when newInfo lacks a part of that name. For example, if new has head and old
  /// has head and body, only body is added. Each addition may re-run role detection.
  /// </summary>
  public static void MergeVisualInfo(VisualPropertyInfo newInfo, VisualPropertyInfo oldInfo)
  {
    if (newInfo == null || oldInfo == null)
      return;
    if (string.IsNullOrEmpty(newInfo.boneName) && !string.IsNullOrEmpty(oldInfo.boneName))
      newInfo.setBoneAndAnim(oldInfo.boneName, oldInfo.animName);
    for (var i = 0; i < oldInfo.partCount; ++i)
    {
      var partIdx = newInfo.partName.IndexOf(oldInfo.partName[i]);
      if (partIdx < 0)
      {
        newInfo.addPartElement(oldInfo.partName[i], oldInfo.meshName[i], oldInfo.materialName[i]);
      }
    }
  }

  /// <summary>
  /// Replaces the list with a copy of the array. Lists returned earlier by GetSubAnimNameList keep
  /// the old contents. A null array throws.
  /// </summary>
  public static void SetSubAnimNameList(string[] animNameList)
  {
    m_subAnimNameList = new List<string>(animNameList);
  }

  public static List<string> GetSubAnimNameList()
  {
    return m_subAnimNameList;
  }

  /// <summary>
  /// The part name is lower-cased before it is stored, and a null name throws. From the third part
  /// on, every add re-runs role detection over all stored parts.
  /// </summary>
  public void addPartElement(string partName, string meshName, string materialName)
  {
    partName = partName.ToLower();
    m_partNameList.Add(partName);
    m_meshList.Add(meshName);
    m_materialList.Add(materialName);
    if (m_partNameList.Count >= 3)
    {
      SetRawRoleType();
    }
  }

  public void setBoneName(string boneName)
  {
    m_BoneName = boneName;
  }

  public void setBoneAndAnim(string boneName, string animName)
  {
    m_BoneName = boneName;
    m_AnimName = animName;
  }

  public void setPrefabName(string prefabName)
  {
    m_prefabName = prefabName;
  }

  public void setUseAbsolutePath(bool flag)
  {
    m_useAbsolutePath = flag;
  }

  public bool getUseAbsolutePath()
  {
    return m_useAbsolutePath;
  }

  public void setUseSubAnimRes()
  {
    m_useSubAnimRes = true;
  }

  [DoNotToLua]
  public bool getUseSubAnimRes()
  {
    return m_useSubAnimRes;
  }

  public int partCount
  {
    get
    {
      return m_partNameList.Count;
    }
  }

  public List<string> partName
  {
    get
    {
      return m_partNameList;
    }
  }

  public List<string> meshName
  {
    get
    {
      return m_meshList;
    }
  }

  public List<string> materialName
  {
    get
    {
      return m_materialList;
    }
  }
  public string boneName
  {
    get
    {
      return m_BoneName;
    }
  }

  public string animName
  {
    get
    {
      return m_AnimName;
    }
  }

  public string prefabName
  {
    get
    {
      return m_prefabName;
    }
  }

  /// <summary>
  /// Clears the type, then tries the role tables in enumeration order and stops at the first one
  /// that matches all parts. It also stops when a role matched at least one part before a mismatch.
  /// For example, if head and body match a role but weapon does not, the type stays empty and later
  /// roles are not tried.
  /// </summary>
  private void SetRawRoleType()
  {    
    var hasAnyEqual = false;
    m_rawRoleType = string.Empty;
    foreach (var sumpRawRes in m_rawRoleRes)
    {
      hasAnyEqual = false;
      var rawRes = sumpRawRes.Value;
      if (CheckOneRawRes(rawRes, ref hasAnyEqual))
      {
        m_rawRoleType = sumpRawRes.Key;
        break;
      }
      else
      {
        if (hasAnyEqual)
          break;
      }
    }
  }

	/// <summary>
	/// Sets the type directly, without matching. The next addPartElement made while three or more
	/// parts are held recomputes and overwrites it.
	/// </summary>
	public void SetRawRoleType(string _type)
	{
			m_rawRoleType = _type;
			
	}

  /// <summary>
  /// Returns true only if every stored part exists in rawRes with an equal mesh and material; extra
  /// entries in rawRes are ignored. hasAnyEqual is set when a part matched before the first
  /// mismatch. For example, head matching and body failing gives false with the flag set; if the
  /// first part fails, the flag stays false.
  /// </summary>
  private bool CheckOneRawRes(Dictionary<string, KeyValuePair<string, string>> rawRes, ref bool hasAnyEqual)
  {
    var isAllEqual = true;
    for (var i = 0; i < m_partNameList.Count; ++i)
    {
      var part = m_partNameList[i].ToLower();
      var mesh = m_meshList[i];
      var mat = m_materialList[i];
      KeyValuePair<string, string> rawPart;
      if (!rawRes.TryGetValue(part, out rawPart) || !rawPart.Key.Equals(mesh) || !rawPart.Value.Equals(mat))
      {
        isAllEqual = false;
        break;
      }
      else
      {
        hasAnyEqual = true;
      }
    }
    return isAllEqual;
  }

  [DoNotToLua]
  public string GetRawRoleType()
  {
    return m_rawRoleType;
  }

  /// <summary>
  /// Picks a label by priority: bone name first, then the first mesh, then the prefab name, and
  /// otherwise a fixed placeholder.
  /// </summary>
  public string GetInfo()
  {
    if (!string.IsNullOrEmpty(m_BoneName))
    {
      return "BoneName = " + m_BoneName;
    }
    else if (m_meshList.Count > 0)
    {
      return "MeshName = " + m_meshList[0];
    }
    else if (!string.IsNullOrEmpty(m_prefabName))
    {
      return "PrefabName = " + m_prefabName;
    }
    else
    {
      return "NullVisualInfo";
    }
  }
}
