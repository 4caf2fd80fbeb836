using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace GaldeVik
{
  /// <summary>
  /// Oppretter en dialogboks for opprettelse av en visnings-"mal" for en illustrasjon i en tegning som vises atskilt i atskilte tegninger.
  /// </summary>
  public partial class CadDrawingDialog : XtraForm
  {
    /// <summary>
    /// Oppretter en ny forekomst av klassen.
    /// </summary>
    public CadDrawingDialog()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Henter eller angir visningsoppsettsnavnet.
    /// </summary>
    public string SettingName
    {
      get { return this.textEditSettingName.Text; }
      set { this.textEditSettingName.Text = value; }
    }

    /// <summary>
    /// Henter eller angir alle tilgjengelige visningsoppsettsnavn.
    /// </summary>
    public List<string> SettingNames
    {
      // Returns a new list on each call, so changing it does not change the dialog.
      get
      {
        var retVal = new List<string>();
        foreach (var item in this.listBoxControlSettingNames.Items)
        {
          retVal.Add(item.ToString());
        }
        return retVal;
      }
      set 
      { 
        this.listBoxControlSettingNames.Items.Clear();

        var settingNames = value;
        if (settingNames != null)
        {
          foreach (var settingName in settingNames)
          {
            this.listBoxControlSettingNames.Items.Add(settingName);
          }
        }

        // After the list is replaced, the entry that matches the current name is selected again,
        // or the selection is cleared.
        SyncSettingNameControls(); 
      }
    }

    /// <summary>
    /// Synkroniserer valgt visningsoppsett slik at riktig verdi er valgt.
    /// </summary>
    private void SyncSettingNameControls()
    {
      // Contains compares exactly and is case-sensitive, so "Plan" does not select "plan".
      if (this.listBoxControlSettingNames.Items.Contains(this.textEditSettingName.Text))
        this.listBoxControlSettingNames.SelectedItem = this.textEditSettingName.Text;
      else
        this.listBoxControlSettingNames.SelectedIndex = -1;
    }

    private void textEditName_EditValueChanged(object sender, System.EventArgs e)
    {
      SyncSettingNameControls();
      // OK needs at least one non-space character. The name itself is kept untrimmed.
      this.simpleButtonOK.Enabled = this.textEditSettingName.Text.Trim().Length > 0;
    }

    private void listBoxControlSettingNames_Click(object sender, System.EventArgs e)
    {
      if (this.listBoxControlSettingNames.SelectedItem != null)
        this.textEditSettingName.Text = this.listBoxControlSettingNames.SelectedItem.ToString();
    }

    private void simpleButtonOK_Click(object sender, System.EventArgs e)
    {
      // Sjekk først om den eneste forandringen er at brukeren ønsker å overskri et eksisterende visningsoppsett:
      if ((this.listBoxControlSettingNames.SelectedItem != null) && (this.listBoxControlSettingNames.SelectedItem.ToString() == this.textEditSettingName.Text))
      {
        var name = this.textEditSettingName.Text;
        if (MessageBox.Show(
          string.Format("Ønsker du å overskrive visningsoppsettet \"{0}\" i databasen?", name),
          Application.ProductName,
          MessageBoxButtons.YesNo,
          MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
        {
          return;
        }
      }

      // Setting DialogResult closes the form when it is shown modally.
      this.DialogResult = DialogResult.OK;
    }
  }
}
