/*
 * Grid repository settings for a button cell bound to a cControl. One constructor only shows an
 * image button. The others add a cJTFormatter display and choose the button's glyph from the LOV
 * type. Buttons made by the constructors carry the cControl itself as their Tag.
 */
using System;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using JTLib;
using LanviZo;
using WELDEBEX;
using JTDBConn;
namespace SeldaNex
{
    /// <summary>
    /// Summary description for cJTRepositoryItemButtonEdit.
    /// </summary>
    public class cJTRepositoryItemButtonEdit : RepositoryItemButtonEdit
    {
        string s_imagename;
        /// <summary>
        /// Requires DisplayFormat.Format to be a cJTFormatter, as the connection constructors set
        /// it; otherwise this throws.
        /// </summary>
        public object CustomArg
        {


            get { return ((cJTFormatter)this.DisplayFormat.Format).CustomArg; }
            set { ((cJTFormatter)this.DisplayFormat.Format).CustomArg = value; }
        }
        public cJTRepositoryItemButtonEdit(string simg, JTLib.cControl jt_ctl)
        {
            TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // A non-empty validate type moves the glyph to the middle left of the button.
            if (jt_ctl.ControlValidateType.Length > 0)
                Buttons[0].ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            Buttons[0].Kind = ButtonPredefines.Glyph;

            Buttons[0].Image = cLanviZo.GetJTImage(simg);
            Buttons[0].Tag = jt_ctl;

            s_imagename = simg;

        }

        public cJTRepositoryItemButtonEdit(cDBConn conn, JTLib.cControl jt_ctl)
            : this(conn, jt_ctl, null, null)
        {
        }

        public cJTRepositoryItemButtonEdit(cDBConn conn, JTLib.cControl jt_ctl, object parent, string parenttype)
        {
            this.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.DisplayFormat.FormatString = jt_ctl.ControlValidateType;

            this.DisplayFormat.Format = new cJTFormatter(conn, jt_ctl.DSPSQL, parent, parenttype);

            if (!jt_ctl.FieldType.Contains("_EDIT"))
            {
                this.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

            }

            // The else belongs to the inner if: an empty LOV type removes all buttons, while a
            // null one leaves the default button as it is. Unlike cJTCodeTextEdit, only "OPENDI_"
            // selects the folder glyph.
            if (jt_ctl.ControlLOVType != null)
                if (jt_ctl.ControlLOVType.Length > 0)
                {
                    if (jt_ctl.ControlLOVType.IndexOf("OPENDI_") > -1)
                    {
                        Buttons[0].Kind = ButtonPredefines.Glyph;
                        Buttons[0].Image = cLanviZo.GetJTImage("folder_out");
                        Buttons[0].Tag = jt_ctl;
                        s_imagename = "folder_out";


                    }
                    else
                    {
                        Buttons[0].Kind = ButtonPredefines.Glyph;
                        Buttons[0].Image = cLanviZo.GetJTImage("LOV");
                        Buttons[0].Tag = jt_ctl;
                        s_imagename = "LOV";
                    }
                }
                else
                    this.Buttons.Clear();

            // Read-only formatted text ends the constructor with no buttons, whatever the LOV
            // type.
            if (jt_ctl.FieldType == "TEKST_FORMATTED_RO")
                this.Buttons.Clear();


        }

        /// <summary>
        /// The added button has no Tag, unlike the buttons made by the constructors.
        /// </summary>
        public void AddButton(string s_image)
        {
            DevExpress.XtraEditors.Controls.EditorButton newbutton = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, cLanviZo.GetJTImage(s_image));
            this.Buttons.Add(newbutton);
            s_imagename = s_image;


        }


    }
}
