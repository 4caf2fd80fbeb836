/*
 * Holds an imported quantity takeoff as a tree of kontos and posts, together with the list of
 * import sets the data came from, and moves it to and from binary files or memory streams.
 * ImportData merges a generated result tree into the konto tree by name. It gives every new konto
 * and post an ID from one running counter, which is rebuilt from the highest stored ID after
 * deserialization. FillDisplayList first lays the import sets' models side by side along X. It
 * then walks the tree, adds each post's element geometry to a display list, and returns a parallel
 * list that maps each display entry back to its post.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DravaVo;
using System.Diagnostics;

namespace CommonLibraries.NorbeVo.IFCModel
{
    [Serializable]
    public class IFCDocument
    {
        /// <summary>
        /// Serialized together with RootKonto; quantity sets refer to the objects in this list, and
        /// the formatter's object graph keeps those references shared.
        /// </summary>
        public List<IFCImportSet> ImportSets = new List<IFCImportSet>();
        public IFCKonto RootKonto = new IFCKonto();

        /// <summary>
        /// Not stored in the file; set by FromFile, FromMemoryStream and Save, and read by
        /// IFCImportSet.GetModel to look for a model file beside the document.
        /// </summary>
        [NonSerialized]
        public string Path;
        /// <summary>
        /// Next ID to hand out, shared by kontos and posts; it is not stored, so OnDeserialized
        /// rebuilds it.
        /// </summary>
        [NonSerialized]
        int i_isyid = 0;
        /// <summary>
        /// Set by ImportData and cleared only by ClearData; saving leaves it as it is.
        /// </summary>
        [NonSerialized]
        public bool IsModified = false;

        public IFCDocument()
        {
        }

        /// <summary>
        /// Runs after the formatter has rebuilt the whole graph, so the walk sees every konto and
        /// post and new IDs start above all stored ones.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            i_isyid = NextId(RootKonto);
        }

        /// <summary>
        /// Returns one more than the largest KontoID or PostID in the subtree, or 0 for null.
        /// Example: a root with ID 0, posts 2 and 5 and a child konto 3 gives max(1, 3, 6, 4) = 6.
        /// </summary>
        private static int NextId(IFCKonto konto)
        {
            if (konto == null) return 0;
            int next = (int)konto.KontoID + 1;
            foreach (IFCPost p in konto.Posts)
                if ((int)p.PostID + 1 > next) next = (int)p.PostID + 1;
            foreach (IFCKonto k in konto.Children)
                next = Math.Max(next, NextId(k));
            return next;
        }

        /// <summary>
        /// Starts an empty tree: the new root takes ID 0 and the counter moves to 1, so the first
        /// imported konto gets ID 1. Offsets on the dropped import sets are cleared before the list
        /// is replaced.
        /// </summary>
        public void ClearData()
        {
            i_isyid = 0;
            RootKonto = new IFCKonto();
            RootKonto.KontoID = i_isyid; ;
            i_isyid++;

            foreach (IFCImportSet set in ImportSets)
                set.DisplayOffset = null;
            ImportSets = new List<IFCImportSet>();

            IsModified = false;
        }

        /// <summary>
        /// Returns null when the file does not exist or its root object is not an IFCDocument.
        /// Deserialization errors, including a type the binder refuses, reach the caller. Path is
        /// set so import sets can find model files next to this file.
        /// </summary>
        public static IFCDocument FromFile(string path)
        {
            FileInfo f = new FileInfo(path);
            if (f.Exists)
            {
                using (FileStream s = f.OpenRead())
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new DocumentBinder(typeof(IFCDocument));
                    IFCDocument doc = formatter.Deserialize(s) as IFCDocument;
                    if (doc != null)
                        doc.Path = path;
                    return doc;
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Rewinds the stream before reading and closes it afterwards, so the caller cannot reuse
        /// it. Path gets a fixed marker instead of a file name.
        /// </summary>
        public static IFCDocument FromMemoryStream(MemoryStream stream)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new DocumentBinder(typeof(IFCDocument));
            stream.Position = 0;
            stream.Seek(0, SeekOrigin.Begin);
            IFCDocument doc = formatter.Deserialize(stream) as IFCDocument;
            stream.Close();
            doc.Path = "FromStream";
            return doc;
        }

        /// <summary>
        /// Lets the formatter make only the document's own types (its namespace's, in this version
        /// or the older NorbeVo one) and lists of them, as Save writes them; any other type in the
        /// stream stops the read.
        /// </summary>
        internal sealed class DocumentBinder : SerializationBinder
        {
            /// <summary>
            /// Only its Assembly and Namespace are used, as the reference for what a stream may
            /// contain.
            /// </summary>
            readonly Type document;

            internal DocumentBinder(Type document)
            {
                this.document = document;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null when the assembly-qualified name cannot be resolved,
                // and that case is refused like a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !Expected(type))
                    throw new SerializationException("Unexpected type in document: " + typeName);
                return type;
            }

            private bool Expected(Type type)
            {
                // A generic type passes only as List<T> with an allowed T, checked recursively, so
                // List<List<IFCKonto>> passes but a Dictionary does not.
                if (type.IsGenericType)
                    return type.GetGenericTypeDefinition() == typeof(List<>) && Expected(type.GetGenericArguments()[0]);
                return type.Assembly == document.Assembly && type.Namespace == document.Namespace;
            }
        }

        /// <summary>
        /// Writes without the binder, which only guards reading. Path is updated only after
        /// Serialize returns, so a failed write keeps the old path.
        /// </summary>
        public void Save(string path)
        {
            FileInfo f = new FileInfo(path);
            FileStream s = f.OpenWrite();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(s, this);
            s.Close();
            Path = path;
        }

        /// <summary>
        /// Position is reset to 0 so the stream can go straight to FromMemoryStream, which also
        /// rewinds it.
        /// </summary>
        public MemoryStream SaveToMemoryStream()
        {
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, this);
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Does nothing when either argument is null or IFCImportSet.FromModel returns null.
        /// Otherwise the new set is appended before the tree walk, so every quantity built during
        /// the walk can refer to it. Each top-level child of the result root is then merged under
        /// RootKonto.
        /// </summary>
        public void ImportData(StepDataGen results, StepModel model, bool createDelMengder)
        {
            if (results == null ||
                model == null)
                return;

            IFCImportSet set = IFCImportSet.FromModel(model);
            if (set != null)
            {
                IsModified = true;
                ImportSets.Add(set);

                StepGenNode root = results.Root();
                for (int i = 0; i < root.ChildCount; i++)
                {
                    ImportKonto(root.Child(i), RootKonto, createDelMengder, set);
                }
            }
        }

        /// <summary>
        /// Merges one result node under parent. The first existing child with the same name is
        /// reused; otherwise a new konto takes the next ID. The node's groups become posts before
        /// its children are visited, so IDs run depth first. Example: with the counter at 1, a new
        /// konto A with two posts and a new child B gives A=1, posts 2 and 3, and B=4.
        /// </summary>
        void ImportKonto(StepGenNode node, IFCKonto parent, bool createDelMengder, IFCImportSet set)
        {
            if (node == null ||
                parent == null)
                return;

            // Assuming that XKapitlene are in the correct order !!!
            string name = node.Name;
            IFCKonto konto = null;
            int i = 0;
            while (i < parent.Children.Count &&
                   parent.Children[i].Name != name)
                i++;

            if (i < parent.Children.Count)
                konto = parent.Children[i];
            else
            {
                konto = new IFCKonto();
                konto.Parent = parent;
                konto.Name = name;
                konto.KontoID = i_isyid;
                i_isyid ++;
                parent.Children.Add(konto);
            }

            ImportPosts(konto, node, createDelMengder, set);

            i = 0;
            while (i < node.ChildCount)
            {
                ImportKonto(node.Child(i), konto, createDelMengder, set);
                i++;
            }
        }

        /// <summary>
        /// Appends one post per group that yields one; groups with no items are skipped without
        /// using an ID. Posts are added as new entries and are not merged with posts from earlier
        /// imports.
        /// </summary>
        void ImportPosts(IFCKonto konto, StepGenNode node, bool createDelMengder, IFCImportSet set)
        {
            if (konto == null ||
                node == null)
                return;

            int i = 0;
            while (i < node.GroupCount)
            {
                IFCPost post = IFCPost.FromGroup(node.Group(i), createDelMengder, set);
                if (post != null)
                {
                    post.Konto = konto;
                    post.PostID = i_isyid;
                    i_isyid ++;

                    konto.Posts.Add(post);
                }
                i++;
            }
        }

        /// <summary>
        /// The first pass finds the widest X extent among the models that load and have a valid
        /// box. The second pass keeps the first such model in place. It shifts each later one so
        /// its MinX sits half that width past the previous model's right edge, and its MinY and
        /// MinZ match the first model's. Example: widths 10 and 8 give a gap of 5; a first box at X
        /// 0..10 puts the cursor at 15; a second box at X 100..108 gets XPos -85 and moves the
        /// cursor to 28.
        /// </summary>
        void CreateOffsets()
        {
            double maxWidth = 0;
            foreach (var importSet in ImportSets)
            {
                var model = importSet.GetModel(this);
                if (model != null)
                {
                    // Asks for the combined 3D-or-2D range first and falls back to the plain
                    // initial visible range when that is missing or invalid; the second pass uses
                    // the same rule so the widths match.
                    var box = model.Range((int)(StepRange.InitialVisible | StepRange.Combine3DOr2DRange));
                    if (box == null || box.Valid == 0)
                        box = model.Range((int)StepRange.InitialVisible);
                    if (box != null && box.Valid != 0)
                    {
                        if (box.MaxX - box.MinX > maxWidth)
                            maxWidth = box.MaxX - box.MinX;
                    }
                }
            }

            double x = 0, y = 0, z = 0;
            double boundaryOffset = maxWidth / 2;
            if (ImportSets.Count > 0)
            {
                bool first = true;
                int i = 0;
                while (i < ImportSets.Count)
                {
                    var importSet = ImportSets[i];
                    var model = importSet.GetModel(this);
                    if (model != null)
                    {
                        var box = model.Range((int)(StepRange.InitialVisible | StepRange.Combine3DOr2DRange));
                        if (box == null || box.Valid == 0)
                            box = model.Range((int)StepRange.InitialVisible);
                        if (box != null && box.Valid != 0)
                        {
                            // The first model gets a fresh offset with no positions assigned here.
                            var offset = new StepDisplayOffset();
                            if (first)
                            {
                                first = false;
                                x = box.MaxX + boundaryOffset;
                                y = box.MinY;
                                z = box.MinZ;
                            }
                            else
                            {
                                offset.XPos = (float)(x - box.MinX);
                                offset.YPos = (float)(y - box.MinY);
                                offset.ZPos = (float)(z - box.MinZ);
                                x += box.MaxX - box.MinX + boundaryOffset;
                            }
                            // Sets whose model fails to load or has no valid box skip this and
                            // keep whatever DisplayOffset they had.
                            importSet.DisplayOffset = offset;
                        }
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Collects the node's vertex buffers that have vertices, reading them by index between
        /// EnumVertexBuffers, which returns their count, and ClearEnumVertexBuffers.
        /// </summary>
        void EnumBuffers(StepLoadNode node, ref List<StepVertexBuffer> buffers)
        {
            if (node == null)
                return;

            int count = node.EnumVertexBuffers();
            for (int i = 0; i < count; i++)
            {
                var buffer = node.GetEnumVertexBuffer(i);
                if (buffer != null && buffer.VertexCount > 0)
                    buffers.Add(buffer);
            }
            node.ClearEnumVertexBuffers();
        }

        /// <summary>
        /// Adds the geometry of every element named by the part's quantity items, using each set's
        /// own model and display offset. Each successful add appends one item, so items[k] names
        /// the post drawn by display entry k. The assert expects Add to return the new entry's
        /// index, which matches only if the display list was empty when filling began. A failed add
        /// leaves no item.
        /// </summary>
        void PartQuantity2DisplayList(IFCPost post, IFCQuantityPart part, StepDisplayList DisplayList, ref List<IFCDisplayListItem> items)
        {
            if (part == null ||
                part.Sets == null ||
                part.Sets.Count < 1)
                return;

            foreach (IFCQuantitySet set in part.Sets)
            {
                var model = set.ImportSet == null ? null : set.ImportSet.GetModel(this);
                if (model != null)
                {
                    foreach (IFCQuantityItem item in set.Items)
                    {
                        // Items whose Uid is not an element of the model add nothing.
                        StepLoadNode node = model.Element(item.Uid);
                        if (node != null)
                        {
                            List<StepVertexBuffer> buffers = new List<StepVertexBuffer>();
                            EnumBuffers(node, ref buffers);
                            foreach (var buffer in buffers)
                            {
                                int newcount = DisplayList.Add(model, buffer, set.ImportSet.DisplayOffset);
                                if (newcount >= 0)
                                {
                                    IFCDisplayListItem stepItem = new IFCDisplayListItem();
                                    stepItem.post = post;
                                    stepItem.PostID = post.PostID;
                                    items.Add(stepItem);
                                    Debug.Assert(newcount + 1 == items.Count);
                                }
                                else
                                    Debug.Print("DisplayList.Add failed !!!");
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Draws the per-part quantities when there are any, otherwise the whole quantity, never
        /// both, so the same geometry is not added twice.
        /// </summary>
        void Post2DisplayList(IFCPost post, StepDisplayList DisplayList, ref List<IFCDisplayListItem> items)
        {
            if (post.Quantity == null) return;

            if (post.Quantity.partQuantities != null &&
                post.Quantity.partQuantities.Count > 0)
            {
                foreach (IFCQuantityPart q in post.Quantity.partQuantities)
                    PartQuantity2DisplayList(post,q, DisplayList, ref items);
            }
            else if (post.Quantity.quantity != null)
            {
                PartQuantity2DisplayList(post,post.Quantity.quantity,DisplayList,ref items);
            }
        }

        /// <summary>
        /// Walks depth first, with a konto's own posts before its children's, the same order as
        /// EnumPosts.
        /// </summary>
        void Konto2DisplayList(IFCKonto konto, StepDisplayList DisplayList, ref List<IFCDisplayListItem> items)
        {
            if (konto == null) return;

            foreach (IFCPost p in konto.Posts)
                Post2DisplayList(p, DisplayList, ref items);

            foreach (IFCKonto k in konto.Children)
                Konto2DisplayList(k, DisplayList, ref items);

        }

        /// <summary>
        /// Returns null for a null display list. Offsets are recalculated before the walk because
        /// the walk passes each set's DisplayOffset to DisplayList.Add.
        /// </summary>
        internal List<IFCDisplayListItem> FillDisplayList(StepDisplayList DisplayList)
        {
            if (DisplayList == null) return null;
            CreateOffsets();
            List<IFCDisplayListItem> items = new List<IFCDisplayListItem>();
            Konto2DisplayList(RootKonto, DisplayList, ref items);
            return items;
        }
    }
}
