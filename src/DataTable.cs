/*
 * Holds column names and rows, and AddRow stores values by position under matching column names.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 2014/11/13
/// 游戏逻辑使用到的数据表类
/// </summary>
public class DataTable
{
    public DataTable()
    {
        Columns = new List<string>();
        Rows = new List<DataRow>();
    }

    /// <summary>
    /// 游戏内数据表的列名的集合
    /// </summary>
    public List<string> Columns
    { get; set; }

    /// <summary>
    /// 游戏内存储的数据集合
    /// </summary>
    public List<DataRow> Rows
    { get; set; }

    /// <summary>
    /// 返回当前所在行的数据
    /// </summary>
    public DataRow this[int row]
    {        
        get
        {
            // An out-of-range row index throws from the List.
            return Rows[row];
        }
    }

    /// <summary>
    /// 添加一行数据
    /// </summary>
    /// <param name="values"></param>
    public void AddRow(object[] values)
    {
        // Counts must match exactly: three columns with two values throws before anything is
        // added.
        if (values.Length != Columns.Count)        
            throw new IndexOutOfRangeException("The number of values in the row must match the number of column");                    
        DataRow ddr = new DataRow();

        // If two columns share a name, the later value overwrites the earlier one in that row.
        for (int i = 0; i < values.Length; i++)        
            ddr[Columns[i]] = values[i];        
        Rows.Add(ddr);
    }
}
