/*
 * A serializable record of one red-dot tree node: its key, name, unseen count and child count.
 */
using System;

[Serializable]
public class TreeSavaData
{
    /// <summary>
    /// 子节点的个数
    /// </summary>
    public int ChildrenCount;
    /// <summary>
    /// 未查看的数量
    /// </summary>
    public int Value;

    /// <summary>
    /// Key值
    /// </summary>
    public string Key;
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
}
