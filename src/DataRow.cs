/*
 * A row maps column names to values; reading a missing column gives null instead of throwing.
 */
using System.Collections.Generic;

 /// <summary>
 /// 2014/11/13
 /// 一张表中的一行数据,继承自Dictionary
 /// </summary>
public class DataRow : Dictionary<string, object>
{
    public DataRow()
    { }
    
    /// <summary>
    /// This indexer hides the Dictionary one, so a row accessed through a Dictionary reference
    /// still throws on missing keys.
    /// </summary>
    public object this[string column]
    {
        get
        {
            if (ContainsKey(column) == true)
                return base[column];
            return null;
        }
        set
        {
            if (ContainsKey(column) == true)
                base[column] = value;
            else
                Add(column, value);
        }
    }
}
