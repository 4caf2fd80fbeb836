/*
 * Applies per-field settings to a Windows Forms control tree and can export a control tree as a
 * field table. ChangeControl finds controls by name anywhere below the given control. A hidden
 * field hides the control and its companion named with a "Label" suffix. A visible field gets its
 * text replaced by the configured label, and the design text is kept in FormDesignLabel. A
 * mandatory field that is a DevExpress TextEdit is tinted and given a required-field rule.
 * GenerateFieldList walks the tree recursively, adds one row per control and writes the table as
 * XML.
 */
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using FDVLib;
using InitiativeModule;
using InitiativeModule.Common;
using InitiativeModule.Common.Validation;
using InitiativeModule.Models;
using DevExpress.XtraEditors.DXErrorProvider;

namespace InitiativeModule.Localization
{
    public class FormDifferenceHandler
    {
        public static void ChangeControl(Control control, FieldInfo fieldInfo)
        {
            // Settings that don't need changes leave the form untouched.
            if (fieldInfo.ChangesNeeded)
            {
                // Visible only hides. Example: a hidden field "Amount" hides "Amount" and
                // "AmountLabel". When Visible is true, only the label text changes and existing
                // visibility is kept.
                if (!fieldInfo.Visible)
                {
                    SetVisible(control, fieldInfo.FieldName, fieldInfo.Visible);
                    SetVisible(control, fieldInfo.FieldName + "Label", fieldInfo.Visible);
                }
                else
                {
                    ChangeLabelText(control, fieldInfo);
                }
                // The mandatory setting is applied whether the field was hidden or relabelled.
                if (fieldInfo.Mandatory)
                {
                    SetMandatory(control, fieldInfo);
                }
            }
        }

        private static void ChangeLabelText(Control control, FieldInfo fi)
        {
            // Find with true searches the whole subtree; only the first control with that name is
            // changed, and a missing name is a no-op.
            Control controlFound = control.Controls.Find(fi.FieldName, true).FirstOrDefault();
            if (controlFound == null)
                return;

            // The design-time text is saved before being overwritten.
            fi.FormDesignLabel = controlFound.Text;
            controlFound.Text = fi.Label;
        }

        /// <summary>
        /// A depth-first walk that stops descending at a control whose name matches. Matching
        /// controls in separate branches are all changed, unlike ChangeLabelText, which changes
        /// only the first.
        /// </summary>
        private static void ChangeLabel(Control c, FieldInfo fi)
        {
            if (c.Name == fi.FieldName)
            {
                fi.FormDesignLabel = c.Text;
                c.Text = fi.Label;
            }
            else
            {
                foreach (Control cc in c.Controls)
                {
                    ChangeLabel(cc, fi);
                }
            }
        }

        private static void SetVisible(Control mainControl, string nameOfSpecificControl, bool visible)
        {
            Control controlFound = mainControl.Controls.Find(nameOfSpecificControl, true).FirstOrDefault();
            if (controlFound == null)
                return;
            
            controlFound.Visible = visible;
        }

        private static void SetMandatory(Control mainControl, FieldInfo fieldInfo)
        {
            // A control that is not a TextEdit makes the cast yield null, so the setting is
            // skipped silently.
            TextEdit controlFound = mainControl.Controls.Find(fieldInfo.FieldName, true).FirstOrDefault() as TextEdit;
            if (controlFound == null)
                return;

            controlFound.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            controlFound.BackColor = Color.Cornsilk;
            ValidationAssistant.AddValidationRuleForControlWithParent(new RequiredFieldValidationRule(), controlFound, mainControl);
        }

        /// <summary>
        /// Treats AllowNullInput True, as set by SetMandatory, as the mandatory marker. A null or
        /// empty EditValue sets the error text and cancels validation, keeping focus on the editor.
        /// </summary>
        private static void controlFound_Validating(object sender, CancelEventArgs e)
        {

            TextEdit te = sender as TextEdit;
            if (te != null && te.Properties.AllowNullInput == DevExpress.Utils.DefaultBoolean.True)
            {
                if (te.EditValue == null || te.EditValue.ToString().Length < 1)
                {
                    te.ErrorText = "Missing value";
                    e.Cancel = true;
                }
            }
        }

        public static void GenerateFieldList(Control c, string category)
        {
            DataTable dt = new DataTable("felter");
            dt.Columns.Add(new DataColumn("kategori", typeof(string)));
            dt.Columns.Add(new DataColumn("vis", typeof(string)));
            dt.Columns.Add(new DataColumn("feltnavn", typeof(string)));
            dt.Columns.Add(new DataColumn("ledetekst_no", typeof(string)));
            dt.Columns.Add(new DataColumn("variant", typeof(string)));
            dt.Columns.Add(new DataColumn("skjermopplosning", typeof(string)));
            dt.Columns.Add(new DataColumn("brukerid", typeof(string)));
            dt.Columns.Add(new DataColumn("nivaa", typeof(int)));
            dt.Columns.Add(new DataColumn("sortering", typeof(int)));

            // The given root control gets a row too, ahead of all its descendants.
            InsertOneFieldInfo(c, category, dt);

            // WriteXml to a path creates the file, replacing any earlier fieldinfolist.xml in that
            // folder.
            dt.WriteXml(System.IO.Path.Combine(cStartData.JTTempPath, "fieldinfolist.xml"));

        }

        private static void InsertOneFieldInfo(Control c, string category, DataTable dt)
        {
            DataRow dr = dt.NewRow();
            dr["kategori"] = category;
            dr["vis"] = "J";
            dr["feltnavn"] = c.Name;
            // The label is looked up as "<Name>Label" under the parent, or under the control
            // itself for a root without a parent. If none is found, the control's own Text is
            // used.
            string controlLabelText = GetLabelText(c.Parent ?? c, c.Name + "Label");
            dr["ledetekst_no"] = controlLabelText ?? c.Text;
            dr["variant"] = "STD";
            dr["skjermopplosning"] = "DEFAULT";
            dr["brukerid"] = "DRAVORIA";
            // nivaa and sortering are 1 on every row, whatever the control's depth.
            dr["nivaa"] = 1;
            dr["sortering"] = 1;
            dt.Rows.Add(dr);
            // Pre-order recursion, so each parent's row comes before its children's rows.
            if (c.Controls.Count > 0)
            {
                foreach (Control cc in c.Controls)
                {
                    InsertOneFieldInfo(cc, category, dt);
                }
            }
        }

        private static string GetLabelText(Control control, string controlName)
        {
            Control controlFound = control.Controls.Find(controlName, true).FirstOrDefault();
            // A found label with empty text returns an empty string, not null, so the fallback to
            // the control's Text is not used.
            return controlFound == null ? null : controlFound.Text;
        }
    }
}
