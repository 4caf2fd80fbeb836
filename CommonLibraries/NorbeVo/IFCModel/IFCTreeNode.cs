/*
 * Turns the document's konto tree into WinForms tree nodes on demand and, in parallel, into
 * ISYIFCObjectForImport objects. Each konto node that has children or posts gets a "Loading..."
 * placeholder child. Expand replaces the placeholder with nodes for that konto's child kontos
 * followed by its posts, found through the konto stored in the node's TreeNodeTag. Tags also carry
 * the type name that Expand checks and a ParentNames table of the names on the path from the top.
 * The object methods follow the same order, child kontos first and then posts.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using CommonLibraries.NorbeVo.Import;

namespace CommonLibraries.NorbeVo.IFCModel
{
    public class IFCTreeNodes
    {
        private IFCDocument _Document;
        /// <summary>
        /// Name given to placeholder nodes.
        /// </summary>
        const string VIRTUALNODE = "VIRTUALNODE";

        public IFCTreeNodes(MemoryStream stream)
        {
            _Document = IFCDocument.FromMemoryStream(stream);
        }

        public IFCTreeNodes(IFCDocument doc)
        {
            _Document = doc;
        }

        
        /// <summary>
        /// Creates an empty document on first read when none is set; GetRootNodes and
        /// GetRootObjects read the field directly and return null instead.
        /// </summary>
        public IFCDocument Document
        {
            get
            {
                if (_Document == null)
                    _Document = new IFCDocument();
                return _Document;
            }
            set
            {
                _Document = value;
            }
        }

     
        private void AddVirtualNode(TreeNode tNode)
        {
            TreeNode childNode = new TreeNode();
            childNode.Text = "Loading...";
            childNode.Name = VIRTUALNODE;
            childNode.Tag = new TreeNodeTag { NodeName = "Child" };
            tNode.Nodes.Add(childNode);
        }

        /// <summary>
        /// Copies the parent's table and adds s_name under key Count + 1, so keys run 1, 2, ...
        /// from the top level down. A top konto A gives {1: A}, and its child B gives {1: A, 2: B}.
        /// A null parent starts a new table.
        /// </summary>
        private Hashtable AddParents(TreeNodeTag parentnode, string s_name)
        {
            Hashtable parent = new Hashtable();
            if (parentnode != null && parentnode.ParentNames != null)
            {
                foreach (var key in parentnode.ParentNames.Keys)
                {
                    parent.Add(key, parentnode.ParentNames[key]);
                }
            }

            parent.Add(parent.Count + 1, s_name);
            return parent;
        }

        
        /// <summary>
        /// Returns null for a null konto. NodeProperty1 holds the KontoID as text, and image 0
        /// marks kontos.
        /// </summary>
        private TreeNode CreateNode(IFCKonto konto, TreeNodeTag parentnode)
        {
            if (konto != null)
            {
                TreeNode child = new TreeNode(konto.DisplayName());
                child.ImageIndex = child.SelectedImageIndex = 0;
                TreeNodeTag tag = new TreeNodeTag()
                {
                    NodeName = konto.DisplayName(),
                    NodeType = typeof(IFCKonto).Name,
                    ObjectCategory = "BIM_" + typeof(IFCKonto).Name,
                    NodeTag = konto,
                    NodeProperty1 = (konto.KontoID).ToString()
                };
                tag.ParentNames = AddParents(parentnode, tag.NodeName);
                child.Tag = tag;
                if (konto.Children.Count > 0 ||
                    konto.Posts.Count>0)
                    AddVirtualNode(child);
                return child;
            }
            return null;
        }
        
        private ISYIFCObjectForImport CreateObject(IFCKonto konto)
        {
            if (konto != null)
            {
                ISYIFCObjectForImport o = new ISYIFCObjectForImport();
                o.Konto = konto;
                return o;
            }
            return null;
        }

        /// <summary>
        /// Post nodes use image 1 and get no placeholder, since Expand only expands kontos.
        /// NodeName joins the konto name and the post name, while ParentNames records only the post
        /// name. Reads post.Konto, which ImportPosts sets.
        /// </summary>
        private TreeNode CreateNode(IFCPost post, TreeNodeTag parentnode)
        {
            if (post != null)
            {
                TreeNode child = new TreeNode(post.Data.Name);
                // Reuse the MOK - Images for other objects now .. perhaps add Theme with other set of images ....
                child.SelectedImageIndex = child.ImageIndex = 1;
                TreeNodeTag tag = new TreeNodeTag()
                {
                    NodeName = post.Konto.Name + " - " + post.Data.Name,
                    NodeType = typeof(IFCPost).Name,
                    ObjectCategory = "BIM_" + typeof(IFCPost).Name,
                    NodeTag = post,
                    NodeProperty1 = post.PostID.ToString()
                };
                tag.ParentNames = AddParents(parentnode, post.Data.Name);
                child.Tag = tag;
                return child;
            }
            return null;
        }

        private ISYIFCObjectForImport CreateObject(IFCPost post)
        {
            if (post != null)
            {
                ISYIFCObjectForImport o = new ISYIFCObjectForImport();
                o.Post = post;
                return o;
            }
            return null;
        }

        /// <summary>
        /// Clears node's children first, which removes the placeholder. It then returns null for a
        /// null tag, an empty list for a non-konto tag, or the new nodes, which it does not add to
        /// node itself.
        /// </summary>
        public List<TreeNode> Expand(TreeNode node, TreeNodeTag nodeTag)
        {
            List<TreeNode> nodes = new List<TreeNode>();

            node.Nodes.Clear();
            if (nodeTag == null)
                return null;
           

            if (nodeTag.NodeType == typeof(IFCKonto).Name)
            {
                if (nodeTag.NodeTag != null)
                {
                    foreach (IFCKonto konto in ((IFCKonto)nodeTag.NodeTag).Children)
                        nodes.Add(CreateNode(konto, nodeTag));

                    foreach (IFCPost post in ((IFCKonto)nodeTag.NodeTag).Posts)
                        nodes.Add(CreateNode(post, nodeTag));
                }
            }

            return nodes;
        }


        /// <summary>
        /// Returns an empty list for an object that holds a post rather than a konto.
        /// </summary>
        public List<ISYIFCObjectForImport> GetChildObjects(ISYIFCObjectForImport ifcObject)
        {
            List<ISYIFCObjectForImport> nodes = new List<ISYIFCObjectForImport>();

            if (ifcObject.Konto!= null)
            {

                    foreach (IFCKonto konto in ifcObject.Konto.Children)
                        nodes.Add(CreateObject(konto));

                    foreach (IFCPost post in ifcObject.Konto.Posts)
                        nodes.Add(CreateObject(post));
            }


            return nodes;
        }

        /// <summary>
        /// The top level shows the root konto's children and posts; the root itself gets no node.
        /// </summary>
        public List<TreeNode> GetRootNodes()
        {
            List<TreeNode> nodes = new List<TreeNode>();

            if (_Document == null ||
                _Document.RootKonto == null)
                return null;

            foreach (IFCKonto konto in _Document.RootKonto.Children)
                nodes.Add(CreateNode(konto, null));
            foreach (IFCPost post in _Document.RootKonto.Posts)
                nodes.Add(CreateNode(post, null));

 

            return nodes;
        }

        public List<ISYIFCObjectForImport> GetRootObjects()
        {
            List<ISYIFCObjectForImport> nodes = new List<ISYIFCObjectForImport>();
            if (_Document == null ||
                _Document.RootKonto == null)
                return null;

            foreach (IFCKonto konto in _Document.RootKonto.Children)
                nodes.Add(CreateObject(konto));
            foreach (IFCPost post in _Document.RootKonto.Posts)
                nodes.Add(CreateObject(post));
            return nodes;
        }
    }

    public class SpecTreeTagNode
    {
        public enum nodeType { konto, post };
        public IFCKonto konto;
        public IFCPost post;
        public nodeType type;

        public SpecTreeTagNode()
        {
            type = nodeType.konto;
        }
    }

    /// <summary>
    /// Carried in TreeNode.Tag: NodeType holds the class name IFCKonto or IFCPost, and NodeTag
    /// holds the object itself.
    /// </summary>
    public class TreeNodeTag
    {
        public System.Collections.Hashtable ParentNames { get; set; }
     
        public string NodeName { get; set; }
        public string NodeType { get; set; }

        public string ObjectCategory { get; set; }
        public string NodeProperty1 { get; set; }        

        public object NodeTag { get; set; }
    }
}
