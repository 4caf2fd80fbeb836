/*
 * Builds WinForms TreeNode objects for the IFCKonto and IFCPost hierarchy under a document's
 * RootKonto, loading children lazily. GetRootNodes creates nodes for the root's direct children
 * and posts. An IFCKonto node with children or posts gets a placeholder child so it shows as
 * expandable, and Expand replaces that placeholder with real child nodes. Each node's Tag is a
 * cNodeType holding the wrapped object, its id, and a table of the names on the path from the top
 * level down to that node.
 */
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

using DravaVo;
using FDVSQL;

namespace NorbeVo
{
    /// <summary>
    /// Creates tree view nodes for an IFCDocument.
    /// </summary>
    public class IFCTreeNodes
    {
        /// <summary>
        /// Null until set through a constructor or the property; GetRootNodes reads this field
        /// directly, so it returns null instead of creating an empty document the way the Document
        /// getter does.
        /// </summary>
        private IFCDocument _Document = null;

        private const string VIRTUALNODE = "VIRTUALNODE";

        public IFCTreeNodes(MemoryStream stream)
        {
            _Document = IFCDocument.FromMemoryStream(stream);
        }

        public IFCTreeNodes(IFCDocument doc)
        {
            _Document = doc;
        }

        public IFCDocument Document
        {
            get
            {
                if (_Document == null)
                {
                    _Document = new IFCDocument();
                }
                return _Document;
            }
            set { _Document = value; }
        }

        /// <summary>
        /// Placeholder child that makes a node expandable before its children exist; Expand clears
        /// it before building the real children.
        /// </summary>
        private void AddVirtualNode(TreeNode tNode)
        {
            TreeNode vNode = new TreeNode();
            vNode.Text = "Loading...";
            vNode.Name = VIRTUALNODE;
            vNode.Tag = new cNodeType("Child");

            tNode.Nodes.Add(vNode);
        }

        /// <summary>
        /// Copies the parent's path table and adds s_name under key Count + 1; for a top-level "A"
        /// and its child "P" the tables are {1: A} and {1: A, 2: P}.
        /// </summary>
        private System.Collections.Hashtable AddParents(cNodeType parentnode, string s_name)
        {
            System.Collections.Hashtable res = new System.Collections.Hashtable();

            // Copy all parenst to this node
            if (parentnode != null && parentnode.ParentNames != null)
            {
                foreach (object key in parentnode.ParentNames.Keys)
                {
                    res.Add(key, parentnode.ParentNames[key]);
                }
            }

            // Add parent node to this node
            res.Add(res.Count + 1, s_name);

            return res;
        }

        private TreeNode CreateNode(IFCKonto konto, cNodeType parentnode)
        {
            if (konto != null)
            {
                TreeNode node = new TreeNode(konto.DisplayName());
                // Image 0 marks IFCKonto nodes and image 1 marks IFCPost nodes.
                node.ImageIndex = node.SelectedImageIndex = 0;

                cNodeType info = new cNodeType();

                info.NodeName = konto.DisplayName();
                info.NodeType = "IFCKonto";
                info.ObjectCategory = "BIM_IFCKonto";
                info.NodeTag = konto;
                info.NodeProperty1 = konto.KontoID.ToString();

                // Register parent nodes
                info.ParentNames = AddParents(parentnode, info.NodeName);

                node.Tag = info;

                // Only IFCKonto nodes with content get a placeholder; post nodes are always
                // leaves.
                if (konto.Children.Count > 0 || konto.Posts.Count > 0)
                {
                    AddVirtualNode(node);
                }

                return node;
            }

            return null;
        }

        private TreeNode CreateNode(IFCPost post, cNodeType parentnode)
        {
            if (post != null)
            {
                TreeNode node = new TreeNode(post.Data.Name);
                node.SelectedImageIndex = node.ImageIndex = 1;

                cNodeType info = new cNodeType();
                // NodeName joins the owning konto's name and the post name, while the parent path
                // stores only the post name.
                info.NodeName = post.Konto.Name + " - " + post.Data.Name;
                info.NodeType = "IFCPost";
                info.ObjectCategory = "BIM_IFCPost";
                info.NodeTag = post;
                info.NodeProperty1 = post.PostID.ToString();

                // Register parent nodes
                info.ParentNames = AddParents(parentnode, post.Data.Name);

                node.Tag = info;

                return node;
            }

            return null;
        }

        /// <summary>
        /// To be used by a tree with only nodes as children of the root.
        /// </summary>
        public List<TreeNode> Expand(TreeNode node)
        {
            // The node's children are cleared before the tag is checked, so even a node with an
            // unusable tag loses its placeholder.
            List<TreeNode> list = new List<TreeNode>();

            // Clear the dummy node
            node.Nodes.Clear();

            cNodeType tag = node.Tag as cNodeType;

            // Returns null for a missing tag, but an empty list for any tag that is not an
            // IFCKonto, such as a post.
            if (tag == null) { return null; }

            // Children come before posts, in the same order GetRootNodes uses; tag is passed on so
            // that each new node extends this node's parent path.
            if (tag.NodeType == "IFCKonto" && tag.NodeTag != null)
            {
                foreach (IFCKonto konto in ((IFCKonto)tag.NodeTag).Children)
                {
                    list.Add(CreateNode(konto, tag));
                }
                foreach (IFCPost post in ((IFCKonto)tag.NodeTag).Posts)
                {
                    list.Add(CreateNode(post, tag));
                }
            }

            return list;
        }

        public List<TreeNode> GetRootNodes()
        {
            List<TreeNode> list = new List<TreeNode>();

            // Top-level nodes get a null parent, so their path table holds only their own name.
            if (_Document == null || _Document.RootKonto == null) { return null; }

            foreach (IFCKonto konto in _Document.RootKonto.Children)
            {
                list.Add(CreateNode(konto, null));
            }
            foreach (IFCPost post in _Document.RootKonto.Posts)
            {
                list.Add(CreateNode(post, null));
            }

            return list;
        }
    }
}
