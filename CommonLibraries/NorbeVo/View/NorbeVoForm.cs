/*
 * A user control that shows an IFC document in an embedded 3D viewer with a toolbar. The document
 * comes from a caller, a memory stream, a file path, or an interactive file-and-import flow.
 * Reload turns the document's posts into a StepDisplayList for the viewer, and DisplayListItems
 * records which post each display entry belongs to. Tree-node selections and viewer picks are
 * mapped onto that pair and reported through isybimobjectchanged, along with text describing the
 * active post. Toolbar clicks change viewer settings, and UpdateUI reads them back into the button
 * check states.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using DravaVo;
using System.Collections.Generic;
using System.Linq;
using CommonLibraries.NorbeVo.IFCModel;
using DevExpress.XtraEditors;
using ImportDialog = NorbeVo.ImportDialog;
using ModelArgsDlg = NorbeVo.ModelArgsDlg;

namespace CommonLibraries.NorbeVo.View
{
    public partial class NorbeVoForm : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Built by SetActivePostText and passed in isybimobjectchanged event arguments; it is
        /// empty when no single post is active.
        /// </summary>
        private string ActiveObjectText = ""; // Selected Post

        private bool ignoreSpecTreeSelection = false;

        /// <summary>
        /// Stays null until the first Reload; the Document setter checks it to decide whether to
        /// redraw.
        /// </summary>
        private StepDisplayList DisplayList;
        /// <summary>
        /// Runs parallel to DisplayList: entry i holds the post for vertex buffer i. The selection
        /// methods do nothing unless both counts match.
        /// </summary>
        private List<IFCDisplayListItem> DisplayListItems;
        private _IStepModelEvents_OnOutputTextEventHandler onModelOutText;

        /// <summary>
        /// Raised after a tree-node selection, with text-only arguments, and after a viewer pick,
        /// with the post, its ID and the text.
        /// </summary>
        public event EventHandler isybimobjectchanged;

        /// <summary>
        /// Builds the load arguments for StepModel. For both the config and the profile it prefers
        /// a file beside the executable and otherwise falls back to the Resources subfolder,
        /// without checking that the fallback exists.
        /// </summary>
        public static StepModelArgs ModelArgs()
        {
            StepModelArgs args = new StepModelArgs();

            args.Register = "<ISYIFC-REGISTRATION-KEY>";
            args.AllowDefaultConfig = 1;
            args.AllowDefaultProfile = 1;

            if (File.Exists(Path.GetDirectoryName(Application.ExecutablePath) + "\\Config.ifcc"))
                args.DefaultConfigPath = Path.GetDirectoryName(Application.ExecutablePath) + "\\Config.ifcc";
            else
                args.DefaultConfigPath = Path.GetDirectoryName(Application.ExecutablePath) + "\\Resources\\Config.ifcc"; 

            if (File.Exists(Path.GetDirectoryName(Application.ExecutablePath) + "\\Default.ifcp"))
                args.DefaultProfilePath = Path.GetDirectoryName(Application.ExecutablePath) + "\\Default.ifcp";
            else
                args.DefaultProfilePath = Path.GetDirectoryName(Application.ExecutablePath) + "\\Resources\\Default.ifcp";  
  
            // Schemas are kept in the per-user application data folder.
            args.SchemaFolder = Application.UserAppDataPath;

            return args;

        }
        /// <summary>
        /// Read only by ReLoadDocument(MemoryStream); when true, the old document's data is cleared
        /// before it is replaced.
        /// </summary>
        private bool b_docowner = false;

        /// <summary>
        /// Counts the display items from the last build; it is 0 before the first Reload.
        /// </summary>
        public int NoOfPostFound
        {
            get
            {
                if (this.DisplayListItems != null)
                {
                    return this.DisplayListItems.Count;
                }
                else
                {
                    return 0;
                }

            }
        }

        private IFCDocument _Document = null;
        /// <summary>
        /// The getter creates an empty IFCDocument on demand, so it never returns null. The setter
        /// reloads only once a display list exists, so assigning null at that point reloads from a
        /// fresh empty document.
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
                if (DisplayList != null)
                    Reload();
            }
        }

        /// <summary>
        /// Each constructor calls InitializeComponent before Reload, because Reload uses axIsyIfc1
        /// and the toolbar buttons.
        /// </summary>
        public NorbeVoForm(IFCDocument doc)
        {
            InitializeComponent();
            _Document = doc;
            Reload();
        }

        public NorbeVoForm(MemoryStream stream)
        {
            InitializeComponent();
            _Document = IFCDocument.FromMemoryStream(stream);
            Reload();
        }

        /// <summary>
        /// Interactive load: pick a file, edit the config and profile paths, load the StepModel,
        /// then let the import dialog choose what goes into Document. Any exception is shown in a
        /// message box and sets FileFound to false. If either dialog is cancelled, FileFound keeps
        /// its initial true and no Reload happens.
        /// </summary>
        public NorbeVoForm()
        {
            try
            {
                InitializeComponent();

                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "Ifc files (*.ifc)|*.ifc|All files (*.*)|*.*";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    StepModelArgs args = CommonLibraries.NorbeVo.View.NorbeVoForm.ModelArgs();

                    args.AllowDefaultConfig = 1;
                    args.AllowDefaultProfile = 1;

                    args.ModelPath = ofd.FileName;
                    // The chosen path is recorded here, before the later dialogs can still cancel.
                    ImportedFile = ofd.FileName;

                    if (!editModelArgs(args))
                        return;

                    StepModel model = new StepModelClass();

                    Cursor prevCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;

                    // Only a return value of 1 counts as success. The cursor is restored before
                    // throwing so it does not stay on the wait cursor.
                    if (model.LoadModel(args) != 1)
                    {
                        Cursor.Current = prevCursor;
                        if (onModelOutText != null)
                            ((_IStepModelEvents_Event)model).OnOutputText -= onModelOutText;

                        throw new Exception("Unable too load model: " + args.ModelPath);
                    }

                    Cursor.Current = prevCursor;

                    ImportDialog dlg = new ImportDialog();
                    dlg.model = model;

                    // Data is imported only on OK with non-null results, and DelProsjekt from the
                    // dialog is passed through. Without an import, DisplayList stays null.
                    if (dlg.ShowDialog() == DialogResult.OK && dlg.results != null)
                    {
                        Document.ImportData(dlg.results, dlg.model, dlg.DelProsjekt);
                        Reload();
                    }
                    FileFound = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                FileFound = false;
            }
        }

        /// <summary>
        /// If the file is missing, FileFound becomes false and no Reload runs, so the viewer gets
        /// no display list.
        /// </summary>
        public NorbeVoForm(string s_filename)
        {
            InitializeComponent();
            if (File.Exists(s_filename))
            {
                FileFound = true;
                _Document = IFCDocument.FromFile(s_filename);
                Reload();
            }
            else
            { FileFound = false; }
        }

        public void ReLoadDocument(MemoryStream stream)
        {

            if (b_docowner)
            {
                _Document.ClearData();
            }
            _Document = null;
            _Document = IFCDocument.FromMemoryStream(stream);
            Reload();
        }
        /// <summary>
        /// The previous document is not cleared here, unlike the file overload.
        /// </summary>
        public void ReLoadDocument(IFCDocument doc)
        {
            _Document = null;
            _Document = doc;
            Reload();
        }

        /// <summary>
        /// Clears the current document's data before loading the file into a new document.
        /// </summary>
        public void ReLoadDocument(String s_file)
        {
            if (_Document != null)
                _Document.ClearData();
            _Document = null;
            _Document = IFCDocument.FromFile(s_file);
            Reload();
        }

        public string ImportedFile = "";
        public bool FileFound = true;

        /// <summary>
        /// Fills the dialog from args, falling back to the default config and profile paths when
        /// those are null or empty. On OK it writes the three paths back and returns true; on
        /// cancel args are left unchanged and it returns false.
        /// </summary>
        private bool editModelArgs(StepModelArgs args)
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
            else
                return false;
        }

        /// <summary>
        /// Shows the document anew: the display list is emptied (or made on first use), filled from
        /// the document's posts and handed to the viewer.
        /// </summary>
        private void Reload()
        {
            // The list object is reused across reloads, so the viewer and its event hookups keep
            // pointing at the same instance.
            if (DisplayList == null)
                DisplayList = new StepDisplayList();
            else
                DisplayList.ClearList();

            BuildDisplayList();
            axIsyIfc1.SetDisplayList(DisplayList);
            // Syncs the toolbar check states with the viewer's current settings.
            UpdateUI();
        }

        /// <summary>
        /// PreFillList and PostFillList bracket the fill. Document.FillDisplayList adds the
        /// geometry and returns the post items in the same order, which the index-based lookups
        /// rely on.
        /// </summary>
        private void BuildDisplayList()
        {
            // Reload empties the list first, so a non-empty list here means the steps were called
            // out of order.
            Debug.Assert(DisplayList.count == 0);

            DisplayList.PreFillList();

            this.DisplayListItems = Document.FillDisplayList(this.DisplayList);

            DisplayList.PostFillList();
            DisplayList.ReDraw();
        }


        public MemoryStream SaveToMemoryStream()
        {
            return Document.SaveToMemoryStream();
        }

        public void SaveToFile(string s_file)
        {
            Document.Save(s_file);
        }

        /// <summary>
        /// Builds multi-line text: code, name, a blank line then the text, one line per part
        /// quantity, then the total. Example: code "A", name "B", no text, no parts, quantity 2,
        /// unit "m" gives "A\r\nB\r\nQuantity: 2 m\r\n". A null post gives an empty string.
        /// </summary>
        private void SetActivePostText(IFCPost post)
        {
            ActiveObjectText = "";
            if (post != null)
            {
                if (post.Data.NSkode != null && post.Data.NSkode.Length > 0)
                {
                    ActiveObjectText = post.Data.NSkode + "\r\n";
                }

                if (post.Data.Name != null && post.Data.Name.Length > 0)
                {
                    ActiveObjectText = ActiveObjectText + post.Data.Name + "\r\n";
                }

                if (post.Data.Text != null && post.Data.Text.Length > 0)
                {
                    ActiveObjectText = ActiveObjectText + "\r\n" + post.Data.Text + "\r\n";
                }

                if (post.Quantity.partQuantities != null && post.Quantity.partQuantities.Count > 0)
                {
                    foreach (IFCQuantityPart p in post.Quantity.partQuantities)
                    {
                        ActiveObjectText = ActiveObjectText + p.Name + ": " + p.GetQuantity().ToString() + " " + post.Data.Unit + "\r\n";
                    }

                }

                ActiveObjectText = ActiveObjectText + "Quantity: " + post.Quantity.GetQuantity().ToString() + " " + post.Data.Unit + "\r\n";
            }
        }

        /// <summary>
        /// Selects the first item whose PostID matches and returns its post, or returns null if
        /// none matches. It must run after a Reload, because DisplayListItems is null before then.
        /// </summary>
        public IFCPost FindPostFromID(int id)
        {
            IFCDisplayListItem item = DisplayListItems.Find(li => li.PostID == id);
            if(item != null)
            {
                SelectFromPost(item.post);
                return item.post;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Selects every display entry whose post belongs to the account, skipping entries marked
        /// as openings. If the account has no posts, the existing selection is left untouched.
        /// </summary>
        private void SelectFromKonto(IFCKonto konto)
        {
            if (konto == null || DisplayList == null || DisplayList.count == 0 || DisplayListItems == null || DisplayListItems.Count != DisplayList.count)
                return;

            List<IFCPost> list = konto.EnumPosts();
            if (list != null && list.Count > 0)
            {
                DisplayList.ClearSelection();
                for (int i = 0; i < DisplayList.count; i++)
                {
                    // List.Contains scans the post list once per display entry.
                    if (list.Contains(DisplayListItems[i].post))
                    {
                        if (DisplayList.VertexBuffer(i).Opening == 0)
                        {
                            DisplayList.VertexBuffer(i).Selected = 1;
                            DisplayList.VertexBuffer(i).RootSelection = 1;
                        }
                    }
                }
                DisplayList.ReDraw();
            }
        }

        /// <summary>
        /// Always clears the current selection first, even when no entry matches the post.
        /// </summary>
        private void SelectFromPost(IFCPost post)
        {
            if (DisplayList == null || DisplayList.count == 0 || DisplayListItems == null || DisplayListItems.Count != DisplayList.count)
                return;

            DisplayList.ClearSelection();
            for (int i = 0; i < DisplayList.count; i++)
            {
                if (DisplayListItems[i].post == post)
                {
                    if (DisplayList.VertexBuffer(i).Opening == 0)
                    {
                        DisplayList.VertexBuffer(i).Selected = 1;
                        DisplayList.VertexBuffer(i).RootSelection = 1;
                    }
                }
            }
            DisplayList.ReDraw();
        }
        /// <summary>
        /// Dispatches on the node type string. For any other type the selection and
        /// ActiveObjectText are left as they were, and the event still fires with the old text.
        /// </summary>
        public void SelectFromTreeNode(string nodeType, object nodeTag)
        {
            IFCPost post = null;
            if (nodeType == "IFCPost")
            {
                post = (IFCPost)nodeTag;
                SelectFromPost(post);
                SetActivePostText(post);
            }
            else if (nodeType == "IFCKonto")
            {
                SelectFromKonto((IFCKonto)nodeTag);
                SetActivePostText(null);
            }

            if (this.isybimobjectchanged != null)
            {
                this.isybimobjectchanged(this, new Utilities.ISYBIMEventArgs(ActiveObjectText));
            }
        }

        /// <summary>
        /// Reads settings back from the viewer, not from the buttons. Exactly one render-mode
        /// button ends up checked whenever the mode is one of the three.
        /// </summary>
        private void UpdateUI()
        {
            plotWireFrame.Checked = axIsyIfc1.RenderMode == plotRenderMode.wireFrameMode;
            plotTransparent.Checked = axIsyIfc1.RenderMode == plotRenderMode.transparentMode;
            plotSolid.Checked = axIsyIfc1.RenderMode == plotRenderMode.solidMode;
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

        /// <summary>
        /// Each render-mode handler sets the mode and then calls UpdateUI so the three buttons stay
        /// mutually exclusive.
        /// </summary>
        private void plotWireFrame_Click(object sender, EventArgs e)
        {
            axIsyIfc1.RenderMode = plotRenderMode.wireFrameMode;
            UpdateUI();
        }

        private void plotTransparent_Click(object sender, EventArgs e)
        {
            axIsyIfc1.RenderMode = plotRenderMode.transparentMode;
            UpdateUI();
        }

        private void plotSolid_Click(object sender, EventArgs e)
        {
            axIsyIfc1.RenderMode = plotRenderMode.solidMode;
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

        private void plotHideSelected_Click(object sender, EventArgs e)
        {
            axIsyIfc1.HideSelected();
        }

        private void plotShowHidden_Click(object sender, EventArgs e)
        {
            axIsyIfc1.ShowAllHidden();
        }

        /// <summary>
        /// Releases the document's data, then detaches the display list from the viewer before
        /// dropping the reference.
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

        /// <summary>
        /// Update forces a repaint so the control redraws while output arrives during loading.
        /// </summary>
        private void model_OnOutputText(StepModelEventArgs eventArgs)
        {
            if (eventArgs.Type == outputType.loadInfo)
            {
            }

            this.Update();
        }

        /// <summary>
        /// The picked index must be valid for both DisplayList and DisplayListItems before the post
        /// text is set and the event is raised. Out-of-range picks only refresh the toolbar.
        /// </summary>
        private void DisplayList_OnViewSelectedItem(ViewSelectArgs eventArgs)
        {
            if (eventArgs.index >= 0 && eventArgs.index < DisplayList.count)
            {
                if (DisplayListItems != null && eventArgs.index >= 0 && eventArgs.index < DisplayListItems.Count)
                {
                    SetActivePostText(DisplayListItems[eventArgs.index].post);

                    if(this.isybimobjectchanged != null)
                    {
                        this.isybimobjectchanged(this, new Utilities.ISYBIMEventArgs(DisplayListItems[eventArgs.index].post,DisplayListItems[eventArgs.index].post.PostID,ActiveObjectText));
                    }
                }
            }
            UpdateUI();
        }

        /// <summary>
        /// Collects the post's account chain, nearest account last. The parentless root is left
        /// out: accounts C→B→A(root) give [B, C].
        /// </summary>
        private void SelectTreePost(IFCPost post)
        {

            if (post == null || post.Konto == null)
                return;

            List<IFCKonto> konoList = new List<IFCKonto>();
            for (IFCKonto k = post.Konto; k != null && k.Parent != null; k = k.Parent)
            {
                konoList.Insert(0, k);
            }

        }
        /// <summary>
        /// Opens the dialog at the document's current path. On OK it saves and shows the document's
        /// path as Text; it returns true only when saved.
        /// </summary>
        private bool DoSaveAs()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = this.Document.Path;
            sfd.Filter = "IfcDemo Files (*.isd)|*.isd|All Files (*.*)|*.*";
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                this.Document.Save(sfd.FileName);
                Text = Document.Path;
                return true;
            }

            return false;

        }
        /// <summary>
        /// The toolbar's Save button always goes through the Save As dialog.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            DoSaveAs();
        }
    }
}
