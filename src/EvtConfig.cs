/*
 * Parses one event script, rooted at an "Event" element, into nodes keyed by Id. Each node's first
 * child decides whether the node carries a description, a set of numbered options, or drops. Load
 * clears the table first, so each call replaces the previous script.
 */
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class EvtConfig : ConfigBase
{
    public class NodeObject
    {
        /// <summary>
        /// 节点类型，描述，选项，掉落
        /// </summary>
        public enum ENodeType
        {
            Desc = 1,
            Options = 2,
            Drops = 3
        }

        public int ID;
        public ENodeType NodeType;

        public string Content = string.Empty;
        public string Drops = string.Empty;

        /// <summary>
        /// Filled only for option nodes, keyed by each option's Id.
        /// </summary>
        public Dictionary<int, string> Options = new Dictionary<int, string>();
    }

    public Dictionary<int, NodeObject> _dictEvtObject = new Dictionary<int, NodeObject>();

    public override bool Load(SecurityElement element)
    {
        // The table is cleared even when the root tag turns out to be wrong, so a failed Load
        // leaves it empty.
        _dictEvtObject.Clear();
        if (element.Tag != "Event")
        {
            return false;
        }
        if (element.Children != null)
        {
            foreach (SecurityElement node in element.Children)
            {
                NodeObject tmpObject = new NodeObject();

                tmpObject.ID = int.Parse(node.Attribute("Id"));
                if (node.Children != null)
                {
                    // Only the first child is read. Further children of the same node are ignored.
                    SecurityElement subNode = node.Children[0] as SecurityElement;

                    // A child tag other than Desc, Options or Drops, or a node with no children,
                    // leaves NodeType at 0. That is not a named ENodeType value, and Content and
                    // Drops stay empty.
                    if (subNode.Tag == "Desc")
                    {
                        tmpObject.NodeType = NodeObject.ENodeType.Desc;
                        tmpObject.Content = subNode.Attribute("Content");
                    }
                    else if (subNode.Tag == "Options")
                    {
                        tmpObject.NodeType = NodeObject.ENodeType.Options;

                        // Replaces the initializer's dictionary with a fresh one. Options with the
                        // same Id keep the last Content.
                        tmpObject.Options = new Dictionary<int, string>();

                        if (subNode.Children != null)
                        {
                            foreach (SecurityElement onode in subNode.Children)
                            {
                                int id = int.Parse(onode.Attribute("Id"));
                                string str = onode.Attribute("Content");

                                tmpObject.Options[id] = str;
                            }
                        }
                    }
                    else if (subNode.Tag == "Drops")
                    {
                        tmpObject.NodeType = NodeObject.ENodeType.Drops;
                        tmpObject.Drops = subNode.Attribute("Content");
                    }
                }

                _dictEvtObject[tmpObject.ID] = tmpObject;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    #region Functions

    /// <summary>
    /// Returns null for an Id not in the current script.
    /// </summary>
    public NodeObject GetConfigElementByID(int id)
    {
        NodeObject rst = null;
        _dictEvtObject.TryGetValue(id, out rst);
        return rst;
    }
    #endregion
}
