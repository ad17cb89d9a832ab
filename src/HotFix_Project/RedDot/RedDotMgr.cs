/*
 * Keeps the red-dot tree. AddListener walks a slash-separated path from the root, creating a node
 * for each missing segment, registers the callback on the last node and returns it, so the caller
 * can change that node's value later.
 */
using System;

namespace HotFix_Project
{
    public class RedDotMgr : BaseMgr
    {
        /// <summary>
        /// 根节点，不属于任何路径
        /// </summary>
        private TreeNode root;

        public RedDotMgr(GameFacade facade) : base(facade)
        {
            root = new TreeNode("Root", string.Empty);
        }

        /// <summary>
        /// 给路径对应的节点添加监听，路径上不存在的节点会被创建
        /// </summary>
        /// <param name="path">路径，如 Main/Staff/Hire</param>
        /// <param name="callBack">值改变时的回调</param>
        /// <returns>路径最后一段对应的节点</returns>
        public TreeNode AddListener(string path, Action<int> callBack)
        {
            var node = GetTreeNode(path);
            node.AddListener(callBack);
            return node;
        }

        /// <summary>
        /// 按路径逐段查找节点，不存在则创建
        /// </summary>
        private TreeNode GetTreeNode(string path)
        {
            var node = root;
            foreach (var name in path.Split('/'))
            {
                node = node.GetOrAddChild(name);
            }

            return node;
        }
    }
}
