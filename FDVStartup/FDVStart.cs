/*
 * Starts the application in three stages: it loads the start parameters, logs on to the database,
 * then picks the start form. StartDravoRia loads texts, image resources, the ini file and the
 * command-line parameters into the shared cStartData, calls LogOnToDatabase, loads the user's
 * start data and asks GetFormType for a form chosen by JTAppType. LogOnToDatabase picks a
 * connection mode and, for interactive or argument-based logons, gets credentials from GetLogin,
 * which can show the logon dialog. The credentials sit in static fields that these methods share,
 * and StartDravoRia clears them before every retry. SetJTArgs can be called first to read
 * parameters from a .JT7 or .DRAVORIA7 file, and StopDravoRia ends the connection that
 * StartDravoRia opened.
 */
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using FDVLib;
using QuadaNix;
using FDVUserMessage;
using WelriLix;
using FDVSQL;
using ElneRel;
using ISYMain = SeldaNex.ISYMain;
using cObjectWindow = SeldaNex.cObjectWindow;
using cJTEvent = SeldaNex.cJTEvent;
using cJTSaveDocObject = SeldaNex.cJTSaveDocObject;
using ISYDravoRiaInstall = SeldaNex.ISYDravoRiaInstall;
using cISYDravoRiaDBUpdateForm = SeldaNex.cISYDravoRiaDBUpdateForm;

namespace FDVStartup
{
	/// <summary>
	/// All working members are static and share cStartData and ActiveDatabase; the instance exists
	/// only so that DravoRia can be called on an object.
	/// </summary>
	public class FDVStart
	{
		static private bool b_remotingreg=false;
		
		/// <summary>
		/// The credentials for the current logon attempt. GetLogin fills them from arguments, start
		/// data or the dialog, and LogOnToDatabase passes them to DatabaseHandler. StartDravoRia
		/// sets all three to null before each retry, which makes GetLogin fall through to the
		/// dialog.
		/// </summary>
		static private string s_username=null;
		static private string s_password=null;
		static private string s_database=null;
		/// <summary>
		/// Names the DatabaseHandler constructor form that LogOnToDatabase used last, for example
		/// "db_prov_ws" for an OS logon through a web service or "gjest_db_prov" for the second
		/// OS-NOIS attempt.
		/// </summary>
		static private string dbconnectmethod="";

		public FDVStart()
		{
		}

		#region "DatabaseAccess"
		
		/// <summary>
		/// Reads a start argument from the shared table. A missing key gives an empty string rather
		/// than null, so callers test Length or Trim to tell whether an argument was given.
		/// </summary>
		static private string GetArg(string s_argname)
		{
			if (cStartData.JTArgs.ContainsKey(s_argname))
				return cStartData.JTArgs[s_argname].ToString();
			else
				return "";
		}

		/// <summary>
		/// Prepares text for a single-quoted SQL literal by doubling every single quote. For
		/// example, a'b becomes a''b, so the quote stays part of the value. A null value becomes an
		/// empty string.
		/// </summary>
		static private string SqlText(string s_value)
		{
			if (s_value == null)
				return "";
			return s_value.Replace("'", "''");
		}

		/// <summary>
		/// Prepares a value for an unquoted numeric position in SQL. The value is trimmed and
		/// parsed as a long, and the parsed number is written back, so " 0042 " becomes "42".
		/// Anything that does not parse, and null, becomes the keyword NULL. In standard SQL a
		/// comparison with NULL matches no row, so a lookup then finds nothing.
		/// </summary>
		static private string SqlInteger(string s_value)
		{
			long l_value;
			if (s_value != null && long.TryParse(s_value.Trim(), out l_value))
				return l_value.ToString();
			return "NULL";
		}

        /// <summary>
        /// Scans raw arguments for one that begins with the name and returns whatever follows the
        /// name plus one separator character. For example, "user=abc" with the name "user" gives
        /// "abc". A later match replaces an earlier one, and null means no argument matched.
        /// </summary>
        static private string GetArgOld(string[] args, string s_argname)
        {
            string s_value = null;

            if (args.Length > 0)
            {
                for (int ix = 0; ix < args.Length; ix++)
                {
                    if (args[ix] != null)
                    {
                        if (args[ix].Length >= s_argname.Length)
                        {
                            if (args[ix].Substring(0, s_argname.Length) == s_argname)
                            {
                                s_value = args[ix].Substring(s_argname.Length + 1);
                            }
                        }
                    }
                }
            }

            return s_value;
        }

		/// <summary>
		/// Gathers credentials into the static fields and the start data. It returns 1 when
		/// credentials are available or the dialog ends with OK, -1 when the dialog is cancelled,
		/// and 0 when the dialog ends any other way. LogOnToDatabase connects only on 1 and reports
		/// "Cancel" on -1.
		/// </summary>
		static public int GetLogin(string s_logon)
		{
			int i_ret=0;

			// Only a non-interactive mode looks at the arguments. With "Yes" this block is
			// skipped, and the null check further down decides whether the dialog appears.
			if (s_logon != "Yes")
			{
				string s = null;
				if (cStartData.JTArgs.ContainsKey("login"))
				{
					s = cStartData.JTArgs["login"].ToString();
				}
				if (s != null)
				{
					// The "login" argument has the form user/password@database. For "u/p@d", the
					// slash is at 1 and the at sign at 3, which gives user "u", password "p" (one
					// character from index 2) and database "d". If either separator is missing or
					// comes first, the fields keep their earlier values, but the result is still
					// set to 1.
					int i_slash = s.IndexOf("/");
					int i_at = s.IndexOf("@");
					if (i_slash > 0 && i_at > 0)
					{
						s_username = s.Substring(0,i_slash);
						s_password = s.Substring(i_slash + 1,i_at-(i_slash+1));
						s_database = s.Substring(i_at+1);
					}

					cStartData.JTUser = s_username;
					cStartData.JTPwd = s_password;
					cStartData.JTDBName = s_database;
					i_ret = 1;
				}

				// If the login argument left a gap, the separate Username, Password and
				// DatabaseAlias arguments are tried, but only when all three are present. Failing
				// that, the method falls back to whatever the start data already holds.
				if (s_username == null || s_password == null)
				{
					i_ret = 1;
					if (cStartData.JTArgs.ContainsKey("Username") && cStartData.JTArgs.ContainsKey("Password") && cStartData.JTArgs.ContainsKey("DatabaseAlias"))
					{
						s_username = cStartData.JTArgs["Username"].ToString();
						s_password = cStartData.JTArgs["Password"].ToString();
						s_database = cStartData.JTArgs["DatabaseAlias"].ToString();
				
						cStartData.JTUser = s_username;
						cStartData.JTPwd = s_password;
						cStartData.JTDBName = s_database;
					}

					if (s_username == null || s_password == null)
					{
						s_username = cStartData.JTUser;
						s_password = cStartData.JTPwd;
						s_database = cStartData.JTDBName;
					}

				}
			}

			// When any credential is still missing, the method shows the dialog. It first resets
			// the result to 0, so that only OK (1) or Cancel (-1) change it. Username and
			// DatabaseAlias arguments are copied into the start data beforehand, so the start data
			// carries them when the dialog opens.
			if (s_username == null || s_password == null)
			{
				i_ret = 0;

				if (cStartData.JTArgs.ContainsKey("Username") || cStartData.JTArgs.ContainsKey("DatabaseAlias"))
				{
					if (cStartData.JTArgs.ContainsKey("Username"))
						cStartData.JTUser = cStartData.JTArgs["Username"].ToString();
					if (cStartData.JTArgs.ContainsKey("DatabaseAlias"))
						cStartData.JTDBName = cStartData.JTArgs["DatabaseAlias"].ToString();
				}

				cLogOnNew frm_login = new cLogOnNew(); 
				DialogResult dlgres = frm_login.ShowDialog(); 
	
				if (dlgres == DialogResult.OK)
				{
					i_ret = 1; 
					// The user name is uppercased. With OS authentication and an empty name, the
					// Windows account name is used, also uppercased.
					s_username = frm_login.Username.ToUpper(); 
					s_password = frm_login.Password; 
					s_database = frm_login.Database; 
					if (frm_login.UseOsAuthentication && String.IsNullOrEmpty(s_username))
						s_username = System.Environment.UserName.ToUpper();

					cStartData.JTUser = s_username;
					cStartData.JTPwd = s_password;
					cStartData.JTDBName = s_database;
					// The provider and its description are overwritten only when the dialog
					// returns non-empty values, so values set earlier survive a blank field.
					if (frm_login.DBProvider.Length > 0)
						cStartData.DBProvider = frm_login.DBProvider;
					if (frm_login.DBDescription.Length > 0)
						cStartData.JTDBDescription = frm_login.DBDescription;
					cStartData.UseOsAuthentication = frm_login.UseOsAuthentication;
				}
				else if (dlgres == DialogResult.Cancel)
				{
					i_ret = -1;
				}
				// The dialog is disposed whatever its result; its values have already been copied
				// out.
				frm_login.Dispose(); 
				frm_login = null;
			}
			return i_ret;
		}

		#endregion DatabaseAccess

		#region "StartForm"

		/// <summary>
		/// Builds the start form for cStartData.JTAppType. It returns null in several cases: when
		/// the branch only performs an action (PrintMyDay, JTPrintObject, JTShowDocument,
		/// UpdateExternalEquipmentPaths), when a window disposed itself while it was being built,
		/// when a lookup finds nothing, and when any exception is raised. Any exception has its
		/// message shown by the shared catch. An unknown type falls through to a generic event
		/// call.
		/// </summary>
		static public System.Windows.Forms.Form GetFormType()
		{
			System.Windows.Forms.Form frm=null;
			try
			{
				// These are the default icon and title. Many branches overwrite the title, and
				// some the icon, before they build their form.
				cStartData.JTFormIcon = "DravoRia";
				cStartData.JTFormTitle = cStartData.JTAppMainName;

				// Both names open the same main window. StartDravoRia has already turned JTFDVR
				// into FENRIVIO, so that name arrives here as FENRIVIO.
				if (cStartData.JTAppType == "JTFDVBasisR" || cStartData.JTAppType == "FENRIVIO")
				{
					frm = new ISYMain("FENRIVIO",true,true);
				}
				else if (cStartData.JTAppType == "JTDashboard")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("JTKPI");
					ISYMain x = new ISYMain("FENRIVIO",true,true);
					// The same main window with its navigator hidden serves as the dashboard.
					x.HideNavigator();
					frm = x;
				}
				else if (cStartData.JTAppType == "JTShowEiendomProp")
				{
					cStartData.JTFormTitle = "ISY Eiendom";
					EiendomTest fdvform = new EiendomTest(false);
					fdvform.Dock = DockStyle.Fill;
					// The control is docked to fill a plain XtraForm that is created only if the
					// control did not dispose itself during construction.
					if (!fdvform.IsDisposed)
						frm = new DevExpress.XtraEditors.XtraForm() {Controls = {fdvform}};
				}
				else if (cStartData.JTAppType == "JTEiendom")
				{
					frm = new ISYMain("JTEiendom",true,true);
				}
				else if (cStartData.JTAppType == "JTRCM")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("JTAnalyse");
					frm = new ISYMain("JTRCM",true,true);
				}
				else if (cStartData.JTAppType == "ISYPark")
				{
					cStartData.JTFormTitle = "ISY Park";
					frm = new ISYMain("ISYPark",true,true);
				}
				else if (cStartData.JTAppType == "ISYEiendom")
				{
					cStartData.JTFormTitle = "ISY Eiendom";
					frm = new ISYMain("ISYEiendom",true,true);
				}
				else if (cStartData.JTAppType == "JTMyPageSetup")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("JTMyPage");
					frm = new ISYMain("JTMyPageSetup",true,true);
				}
				else if (cStartData.JTAppType == "JTMaledata")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("JTMaledata");
					frm = new ISYMain("JTMaledata",true,true);
				}
				else if (cStartData.JTAppType == "PrintMyDay")
				{
					// The event runs at once and no form is returned, so DravoRia starts no
					// message loop.
					cJTEvent evt = new cJTEvent(ActiveDatabase.DatabaseHandler);
					evt.PerformEvent("PrintToDay");
					frm = null;
				}
				else if (cStartData.JTAppType == "JTPrintObject")
				{
					string s_objid = GetArg("objectid");
					if (s_objid != null)
					{
						DataRow dr_curnode = null;
						// A missing object row is turned into an exception, so the shared catch
						// shows the NOOBJECT text. The report form is then built for a one-element
						// list holding the object's node; it is not returned, so the method yields
						// null.
						cObject.GetObjectData(ActiveDatabase.DatabaseHandler, s_objid, ref dr_curnode, true, "");
						if (dr_curnode == null)
							throw new Exception(cJTApplicationText.GetUserMessage("NOOBJECT"));
						cNodeType nodecurnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr_curnode, dr_curnode.Table.TableName);
						ArrayList arrobj = new ArrayList();
						arrobj.Add(nodecurnode);
						new cJTDetailReportForm(ActiveDatabase.DatabaseHandler, arrobj, "PreviewDialog", false);
						frm = null;
					}
				}
				else if (cStartData.JTAppType == "JTOppslag")
				{
					// The form gets the jtdokpath argument, or an empty string when that argument
					// is absent.
					frm = new cJTLinkToSharePoint(ActiveDatabase.DatabaseHandler,GetArg("jtdokpath"));
				}
				else if (cStartData.JTAppType == "JTIDARelater")
				{
					// These four arguments are handed to cJTRelateFromIDA unchanged; calling
					// ToString on a string returns the same text.
					string s_entrydocid = GetArg("IDAObjid").ToString();
					string s_entrytitle = GetArg("IDATitle").ToString();
					string s_entrydoctype = GetArg("IDADoctype").ToString();
					string s_entrydocdate = GetArg("IDADocdate").ToString();
					frm = new cJTRelateFromIDA(ActiveDatabase.DatabaseHandler,s_entrydocid,s_entrytitle,s_entrydoctype,s_entrydocdate);
				}
				else if (cStartData.JTAppType == "AddToJTDiary")
				{
					// This node is not read from the database. It carries only an event name and a
					// category, and the list window loads its content from these through
					// UpdateList.
					cNodeType nodelista = new cNodeType();
					nodelista.NodeEvent = "ShowEditList_MOTTAK";
					nodelista.ObjectCategory = "MOTTAK";
					ISYMain fdvform = new ISYMain("ListEdit",false,true); 
					fdvform.UpdateList(nodelista);
					frm = fdvform;
				}
				else if (cStartData.JTAppType == "ShowMyWorkOrders")
				{
					DataSet ds_curuser = new DataSet();
					// This loads one stored row by its fixed key. If the row is missing, no form
					// is built and no message is shown, so null is returned.
					ActiveDatabase.DatabaseHandler.GetDataSet(ds_curuser, "brukersporringer", "select * from brukersporringer where indeks = 814");
					if (ds_curuser.Tables[0].Rows.Count > 0)
					{
						DataRow dr_curnode = ds_curuser.Tables[0].Rows[0];
						cNodeType nodelista = new cNodeType(ActiveDatabase.DatabaseHandler, dr_curnode, dr_curnode.Table.TableName);
						ISYMain fdvform = new ISYMain("List",true,true); 
						fdvform.UpdateList(nodelista);
						frm = fdvform;
					}
				}
				else if (cStartData.JTAppType == "LoadFromOutlook")
				{
					frm = new cJTLoadFromOutlook();
				}
				else if (cStartData.JTAppType == "JTIDAOppslag")
				{
					string s_objectid = GetArg("IDAObjid");

					// The lookup returns "0" when no document matches the external id. In that
					// case the user gets a message and no form.
					string objectid = cDocument.CheckExistingExternalDocument(ActiveDatabase.DatabaseHandler,s_objectid);

					if (objectid == "0")
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCNOTFOUND"));
					else
					{
						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,objectid,"DOC","D","Get");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
				}
				else if (cStartData.JTAppType == "NyttKvittSkjema")
				{
					string s_skjemakat = GetArg("skjemakat");
					string s_objid = GetArg("objid");
					string s_objectid = GetArg("objectid");
					string s_objcat = GetArg("objcat");

					// Missing ids default to "0" and a missing category to "U" before they are
					// stored in the node that the new-form window reads.
					if (s_objid == null || s_objid.Length == 0) 
						s_objid = "0";
					if (s_objectid == null || s_objectid.Length == 0) 
						s_objectid = "0";
					if (s_objcat == null || s_objcat.Length == 0) 
						s_objcat = "U";

					cNodeType nodecurnode = new cNodeType();
					nodecurnode.NodeCode = s_objid;
					nodecurnode.ObjectCatType = s_skjemakat;
					nodecurnode.NodeProperty1 = s_objid;
					nodecurnode.NodeProperty2 = s_objectid;
					nodecurnode.NodeProperty3 = s_objcat;

					nodecurnode.ObjectCategory = "KVSKJ";
					cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,nodecurnode,"New_RepForm");
					if (!fdvform.IsDisposed)
					{
						frm = fdvform;
					}
				}
				else if (cStartData.JTAppType == "ISYDravoRiaDBUpdate")
				{
					frm = new cISYDravoRiaDBUpdateForm();
				}
				else if (cStartData.JTAppType == "JTMedia" || cStartData.JTAppType == "JTMediaS")
				{
					// A user without select privilege on media gets a message and no form.
					if (cStartData.CheckSelectPriv("media"))
					{
						frm = new ISYMain(cStartData.JTAppType,true,true);
					}
					else
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
						frm = null;
					}
				}
				else if (cStartData.JTAppType == "JTShowImage")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("LabelImageDB2");
					cStartData.JTFormIcon = "BildeDBForm";
					string s_objid = GetArg("objectid");
					// If objectid is empty, no form is built. When the picture viewer is used,
					// ShowImage displays the item and reports its type through the ref argument. A
					// cShowPicture form is built only when that type is "BILDESERIE".
					if (s_objid.Length > 0)
					{
						if (cStartData.ShowWindowsPictureViewer)
						{
							string s_type="";
							cShowDocument.ShowImage(ActiveDatabase.DatabaseHandler, s_objid,ref s_type);
							if (s_type == "BILDESERIE")
								frm = new cShowPicture(ActiveDatabase.DatabaseHandler,s_objid);
						}
						else
						{
							frm = new cShowPicture(ActiveDatabase.DatabaseHandler,s_objid);
						}
					}
				}
				else if (cStartData.JTAppType == "UpdateExternalEquipmentPaths")
				{
					// Any result other than "OK" is error text and is shown to the user as it is.
					string s_result = cExternalData.UpdateExternalEquipmentPaths(ActiveDatabase.DatabaseHandler);
					if (s_result != "OK")
						cUserMessage.ShowMessage(s_result);
				}
				else if (cStartData.JTAppType == "JTShowDocument")
				{
					string s_objid = GetArg("objectid");
					if (s_objid.Length > 0)
					{
						cShowDocument.ShowDocObject(ActiveDatabase.DatabaseHandler, s_objid);
					}
				}
				else if (cStartData.JTAppType == "JTViewWO")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("MWorkOrder");
					string s_objid = GetArg("objectid");
					if (s_objid != null)
					{
						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,s_objid,"WORKORDER","J","Get");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
				}
				else if (cStartData.JTAppType == "JTViewObject")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("Properties");
					string s_objid = GetArg("objectid");
					string s_variant = GetArg("variant");
					string s_variant2 = GetArg("variant2");
					if (s_objid != null)
					{
						DataRow dr_curnode=null;
						cNodeType nodecurnode=null;
						// When no row is found, no node is built and the NOOBJECT message is
						// shown. The variant arguments override the node's category types only
						// when they are non-empty.
						cObject.GetObjectData(ActiveDatabase.DatabaseHandler, s_objid, ref dr_curnode, true, "");
						if (dr_curnode != null)
						{
							nodecurnode =new cNodeType(ActiveDatabase.DatabaseHandler,dr_curnode,dr_curnode.Table.TableName);
						}
						if (nodecurnode != null)
						{
							if (s_variant.Length > 0)
								nodecurnode.ObjectCatType = s_variant;
							if (s_variant2.Length > 0)
								nodecurnode.ObjectCatType2 = s_variant2;
						}
						if (nodecurnode != null)
						{
							cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,nodecurnode,"Get");
							if (!fdvform.IsDisposed)
								frm = fdvform;
						}
						else
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOOBJECT"));
						}
					}
				}
				else if (cStartData.JTAppType == "JTExecuteWO")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("LabelExecute2");
					string s_objid = GetArg("objectid");
					if (s_objid != null)
					{
						// This opens the same work-order window as JTViewWO, but with a mode that
						// goes straight to partial execution.
						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,s_objid,"WORKORDER","J","Get_WorkOrderAndExecutePartly");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
				}
				else if (cStartData.JTAppType == "JTNewWO")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("MWorkOrder");
					string ls_objid=string.Empty;
					string ls_altk=string.Empty;

					// A failure while reading an argument leaves it null, which the checks below
					// treat as not given.
					try
					{
						ls_objid = GetArg("objectid").ToString();
					}
					catch (Exception)
					{
						ls_objid = null;
					}

					try
					{
						ls_altk = GetArg("altK").ToString();
					}
					catch (Exception)
					{
						ls_altk = null;
					}

					// An explicit objectid takes precedence. Without one, altK is resolved to an
					// object id in the table, and with neither the INVALIDEQUIPID exception is
					// raised.
					if ( ls_objid != null && ls_objid.Trim() != string.Empty )
					{
						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,ls_objid,"WORKORDER","J","New_WorkOrder");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
					else if ( ls_altk != null && ls_altk.Trim() != string.Empty )
					{
						int li_objid=0;
						string ls_result;

						// GetInteger fills li_objid and returns "OK" or error text. A value of 0
						// is treated as meaning that no equipment row has this altK.
						ls_result = ActiveDatabase.DatabaseHandler.GetInteger("select objid from utstyr where alt_K = '" + SqlText(ls_altk) + "'" ,ref li_objid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);

						// With this flag set, a miss is not final. GetExternalData("NyKomp", altK)
						// is called and the same query runs again. A second miss shows
						// MUSTCREATEEQUIP and returns no form, instead of raising EQUIPNOTEXISTS
						// as happens without the flag.
						if (cStartData.NORLALIXAgresso && li_objid == 0)
						{
							string ls_errortext=string.Empty;
							ls_result = (new cAgressoData(ActiveDatabase.DatabaseHandler)).GetExternalData("NyKomp", ls_altk, ref ls_errortext);
							if ( ls_result != "OK" )
								throw new Exception("GetExternalData: " + ls_result);

							ls_result = ActiveDatabase.DatabaseHandler.GetInteger("select objid from utstyr where alt_K = '" + SqlText(ls_altk) + "'", ref li_objid);
							if ( ls_result != "OK" )
								throw new Exception("GetInteger: " + ls_result);

							if ( li_objid == 0)
							{
								cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MUSTCREATEEQUIP"), cStartData.JTAppMainName);	//ga melding....
							}
							else
							{
								cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler, li_objid.ToString(), "WORKORDER", "J", "New_WorkOrder");
								if (!fdvform.IsDisposed)
									frm = fdvform;
							}

						}

						else if ( li_objid == 0)
						{
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));
						}
						else
						{
							cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,li_objid.ToString(),"WORKORDER","J","New_WorkOrder");
							if (!fdvform.IsDisposed)
								frm = fdvform;
						}

					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("INVALIDEQUIPID"));
					}


				}
				else if (cStartData.JTAppType == "JTNewDefect")
				{
					// This follows the same resolution as JTNewWO (objectid, then altK, with the
					// same flagged second lookup), but opens a new defect window. It sets no title
					// of its own, so the default title set at the start remains.
					string ls_objid=string.Empty;
					string ls_altk=string.Empty;

					try
					{
						ls_objid = GetArg("objectid").ToString();
					}
					catch (Exception)
					{
						ls_objid = null;
					}

					try
					{
						ls_altk = GetArg("altK").ToString();
					}
					catch (Exception)
					{
						ls_altk = null;
					}

					if ( ls_objid != null && ls_objid.Trim() != string.Empty )
					{
						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,ls_objid,"DEFECT","U","New_Defect");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
					else if ( ls_altk != null && ls_altk.Trim() != string.Empty )
					{
						int li_objid=0;
						string ls_result;

						ls_result = ActiveDatabase.DatabaseHandler.GetInteger("select objid from utstyr where alt_K = '" + SqlText(ls_altk) + "'" ,ref li_objid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);

						if (cStartData.NORLALIXAgresso && li_objid == 0)
						{
							string ls_errortext=string.Empty;
							ls_result = (new cAgressoData(ActiveDatabase.DatabaseHandler)).GetExternalData("NyKomp", ls_altk, ref ls_errortext);
							if ( ls_result != "OK" )
								throw new Exception("GetExternalData: " + ls_result);

							ls_result = ActiveDatabase.DatabaseHandler.GetInteger("select objid from utstyr where alt_K = '" + SqlText(ls_altk) + "'", ref li_objid);
							if ( ls_result != "OK" )
								throw new Exception("GetInteger: " + ls_result);

							if ( li_objid == 0)
							{
								cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MUSTCREATEEQUIP"), cStartData.JTAppMainName);	//ga melding....
							}
							else
							{
								cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler, li_objid.ToString(), "DEFECT", "U", "New_Defect");
								if (!fdvform.IsDisposed)
									frm = fdvform;
							}
						}
						else if ( li_objid == 0)
						{
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));
						}
						else
						{
							cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,li_objid.ToString(),"DEFECT","U","New_Defect");
							if (!fdvform.IsDisposed)
								frm = fdvform;
						}

					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("INVALIDEQUIPID"));
					}


				}
				else if (cStartData.JTAppType == "JTShowEquip")
				{
					// This uses the same objectid-then-altK precedence, with GetText instead of
					// GetInteger.
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("GetUTSTYR");
					string ls_objid=string.Empty;
					string ls_altk=string.Empty;

					try
					{
						ls_objid = GetArg("objectid").ToString();
					}
					catch (Exception)
					{
						ls_objid = null;
					}

					try
					{
						ls_altk = GetArg("altK").ToString();
					}
					catch (Exception)
					{
						ls_altk = null;
					}

					if ( ls_objid != null && ls_objid.Trim() != string.Empty )
					{
						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,ls_objid,"UTSTYR","U","EQUIP","Get_Equip");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
					else if ( ls_altk != null && ls_altk.Trim() != string.Empty )
					{
						ls_objid=string.Empty;
						string ls_result;

						// The text "NOTVALID" in the result is treated as no matching equipment
						// and becomes the EQUIPNOTEXISTS exception.
						ls_result = ActiveDatabase.DatabaseHandler.GetText("select objid from utstyr where alt_K = '" + SqlText(ls_altk) + "'" ,ref ls_objid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_objid == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));

						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,ls_objid,"UTSTYR","U","EQUIP","Get_Equip");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("INVALIDEQUIPID"));
					}
				}
				else if (cStartData.JTAppType == "JTShowAreaForEquip")
				{
					string ls_objid=string.Empty;
					string ls_altk=string.Empty;
					string ls_k3name=string.Empty;
					string ls_returnobjid=string.Empty;
					string ls_result;
					// The area code level selects which numbered k column holds the area. With
					// level 3, the equipment's k3 value is read, and then the window opens the row
					// that has the same k3 and a single dot in k4.
					int li_k3level=cFunctions.GetAreaCodeLevel();

					try
					{
						ls_objid = GetArg("objectid").ToString();
					}
					catch (Exception)
					{
						ls_objid = null;
					}

					try
					{
						ls_altk = GetArg("altK").ToString();
					}
					catch (Exception)
					{
						ls_altk = null;
					}


					if ( ls_objid != null && ls_objid.Trim() != string.Empty )
					{

						// Both queries are built from the level number. The id goes in through
						// SqlInteger, so a non-numeric id compares against NULL and the query
						// matches no row.
						ls_result = ActiveDatabase.DatabaseHandler.GetText("select k" + li_k3level +" from utstyr where objid = " + SqlInteger(ls_objid),ref ls_k3name);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);

						ls_result = ActiveDatabase.DatabaseHandler.GetText("select objid from utstyr where k" + li_k3level + "='" + SqlText(ls_k3name) + "' and k" + (li_k3level+1).ToString() + "='.'" ,ref ls_returnobjid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_returnobjid == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));

						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,ls_returnobjid,"UTSTYR","U","EQUIP","Get_Equip");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
					else if ( ls_altk != null && ls_altk.Trim() != string.Empty )
					{
						// With altK, three lookups run in turn: altK to object id, object id to
						// area name, and area name to the area row. A "NOTVALID" at any step
						// raises EQUIPNOTEXISTS.
						ls_result = ActiveDatabase.DatabaseHandler.GetText("select objid from utstyr where alt_K = '" + SqlText(ls_altk) + "'" ,ref ls_objid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_objid == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));

						ls_result = ActiveDatabase.DatabaseHandler.GetText("select k" + li_k3level + " from utstyr where objid = " + SqlInteger(ls_objid) , ref ls_k3name);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_k3name == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));

						ls_result = ActiveDatabase.DatabaseHandler.GetText("select objid from utstyr where k" + li_k3level + "='" + SqlText(ls_k3name) + "' and k" + (li_k3level+1).ToString() + "='.'"  ,ref ls_returnobjid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_returnobjid == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));

						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,ls_returnobjid,"UTSTYR","U","EQUIP","Get_Equip");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("INVALIDEQUIPID"));
					}

				}
				else if (cStartData.JTAppType == "JTShowGroupForEquip")
				{
					string ls_objid=string.Empty;
					string ls_altk=string.Empty;
					string ls_k2name=string.Empty;
					string ls_k3name=string.Empty;
					string ls_returnobjid=string.Empty;
					string ls_result;
					// This works like JTShowAreaForEquip but goes one level deeper. With level 3,
					// it reads the equipment's k3 and k4, then opens the row with the same k3 and
					// k4 and a single dot in k5.
					int li_k3level=cFunctions.GetAreaCodeLevel();

					try
					{
						ls_objid = GetArg("objectid").ToString();
					}
					catch (Exception)
					{
						ls_objid = null;
					}

					try
					{
						ls_altk = GetArg("altK").ToString();
					}
					catch (Exception)
					{
						ls_altk = null;
					}


					if ( ls_objid != null && ls_objid.Trim() != string.Empty )
					{

						ls_result = ActiveDatabase.DatabaseHandler.GetText("select k" + li_k3level +" from utstyr where objid = " + SqlInteger(ls_objid),ref ls_k3name);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_k3name == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));

						ls_result = ActiveDatabase.DatabaseHandler.GetText("select k" + (li_k3level + 1) +" from utstyr where objid = " + SqlInteger(ls_objid),ref ls_k2name);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_k2name == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));

						ls_result = ActiveDatabase.DatabaseHandler.GetText("select objid from utstyr where k" + li_k3level + "='" + SqlText(ls_k3name) + "' and k" + (li_k3level + 1) + "='" + SqlText(ls_k2name) + "' and k" + (li_k3level + 2) + "='.'",ref ls_returnobjid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_returnobjid == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));

						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,ls_returnobjid,"UTSTYR","U","EQUIP","Get_Equip");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
					else if ( ls_altk != null && ls_altk.Trim() != string.Empty )
					{
						// The altK path first turns altK into an object id. After that it repeats
						// the same three lookups as the objectid branch, each guarded by the
						// "NOTVALID" check.
						ls_result = ActiveDatabase.DatabaseHandler.GetText("select objid from utstyr where alt_K = '" + SqlText(ls_altk) + "'",ref ls_objid );
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_objid == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));



						ls_result = ActiveDatabase.DatabaseHandler.GetText("select k" + li_k3level + " from utstyr where objid = " + SqlInteger(ls_objid) ,ref ls_k3name);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_k3name == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));

						ls_result = ActiveDatabase.DatabaseHandler.GetText("select k" + (li_k3level + 1) + " from utstyr where objid = " + SqlInteger(ls_objid),ref ls_k2name);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_k2name == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));

						ls_result = ActiveDatabase.DatabaseHandler.GetText("select objid from utstyr where k" + li_k3level + "='" + SqlText(ls_k3name) + "' and k" + (li_k3level + 1) + "='" + SqlText(ls_k2name) + "' and k" + (li_k3level + 2) + "='.'",ref ls_returnobjid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_returnobjid == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));

						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,ls_returnobjid,"UTSTYR","U","EQUIP","Get_Equip");
						if (!fdvform.IsDisposed)
							frm = fdvform;

					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("INVALIDEQUIPID"));
					}

				}
				else if (cStartData.JTAppType == "ShowWO")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("MWorkOrder");
					string ls_objid = GetArg("objectid");
					string ls_kat = GetArg("kategori");
					// Unlike the earlier branches, altK is read without a try block here.
					string ls_altk = GetArg("altK").ToString();

					if (ls_objid != null && ls_objid.Trim() != string.Empty)
					{
						// The list node names the equipment by its object id and asks for its
						// JOBPLAN folder. The caption uses the equipment's "navn" column when the
						// row is found, and a generic text otherwise.
						cNodeType nodelista = new cNodeType();
						nodelista.NodeCode = ls_objid;
						nodelista.ObjectCategory = "JOBPLAN";
						nodelista.NodeType = "OBJFOLDERS";
						DataRow dr_utdata = null;
						cObject.GetObjectData(ActiveDatabase.DatabaseHandler,ls_objid, ref dr_utdata,true,"utstyr","U");
						if (dr_utdata != null)
							nodelista.NodeName = cJTApplicationText.GetUserMessage("WOFOR") + " " + dr_utdata["navn"].ToString();
						else
							nodelista.NodeName = cJTApplicationText.GetUserMessage("TBMWO");
						cJTShowListFromExternal frmshowlist = new cJTShowListFromExternal(ActiveDatabase.DatabaseHandler,nodelista,"ExternalList_TBMWO");
						if (!frmshowlist.IsDisposed)
							frm = frmshowlist;
					}
					else if ( ls_altk != null && ls_altk.Trim() != string.Empty )
					{
						string ls_result;
						// altK is resolved to an object id first, and the node is then built
						// exactly as in the objectid branch.
						ls_result = ActiveDatabase.DatabaseHandler.GetText("select objid from utstyr where alt_K = '" + SqlText(ls_altk) + "'" ,ref ls_objid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_objid == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));
						cNodeType nodelista = new cNodeType();
						nodelista.NodeCode = ls_objid;
						nodelista.ObjectCategory = "JOBPLAN";
						nodelista.NodeType = "OBJFOLDERS";
						DataRow dr_utdata = null;
						cObject.GetObjectData(ActiveDatabase.DatabaseHandler,ls_objid, ref dr_utdata,true,"utstyr","U");
						if (dr_utdata != null)
							nodelista.NodeName = cJTApplicationText.GetUserMessage("WOFOR") + " " + dr_utdata["navn"].ToString();
						else
							nodelista.NodeName = cJTApplicationText.GetUserMessage("TBMWO");
						cJTShowListFromExternal frmshowlist = new cJTShowListFromExternal(ActiveDatabase.DatabaseHandler,nodelista,"ExternalList_TBMWO");
						if (!frmshowlist.IsDisposed)
							frm = frmshowlist;
					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("INVALIDEQUIPID"));
					}
				}
				else if (cStartData.JTAppType == "ShowHist")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("MWorkOrder");
					string ls_objid = GetArg("objectid");
					string ls_kat = GetArg("kategori");
					string ls_altk = GetArg("altK").ToString();

					if (ls_objid != null && ls_objid.Trim() != string.Empty)
					{
						// This works like ShowWO, but the node asks for the HISTORY folder and the
						// list window gets the ExternalList_HISTORY key.
						cNodeType nodelista = new cNodeType();
						nodelista.NodeCode = ls_objid;
						nodelista.ObjectCategory = "HISTORY";
						nodelista.NodeType = "OBJFOLDERS";
						DataRow dr_utdata = null;
						cObject.GetObjectData(ActiveDatabase.DatabaseHandler,ls_objid, ref dr_utdata,true,"utstyr","U");
						if (dr_utdata != null)
							nodelista.NodeName = cJTApplicationText.GetUserMessage("HISTFOR") + " " + dr_utdata["navn"].ToString();
						else
							nodelista.NodeName = cJTApplicationText.GetUserMessage("HISTORY");
						cJTShowListFromExternal frmshowlist = new cJTShowListFromExternal(ActiveDatabase.DatabaseHandler,nodelista,"ExternalList_HISTORY");
						if (!frmshowlist.IsDisposed)
							frm = frmshowlist;
					}
					else if ( ls_altk != null && ls_altk.Trim() != string.Empty )
					{
						string ls_result;
						ls_result = ActiveDatabase.DatabaseHandler.GetText("select objid from utstyr where alt_K = '" + SqlText(ls_altk) + "'" ,ref ls_objid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_objid == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));
						cNodeType nodelista = new cNodeType();
						nodelista.NodeCode = ls_objid;
						nodelista.ObjectCategory = "HISTORY";
						nodelista.NodeType = "OBJFOLDERS";
						DataRow dr_utdata = null;
						cObject.GetObjectData(ActiveDatabase.DatabaseHandler,ls_objid, ref dr_utdata,true,"utstyr","U");
						if (dr_utdata != null)
							nodelista.NodeName = cJTApplicationText.GetUserMessage("HISTFOR") + " " + dr_utdata["navn"].ToString();
						else
							nodelista.NodeName = cJTApplicationText.GetUserMessage("HISTORY");
						cJTShowListFromExternal frmshowlist = new cJTShowListFromExternal(ActiveDatabase.DatabaseHandler,nodelista,"ExternalList_HISTORY");
						if (!frmshowlist.IsDisposed)
							frm = frmshowlist;
					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("INVALIDEQUIPID"));
					}
				}
				else if (cStartData.JTAppType == "ShowDefectList")
				{
					string ls_objid = GetArg("objectid");
					string ls_altk = GetArg("altK").ToString();

					if (ls_objid != null && ls_objid.Trim() != string.Empty)
					{
						// This works like ShowWO, but for the DEFECTS folder with the
						// ExternalList_DEFECTS key.
						cNodeType nodelista = new cNodeType();
						nodelista.NodeCode = ls_objid;
						nodelista.ObjectCategory = "DEFECTS";
						nodelista.NodeType = "OBJFOLDERS";
						DataRow dr_utdata = null;
						cObject.GetObjectData(ActiveDatabase.DatabaseHandler,ls_objid, ref dr_utdata,true,"utstyr","U");
						if (dr_utdata != null)
							nodelista.NodeName = cJTApplicationText.GetUserMessage("DEFECTFOR") + " " + dr_utdata["navn"].ToString();
						else
							nodelista.NodeName = cJTApplicationText.GetUserMessage("GetDEFECT");
						cJTShowListFromExternal frmshowlist = new cJTShowListFromExternal(ActiveDatabase.DatabaseHandler,nodelista,"ExternalList_DEFECTS");
						if (!frmshowlist.IsDisposed)
							frm = frmshowlist;
					}
					else if ( ls_altk != null && ls_altk.Trim() != string.Empty )
					{
						string ls_result;
						ls_result = ActiveDatabase.DatabaseHandler.GetText("select objid from utstyr where alt_K = '" + SqlText(ls_altk) + "'" ,ref ls_objid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_objid == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));
						cNodeType nodelista = new cNodeType();
						nodelista.NodeCode = ls_objid;
						nodelista.ObjectCategory = "DEFECTS";
						nodelista.NodeType = "OBJFOLDERS";
						DataRow dr_utdata = null;
						cObject.GetObjectData(ActiveDatabase.DatabaseHandler,ls_objid, ref dr_utdata,true,"utstyr","U");
						if (dr_utdata != null)
							nodelista.NodeName = cJTApplicationText.GetUserMessage("DEFECTFOR") + " " + dr_utdata["navn"].ToString();
						else
							nodelista.NodeName = cJTApplicationText.GetUserMessage("GetDEFECT");
						cJTShowListFromExternal frmshowlist = new cJTShowListFromExternal(ActiveDatabase.DatabaseHandler,nodelista,"ExternalList_DEFECTS");
						if (!frmshowlist.IsDisposed)
							frm = frmshowlist;
					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("INVALIDEQUIPID"));
					}
				}
				else if (cStartData.JTAppType == "ShowAOSList")
				{
					string ls_objid = GetArg("objectid");
					string ls_altk = GetArg("altK").ToString();

					if (ls_objid != null && ls_objid.Trim() != string.Empty)
					{
						// This works like ShowWO, but for the JOBSPEC folder with the
						// ExternalList_JOBSPEC key.
						cNodeType nodelista = new cNodeType();
						nodelista.NodeCode = ls_objid;
						nodelista.ObjectCategory = "JOBSPEC";
						nodelista.NodeType = "OBJFOLDERS";
						DataRow dr_utdata = null;
						cObject.GetObjectData(ActiveDatabase.DatabaseHandler,ls_objid, ref dr_utdata,true,"utstyr","U");
						if (dr_utdata != null)
							nodelista.NodeName = cJTApplicationText.GetUserMessage("JSFOR") + " " + dr_utdata["navn"].ToString();
						else
							nodelista.NodeName = cJTApplicationText.GetUserMessage("GetESTIMATEDJOB");
						cJTShowListFromExternal frmshowlist = new cJTShowListFromExternal(ActiveDatabase.DatabaseHandler,nodelista,"ExternalList_JOBSPEC");
						if (!frmshowlist.IsDisposed)
							frm = frmshowlist;
					}
					else if ( ls_altk != null && ls_altk.Trim() != string.Empty )
					{
						string ls_result;
						ls_result = ActiveDatabase.DatabaseHandler.GetText("select objid from utstyr where alt_K = '" + SqlText(ls_altk) + "'" ,ref ls_objid);
						if ( ls_result != "OK" )
							throw new Exception(ls_result);
						if ( ls_objid == "NOTVALID")
							throw new Exception(cJTApplicationText.GetUserMessage("EQUIPNOTEXISTS"));
						cNodeType nodelista = new cNodeType();
						nodelista.NodeCode = ls_objid;
						nodelista.ObjectCategory = "JOBSPEC";
						nodelista.NodeType = "OBJFOLDERS";
						DataRow dr_utdata = null;
						cObject.GetObjectData(ActiveDatabase.DatabaseHandler,ls_objid, ref dr_utdata,true,"utstyr","U");
						if (dr_utdata != null)
							nodelista.NodeName = cJTApplicationText.GetUserMessage("JSFOR") + " " + dr_utdata["navn"].ToString();
						else
							nodelista.NodeName = cJTApplicationText.GetUserMessage("GetESTIMATEDJOB");
						cJTShowListFromExternal frmshowlist = new cJTShowListFromExternal(ActiveDatabase.DatabaseHandler,nodelista,"ExternalList_JOBSPEC");
						if (!frmshowlist.IsDisposed)
							frm = frmshowlist;
					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("INVALIDEQUIPID"));
					}
				}
				else if ( cStartData.JTAppType == "JTShowImageProperties")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("LabelImageDB2");
					cStartData.JTFormIcon = "BildeDBForm";

					string s_objid = GetArg("objectid");
					if (s_objid != null)
					{
						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,s_objid,"DOC","I","Get");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
				}
				else if (cStartData.JTAppType == "JTShowDocumentProperties")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("LabelDoc");
					string s_objid = GetArg("objectid");
					if (s_objid != null)
					{
						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,s_objid,"DOC","D","Get");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
				}
				else if (cStartData.JTAppType == "JTShowObjectProperties")
				{
					cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("MProperties");
					cStartData.JTFormIcon = "BildeDBForm";

					string s_objid = GetArg("objectid");
					string s_objecttype  = GetArg("category");
					// A missing category defaults to "U" for the generic object window.
					if (s_objecttype == null || s_objecttype.Length == 0)
						s_objecttype = "U";
					if (s_objid != null)
					{
						cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,s_objid,"OBJEKTER",s_objecttype,"Get");
						if (!fdvform.IsDisposed)
							frm = fdvform;
					}
				}
				else if (cStartData.JTAppType == "JTSaveImage")
				{
					// Saving requires update privilege on media. The metatype comes from the
					// argument, else from the Metatype parameter, else defaults to "FDV".
					if (cStartData.CheckUpdatePriv("media"))
					{
						string s_objid = GetArg("objectid");
						string s_metatype = GetArg("metatype");
						if (s_metatype.Length == 0)
						{
							s_metatype = cStartData.GetJTParameter("Metatype");
							if (s_metatype == null)
								s_metatype = "FDV";
						}

						if (s_objid == "")
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ERRORFILE"));
						}
						else
						{
							// A non-numeric objectid makes Convert.ToInt32 throw; the shared catch
							// shows the message and returns null. Only a negative id goes on to be
							// saved. Any other number shows ERRORFILE2.
							int i_docid=System.Convert.ToInt32(s_objid);
							int i_objid=0;
							if (i_docid < 0)
							{
								string s_result="OK";

								cJTSaveDocObject objsaveimg = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
								// SaveNewDocObject stores the new object id through the ref
								// argument. "OK" opens the unsaved image in its window, "CANCEL"
								// ends quietly, and any other result is shown as error text.
								s_result = objsaveimg.SaveNewDocObject(s_metatype,i_docid,ref i_objid,"IMAGE","JTSaveImage");

								if (s_result == "OK")
								{
									cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("LabelNewImage");
									cStartData.JTFormIcon = "BildeDBForm";
		
									string s_newobjid = i_objid.ToString();
		
									if (s_newobjid != null)
									{
										cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,s_newobjid,"DOC","I","GetUnSaved");
										if (!fdvform.IsDisposed)
											frm = fdvform;
									}
									else
									{
										cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ERRORIMAGE1"));
									}
								}
								else if (s_result != "CANCEL")
								{
									cUserMessage.ShowMessage(s_result);
								}
							}
							else
							{
								cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ERRORFILE2"));
							}
						}
					}
					else
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
				}
				else if (cStartData.JTAppType == "JTSaveDocument")
				{
					if (cStartData.CheckUpdatePriv("media"))
					{
						string s_objid = GetArg("objectid");
						string s_doctype = GetArg("doctype");
						// This mirrors JTSaveImage. The document type comes from the argument,
						// then from the Doctype parameter, and defaults to "DOCUMENT".
						if (s_doctype.Length == 0)
						{
							s_doctype = cStartData.GetJTParameter("Doctype");
							if (s_doctype == null)
								s_doctype = "DOCUMENT";
						}

						if (s_objid == "")
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ERRORFILE2"));
						}
						else
						{
							int i_docid=System.Convert.ToInt32(s_objid);
							int i_objid=0;
							if (i_docid < 0)
							{
								string s_result="OK";

								cJTSaveDocObject objsaveimg = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
								// The result is handled as in JTSaveImage; on "OK" the new object
								// opens as an unsaved document rather than an image.
								s_result = objsaveimg.SaveNewDocObject(s_doctype,i_docid,ref i_objid,"DOCUMENT","JTSaveDocument");

								if (s_result == "OK")
								{
									cStartData.JTFormTitle = cJTApplicationText.GetUserMessage("LabelNewDoc");
		
									string s_newobjid = i_objid.ToString();
		
									if (s_newobjid != null)
									{
										cObjectWindow fdvform = new cObjectWindow(ActiveDatabase.DatabaseHandler,s_newobjid,"DOC","D","GetUnSaved");
										if (!fdvform.IsDisposed)
											frm = fdvform;
									}
									else
									{
										cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ERRORIMAGE1"));
									}
								}
								else if (s_result != "CANCEL")
								{
									cUserMessage.ShowMessage(s_result);
								}
							}
							else
							{
								cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ERRORFILE"));
							}
						}
					}
					else
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
				}
				else
				{
					// Any other application type is run as an event of that name. The event
					// receives a one-element list whose node carries objectid, kategori and the
					// marker "IsMainForm". No form is returned.
					string s_objid = GetArg("objectid");
					string s_cat = GetArg("kategori");

					cJTEvent evt = new cJTEvent(ActiveDatabase.DatabaseHandler);
					cNodeType nodenodelist = new cNodeType();
					if (s_objid != null)
					{
						nodenodelist.NodeCode = s_objid;
						nodenodelist.ObjectCategory = s_cat;
						nodenodelist.CalledFromObject = "IsMainForm";
					}
					ArrayList arrayOfObjects = new ArrayList();
					arrayOfObjects.Add(nodenodelist);
					evt.PerformEvent(cStartData.JTAppType, arrayOfObjects); 
				}

			}
			catch (Exception e1)
			{
				// Any failure in a branch is shown to the user and yields null, so the caller
				// starts no form.
				cUserMessage.ShowMessage(e1.Message);
				frm = null;
			}

			return frm;
		}
		#endregion

		#region "Programstart og -stop"
		/// <summary>
		/// Connects according to the logon mode: "OS", "MSAccess", "OS-NOIS", or anything else,
		/// which goes through GetLogin. It returns "OK", "Cancel", "Error", the handler's status
		/// text, or the initial text when GetLogin returned 0 or an exception was caught. Each mode
		/// assigns a new handler to ActiveDatabase; StartDravoRia disposes a failed one before the
		/// next attempt.
		/// </summary>
		static private string LogOnToDatabase(string s_logon)
		{
			
			string s_ret = "Could not connect to database";

			try
			{
				// The alias argument, or an empty string, sets the database for the OS, MSAccess
				// and OS-NOIS modes. For the other modes GetLogin may replace it.
				if (cStartData.JTArgs.ContainsKey("DatabaseAlias"))
				{
					s_database = cStartData.JTArgs["DatabaseAlias"].ToString();
				}
				else
				{
					s_database = "";
				}

			if (s_logon == "OS")
			{
				cStartData.UseOsAuthentication = true;
				// Over a web service, the OS mode connects with the configured service account.
				// Other providers use the constructor that takes no user or password.
				if (cStartData.DBProviderType == "WebService")
				{
					ActiveDatabase.DatabaseHandler = new DatabaseHandler(cStartData.JTWSOSUser, s_database, cStartData.JTWSOSPwd, cStartData.DBProviderType, cStartData.DBProvider);
					dbconnectmethod = "db_prov_ws";
				}
				else
				{
					ActiveDatabase.DatabaseHandler = new DatabaseHandler(s_database, cStartData.DBProviderType, cStartData.DBProvider);
					dbconnectmethod = "db_prov";
				}

				s_ret = ActiveDatabase.DatabaseHandler.DatabaseStatus();

				if (s_ret == "OK")
				{
					string s_dbuser = "";
					string s_status = "OK";
					cStartData.IsOsUser = true;

					string s_osauthentprefix = "";

					// The database reports the name it logged on. SQL Server is asked through
					// system_user, and any other provider through the user-from-dual query.
					if (cStartData.DBProvider == "SQLServer")
						s_status = ActiveDatabase.DatabaseHandler.GetText("select system_user", ref s_dbuser);
					else
						s_status = ActiveDatabase.DatabaseHandler.GetText("select user from dual",ref s_dbuser);

					if (s_status == "OK")
					{
						s_username = s_dbuser;
						cStartData.JTUser = s_username;

						// The OS_AUTHENT_PREFIX parameter is removed from the database user name
						// before it becomes the application user. For example, prefix "X_" and
						// database user "X_USER1" give "USER1". Replace removes every occurrence
						// of the prefix, not only a leading one. An empty prefix or "NOTVALID"
						// leaves the name as it is.
						s_status = ActiveDatabase.DatabaseHandler.GetText("select parametervalue from jtparameters where parametername = 'OS_AUTHENT_PREFIX'",ref s_osauthentprefix);

						if (s_status == "OK")
						{
							if (s_osauthentprefix != null && s_osauthentprefix.Length > 0 && s_osauthentprefix != "NOTVALID")
								s_username = s_dbuser.Replace(s_osauthentprefix,"");
							else
								s_username = s_dbuser;

							cStartData.JTUser = s_username.ToUpper();

							if (cStartData.DBProvider == "SQLServer")
							{
								ActiveDatabase.CurrentDatabase = cStartData.JTDBName;
								ActiveDatabase.CurrentUser = cStartData.JTUser;
							}
						}
						else
						{
							// If the prefix cannot be read, SQL Server continues with the
							// unstripped, non-uppercased name. Other providers make the logon fail
							// with "Error".
							if (cStartData.DBProvider == "SQLServer")
							{
								ActiveDatabase.CurrentDatabase = cStartData.JTDBName;
								ActiveDatabase.CurrentUser = cStartData.JTUser;
							}
							else
							{
								s_ret = "Error";
							}
						}
					}
					else
					{
						s_ret = "Error";
					}
				}
			}
			else if (s_logon == "MSAccess")
			{
				ActiveDatabase.DatabaseHandler = new DatabaseHandler(s_database, cStartData.DBProviderType, cStartData.DBProvider);
				dbconnectmethod = "db_prov";
				s_ret = ActiveDatabase.DatabaseHandler.DatabaseStatus();

				if (s_ret == "OK")
				{
					// An Access database has no per-user logon, so every session runs as DRAVORIA.
					s_username = "DRAVORIA";
					cStartData.JTUser = "DRAVORIA";
				}

			}
			else if (s_logon == "OS-NOIS")
			{
				// The Windows account name is used as both user and password. If that connection's
				// status is not "OK", a second fixed account, "gjest", is tried; after either
				// succeeds, the session user is read back from the database.
				string s_ntuser = System.Windows.Forms.SystemInformation.UserName;
				ActiveDatabase.DatabaseHandler = new DatabaseHandler(s_ntuser,s_database,s_ntuser, cStartData.DBProviderType, cStartData.DBProvider);
				dbconnectmethod = "osnois_db_prov";

				s_ret = ActiveDatabase.DatabaseHandler.DatabaseStatus();

				if (s_ret != "OK")
				{
					ActiveDatabase.DatabaseHandler = new DatabaseHandler("gjest",s_database,"gjest", cStartData.DBProviderType, cStartData.DBProvider);
					dbconnectmethod = "gjest_db_prov";

					s_ret = ActiveDatabase.DatabaseHandler.DatabaseStatus();
				}

				if (s_ret == "OK")
				{
					string s_dbuser="";

					if (ActiveDatabase.DatabaseHandler.GetText("select user from dual",ref s_dbuser) == "OK")
					{
						s_username = s_dbuser;
						cStartData.JTUser = s_username;
					}
					else
					{
						s_ret = "Error";
					}
				}
			}
			else
			{
				// Only a result of 1 builds a handler. A web service always gets user and
				// password. Otherwise OS authentication chosen in the dialog uses the constructor
				// that takes no user. A result of 0 leaves the initial failure text.
				int i_dblogin = GetLogin(s_logon);

				if (i_dblogin == 1)

				{
					if (cStartData.DBProviderType == "WebService")
					{
						ActiveDatabase.DatabaseHandler = new DatabaseHandler(s_username,s_database,s_password, cStartData.DBProviderType, cStartData.DBProvider);
						dbconnectmethod = "user_db_prov_ws";
					}
					else
					{
						if (cStartData.UseOsAuthentication)
						{
							ActiveDatabase.DatabaseHandler = new DatabaseHandler(s_database, cStartData.DBProviderType, cStartData.DBProvider);
							dbconnectmethod = "db_prov";
						}
						else
						{
							ActiveDatabase.DatabaseHandler = new DatabaseHandler(s_username,s_database,s_password, cStartData.DBProviderType, cStartData.DBProvider);
							dbconnectmethod = "user_db_prov";
						}
					}
					s_ret = ActiveDatabase.DatabaseHandler.DatabaseStatus();
				}
				else if (i_dblogin == -1)
				{
					s_ret = "Cancel";
				}
			}
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}

			return s_ret;
		}

		/// <summary>
		/// This overload passes no data path and allows an automatic logon.
		/// </summary>
		static public System.Windows.Forms.Form StartDravoRia(string[] jtinargs, string s_app_path)
		{
			return StartDravoRia(jtinargs, s_app_path, "", true);
		}
		/// <summary>
		/// Returns the start form, or null when no form should run. Initialization must happen in
		/// this order: the text and image resources are created, the shared argument table is
		/// created if missing (a table filled by SetJTArgs is kept), the ini file is read, and then
		/// each command-line argument is parsed with the source "commandline".
		/// </summary>
		static public System.Windows.Forms.Form StartDravoRia(string[] jtinargs, string s_app_path, string s_data_path, bool autologon)
		{
			System.Windows.Forms.Form frm=null;
			try
			{
				cStartData.ApplicationPath = s_app_path;
				cStartData.DataDirectory = s_data_path;
				// These objects are created only for the effect of their constructors; their
				// references are not kept.
				new cJTApplicationText();
				// The older (JT) windows read their texts through JTLib's, which needs its own constructed.
				new JTLib.cJTApplicationText();
				new cFDVImageRes();
				if (cStartData.JTArgs == null)
				{
					cStartData.JTArgs = new Hashtable();
				}
				cStartData.ReadIniFile();
				string[] jtargs = jtinargs;
				if (jtargs != null)
					if (jtargs.Length > 0)
						for (int ix=0; ix<jtargs.Length; ix++)
						{
							cStartData.ParseJTParameter(jtargs[ix], "commandline");
						}
				string s_apptype=null;
				
				if (cStartData.JTArgs.ContainsKey("JTAppType"))
				{
					s_apptype = cStartData.JTArgs["JTAppType"].ToString();
				}
				if (s_apptype != null)
				{
					// JTFDVR is accepted as another name for FENRIVIO. GetFormType only checks for
					// FENRIVIO.
					if (s_apptype == "JTFDVR")
					{
						s_apptype = "FENRIVIO";
					}
					cStartData.JTAppType = s_apptype;
				}

				// The install type needs no database, so it returns its form without any logon.
				if (s_apptype == "ISYDravoRiaInstall")
				{
					frm = new ISYDravoRiaInstall();
				}
				else
				{
					// The logon mode comes from the Logon argument, else from the start data.
					// b_autologon records that this first attempt is automatic, so a later
					// start-data failure can retry once through the dialog. When autologon is
					// false, the dialog mode "Yes" is forced.
					string s_logon="Yes";

					if (cStartData.JTArgs.ContainsKey("Logon"))
					{
						s_logon = cStartData.JTArgs["Logon"].ToString();
					}
					else
					{
						s_logon = cStartData.JTLogon;
					}

					bool b_autologon=false;
					if (autologon)
						if (s_logon != "Yes") 
							b_autologon=true;

					if (autologon == false)
						s_logon = "Yes";

					// There can be up to three attempts: the chosen mode first, then the dialog
					// twice. Before each retry the failed handler's status is shown if not "OK",
					// the handler is disposed, and the credentials are cleared. "Cancel" stops the
					// retries. For example, a wrong password in the arguments leads to the dialog,
					// and a third failure returns null.
					string s_errortext = LogOnToDatabase(s_logon);

					if (s_errortext != "OK" && s_errortext != "Cancel")
					{
						if (ActiveDatabase.DatabaseHandler != null)
						{
							string s_dberror = ActiveDatabase.DatabaseHandler.DatabaseStatus();
							if (s_dberror != "OK")
								cUserMessage.ShowMessage(s_dberror);
							ActiveDatabase.DatabaseHandler.Dispose();
							ActiveDatabase.DatabaseHandler = null;
						}
						s_username = null;
						s_password = null;
						s_database = null;
						s_errortext = LogOnToDatabase("Yes");
					}

					if (s_errortext != "OK" && s_errortext != "Cancel")
					{
						if (ActiveDatabase.DatabaseHandler != null)
						{
							string s_dberror = ActiveDatabase.DatabaseHandler.DatabaseStatus();
							if (s_dberror != "OK")
								cUserMessage.ShowMessage(s_dberror);
							ActiveDatabase.DatabaseHandler.Dispose();
							ActiveDatabase.DatabaseHandler = null;
						}
						s_username = null;
						s_password = null;
						s_database = null;
						s_errortext = LogOnToDatabase("Yes");
					}

					// When every attempt fails, the status is shown unless the user cancelled, the
					// handler is disposed, and no form is returned.
					if (s_errortext != "OK")
					{
						if (ActiveDatabase.DatabaseHandler != null)
						{
							if (s_errortext != "Cancel")
								cUserMessage.ShowMessage(ActiveDatabase.DatabaseHandler.DatabaseStatus());
							ActiveDatabase.DatabaseHandler.Dispose();
						}
						frm = null;
					}
					else
					{
						cUserMessage.ShowDebugMessage("Pålogget database");
						// The older (JT) windows reach the database through JTDBConn's active connection.
						JTDBConn.cActiveConn.ActiveConn = ActiveDatabase.DatabaseHandler;
						cStartData.JTDBDescription = QuadaNix.cLogOnNew.GetDBDescription(cStartData.JTDBName);
						// Constructing cStartData loads the user's start data and reports the
						// outcome in StartDataOK. On failure after an automatic logon, the method
						// calls itself with autologon false and cleared credentials, which forces
						// the dialog. A failure after a dialog logon returns null.
						cStartData sd = new cStartData(ActiveDatabase.DatabaseHandler, cStartData.JTUser);
						if (sd.StartDataOK != "OK")
						{
							cUserMessage.ShowMessage(sd.StartDataOK);
							if (b_autologon)
							{
								s_username = null;
								s_password = null;
								s_database = null;
								frm = StartDravoRia(jtinargs, s_app_path, s_data_path, false);
							}
							else
							{
								frm = null;
							}
						}
						else
						{
							// The older (JT) windows, the database update form among them, read JTLib's
							// start arguments: the same as these.
							JTLib.cStartData.JTArgs = new Hashtable();
							foreach (DictionaryEntry arg in cStartData.JTArgs)
								JTLib.cStartData.ParseJTParameter(arg.Key + "=" + arg.Value, "commandline");
							// ... and the temporary folder that ReadIniFile took from TEMP.
							JTLib.cStartData.JTTempPath = cStartData.JTTempPath;
							// The database update type skips the read-only check and control
							// sizing that every other type gets. Both branches load JTLib's start
							// data from the same connection.
							if (cStartData.JTAppType != "ISYDravoRiaDBUpdate")
							{
								cStartData.JTReadOnly = sd.CheckReadOnlyAccess();
								cJTWinLayout.SetControlSizes();
								// The older (JT) windows read JTLib's start data, loaded from the same log-on.
								new JTLib.cStartData(JTDBConn.cActiveConn.ActiveConn, cStartData.JTUser);
							}
							else
							{
								// The update job reads the customer row through JTLib's start data,
								// loaded as for the update window (the customer table alone).
								JTLib.cStartData.JTAppType = cStartData.JTAppType;
								new JTLib.cStartData(JTDBConn.cActiveConn.ActiveConn, cStartData.JTUser);
							}

							#region "Bytt på nytt passord hvis brukeren er markert for dette"
							// A user flagged to change password gets no start form unless the
							// change dialog ends with OK. Cancelling returns null from
							// StartDravoRia, and the flag in t11bruker is only cleared after OK.
							if (cStartData.UserMustChangePassword && !String.IsNullOrEmpty(cStartData.JTUser))
							{
								// The prompt is in Norwegian when the language suffix is "no", and
								// in English otherwise.
								cJTChgPwd frm_chgpwd = new cJTChgPwd(cStartData.LangSuffix == "no" ? "Du må endre passordet ditt" : "Your must change your password");
								if (frm_chgpwd.ShowDialog() == DialogResult.OK)
								{
									frm_chgpwd.Dispose();
									frm_chgpwd = null;
									// The user id is uppercased and its quotes doubled before it
									// goes into the update statement.
									HelpClasses.RunUpdateCommand("update t11bruker set usermustchangepassword = null where brukerid = '" + SqlText(cStartData.JTUser.ToUpper()) + "'");
									cStartData.UserMustChangePassword = false;
								}
								else
								{
									frm_chgpwd.Dispose();
									frm_chgpwd = null;
									return null;
								}
							}
							#endregion "Bytt på nytt passord hvis brukeren er markert for dette"
							
							cUserMessage.ShowDebugMessage("Startdata OK");
							// The start form is built only after the connection, the start data
							// and any forced password change have all succeeded.
							frm = GetFormType();
							cUserMessage.ShowDebugMessage("Startform er funnet");
						}
					}
				}
			}
			catch (Exception e2)
			{
				cUserMessage.ShowMessage(e2.Message);
				frm = null;
			}

			return frm;
		}
		
		/// <summary>
		/// Must follow a successful StartDravoRia. With no handler set, the first call throws a
		/// NullReferenceException.
		/// </summary>
		static public void StopDravoRia()
		{
			ActiveDatabase.DatabaseHandler.CloseDatabaseConnection();
			ActiveDatabase.DatabaseHandler.Dispose();
		}	
		

		public void DravoRia(string[] args)
		{
			// Non-empty arguments overwrite the fixed ten entries by position. Null or empty
			// arguments leave the fixed entry in place. An eleventh argument or later throws
			// inside the try and is dropped.
			string[] jtargs = new string[] {"Test1=Temp","Test2=Temp","Test3=Temp","Test4=Temp","Test5=Temp","Test6=Temp","Test7=Temp","Test8=Temp","Test9=Temp","Test10=Temp"};
			for (int ix=0; ix<args.Length; ix++)
			{
				try
				{
					if (args[ix] != null && args[ix].Length > 0)
					{
						jtargs[ix] = args[ix];
					}
				}
				catch
				{
				}
			}

			Form frm;
			// The message loop runs only when a form came back, so cancelled logons and
			// action-only app types end here.
			frm = StartDravoRia(jtargs,"");
			if (frm != null)
				System.Windows.Forms.Application.Run(frm);
		}
		#endregion
		#region "SetJTArgs"
		/// <summary>
		/// If the first argument is a path with a directory and a .JT7 or .DRAVORIA7 extension, the
		/// file's contents are parsed into JTArgs. Null is returned so that StartDravoRia does not
		/// parse the arguments a second time. This happens even when the file does not exist.
		/// </summary>
		static public string[] SetJTArgs(string[] inargs)
		{
			string[] jtinargs=null;
			jtinargs = inargs;
			if (jtinargs != null)
			{
				if (jtinargs.Length > 0)
				{
					try
					{
						// GetDirectoryName gives an empty string when the path has no directory
						// part. So "C:\x\start.jt7" qualifies and a bare "start.jt7" does not. The
						// extension test ignores case through ToUpper.
						if (System.IO.Path.GetDirectoryName(jtinargs[0]) !=  string.Empty && System.IO.Path.GetExtension(jtinargs[0]) != string.Empty)
						{
							if (System.IO.Path.GetExtension(jtinargs[0]).ToUpper() == ".JT7" || System.IO.Path.GetExtension(jtinargs[0]).ToUpper() == ".DRAVORIA7")
							{
								string s_argstring = "";
								if (System.IO.File.Exists(jtinargs[0]))
								{

									using (StreamReader sr = File.OpenText(jtinargs[0]))
									{
										string s = "";
										// Each line is split at spaces and every token is parsed
										// with the file path as its source. For example,
										// "JTAppType=JTViewWO objectid=42" gives two calls. Trim
										// after each cut removes repeated spaces, and a failing
										// line is skipped without stopping the rest.
										while ((s = sr.ReadLine()) != null)
										{
											try
											{
												int ixf=1;
												s_argstring = s;
												while (ixf > 0 && s_argstring != null && s_argstring.Length > 0)
												{
													ixf = s_argstring.IndexOf(" ");
													if (ixf > 0)
													{
														cStartData.ParseJTParameter(s_argstring.Substring(0,ixf),jtinargs[0]);
														s_argstring = s_argstring.Substring(ixf).Trim();
													}
													else
													{
														ixf = -1;
														cStartData.ParseJTParameter(s_argstring,jtinargs[0]);
													}
												}
											}
											catch (Exception)
											{
											}
										}
									}
								}
								jtinargs = null;
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}

			// An exception from the path checks or from reading the file before the array is
			// cleared returns the arguments unchanged, so StartDravoRia parses them as ordinary
			// parameters.
			return jtinargs;
		}
		#endregion SetJTArgs
	}
}
