/*
 * Lets a rich-text editor item display values stored as byte arrays by turning them into strings
 * before the base class formats them.
 */
namespace QuadaNix
{
    using System;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Repository;

    public class cJTRepositoryItemRichTextEdit : RepositoryItemRichTextEdit
    {
        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            // A null editValue, for example from a DBNull-free null cell, is passed to the base class.
            if (editValue != null && editValue.GetType() == typeof(System.Byte[]))
            {
                // Bytes are decoded with Encoding.Default, the platform's default encoding. Only
                // an exact byte[] type is converted, and any other value passes through unchanged.
                string s_convert = System.Text.Encoding.Default.GetString((Byte[])editValue);
                return base.GetDisplayText(format, s_convert);
            }
            else
            {
                return base.GetDisplayText(format, editValue);
            }
        }

        public override string GetDisplayText(object editValue)
        {
            // Same conversion as the overload that takes a FormatInfo.
            if (editValue != null && editValue.GetType() == typeof(System.Byte[]))
            {
                string s_convert = System.Text.Encoding.Default.GetString((Byte[])editValue);
                return base.GetDisplayText(s_convert);
            }
            else
            {
                return base.GetDisplayText(editValue);
            }
        }
    }
}
