/*
 * Borderless, transparent, read-only hyperlink editor, so it looks like a plain link label.
 */
#region Using Directiv
using JTLib;
using DevExpress.XtraGrid.Views.Grid;
#endregion

namespace SeldaNex
{
  public class cJTLinkLabel : DevExpress.XtraEditors.HyperLinkEdit
  {
     public cJTLinkLabel()
    {

        BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.BackColor = System.Drawing.Color.Transparent;
        this.Properties.ReadOnly= true;
     }
  }
}
