/*
 * Opens a kvitt-skjema record in a detail form: the event's first three characters pick between
 * creating one ("New") and loading one ("Get"). After that, the object's SkjemaKategori becomes
 * the form variant and the detail panel is built. SetFields hangs a decision tree and a risk
 * matrix into the groups holding two placeholder text edits, and locks or hides fields tied to a
 * related object; Save runs it again after saving. Failures in the constructor end with the form
 * disposed, except database exceptions other than "Cancel", which are only shown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraLayout;

using JTWin32;
using JTDBConn;
using WELDEBEX;
using JTLib;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
	public class cJTKvittSkjemaForm : cForm
	{
		private cJTCheckEdit create_def;
		private cJTCheckEdit def_corr;
		private cJTCodeTextEdit rel_obj;
		private cJTGroupControl grp_besl;
		private cJTGroupControl grp_risiko;

		private cAnalysisGraphicForm decisiontree;
		private cAnalysisRiskMatrixTabForm riskmatrix;
		private bool b_init = false;
		private bool b_newform = false;

		public cJTKvittSkjemaForm( cDBConn conn, cNodeType jtnode, string s_cat, string s_event ) : 
			base( conn, jtnode, s_cat, s_event )
		{
			b_init = true;
			try
			{
				s_db_event = s_event;
				// A null event, or one shorter than three characters, makes this line throw; the
				// generic catch below then shows the message and disposes the form.
				if ( s_db_event.Substring(0,3) == "New" )
				{
					if ( jtnode != null )
					{
						// A node with no form type (null, empty or "0") makes the user choose one.
						// Closing the chooser without a choice throws "Cancel", whose message is shown
						// before the form is disposed.
						if ( jtnode.ObjectCatType == null || jtnode.ObjectCatType == "" || jtnode.ObjectCatType == "0" )
						{
							cJTGetSkjemaType skjematype = new cJTGetSkjemaType( formactiveconn, s_event );
							skjematype.TopMost = true;
							skjematype.ShowDialog();
							if ( skjematype.SkjemaChosen != null )
							{
								jtnode.ObjectCatType = skjematype.SkjemaChosen;
								skjematype.Dispose();
								skjematype = null;
							}
							else
							{
								skjematype.Dispose();
								skjematype = null;
								throw new cDBException("Cancel");
							}
						}
						((cKvittSkjema)dbval_object).CreateSkjema( jtnode.ObjectCatType, jtnode.NodeProperty1, jtnode.NodeProperty2, jtnode.NodeProperty3 );
						// Set before SetDetPanel runs below, so SetFields leaves the OPPRETT_FEIL
						// and FEIL_RETTET boxes visible on a new form.
						b_newform = true;
					}
				}
				else if ( s_db_event.Substring(0,3) == "Get" )
				{
					if ( jtnode != null )
					{
						((cKvittSkjema)dbval_object).HentSkjema( jtnode.NodeCode, jtnode.ObjectCatType );
					}
				}
				// The variant must be set before SetDetPanel, since the decision tree and risk
				// matrix built from SetFields receive it.
				this.FormObjectVariant = ((cKvittSkjema)dbval_object).SkjemaKategori;

				// A form code that no form has gets no checklist row (CreateSkjema), and is no
				// valid form even though the STD layout would lay it out.
				if ( dbval_object.DSObject.Tables["kvittskjema"].Rows.Count == 0 || !this.SetDetPanel() )
				{
					// Because of the || short-circuit, an empty table never reaches SetDetPanel,
					// whose SetFields reads Rows[0].
					cUserMessage.ShowMessage( cJTApplicationText.GetUserMessage("NOTVALIDSKJEMA") );
					this.Dispose();
				}
			}
			catch ( cDBException dbe )
			{
				cUserMessage.ShowMessage( dbe.JTMessage );
				// Every database message is shown, but only "Cancel" disposes the form; other
				// cDBExceptions leave it in whatever state it reached.
				if ( dbe.JTMessage == "Cancel" )
				{
					this.Dispose();
				}
			}
			catch ( Exception exc )
			{
				// These known messages dispose the form without showing anything. Only
				// "FileNotFound" also rolls back the connection, and only "NoPrivilegies" sets
				// CancelFormShow; any other message is shown first.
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
                    CancelFormShow = true;
				}
				else if ( exc.Message == "NotValidEvent" )
				{
					this.Dispose();
				}
				else if ( exc.Message == "Cancel" )
				{
					this.Dispose();
				}
				else
				{
					cUserMessage.ShowMessage( exc.Message );
					this.Dispose();
				}
			}
			finally
			{
				b_init = false;
			}
		}


		protected override bool SetDetPanel()
		{
			bool b_ok = false;

			b_ok = base.SetDetPanel();

			// The panel is placed, and SetFields run, only when the base layout succeeded.
			if ( b_ok )
			{
				// Put panel on form
				this.Controls.Add( this.pan_detpanel );
				this.SetFields();
			}
			return b_ok;
		}

		private void AddRiskMatrix()
		{
			// Depends on grp_risiko, which SetFields sets from the DUMMYTEKST2 placeholder's
			// parent before calling this; b_readonly carries the form's read-only state into the
			// matrix.
			riskmatrix = new cAnalysisRiskMatrixTabForm( formactiveconn, dbval_object, "kvittskjema", this.FormObjectVariant, "A", b_readonly );
			riskmatrix.Dock = DockStyle.Fill;
			grp_risiko.Controls.Add( riskmatrix );
		}


		private void AddDecisionTree()
		{
			decisiontree = new cAnalysisGraphicForm( formactiveconn, dbval_object, "kvittskjema", this.FormObjectVariant, b_readonly );
			decisiontree.Dock = DockStyle.Fill;
			grp_besl.Controls.Add( decisiontree );
		}

		
		/// <summary>
		/// The null checks on decisiontree and riskmatrix keep a second call, such as the one from
		/// Save, from adding the embedded controls again.
		/// </summary>
		private void SetFields()
		{
			int i = 0;

			for ( i = 0; i<pan_detpanel.TextControlsVal.Count; i++ ) 
			{
				if ( ((Control) pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DUMMYTEKST" )
				{
					// The casts expect the placeholder to be a cJTTextEdit inside a
					// cJTGroupControl; anything else throws InvalidCastException.
					grp_besl = (cJTGroupControl) ((cJTTextEdit) pan_detpanel.TextControlsVal[i]).Parent;
					if ( decisiontree == null )
						this.AddDecisionTree();
				}
				else if ( ((Control) pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "DUMMYTEKST2" )
				{
					grp_risiko = (cJTGroupControl) ((cJTTextEdit) pan_detpanel.TextControlsVal[i]).Parent;
					if ( riskmatrix == null )
						this.AddRiskMatrix();
				}
			}

			if ( pan_detpanel.ButtonEdits != null )
			{
				for ( i = 0; i<pan_detpanel.ButtonEdits.Count; i++ ) 
				{
					if ( ((Control) pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "OBJID" )
					{
						// Row 0 exists on the constructor path because an empty table never
						// reaches SetDetPanel; a non-empty objectid makes the OBJID button edit
						// read-only.
						if ( ((DataRow) ((cKvittSkjema) dbval_object).DSObject.Tables["kvittskjema"].Rows[0])["objectid"].ToString().Length > 0 )
						{
							((cJTButtonEdit) pan_detpanel.ButtonEdits[i]).Properties.ReadOnly = true;
						}
					}
				}
			}

			for ( i = 0; i<pan_detpanel.CheckEdits.Count; i++ )
			{
				if ( ((Control) pan_detpanel.CheckEdits[i]).Name.ToUpper() == "OPPRETT_FEIL" || ((Control) pan_detpanel.CheckEdits[i]).Name.ToUpper() == "FEIL_RETTET" )
				{
					if (!b_newform)
					{
						// On a loaded form with a non-empty objectid and a related category, the
						// box is hidden together with its label, found by name: OPPRETT_FEIL uses
						// LABEL_OPPRETT_FEIL.
						if ( ((DataRow) ((cKvittSkjema) dbval_object).DSObject.Tables["kvittskjema"].Rows[0])["objectid"].ToString().Length > 0 && ((cKvittSkjema) dbval_object).RelatedObjectCategory != "")
						{
							((cJTCheckEdit) pan_detpanel.CheckEdits[i]).Visible = false;
							cJTLabel l_label = (cJTLabel) GetControl( "LABEL_" + ((Control) pan_detpanel.CheckEdits[i]).Name.ToUpper() );
							if ( l_label != null )
							{
								l_label.Visible = false;
							}
						}
					}
				}
			}
		}

		public override bool Save()
		{
			bool b_ok = false;
			DialogResult dlgres = DialogResult.Yes;
			// For a closed related object the user must confirm; the message key appends the
			// category, so category X reads ASKCLOSEDRELOBJFORM_X. Answering No returns false with
			// no transaction begun.
			if (((cKvittSkjema)dbval_object).RelObjectClosed)
			{
				dlgres = MessageBox.Show(cJTApplicationText.GetUserMessage("ASKCLOSEDRELOBJFORM_" + ((cKvittSkjema)dbval_object).RelatedObjectCategory), cStartData.JTAppMainName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

			}
			if (dlgres == DialogResult.Yes)
			{
				// The transaction is begun here, before base.Save, and only on the Yes path.
				formactiveconn.BeginTransaction();
				b_ok = base.Save();
			}
			else
			{
				b_ok = false;
			}
			// Setting certain fields in ReadOnly-status
			this.SetFields();
			return b_ok;
		}
	}
}
