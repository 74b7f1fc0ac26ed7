/*
 * Holds loaded text assets in one dictionary keyed by config name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigData
{
    public Dictionary<string, TextAsset> map_config_dic = new Dictionary<string, TextAsset>();
}
