using System;

/// <summary>
/// 数据表间依赖关系描述
/// </summary>
public class DependsData
{
    /// <summary>
    /// 当前表的名称
    /// </summary>
    public String name;
    /// <summary>
    /// 当前文件的类型
    /// </summary>
    public ResourceType type;
}
