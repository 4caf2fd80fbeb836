// Stand-in for DevExpress XtraEditors.Mask: the input mask settings of text editors.
using System;
using System.ComponentModel;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx }

    /// <summary>The mask of a text editor; numeric and date masks make the edit value a number or date.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MaskProperties
    {
        MaskType maskType; string editMask = "";
        public event EventHandler Changed;
        public MaskType MaskType { get { return maskType; } set { maskType = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public string EditMask { get { return editMask; } set { editMask = value ?? ""; Changed?.Invoke(this, EventArgs.Empty); } }
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool SaveLiteral { get; set; } = true;
        public bool ShowPlaceHolders { get; set; } = true;

        public void Assign(MaskProperties m)
        {
            maskType = m.maskType; editMask = m.editMask; UseMaskAsDisplayFormat = m.UseMaskAsDisplayFormat; SaveLiteral = m.SaveLiteral;
            ShowPlaceHolders = m.ShowPlaceHolders;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
