/*
 * Turns clicks and selections on the two CAD viewer tool strips into ItemClicked events, each
 * carrying a cJTEventArgs that names the action plus a text value such as a layer, layout, font
 * size or setting name. The host listens to that one event and fills the layer, illustration,
 * layout and settings lists through the control properties exposed here. UpdateToolbar shows or
 * hides groups of items by drawing type. The settings combo box and the select/pan buttons keep
 * small pieces of state (ChosenSetting, updateSetting, _mousemode) that the handlers below read
 * and change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FDVSQL;
using FDVLib;
using System.Drawing;

namespace GaldeVik.View
{
    public partial class CadViewerToolbar : DevExpress.XtraEditors.XtraUserControl
    {
        public CadViewerToolbar()
        {
            InitializeComponent();
            showContentBtn.Text = "Vis innhold i tegning";
        }

        #region Edit events

        /// <summary>
        /// Every handler raises this only when someone has subscribed. Listeners tell the actions
        /// apart by the cJTEventArgs passed in.
        /// </summary>
        public event EventHandler ItemClicked;

        public ToolStripButton DeleteSettingsButton
        {
            get { return this.deleteSettingsButton; }
        }

        public ToolStripComboBox FontSizeComboBox
        {
            get { return this.fontSizeComboBox; }
        }

        /// <summary>
        /// Reads and writes the combo box's text, not its selected item. Setting it does not itself
        /// raise FontChanged, because FontSizeComboBox_SelectedIndexChanged reads SelectedItem
        /// rather than Text.
        /// </summary>
        public string FontSizeSelected
        {
            get
            {
                return this.fontSizeComboBox.Text;
            }
            set
            {
                this.updateFont = false;
                this.fontSizeComboBox.Text = value;
                this.updateFont = true;
            }
        }


        public ToolStripDropDownButton IllustrationsDropDownButton
        {
            get { return this.illustrationsDropDownButton; }
        }

        public ToolStripDropDownButton LayersDropDownButton
        {
            get { return this.layersDropDownButton; }
        }

        public ToolStripComboBox LayoutComboBox
        {
            get { return this.layoutComboBox; }
        }

        /// <summary>
        /// Lets the host set the mode without raising ItemClicked: "S" checks only select, "P"
        /// checks only pan, and any other value unchecks both. It does nothing when the value is
        /// unchanged, so setting "P" twice leaves any check state changed since by the click
        /// handlers.
        /// </summary>
        public string MouseMode
        {

            get {   return _mousemode; }
            set 
            {
                if (_mousemode != value)
                {
                    _mousemode = value;

                    if (_mousemode == "S")
                    {
                        this.selectButton.Checked = true;
                        this.panButton.Checked = false;
                    }
                    else if (_mousemode == "P")
                    {
                        this.selectButton.Checked = false;
                        this.panButton.Checked = true;
                    }
                    else
                    {
                        this.selectButton.Checked = false;
                        this.panButton.Checked = false;
                    }
                }
            }
        }



        /// <summary>
        /// Tracks whether showContentBtn is in its "show" or "hide" state. It starts false, which
        /// matches the text set in the constructor.
        /// </summary>
        private bool contentOnMenu;
        private string _mousemode;

        public ToolStripButton ResetButton
        {
            get { return this.resetButton; }
        }

        public ToolStripButton SaveSettingsButton
        {
            get { return this.saveSettingsButton; }
        }

        public ToolStripComboBox SettingsComboBox
        {
            get { return this.settingsComboBox; }
        }

        /// <summary>
        /// Holds the name of the last setting the user picked in the combo box. It is cleared by
        /// UpdateSettingsList and ResetButton_Click.
        /// </summary>
        public string ChosenSetting { get; set; }

        /// <summary>
        /// Returns null when nothing is selected. SaveButton_Click sends "" in the same case, so
        /// callers of each must handle a different empty value.
        /// </summary>
        public string GetCurrentSetting()
        {
            if (this.settingsComboBox.SelectedItem == null)
            {
                return null;
            }

            return this.settingsComboBox.SelectedItem.ToString();
        }

		/// <summary>
		/// Rebuilds the settings list and selects s_current while updateSetting is false. As a
		/// result, SettingsComboBox_SelectedIndexChanged returns early: no SettingsChanged is
		/// raised and ChosenSetting stays null after a refresh. The TextChanged handler is not
		/// guarded, so it still updates the delete button.
		/// </summary>
		public void UpdateSettingsList(IList<string> settingsNames, string s_current)
		{
		    ChosenSetting = null;
		    this.settingsComboBox.Items.Clear();
			foreach(string item in settingsNames)
			{
				this.settingsComboBox.Items.Add(item);
			}
		    this.updateSetting = false;
			this.settingsComboBox.SelectedItem = s_current;
		    // With no current setting, clearing the text keeps the editable box from showing a
		    // name left over from the old list.
		    if(s_current == null)
		    {
                this.settingsComboBox.Text = null;
		    }
		    this.updateSetting = true;
		    // An empty list disables the box, e.g. a call with zero names leaves it greyed out.
		    this.settingsComboBox.Enabled = this.settingsComboBox.Items.Count > 0;
		}

        /// <summary>
        /// The visibility set here persists until the next call, so each branch sets every item it
        /// depends on. "PRO" falls into the final else branch first and is then narrowed below.
        /// </summary>
        public void UpdateToolbar(string drawingType)
        {
            if (drawingType == "CPRO") //plan CPRO
            {
                this.fontSizeLabel.Visible = true;
                this.fontSizeComboBox.Visible = true;
                this.resetButton.Visible = true;
                this.cadViewerToolStrip2.Visible = true;
                this.illustrationsDropDownButton.Visible = true;
                this.illustrationsDropDownButton.Text = "Renholdsplaner";
                this.addTeamButton.Visible = true;
                this.registrationsDropDownButton.Visible = true;
                this.utilitiesDropDownButton.Visible = true;
            }
            else if (drawingType == "FIREDRAWING")
            {
                this.fontSizeLabel.Visible = false;
                this.fontSizeComboBox.Visible = false;
                this.resetButton.Visible = false;
                this.cadViewerToolStrip2.Visible = false;
            }
            else // all other types of CAD drawings - AKA CAD
            {
                this.fontSizeLabel.Visible = true;
                this.fontSizeComboBox.Visible = true;
                this.resetButton.Visible = true;
                this.cadViewerToolStrip2.Visible = true;
                this.illustrationsDropDownButton.Visible = true;
                this.illustrationsDropDownButton.Text = "CAD illustrasjoner";
                this.addTeamButton.Visible = false;
                this.registrationsDropDownButton.Visible = true;
                this.utilitiesDropDownButton.Visible = true;
            }

            if (drawingType == "PRO")
            {
                textIllustrationSetupMenuItem.Visible = false;
                registrationsDropDownButton.Visible = false;
            }

            // The module check decides the registrations button's visibility for every drawing
            // type, overriding what the branches above set.
            registrationsDropDownButton.Visible = cStartData.CheckModule("VEDLIKEHOLD");
        }
        #endregion

        #region Event handling

        /// <summary>
        /// Raises nothing if the dialog is cancelled. On OK, it sends the color's string form as
        /// the value and the Color itself as EventObject for listeners that need the real color.
        /// </summary>
        private void BackColorButton_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            if (cd.ShowDialog() == DialogResult.OK)
            {
                if (ItemClicked != null) 
                {
                    cJTEventArgs args = new cJTEventArgs("ChangeBackColor", cd.Color.ToString(), "Color");
                    args.EventObject = cd.Color;
                    ItemClicked(this, args);
                }
            }
        }

        private void DeleteSettingsButton_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("DeleteCadSetting", ""));
        }

        private void FitExtentsButton_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("FitExtents", ""));
        }

        private void FitSelectionButton_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("FitSelection", ""));
        }

        private bool updateFont = true;

        /// <summary>
        /// Sends the chosen size as text, e.g. picking "12" raises FontChanged with "12". The box
        /// starts disabled, so the host must enable it through FontSizeComboBox before this can
        /// fire.
        /// </summary>
        private void FontSizeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.fontSizeComboBox.SelectedItem == null)
            {
                return;
            }

            string s_text = this.fontSizeComboBox.SelectedItem.ToString();
            if (string.IsNullOrEmpty(s_text))
            {
                return;
            }


            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("FontChanged",s_text));


        }

        /// <summary>
        /// Uses the item's Tag rather than its Text, so whoever fills this drop-down must give
        /// every item a Tag. A null Tag would throw here.
        /// </summary>
        private void IllustrationsDropDownButton_DropDownItemClicked(
            Object sender, ToolStripItemClickedEventArgs e)
        {
            string s_layerName = e.ClickedItem.Tag.ToString();

            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("IllustrateDrawing", s_layerName));
        }

        /// <summary>
        /// Layer items are identified by their displayed text, so the host must name them exactly
        /// as the layers it toggles.
        /// </summary>
        private void LayersDropDownButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string s_layerName = e.ClickedItem.Text;

            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("ToggleCadLayerVisibility", s_layerName));
        }

        private void LayoutComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.layoutComboBox.SelectedItem == null)
            {
                return;
            }

            string s_layout = this.layoutComboBox.SelectedItem.ToString();
            if(string.IsNullOrEmpty(s_layout))
            {
                return;
            }

            if(ItemClicked!=null) ItemClicked(this, new cJTEventArgs("CadLayoutChanged", s_layout));
        }

        /// <summary>
        /// CheckOnClick is left at its default in the designer, so the click does not toggle
        /// Checked. This branch reads the state last set through MouseMode. For example, after
        /// MouseMode = "S", a pan click keeps _mousemode at "S" and only raises Pan. The host is
        /// expected to switch the mode.
        /// </summary>
        private void PanButton_Click(object sender, EventArgs e)
        {
            if (this.panButton.Checked)
            {
                this.selectButton.Checked = false;
                // Writes the field directly, bypassing the MouseMode setter, so the setter's
                // change check sees this value next time.
                _mousemode = "P";
            }
            else if (this.selectButton.Checked)
            {
                _mousemode = "S";
            }
            else
            {
                _mousemode = "N";
            }

            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("Pan", ""));
        }

        private void PrintButton_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("Print", ""));
        }

        /// <summary>
        /// ChosenSetting is cleared before the event so listeners see no active setting while
        /// handling Reset.
        /// </summary>
        private void ResetButton_Click(object sender, EventArgs e)
        {
            this.ChosenSetting = null;
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("Reset", ""));
        }

        /// <summary>
        /// With no selection the name sent is "", which listeners can treat as saving under a new
        /// name.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            string s_name = "";

            if (this.settingsComboBox.SelectedItem != null)
            {
                s_name = this.settingsComboBox.SelectedItem.ToString();
            }

            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("SaveCadSetting", s_name));
        }

        

        private bool updateSetting = true;


        /// <summary>
        /// Returns early while UpdateSettingsList is refilling the list, so programmatic selection
        /// raises no SettingsChanged. A non-empty selection enables delete, records ChosenSetting,
        /// then notifies listeners.
        /// </summary>
        private void SettingsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.updateSetting)
            {
                return;
            }

            if (this.settingsComboBox.SelectedItem == null)
            {
                return;
            }

            string s_name = this.settingsComboBox.SelectedItem.ToString();
            this.deleteSettingsButton.Enabled = !string.IsNullOrEmpty(s_name);
            if (string.IsNullOrEmpty(s_name))
            {
                return;
            }

            this.ChosenSetting = s_name;
			
			if(ItemClicked != null) ItemClicked(this, new cJTEventArgs("SettingsChanged", s_name));
        }

        /// <summary>
        /// Typing in the editable box clears SelectedItem, which disables delete until an existing
        /// setting is picked again.
        /// </summary>
        private void settingsComboBox_TextChanged(object sender, EventArgs e)
        {
            if (this.settingsComboBox.SelectedItem == null)
            {
                this.deleteSettingsButton.Enabled = false;
                return;
            }

            string s_name = this.settingsComboBox.SelectedItem.ToString();
            this.deleteSettingsButton.Enabled = !string.IsNullOrEmpty(s_name);
        }
        

        /// <summary>
        /// Mirror of PanButton_Click: Checked reflects the last MouseMode value, not this click.
        /// Only the "S" branch unchecks pan.
        /// </summary>
        private void SelectButton_Click(object sender, EventArgs e)
        {
            if (this.selectButton.Checked)
            {
                this.panButton.Checked = false;
                _mousemode = "S";
            }
            else if (this.panButton.Checked)
            {
                _mousemode = "P";
            }
            else
            {
                _mousemode = "N";
            }

            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("Select", ""));
        }

        private void ZoomInButton_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("ZoomIn", ""));
        }

        private void ZoomOutButton_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("ZoomOut", ""));
        }

        private void newWorkOrderBtn_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("New_WorkOrder", ""));
        }
        
        private void newJobSpecBtn_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("New_JobSpec_Periodic", ""));
        }

        private void newWorkBtn_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("New_History",""));
        }

        private void newDefectBtn_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("New_Defect", ""));
        }

        private void relateToCadBtn_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("RelateToCADObject",""));
        }
        
        /// <summary>
        /// Flips contentOnMenu and the menu text together, then sends "On" or "Off" for the new
        /// state. The first click sends "On".
        /// </summary>
        private void showContentBtn_Click(object sender, EventArgs e)
        {
            if (!contentOnMenu) 
            {
                showContentBtn.Text = "Skjul innhold i tegning";
                contentOnMenu = true;
            }
            else 
            {
                showContentBtn.Text = "Vis innhold i tegning";
                contentOnMenu = false;
            }

            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("ShowContent", contentOnMenu ? "On" : "Off"));
        }

        private void markObjectsBtn_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("MarkConnectedObjects", ""));
        }

        private void TextIllustrationSetupMenuItem_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("EditTextIllustration", ""));
        }

        private void addTeamBtn_Click(object sender, EventArgs e)
        {
            if (ItemClicked != null) ItemClicked(this, new cJTEventArgs("AddTeam", ""));
        }
        #endregion
    }
}
