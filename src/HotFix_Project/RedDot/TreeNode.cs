/*
 * One node of the red-dot tree: a node per path segment, so "Main/Staff/Hire" is Hire under Staff
 * under Main. Each node keeps its own count. ChangeValue sets the count and calls the node's
 * listeners with the new value; parents are not summed from their children.
 */
using System;
using System.Collections.Generic;

public class TreeNode
{
    /// <summary>
    /// 节点名称（路径中的一段）
    /// </summary>
    public string Name;

    /// <summary>
    /// 从根开始的完整路径，如 Main/Staff/Hire
    /// </summary>
    public string Path;

    /// <summary>
    /// 子节点，按名称索引
    /// </summary>
    private Dictionary<string, TreeNode> children = new Dictionary<string, TreeNode>();

    /// <summary>
    /// 值改变时的回调
    /// </summary>
    private List<Action<int>> listeners = new List<Action<int>>();

    /// <summary>
    /// 未查看的数量
    /// </summary>
    public int Value { get; private set; }

    public TreeNode(string name, string path)
    {
        Name = name;
        Path = path;
    }

    /// <summary>
    /// 获取子节点，不存在则创建
    /// </summary>
    /// <param name="name">子节点名称</param>
    public TreeNode GetOrAddChild(string name)
    {
        TreeNode child;
        if (!children.TryGetValue(name, out child))
        {
            child = new TreeNode(name, string.IsNullOrEmpty(Path) ? name : Path + "/" + name);
            children.Add(name, child);
        }

        return child;
    }

    /// <summary>
    /// 添加值改变的监听
    /// </summary>
    public void AddListener(Action<int> callBack)
    {
        if (callBack == null) return;
        listeners.Add(callBack);
    }

    /// <summary>
    /// 改变节点的值，并通知监听者
    /// </summary>
    /// <param name="newValue">新的值</param>
    public void ChangeValue(int newValue)
    {
        Value = newValue;
        // A copy is walked, so a listener that adds another listener does not break the loop.
        foreach (var callBack in listeners.ToArray())
        {
            callBack(newValue);
        }
    }
}
