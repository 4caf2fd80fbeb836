/*
 * Maintains the jtmaltallstyper code records in a detail form: a "New" event creates data, a "Get"
 * event loads it under "KODER", and a failed layout disposes the form. When the panel holds the
 * grid named JTMT, moving its focused row loads the details of that row's mttype through
 * cMaltall.GetMaltall. Save requires the "koder" update privilege, saves inside a transaction and
 * commits when the object reports "OK".
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using JTWin32;
using JTDBConn;
using WELDEBEX;
using JTLib;
using JTUserMessage;
using QuadaNix;
namespace SeldaNex
{
	public class cJTMaltallSetup : cForm
	{

		private cJTDetailGridControl grid_jobs;

		public cJTMaltallSetup( cDBConn conn, cNodeType jtnode, string s_cat, string s_event ) : base ( conn, jtnode, s_cat, s_event ) 
		{
			try
			{
				s_db_event = s_event;
				if ( s_db_event.Substring(0,3) == "New" )
				{
                    this.NewData(FormCategory, FormObjectID);
				}
				else if ( s_db_event.Substring(0,3) == "Get" )
				{
					// A failed load becomes "DataNotFound", which the generic catch turns into a
					// silent Dispose.
					if ( !GetData( "KODER" ) )
						throw new Exception( "DataNotFound" );
				}				

				if ( !this.SetDetPanel() )
				{
					this.Dispose();
				}
			}
			catch ( cDBException dbe )
			{
				// Database errors are shown but, unlike the other branches, do not dispose the
				// form.
				cUserMessage.ShowMessage( dbe.JTMessage );
			}
			catch ( Exception exc )
			{
				if ( exc.Message == "FileNotFound" )
				{
					formactiveconn.Rollback();
					this.Dispose();
				}
				else if ( exc.Message == "DataNotFound" )
				{
					this.Dispose();
				}
				else if ( exc.Message == "NoPrivilegies" )
				{
					this.Dispose();
				}
				else if ( exc.Message == "NotValidEvent" )
				{
					this.Dispose();
				}
				else
				{
					cUserMessage.ShowMessage( exc.Message );
					this.Dispose();
				}
			}

		}

        protected override bool SetDetPanel()
        {
            bool b_ok = false;

            b_ok = base.SetDetPanel();

            if (b_ok)
            {
                // Put panel on form
                this.Controls.Add(this.pan_detpanel);

                if (pan_detpanel.ListGrids != null)
                {
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        // The name match is exact and case-sensitive.
                        if (((Control)pan_detpanel.ListGrids[i]).Name == "JTMT")
                        {
                            ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jtgridrowchanged += new System.EventHandler(this.cJTMaltallSetup_jtgridrowchanged);
                        }
                        
                    }
                }
            }

            return b_ok;
        }

        private void cJTMaltallSetup_jtgridrowchanged(object sender, EventArgs e)
        {
            // The cast expects FDVSQL.cJTEventArgs; other EventArgs types throw
            // InvalidCastException.
            FDVSQL.cJTEventArgs cje = (FDVSQL.cJTEventArgs)e;
            if (cje.EventType == "FocusedRowChanged")
            {
                // EventParameter is the focused row index, with -1 for none. Example: "2" with
                // five type rows loads row 2's mttype; "5" with five rows is out of range and
                // ignored.
                int i_row = System.Convert.ToInt32( cje.EventParameter );
                if (i_row > -1 && ((cMaltall)dbval_object).DSObject.Tables["jtmaltallstyper"].Rows.Count > i_row)
                {
                    ((cMaltall)dbval_object).GetMaltall(((cMaltall)dbval_object).DSObject.Tables["jtmaltallstyper"].Rows[i_row]["mttype"].ToString());
                }
            }
        }

		public override bool Save()
		{
			bool b_ok = true;
			string s_ok = "OK";
			try
			{
				if ( cStartData.CheckUpdatePriv( "koder" ) )
				{
					formactiveconn.BeginTransaction();
					s_ok = dbval_object.Save();
				}
				else
				{
					// No right to update
					cUserMessage.ShowMessage( cJTApplicationText.GetUserMessage( "NOTPRIV" ) );
					b_ok = false;
				}
				// Save reports by string; anything other than "OK" is shown and makes the method
				// return false.
				if ( s_ok != "OK" )
				{
					b_ok = false;
					cUserMessage.ShowMessage( s_ok );
				}
				else
				{
					formactiveconn.Commit();
				}
			}
			catch ( cDBException dbe )
			{
				// Only database exceptions roll back here; any other exception goes to
				// cUserMessage.ExceptionHandling.
				formactiveconn.Rollback();
				b_ok = false;
				cUserMessage.ShowMessage( dbe.JTMessage );
			}
			catch ( Exception exc )
			{
				b_ok = false;
				cUserMessage.ExceptionHandling( exc );
			}
			return b_ok;
		}
	}

}
