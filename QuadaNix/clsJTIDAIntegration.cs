/*
 * Lets the user relate a document that refers to an external IDA object to nodes picked in a list
 * dialog. cJTRelateFromIDA builds on cJTObjectLOV. Its handler for jtdialogok finds or creates the
 * document whose ekstern_ref is the IDA object id, then adds one relation per selected node.
 * cJTIDAIntegration has no members beyond an empty constructor.
 */
using System;
using System.Windows;
using System.Resources;
using System.Web;
using System.Xml.Serialization;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using DevExpress.XtraNavBar;
using DevExpress.Utils.Menu;

using DevExpress.XtraRichEdit;

using DevExpress.XtraBars;

using FDVLib;
using FDVSQL;
using WelriLix;

namespace QuadaNix
{
    public class cJTIDAIntegration
    {


        public cJTIDAIntegration()
        {
        }
    }

    public class cJTRelateFromIDA : cJTObjectLOV
    {
        string s_idatittel;
        string s_idadoctype;
        string s_idadocdate;
        string s_idaobj;

        /// <summary>
        /// Title, type and date are written only when a new document is created, and blank or null
        /// values are skipped.
        /// </summary>
        public cJTRelateFromIDA(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_io, string s_title, string s_type, string s_date)
            : base(conn, "130")
        {
            s_idaobj = s_io;
            s_idatittel = s_title;
            s_idadoctype = s_type;
            s_idadocdate = s_date;

            this.jtdialogok += new EventHandler(cJTRelateFromIDA_jtdialogok);
        }

        /// <summary>
        /// Leaves title, type and date null, so a newly created document gets only the fixed
        /// fields.
        /// </summary>
        public cJTRelateFromIDA(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_io)
            : base(conn, "130")
        {
            s_idaobj = s_io;

            this.jtdialogok += new EventHandler(cJTRelateFromIDA_jtdialogok);
        }

        private void cJTRelateFromIDA_jtdialogok(object sender, EventArgs e)
        {
            string s_dokno;

            cDocument cDoc;

            // A result of "0" means no document is tied to this IDA object yet; otherwise the
            // existing document is loaded and its fields are left unchanged.
            s_dokno = cDocument.CheckExistingExternalDocument(this.de, s_idaobj);

            cDoc = new cDocument(this.de);

            if (s_dokno != "0")
            {
                cDoc.GetData(s_dokno);
            }
            else
            {
                // A new document row gets a dok_ref of IDA- followed by the object id, revision 0
                // and type IDA_REF.
                cDoc.NewObject("0", "D", null);

                cDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_ref"] = "IDA-" + s_idaobj;
                cDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["rev"] = "0";
                cDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["ekstern_ref"] = s_idaobj;
                cDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_type"] = "IDA_REF";
                cDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["deling"] = "S";
                cDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["reg_som"] = "Dokument";

                if (s_idatittel != null && s_idatittel.Trim() != string.Empty)
                {
                    cDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_tittel"] = s_idatittel;
                }

                if (s_idadoctype != null && s_idadoctype.Trim() != string.Empty)
                {
                    cDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["meta2"] = s_idadoctype;
                }

                if (s_idadocdate != null && s_idadocdate.Trim() != string.Empty)
                {
                    cDoc.DSObject.Tables["t110dok_dokument"].Rows[0]["dok_dato"] = s_idadocdate;
                }
            }

            // Save is called only when at least one node is selected, and the dialog closes either
            // way.
            if (this.SelectedNodes != null && this.SelectedNodes.Count > 0)
            {
                for (int i = 0; i < this.SelectedNodes.Count; i++)
                {
                    // Each selected node is cast to cNodeType for its code and category, and every
                    // relation is tagged IDA.
                    cDoc.NewObjectRelation(((cNodeType)this.SelectedNodes[i]).NodeCode, ((cNodeType)this.SelectedNodes[i]).ObjectCategory, "IDA");
                }

                cDoc.Save();
            }

            this.Close();
        }

    }
}
