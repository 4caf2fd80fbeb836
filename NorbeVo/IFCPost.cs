/*
 * Keeps a serializable tree of IFCKonto nodes, each holding IFCPost entries, together with the
 * IFCImportSet records for the models those posts came from. ImportData walks a StepDataGen result
 * tree and merges it under RootKonto. Konto nodes are matched or created by name, and each group
 * becomes a post; KontoID and PostID both come from one shared counter. Documents are saved and
 * loaded with BinaryFormatter through a file or a memory stream, and the counter is rebuilt from
 * the tree after loading. FillDisplayList places each import set's model side by side along X,
 * then adds each post's vertex buffers to a display list and records which post each buffer
 * belongs to.
 */
using System;
using System.Collections.Generic;
using DravaVo;

namespace NorbeVo
{
    /// <summary>
    /// Pairs a display-list entry with the post that produced it. Items are appended in the same
    /// order as successful DisplayList.Add calls, so one post can own several items.
    /// </summary>
    public class IFCDisplayListItem
    {
        public IFCPost post;
        public int PostID;
    }

	[Serializable]
	public class IFCDocument
	{
		public IFCKonto RootKonto = new IFCKonto();
		public List<IFCImportSet> ImportSets = new List<IFCImportSet>();

		[NonSerializedAttribute]
		int i_isyid = 0;
		[NonSerializedAttribute]
		public string Path;
		[NonSerializedAttribute]
		public bool IsModified;

		public IFCDocument()
		{
		}

		[System.Runtime.Serialization.OnDeserialized]
		private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
		{
			// Without this the counter would restart at 0 after a load, and a new import would
			// reuse ids. Example: root 0, posts 1 and 2, child konto 3 gives a counter of 4.
			i_isyid = RootKonto == null ? 0 : MaxId(RootKonto) + 1;
		}

		/// <summary>
		/// Takes the largest of this konto's KontoID, its posts' PostIDs and every descendant's
		/// maximum, recursing depth-first. Null lists and null entries are skipped.
		/// </summary>
		private static int MaxId(IFCKonto konto)
		{
			int max = konto.KontoID;
			if (konto.Posts != null)
				foreach (IFCPost post in konto.Posts)
					if (post != null && post.PostID > max) max = post.PostID;
			if (konto.Children != null)
				foreach (IFCKonto sub in konto.Children)
					if (sub != null) max = Math.Max(max, MaxId(sub));
			return max;
		}

		public void ClearData()
		{
			i_isyid = 0;
			RootKonto = new IFCKonto();
			// The root takes id 0 and the counter moves on to 1.
			RootKonto.KontoID = i_isyid++;

            foreach (IFCImportSet set in ImportSets)
            {
                set.DisplayOffset = null;
            }
			ImportSets = new List<IFCImportSet>();
			IsModified = false;
		}

		/// <summary>
		/// Returns null when the file is missing or its content does not deserialize to an
		/// IFCDocument. The binder takes part in resolving the serialized type names.
		/// </summary>
		public static IFCDocument FromFile(string path)
		{
			System.IO.FileInfo file = new System.IO.FileInfo(path);
			if (file.Exists)
			{
				System.IO.FileStream fs = file.OpenRead();
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				f.Binder = new CommonLibraries.NorbeVo.IFCModel.IFCDocument.DocumentBinder(typeof(IFCDocument));

				IFCDocument obj = f.Deserialize(fs) as IFCDocument;
				fs.Close();
				if (obj != null)
				{
					// Path is not serialized, so it is taken from the argument. GetModel relies on
					// it to look for model files next to the document.
					obj.Path = path;
				}
				return obj;
			}
			return null;
		}

		public static IFCDocument FromMemoryStream(System.IO.MemoryStream stream)
		{
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			f.Binder = new CommonLibraries.NorbeVo.IFCModel.IFCDocument.DocumentBinder(typeof(IFCDocument));
			// Rewinds first, so a stream that was just written or partly read is read from its
			// start. The stream is closed afterwards.
			stream.Position = 0;
			stream.Seek(0, System.IO.SeekOrigin.Begin);
			IFCDocument obj = f.Deserialize(stream) as IFCDocument;
			stream.Close();
			obj.Path = "FromStream";
			return obj;
		}


		/// <summary>
		/// Serializes the whole object graph, including Parent back-references. Path is updated
		/// only after Serialize returns.
		/// </summary>
		public void Save(string path)
		{
			System.IO.FileInfo file = new System.IO.FileInfo(path);
			System.IO.FileStream fs = file.OpenWrite();
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			f.Serialize(fs, this);
			fs.Close();
			Path = path;
		}

		public System.IO.MemoryStream SaveToMemoryStream()
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			f.Serialize(ms, this);
			// Rewound so the caller, who owns the stream, can hand it straight to
			// FromMemoryStream.
			ms.Position = 0;

			return ms;
		}

		/// <summary>
		/// Nothing happens for null inputs or when FromModel returns null. Because kontos are
		/// matched by name, importing a second time adds posts to existing nodes instead of
		/// duplicating the tree.
		/// </summary>
		public void ImportData(StepDataGen results, StepModel model, bool createDelMengder)
		{
			if (results == null || model == null)
			{
				return;
			}

			IFCImportSet importset = IFCImportSet.FromModel(model);
			if (importset != null)
			{
				IsModified = true;
				ImportSets.Add(importset);

				StepGenNode gnode = results.Root();
				for (int i = 0; i < gnode.ChildCount; i++)
				{
					ImportKonto(gnode.Child(i), this.RootKonto, createDelMengder, importset);
				}
			}
		}


		/// <summary>
		/// Searches the parent's children for the first one with exactly this Name, and creates a
		/// new konto with the next id only if none matches. For a new konto, its own id comes
		/// first, then its posts' ids, then its children's. Example: a konto gets 5, its two posts
		/// 6 and 7, and its first child 8.
		/// </summary>
		private void ImportKonto(StepGenNode node, IFCKonto parent, bool createDelMengder, IFCImportSet set)
		{
			if (node == null || parent == null)
			{
				return;
			}

			string name = node.Name;
			IFCKonto konto = null;
			int i = 0;
			for (i = 0; i < parent.Children.Count; i++)
			{
				if (parent.Children[i].Name == name)
					break;
			}
			// i equals Count only when the loop finished without a name match.
			if (i < parent.Children.Count)
			{
				konto = parent.Children[i];

			}
			else
			{
				konto = new IFCKonto();
				konto.Parent = parent;
				konto.Name = name;
				konto.KontoID = i_isyid++;
				parent.Children.Add(konto);
			}

			ImportPosts(konto, node, createDelMengder, set);


			for (i = 0; i < node.ChildCount; i++)
			{
				ImportKonto(node.Child(i), konto, createDelMengder, set);
			}
		}

		/// <summary>
		/// Groups for which FromGroup returns null are skipped and use up no id.
		/// </summary>
		private void ImportPosts(IFCKonto konto, StepGenNode node, bool createDelMengder, IFCImportSet set)
		{
			if (konto == null || node == null)
			{
				return;
			}

			for (int i = 0; i < node.GroupCount; i++)
			{
				IFCPost post = IFCPost.FromGroup(node.Group(i), createDelMengder, set);
				if (post != null)
				{
					post.Konto = konto;
					post.PostID = i_isyid++;
					konto.Posts.Add(post);
				}
			}
		}

        /// <summary>
        /// Works in two passes. The first pass finds the widest model along X, using the Block box
        /// and falling back to the Exakt box when Block is missing or invalid; half that width
        /// becomes the gap. In the second pass, the first set with a valid box gets a new offset
        /// with no positions set, and it fixes the anchor at its MaxX plus the gap and its MinY and
        /// MinZ. Each later set is shifted so its MinX lands on x and its minimum Y and Z match the
        /// first set. Then x advances by that set's width plus the gap.
        /// </summary>
        private void CreateOffsets()
        {
            // første runde
            double maxWidth = 0.0;
            foreach (IFCImportSet set in ImportSets)
            {
                // GetModel loads models lazily, so this loop may trigger file loads.
                StepModel model = set.GetModel(this);
                if (model != null)
                {
                    StepBoundingBox box = model.Range((int)StepBoundingBoxType.BoundingBoxType_Block);
                    if (box == null || box.Valid == 0)
                        box = model.Range((int)StepBoundingBoxType.BoundingBoxType_Exakt);

                    if (box != null && box.Valid != 0)
                    {
                        if (box.MaxX - box.MinX > maxWidth)
                            maxWidth = box.MaxX - box.MinX;
                    }
                }
            }

            double x = 0.0;
            double y = 0.0;
            double z = 0.0;
            // Example: boxes with X 0..10 and 2..8 give maxWidth 10 and a gap of 5, so x starts at
            // 15. The second set gets XPos 13, and x becomes 26.
            double distance = maxWidth / 2.0;

            int cnt = ImportSets.Count;
            if (cnt > 0)
            {
                bool firstSet = true;
                for(int i = 0; i < ImportSets.Count; i++) 
                {
                    IFCImportSet set = ImportSets[i];
                    StepModel model = set.GetModel(this);
                    if (model != null)
                    {
                        StepBoundingBox box = model.Range((int)StepBoundingBoxType.BoundingBoxType_Block);
                        if (box == null || box.Valid == 0)
                            box = model.Range((int)StepBoundingBoxType.BoundingBoxType_Exakt);

                        if (box != null && box.Valid != 0)
                        {
                            StepDisplayOffset offset = new StepDisplayOffsetClass();
                            if (firstSet)
                            {
                                firstSet = false;
                                x = box.MaxX + distance;
                                y = box.MinY;
                                z = box.MinZ;
                            }
                            else
                            {
                                offset.XPos = (float)(x - box.MinX);
                                offset.YPos = (float)(y - box.MinY);
                                offset.ZPos = (float)(z - box.MinZ);
                                x += box.MaxX - box.MinX + distance;
                            }
                            set.DisplayOffset = offset;
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Asks the node to enumerate its buffers and keeps only non-null ones that have vertices.
		/// It then clears the node's enumeration, so the next call starts fresh.
		/// </summary>
		private void EnumBuffers(StepLoadNode node, ref List<StepVertexBuffer> buffers)
		{
			if (node == null)
			{
				return;
			}
			int i;
			int cnt = node.EnumVertexBuffers();
			for (i = 0; i < cnt; i++)
			{
				StepVertexBuffer buf = node.GetEnumVertexBuffer(i);
				if (buf != null && buf.VertexCount > 0)
				{
					buffers.Add(buf);
				}
			}
			node.ClearEnumVertexBuffers();
		}

		/// <summary>
		/// For each quantity set whose import set yields a model, looks up each item's Uid in that
		/// model and adds every buffer with that import set's offset. A negative return from Add
		/// produces no item.
		/// </summary>
		private void PartQuantity2DisplayList(IFCPost post, IFCQuantityPart part, StepDisplayList DisplayList, ref List<IFCDisplayListItem> items)
		{
			if (part == null || part.Sets == null || part.Sets.Count < 1)
			{
				return;
			}

			foreach (IFCQuantitySet set in part.Sets)
			{
				StepModel model = set.ImportSet == null ? null : set.ImportSet.GetModel(this); 
				if (model != null)
				{
					foreach (IFCQuantityItem item in set.Items)
					{
						StepLoadNode node = model.Element(item.Uid);
						if (node != null)
						{
							List<StepVertexBuffer> buffers = new List<StepVertexBuffer>();
							EnumBuffers(node, ref buffers);

							foreach (StepVertexBuffer buf in buffers)
							{
								if (DisplayList.Add(model, buf, set.ImportSet.DisplayOffset) >= 0)
								{
									IFCDisplayListItem item2 = new IFCDisplayListItem();
									item2.post = post;
									item2.PostID = post.PostID;
									items.Add(item2);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Prefers the part quantities. The single quantity is used only when that list is null or
		/// empty.
		/// </summary>
		private void Post2DisplayList(IFCPost post, StepDisplayList DisplayList, ref List<IFCDisplayListItem> items)
		{
			if (post.Quantity == null)
			{
				return;
			}

			if (post.Quantity.partQuantities != null && post.Quantity.partQuantities.Count > 0)
			{
				foreach (IFCQuantityPart part in post.Quantity.partQuantities)
				{
					PartQuantity2DisplayList(post, part, DisplayList, ref items);
				}
			}
			else if (post.Quantity.quantity != null)
			{
				PartQuantity2DisplayList(post, post.Quantity.quantity, DisplayList, ref items);
			}
		}
		/// <summary>
		/// Depth-first: a konto's own posts are added before those of its children.
		/// </summary>
		private void Konto2DisplayList(IFCKonto konto, StepDisplayList DisplayList, ref List<IFCDisplayListItem> items)
		{
			if (konto == null)
			{
				return;
			}

			foreach (IFCPost post in konto.Posts)
			{
				Post2DisplayList(post, DisplayList, ref items);
			}
			foreach (IFCKonto subkonto in konto.Children)
			{
				Konto2DisplayList(subkonto, DisplayList, ref items);
			}
		}


		internal List<IFCDisplayListItem> FillDisplayList(StepDisplayList DisplayList)
		{
			if (DisplayList == null)
			{
				return null;
			}

            // Must run before the walk, because each Add call reads the import set's
            // DisplayOffset.
            CreateOffsets();

			List<IFCDisplayListItem> result = new List<IFCDisplayListItem>();
			Konto2DisplayList(this.RootKonto, DisplayList, ref result);
			return result;
		}

	}

    /// <summary>
    /// Records one imported model's paths and identity. The loaded model itself is not serialized
    /// and is reloaded on demand by GetModel.
    /// </summary>
    [Serializable]
	public class IFCImportSet
	{
		#region Unserialized data
		[NonSerializedAttribute]
		protected StepModel Model;
		[NonSerializedAttribute]
		protected bool failedLoadModel;
		#endregion

		#region Serialized data
		public string Uid { get; set; }
		public string IfcPath { get; set; }
		public string ConfigPath { get; set; }
		public string ProfilePath { get; set; }
		public string ProjectGuid { get; set; }
        [NonSerializedAttribute]
        public StepDisplayOffset DisplayOffset;
		#endregion

		public IFCImportSet()
		{ }

		/// <summary>
		/// Keeps the given model, so GetModel will not load it again, and gives each call a new
		/// Guid. The root's first child must be a StepLoadNode, or the cast throws.
		/// </summary>
		public static IFCImportSet FromModel(StepModel model)
		{
			IFCImportSet iset = new IFCImportSet()
				{ 
					Uid = Guid.NewGuid().ToString(),
					ConfigPath = model.ConfigPath,
					ProfilePath = model.ProfilePath,
					IfcPath = model.IfcPath,
					ProjectGuid = ((StepLoadNode)model.Root().Child(0)).Guid,
					Model = model
				};
			return iset; 
		}

        /// <summary>
        /// When IfcPath no longer exists but the document's own file does, it looks for a file with
        /// the same name in the document's folder and loads that instead. A nonzero return from
        /// LoadModel counts as success.
        /// </summary>
        public StepModel GetModel(IFCDocument doc)
        {
            if (Model == null && !failedLoadModel)
            {
                if (IfcPath == null || IfcPath.Length == 0)
                {
                    failedLoadModel = true;
                    return null;
                }

                StepModelArgs args = NorbeVo.ModelArgs();
                args.ModelPath = this.IfcPath;
                args.ConfigPath = this.ConfigPath;
                args.ProfilePath = this.ProfilePath;

                System.IO.FileInfo fi = new System.IO.FileInfo(this.IfcPath);
                if (!fi.Exists && doc != null && doc.Path != null && doc.Path.Length > 0)
                {
                    System.IO.FileInfo f = new System.IO.FileInfo(doc.Path);
                    if (f.Exists)
                    {
                        System.IO.FileInfo model = new System.IO.FileInfo(f.DirectoryName + "\\" + fi.Name);
                        if (model.Exists)
                        {
                            args.ModelPath = f.DirectoryName + "\\" + fi.Name;
                        }
                    }
                }

                StepModel mod = new StepModelClass();
                if (mod.LoadModel(args) != 0)
                {
                    this.Model = mod;
                }
                else
                {
                    this.failedLoadModel = true;
                }
            }

            return this.Model;
        }
	}

	/// <summary>
	/// A node in the tree. Kontos created during import get Parent set, and the root's Parent stays
	/// null.
	/// </summary>
	[Serializable]
	public class IFCKonto : IComparable
	{
		#region Data
		public string Name { get; set; }
		public int KontoID { get; set; }
		public IFCKonto Parent { get; set; }
		public List<IFCKonto> Children = new List<IFCKonto>();
		public List<IFCPost> Posts = new List<IFCPost>();

		#endregion

		public IFCKonto()
		{ }

		public string DisplayName()
		{
			return Name;
		}

		/// <summary>
		/// Orders by Name. Any object that is not an IFCKonto, including null, sorts before this
		/// one.
		/// </summary>
		public int CompareTo(object obj)
		{
			IFCKonto konto = obj as IFCKonto;
			if (konto != null)
			{
				return this.Name.CompareTo(konto.Name);
			}
			return 1;
		}

		/// <summary>
		/// Flattens this konto's posts, then each descendant's posts, in depth-first order.
		/// </summary>
		internal List<IFCPost> EnumPosts()
		{
			List<IFCPost> posts = new List<IFCPost>();
			postEnum(ref posts);
			return posts;
		}

		private void postEnum(ref List<IFCPost> posts)
		{
			if (this.Posts != null && this.Posts.Count > 0)
			{
				posts.AddRange(this.Posts);
			}
			foreach (IFCKonto sub in this.Children)
			{
				sub.postEnum(ref posts);
			}
		}
	}

	[Serializable]
	public class IFCPostData : IComparable
	{
		#region Data
		public string Name;
		public string Text;
		public string Unit;
		public string NSkode;
		public long NSVersion;

		public string IFCtype;
		public string Element;
		public string ElementName;

		#endregion

		public IFCPostData()
		{ }

		/// <summary>
		/// Returns the first value whose Name matches exactly, or null when the group is null,
		/// empty or has no such value.
		/// </summary>
		private static StepGenValue Value(StepGenGroup group, string name)
		{
			if (group != null && group.ValueCount > 0)
			{
				int i = 0;
				for (i = 0; i < group.ValueCount; i++)
				{
					if (group.Value(i).Name == name)
						break;
				}
				if (i < group.ValueCount)
				{
					return group.Value(i);
				}
			}
			return null;
		}

		/// <summary>
		/// Turns null, the empty string and the literal "empty" all into null, so missing and blank
		/// values compare as equal.
		/// </summary>
		public static string notEmpty(string v)
		{
			if (v == null || v.Length == 0 || v=="empty" )
			{
				return null;
			}
			return v;
		}


		/// <summary>
		/// Returns null for a null group or a group with no items. Fields whose named value is
		/// absent stay null, except NSVersion, which becomes 0.
		/// </summary>
		public static IFCPostData FromGroup(StepGenGroup group)
		{
			if (group != null && group.ItemCount > 0)
			{
				StepGenValue v;
				IFCPostData data = new IFCPostData();
				data.Name = group.Name;

				v = Value(group, "PostTekst");
				if (v != null)
				{
					data.Text = notEmpty(v.Value);
				}
				v = Value(group, "Enhet");
				if (v != null)
				{
					data.Unit = notEmpty(v.Value);
				}
				v = Value(group, "NS_kode");
				if (v != null)
				{
					data.NSkode = notEmpty(v.Value);
				}
				v = Value(group, "NS_versjon");
				if (v != null)
				{
					data.NSVersion = v.IntValue;
				}
				else
				{
					data.NSVersion = 0;
				}
				v = Value(group, "IfcType");
				if (v != null)
				{
					data.IFCtype = notEmpty(v.Value);
				}
				v = Value(group, "Element");
				if (v != null)
				{
					data.Element = notEmpty(v.Value);
				}
				v = Value(group, "ElementNavn");
				if (v != null)
				{
					data.ElementName = notEmpty(v.Value);
				}
				return data;
			}
			return null;
		}

		/// <summary>
		/// Compares Name, Text, NSkode, IFCtype, Element and ElementName in turn, then NSVersion as
		/// a number. Unit is not compared, and string.Compare ranks null below any string.
		/// </summary>
		public int CompareTo(object obj)
		{
			IFCPostData post = obj as IFCPostData;
			if (post != null)
			{
				int result = 0;
				result = string.Compare(Name, post.Name);
				if (result == 0)
				{
					result = string.Compare(Text, post.Text);
					if (result == 0)
					{
						result = string.Compare(NSkode, post.NSkode);
						if (result == 0)
						{
							result = string.Compare(IFCtype, post.IFCtype);
							if (result == 0)
							{
								result = string.Compare(Element, post.Element);
								if (result == 0)
								{
									result = string.Compare(ElementName, post.ElementName);
									if (result == 0)
									{
										if (NSVersion > post.NSVersion)
											result = 1;
										else if (NSVersion < post.NSVersion)
											result = -1;
									}
								}
							}
						}
					}
				}
				return result;
			}
			return 1;
		}
	}

    [Serializable]
	public class IFCPost
	{
		public IFCKonto Konto;
		public IFCPostData Data;
		public IFCQuantity Quantity;
		public int PostID;

		public IFCPost()
		{ }

		/// <summary>
		/// Returns null for a null or item-less group. The unit is chosen in order: the group's own
		/// unit, then the quantity's first supported unit, then "stk". It is then passed to
		/// SetUnit, so the quantity and the data agree.
		/// </summary>
		public static IFCPost FromGroup(StepGenGroup group, bool createDelMengder, IFCImportSet set)
		{
			if (group != null && group.ItemCount > 0)
			{
				IFCPost post = new IFCPost();
				post.Data = IFCPostData.FromGroup(group);
				post.Quantity = IFCQuantity.FromGroup(group, createDelMengder, set);
                if (post.Data.Unit == null || post.Data.Unit.Length == 0)
                {
                    List<string> units = post.Quantity.SupportedUnits();
                    if (units != null && units.Count > 0)
                    {
                        post.Data.Unit = units[0];
                    }
                    else
                    {
                        post.Data.Unit = "stk";
                    }
                }
                post.Quantity.SetUnit(post.Data.Unit);

				return post;
			}
			return null;
		}
	}
}
