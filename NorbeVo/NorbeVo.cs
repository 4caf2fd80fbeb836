/*
 * A user control that shows an IFC document's posts in an embedded 3D viewer and reports
 * selections to its host. Constructors take a document, a memory stream or a file path, or ask the
 * user for an IFC file, let them edit model arguments and import its data through a dialog. Reload
 * creates or empties the display list, fills it from the document and hands it to the viewer. The
 * document also returns a list of items that the selection code reads by the same index as the
 * viewer's vertex buffers. Selections from a tree node or from the viewer mark matching buffers
 * and raise isybimobjectchanged with text describing the active post.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using DravaVo;
using FDVSQL;

namespace NorbeVo
{
    public partial class NorbeVo : DevExpress.XtraEditors.XtraUserControl
    {
		/// <summary>
		/// Raised after a tree-node selection and after a viewer selection; only viewer selections
		/// fill in the post and its ID in the event args.
		/// </summary>
		public event EventHandler isybimobjectchanged;

		/// <summary>
		/// Built by SetActivePostText; empty when no single post is active.
		/// </summary>
		private string ActiveObjectText = "";

		private StepDisplayList DisplayList;
		/// <summary>
		/// Item i describes the post behind vertex buffer i, and the selection methods do nothing
		/// when the two counts differ.
		/// </summary>
		private List<IFCDisplayListItem> DisplayListItems;
		private _IStepModelEvents_OnOutputTextEventHandler onModelOutText;
		private bool ignoreSpecTreeSelection;
		private bool b_docowner;

		/// <summary>
		/// Default config, profile and schema locations all sit under the per-user application data
		/// folder, for example "&lt;UserAppDataPath&gt;\Config.ifcc".
		/// </summary>
		public static StepModelArgs ModelArgs()
		{
			StepModelArgs args = new StepModelArgsClass();
			args.Register = "<REGISTRATION-KEY>";
			args.AllowDefaultConfig = 1;
			args.AllowDefaultProfile = 1;
			args.DefaultConfigPath = Application.UserAppDataPath + "\\Config.ifcc";
			args.DefaultProfilePath = Application.UserAppDataPath + "\\Default.ifcp";
			args.SchemaFolder = Application.UserAppDataPath;
			return args;
		}

        /// <summary>
        /// Number of items from the last display-list build, or 0 before the first build.
        /// </summary>
        public int NoOfPostFound
		{
			get 
			{
				if (DisplayListItems != null)
					return DisplayListItems.Count;

				return 0; 
			}		
		}

		private IFCDocument _Document;

		/// <summary>
		/// The getter creates an empty document on demand, so it never returns null. The setter
		/// rebuilds the view only once a display list exists, that is, after a first Reload.
		/// </summary>
		public IFCDocument Document
		{
			get
			{ 
				if( _Document == null )
					_Document = new IFCDocument();

				return _Document; 
			}
			set
			{ 
				_Document = value;
				if (DisplayList != null)
					Reload();
			}
		}

		public string ImportedFile = "";
		/// <summary>
		/// Set to false when the path given to the constructor does not exist or when loading or
		/// importing throws.
		/// </summary>
		public bool FileFound = true;

		public NorbeVo(IFCDocument doc)
		{
			InitializeComponent();

			_Document = doc;
			Reload();
		}

		public NorbeVo(MemoryStream stream)
		{
			InitializeComponent();

			_Document = IFCDocument.FromMemoryStream(stream);
			Reload();
		}

		/// <summary>
		/// Cancelling the file or arguments dialog returns without calling Reload, so the viewer
		/// gets no display list. Any failure, including a failed model load, is shown in a message
		/// box and sets FileFound to false.
		/// </summary>
		public NorbeVo()
		{
			try
			{
				InitializeComponent();

				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = "Ifc files (*.ifc)|*.ifc|All files (*.*)|*.*";

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					StepModelArgs args = ModelArgs();
					args.AllowDefaultConfig = 1;
					args.AllowDefaultProfile = 1;
					args.ModelPath = dlg.FileName;
					ImportedFile = dlg.FileName;

					if (!editModelArgs(args))
						return;

					StepModel model = new StepModelClass();
					model.OnOutputText += onModelOutText;
					// The wait cursor is restored on both the success and failure paths before
					// continuing.
					Cursor orgCur = Cursor.Current;
					Cursor.Current = Cursors.WaitCursor;
					// LoadModel signals success with 1; any other value becomes an exception
					// caught below.
					if (model.LoadModel(args) != 1)
					{
						Cursor.Current = orgCur;
						if (onModelOutText != null)
							model.OnOutputText -= onModelOutText;

						throw new System.Exception("Unable too load model: " + args.ModelPath);
					}
					Cursor.Current = orgCur;

					ImportDialog dlg2 = new ImportDialog();
					dlg2.model = model;
					// Data is imported only when the user confirms and results exist; the Document
					// getter supplies a fresh document if none is set yet.
					if (dlg2.ShowDialog() == DialogResult.OK && dlg2.results != null)
					{
						Document.ImportData(dlg2.results, dlg2.model, dlg2.DelProsjekt);
						Reload();
					}
					
					model.OnOutputText -= onModelOutText;
					FileFound = true;
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
				FileFound = false;
			}
		}

		/// <summary>
		/// For a missing file no Reload happens, so DisplayList stays null and a later Document
		/// assignment will not redraw.
		/// </summary>
		public NorbeVo(string s_filename)
		{
			InitializeComponent();

			if (File.Exists(s_filename))
			{
				FileFound = true;
				_Document = IFCDocument.FromFile(s_filename);
				Reload();
				return;
			}

			FileFound = false;
		}

		/// <summary>
		/// The old document's data is cleared only when b_docowner is set; the overload taking a
		/// document clears nothing, and the file overload always clears.
		/// </summary>
		public void ReLoadDocument(MemoryStream stream)
		{
			if (b_docowner)
				this._Document.ClearData();
			this._Document = null;

			_Document = IFCDocument.FromMemoryStream(stream);
			Reload();
		}

		public void ReLoadDocument(IFCDocument doc)
		{
			this._Document = null;
			this._Document = doc;
			Reload();
		}

		public void ReLoadDocument(string s_file)
		{
			if (this._Document != null)
				this._Document.ClearData();
			this._Document = null;
			this._Document = IFCDocument.FromFile(s_file);
			Reload();
		}

		/// <summary>
		/// Fills the dialog from args, falling back to the default config and profile paths when
		/// those are null or empty. Returns true and writes the edited paths back only on OK.
		/// </summary>
		bool editModelArgs(StepModelArgs args)
		{
			ModelArgsDlg dlg = new ModelArgsDlg();

			dlg.IfcPath = args.ModelPath;
			dlg.ConfigPath = args.ConfigPath;
			if (dlg.ConfigPath == null || dlg.ConfigPath.Length == 0)
				dlg.ConfigPath = args.DefaultConfigPath;
			dlg.ProfilePath = args.ProfilePath;
			if (dlg.ProfilePath == null || dlg.ProfilePath.Length == 0)
				dlg.ProfilePath = args.DefaultProfilePath;

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				args.ModelPath = dlg.IfcPath;
				args.ConfigPath = dlg.ConfigPath;
				args.ProfilePath = dlg.ProfilePath;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Shows the document anew: the display list is emptied (or made on first use), filled from
		/// the document's posts and handed to the viewer.
		/// </summary>
		private void Reload()
		{
			if (DisplayList == null)
				DisplayList = new StepDisplayList();
			else
				DisplayList.ClearList();

			BuildDisplayList();
			axIsyIfc1.SetDisplayList(DisplayList);
			// The toolbar is refreshed from the viewer's current settings after the new list is
			// attached.
			UpdateUI();
		}

		private void BuildDisplayList()
		{
			DisplayList.PreFillList();
			// Filling is bracketed by PreFillList and PostFillList, and the returned items become
			// the index-aligned map used by every selection method.
			DisplayListItems = Document.FillDisplayList(DisplayList);
			DisplayList.PostFillList();
			DisplayList.ReDraw();
		}

		public MemoryStream SaveToMemoryStream()
		{
			MemoryStream stream = Document.SaveToMemoryStream();

			return stream;
		}

		public void SaveToFile(string s_file)
		{
			Document.Save(s_file);
		}

		/// <summary>
		/// Builds the text shown for a post. For example, code "A", name "B", no text, no parts,
		/// quantity 2 and unit "m" give "A\r\nB\r\nQuantity: 2 m\r\n". A null post leaves the text
		/// empty.
		/// </summary>
		private void SetActivePostText(IFCPost post)
		{
			ActiveObjectText = "";

			if (post != null)
			{ 
				if (post.Data.NSkode != null && post.Data.NSkode.Length > 0)
					ActiveObjectText += post.Data.NSkode + "\r\n";

				if (post.Data.Name != null && post.Data.Name.Length > 0)
					ActiveObjectText += post.Data.Name + "\r\n";
				
				if (post.Data.Text != null && post.Data.Text.Length > 0)
					ActiveObjectText += "\r\n" + post.Data.Text  + "\r\n";

				if (post.Quantity.partQuantities != null && post.Quantity.partQuantities.Count > 0)
				{
					foreach (IFCQuantityPart part in post.Quantity.partQuantities)
					{ 
						ActiveObjectText += part.Name + ": " + part.GetQuantity().ToString() + " " + post.Data.Unit + "\r\n";
					}
				}

				ActiveObjectText += "Quantity: " + post.Quantity.GetQuantity().ToString() + " " + post.Data.Unit + "\r\n";
			}
		}

		/// <summary>
		/// Uses a linear search for the first item with this PostID, selects that post in the
		/// viewer and returns it, or returns null when no item matches.
		/// </summary>
		public IFCPost FindPostFromID(int id)
		{
			IFCDisplayListItem li = DisplayListItems.Find(delegate(IFCDisplayListItem li2) { return li2.PostID == id; });

			if (li != null)
			{
				SelectFromPost(li.post);
				return li.post;
			}

			return null;
		}

		/// <summary>
		/// Selects every non-opening buffer whose post belongs to the account. If the account has
		/// no posts, the current selection is kept and nothing is redrawn.
		/// </summary>
		private void SelectFromKonto(IFCKonto konto)
		{
			if (konto == null || DisplayList == null || DisplayList.count == 0 ||
				DisplayListItems == null || DisplayListItems.Count != DisplayList.count)
				return;

			List<IFCPost> posts = konto.EnumPosts();
			if ( posts != null && posts.Count > 0)
			{ 
				DisplayList.ClearSelection();
				for (int i = 0; i < DisplayList.count; ++i)
				{
					// Contains is a linear scan, so the cost grows with the number of posts times
					// the number of buffers.
					if (posts.Contains(DisplayListItems[i].post) &&
						DisplayList.VertexBuffer(i).Opening == 0)
					{ 
						DisplayList.VertexBuffer(i).Selected = 1;
						DisplayList.VertexBuffer(i).RootSelection = 1;
					}
				}

				DisplayList.ReDraw();
			}
		}

		private void SelectFromPost(IFCPost post)
		{
			// Unlike SelectFromKonto, the selection is always cleared, so a post that matches no
			// item leaves nothing selected.
			if (DisplayList == null || DisplayList.count == 0 ||
				DisplayListItems == null || DisplayListItems.Count != DisplayList.count)
				return;

			DisplayList.ClearSelection();
			for (int i = 0; i < DisplayList.count; ++i)
			{
				// Buffers flagged as openings are never selected, even when they belong to the
				// post.
				if (DisplayListItems[i].post == post &&
					DisplayList.VertexBuffer(i).Opening == 0)
				{
					DisplayList.VertexBuffer(i).Selected = 1;
					DisplayList.VertexBuffer(i).RootSelection = 1;
				}
			}

			DisplayList.ReDraw();
		}

		/// <summary>
		/// Node kinds are matched by type-name string. Any other kind changes no selection and
		/// keeps the previous ActiveObjectText, but the event is still raised with it.
		/// </summary>
		public void SelectFromTreeNode(cNodeType jtnode)
		{
			IFCPost nd = null;
			if (jtnode.NodeType == "IFCPost")
			{
				nd = (IFCPost) jtnode.NodeTag; 
				SelectFromPost(nd);
				SetActivePostText(nd);
			}
			else if (jtnode.NodeType == "IFCKonto")
			{
				SelectFromKonto((IFCKonto) jtnode.NodeTag);
				SetActivePostText(null);
			}
			
			if (this.isybimobjectchanged != null)
				this.isybimobjectchanged(this, new ISYBIMEventArgs(this.ActiveObjectText));
		}

        /// <summary>
        /// The viewer holds the real settings; click handlers change a viewer property and then
        /// call this to mirror it into the button check states.
        /// </summary>
        private void UpdateUI()
        {
            plotWireFrame.Checked = axIsyIfc1.RenderMode == plotRenderMode.plotWireframe;
            plotTransparent.Checked = axIsyIfc1.RenderMode == plotRenderMode.plotTransparent;
            plotSolid.Checked = axIsyIfc1.RenderMode == plotRenderMode.plotSolid;
            plotAnimate.Checked = axIsyIfc1.AnimateGoto == 1;
            plotClickRotate2.Checked = axIsyIfc1.ClickRotate2 == 1;
            plotModelSelectionRotate2.Checked = axIsyIfc1.ModelSelectionRotate2 == 1;
            plotGotoPost.Checked = axIsyIfc1.ModelSelectionGotoOwner == 1;
            plotShowSpaces.Checked = axIsyIfc1.RenderSpaces == 1;
            plotShowTooltip.Checked = axIsyIfc1.ShowTooltip == 1;
            plotUseOffset.Checked = axIsyIfc1.UseModelTranslations == 1;
        }

        private void plotHome_Click(object sender, EventArgs e)
        {
            axIsyIfc1.Home();
        }

        private void plotWireFrame_Click(object sender, EventArgs e)
        {
            axIsyIfc1.RenderMode = plotRenderMode.plotWireframe;
            UpdateUI();
        }

        private void plotTransparent_Click(object sender, EventArgs e)
        {
            axIsyIfc1.RenderMode = plotRenderMode.plotTransparent;
            UpdateUI();
        }

        private void plotSolid_Click(object sender, EventArgs e)
        {
            axIsyIfc1.RenderMode = plotRenderMode.plotSolid;
            UpdateUI();
        }

        private void plotAnimate_Click(object sender, EventArgs e)
        {
        }

        private void plotClickRotate2_Click(object sender, EventArgs e)
        {
        }

        private void plotModelSelectionRotate2_Click(object sender, EventArgs e)
        {
        }

        private void plotGotoPost_Click(object sender, EventArgs e)
        {
        }

        private void plotShowSpaces_Click(object sender, EventArgs e)
        {
        }

        private void plotShowTooltip_Click(object sender, EventArgs e)
        {
        }

        private void plotUseOffset_Click(object sender, EventArgs e)
        {
        }
        private void plotShowHidden_Click(object sender, EventArgs e)
        {
            axIsyIfc1.ShowAllHidden();
        }

		/// <summary>
		/// Releases the document's data first and then empties the display list and detaches it
		/// from the viewer.
		/// </summary>
		private void ChildForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (Document != null)
			{
				Document.ClearData();
				Document = null;
			}

			if (DisplayList != null)
			{
				DisplayList.ClearList();
				axIsyIfc1.SetDisplayList(null);
				DisplayList = null;
			}
		}

		private void model_OnOutputText(StepModelEventArgs eventArgs)
		{
			switch (eventArgs.Type)
			{
				default:
					break;
			}
			Update();
		}

		private void DisplayList_OnViewSelectedItem(ViewSelectArgs eventArgs)
		{
			// The index is checked against both lists; an out-of-range selection only refreshes
			// the toolbar.
			if (eventArgs.index >= 0 && eventArgs.index < DisplayList.count && 
				DisplayListItems != null && eventArgs.index >= 0 && eventArgs.index < DisplayListItems.Count)
			{
				this.SetActivePostText(DisplayListItems[eventArgs.index].post);
			
				if (this.isybimobjectchanged != null)
					this.isybimobjectchanged(this, new ISYBIMEventArgs(	DisplayListItems[eventArgs.index].post,
																		DisplayListItems[eventArgs.index].post.PostID,
																		this.ActiveObjectText));
			}

			UpdateUI();
		}

		/// <summary>
		/// Collects the post's accounts from its own up to, but not including, the root, in
		/// root-first order. For example, account C under B under root A yields [B, C].
		/// </summary>
		private void SelectTreePost(IFCPost post)
		{
			if (post == null || post.Konto == null)
				return;

			List<IFCKonto> selected = new List<IFCKonto>();
			IFCKonto kontoNode = post.Konto;
			while (kontoNode != null)
			{
				if (kontoNode.Parent == null)
					break;

				selected.Insert(0, kontoNode);
				kontoNode = kontoNode.Parent;
			}
		}

		/// <summary>
		/// The dialog starts at the document's current path. On OK the document is saved and the
		/// control's text is set to Document.Path. Returns whether a save happened.
		/// </summary>
		private bool DoSaveAs()
		{
			SaveFileDialog dlgF = new SaveFileDialog();

			dlgF.FileName = Document.Path;
			dlgF.Filter = "IfcDemo Files (*.isd)|*.isd|All Files (*.*)|*.*";

			if (dlgF.ShowDialog(this) == DialogResult.OK)
			{
				Document.Save(dlgF.FileName);
				this.Text = Document.Path;

				return true;
			}

			return false;
		}

		/// <summary>
		/// The Save button always goes through the Save As dialog.
		/// </summary>
		private void toolStripButton1_Click(object sender, EventArgs e)
		{
			this.DoSaveAs();
		}
    }
}
