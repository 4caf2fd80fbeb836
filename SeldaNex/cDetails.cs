/*
 * Chooses and builds the detail form shown for a tree node and an event string, and works out a
 * text key that labels which kind of detail it is. DetailType is the entry point. It takes the
 * category from the node on "Get" events, or from GetNewCategory for "New"/"Search" events, which
 * rewrites the category and variant by ref. GetDetailFormType then computes the key, mostly by
 * checking which table the object lives in through cObject.GetObjectTable, and falls back to
 * CheckMainTable when the result is EMPTY. GetDetailForm creates the matching form, and DetailType
 * stamps the key onto it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
	/// <summary>
	/// Has only static methods and no fields, so calls share no state except the node objects and
	/// connection passed in.
	/// </summary>
	public class cDetails
	{
		/// <summary>
		/// Turns an event name into a category code (scat) and a variant (s_var), both in and out
		/// by ref. The first matching branch wins, so exact names must stay ahead of the prefix and
		/// IndexOf tests below them. Some branches fill scat only when the caller left it null or
		/// empty; others overwrite it. When no branch matches, scat becomes null and s_var keeps
		/// its incoming value.
		/// </summary>
		public static void GetNewCategory(string s_event, ref string scat, ref string s_var)
		{
			if (s_event == "New_Equip")
			{
				// An incoming category that starts with "PRO" is replaced as well as a null or
				// empty one.
				if (scat == null || 
					scat.Length == 0 ||
					scat.StartsWith("PRO"))
				{
					scat = "U";
				}
				s_var = "STD";
			}
			else if (s_event.Length > 9 &&
				s_event.Substring(0, 9) == "New_Equip")
			{
				if (scat == null || 
					scat.Length == 0 ||
					scat.StartsWith("PRO"))
				{
					scat = "U";
				}
				s_var = s_event.Substring(9).ToUpper();
			}
			else if (s_event == "New_EquipArea")
			{
				if (scat == null || scat.Length == 0)
				{
					scat = "U";
				}
				s_var = "AREA";
			}
			else if (s_event == "New_EquipGroup")
			{
				if (scat == null || scat.Length == 0)
				{
					scat = "U";
				}
				s_var = "GROUP";
			}
			else if (s_event == "New_Book")
			{
				// Keeps a category inherited from the parent node; the default is used only when
				// none was given.
				if (scat == null || scat.Length == 0)
				{
					scat = "BOK";
				}
			}
			else if (s_event == "New_AdmCode")
			{
				if (scat == null || scat.Length == 0)
				{
					scat = "ADM";
				}
			}
			else if (s_event == "New_Property")
			{
				if (scat == null || scat.Length == 0)
				{
					scat = "EIENDOM";
				}
			}
			else if (s_event == "New_Warrant")
			{
				if (scat == null || scat.Length == 0)
				{
					scat = "R";
				}
			}
			else if (s_event == "New_Parkskj")
			{
				// Overwrites the category unconditionally and leaves s_var untouched.
				scat = "PARKTASKPR";
			}
			else if (s_event == "New_Parkobj")
			{
				scat = "PARKOBJ";
			}
			else if (s_event == "New_Parkdet")
			{
				scat = "PARKDET";
			}
			else if (s_event == "New_Parkgrp")
			{
				scat = "PARKGRP";
			}
			else if (s_event == "New_DamPart")
			{
				scat = "DP";
			}
			else if (s_event == "NewFolder_Image")
			{
				scat = "M";
			}
			else if (s_event == "NewFolder_Doc")
			{
				scat = "MD";
			}
			else if (s_event == "NewFolder_DocTemplate")
			{
				scat = "MDM";
			}
			else if (s_event == "New_Image" || s_event == "New_ImageDB")
			{
				scat = "I";
			}
			else if (s_event == "New_DokMal")
			{
				scat = "DOKMAL";
			}
			else if (s_event == "New_DocFromTemplate")
			{
				scat = "D";
			}
			else if (s_event == "New_Doc" ||
				s_event == "New_DocDB" ||
				s_event == "New_DocLink")
			{
				scat = "D";
			}
			else if (s_event == "New_DocDBNonE")
			{
				scat = "D";
				s_var = "PHYSICAL";
			}
			else if (s_event == "New_WorkOrder" ||
				s_event == "New_WorkOrderFromExec" ||
				s_event == "New_WorkOrderFromPlannedRelated")
			{
				// "++" and "+++" are variant strings passed through unchanged to the form
				// constructors via the category pipeline.
				s_var = "++";
				scat = "J";
			}
			else if (s_event.StartsWith("New_WorkOrderFromJobSpes"))
			{
				s_var = "JS";
				scat = "J";
			}
			else if (s_event == "New_History")
			{
				s_var = "+++";
				scat = "J";
			}
			else if (s_event.StartsWith("New_TaskPerf"))
			{
				s_var = "+++TASK";
				scat = "J";
			}
			else if (s_event.StartsWith("New_CleanTaskPerf"))
			{
				s_var = "+++TASK";
				scat = "J";
			}
			else if (s_event == "New_Order")
			{
				s_var = "++";
				scat = "J";
			}
			else if (s_event == "New_OrderFromJobSpes")
			{
				s_var = "JS";
				scat = "J";
			}
			else if (s_event.IndexOf("New_JobSpec") > -1)
			{
				scat = "JS";
				if (s_event == "New_JobSpec")
				{
					s_var = "STD";
				}
				else
				{
					s_var = s_event.Substring(12).ToUpper();
				}
			}
			else if (s_event == "New_Individ")
			{
				scat = "C";
				s_var = "STD";
			}
			else if (s_event == "New_Defect")
			{
				scat = "F";
				s_var = "STD";
			}
			else if (s_event == "New_NonConf")
			{
				scat = "A";
				s_var = "STD";
			}
			else if (s_event == "New_Condition")
			{
				scat = "T";
				s_var = "STD";
			}
			else if (s_event == "New_Counter")
			{
				scat = "T";
				s_var = "COUNTER";
			}
			else if (s_event == "New_Meter")
			{
				scat = "T";
				s_var = "METER";
			}
			else if (s_event == "New_ConditionReading")
			{
				scat = "TR";
				s_var = "STD";
			}
			else if (s_event == "New_JSConditionReading")
			{
				scat = "TRJS";
				s_var = "STD";
			}
			else if (s_event == "New_Invoice")
			{
				scat = "BILAG";
				s_var = "STD";
			}
			else if (s_event == "New_Supplier")
			{
				scat = "LEV";
				s_var = "STD";
			}
			else if (s_event == "New_Project")
			{
				scat = "PROSJ";
				s_var = "STD";
			}
			else if (s_event == "New_Store")
			{
				scat = "LAGER";
				s_var = "STD";
			}
			else if (s_event == "New_Art")
			{
				scat = "RESDEL";
				s_var = "STD";
			}
			else if (s_event == "New_Resource")
			{
				scat = "RESSURS";
				s_var = "STD";
			}
			else if (s_event == "New_JSResource")
			{
				scat = "JSRESSURS";
				s_var = "STD";
			}
			else if (s_event == "New_Anmodn")
			{
				scat = "ANMODN";
				s_var = "STD";
			}
			else if (s_event == "New_BestOrder")
			{
				scat = "BESTORDER";
				s_var = "STD";
			}
			else if (s_event == "New_Tool")
			{
				scat = "TOOL";
				s_var = "STD";
			}
			else if (s_event == "New_User")
			{
				scat = "BRUKERE";
				s_var = "STD";
			}
			else if (s_event == "New_Profile")
			{
				scat = "BRUKERE";
				s_var = "STD";
			}
			else if (s_event == "New_BehovsMeld" || s_event == "New_BehovsProvInDB")
			{
				scat = "BEHOV";
				s_var = "STD";
			}
			else if (s_event.IndexOf("New_Analysis") > -1)
			{
				scat = "ANALYSE";
				if (s_event.Length > 13)
				{
					s_var = s_event.Substring(13);
				}
				else
				{
					s_var = "STD"; 
				}
			}
			else if (s_event == "New_RCM")
			{
				scat = "ANALYSE";
				s_var = "RCM";
			}
			else if (s_event == "New_ROS")
			{
				scat = "ANALYSE";
				s_var = "ROS";
			}
			else if (s_event == "New_CostTransfer")
			{
				scat = "KOST";
				s_var = "STD";
			}
			else if (s_event == "New_JobTemp")
			{
				scat = "M_A";
				s_var = "STD";
			}
			else if (s_event == "New_Contract")
			{
				scat = "K";
				s_var = "STD";
			}
			else if (s_event == "New_RepForm" || s_event == "New_WOForm")
			{
				scat = "KVSKJ";
			}
			else if (s_event == "Search_JobPlan")
			{
				scat = "JP";
			}
			else if (s_event == "Search_Equip")
			{
				scat = "U";
			}
			else if (s_event == "Search_Parkobj")
			{
				scat = "PARKOBJ";
			}
			else if (s_event == "Search_EquipR")
			{
				scat = "R";
			}
			else if (s_event == "Search_EquipEIENDOM")
			{
				scat = "EIENDOM";
			}
			else if (s_event == "Search_EquipK")
			{
				scat = "K";
			}
			else if (s_event == "Search_EquipBOK")
			{
				scat = "BOK";
			}
			else if (s_event == "Search_EquipADM")
			{
				scat = "ADM";
			}
			else if (s_event == "Search_Individ")
			{
				scat = "C";
			}
			else if (s_event == "Search_Warrant")
			{
				scat = "R";
			}
			else if (s_event == "Search_Property")
			{
				scat = "EIENDOM";
			}
			else if (s_event == "Search_Contract")
			{
				scat = "K";
			}
			else if (s_event == "Search_Tools")
			{
				scat = "TOOL";
			}
			else if (s_event == "Search_JobSpes")
			{
				scat = "JS";
			}
			else if (s_event == "Search_History")
			{
				scat = "JH";
			}
			else if (s_event == "Search_Defect")
			{
				scat = "F";
			}
			else if (s_event == "Search_NonConf")
			{
				scat = "A";
			}
			else if (s_event == "Search_Store")
			{
				scat = "LAGER";
			}
			else if (s_event == "Search_Resource")
			{
				scat = "RESSURS";
			}
			else if (s_event == "Search_JSResource")
			{
				scat = "JSRESSURS";
			}
			else if (s_event == "Search_Articles")
			{
				scat = "RESDEL";
			}
			else if (s_event == "Search_BestOrder")
			{
				scat = "BESTORDER";
			}
			else if (s_event == "Search_Best")
			{
				scat = "ANMODN";
			}
			else if (s_event == "Search_BehovsMeld")
			{
				scat = "BEHOV";
			}
			else if (s_event == "Search_Invoice")
			{
				scat = "BILAG";
			}
			else if (s_event == "Search_Analysis")
			{
				scat = "ANALYSE";
			}
			else if (s_event == "Search_Cond")
			{
				scat = "T";
			}
			else if (s_event == "Search_JSCondReading")
			{
				scat = "TRJS";
			}
			else if (s_event == "Search_Image")
			{
				scat = "I";
			}
			else if (s_event == "Search_DokMal")
			{
				scat = "DOKMAL";
			}
			else if (s_event == "Search_Document")
			{
				scat = "D";
			}
			else if (s_event == "Search_WorkOrder")
			{
				scat = "JA";
			}
			else if (s_event == "Search_DamParts")
			{
				scat = "DP";
			}
			else if (s_event.IndexOf("Search_Project") > -1)
			{
				scat = "PROSJ";
			}
			else if (s_event.Length > 5 &&
				s_event.Substring(0, 6) == "Search")
			{
				if (s_event.Length > 8)
				{
					scat = s_event.Substring(7);
				}
				else
				{
					if (scat == "")
					{
						scat = "EMPTY";
					}
				}
			}
			else if (s_event.Length > 4 && 
				s_event.Substring(0,3) == "New")
			{
				scat = s_event.Substring(4);
				s_var = "STD";
			}
			else
			{
				// Null tells DetailType to fall back to the node's own category, or to raise an
				// error when there is no node.
				scat = null;
			}
		}

		/// <summary>
		/// Picks the form class by category. Search events first try a cSearchForm and keep it only
		/// when it reports a detail panel; otherwise the category chain below replaces it. The
		/// final guard means the result is never null.
		/// </summary>
		private static cForm GetDetailForm(cDBConn conn, string s_cat, cNodeType trenode, string s_event, bool b_subform)
		{
			
			cForm newDetail = null;
			
			bool b_search = false;

			if (s_event.Length > 5 && 
				s_event.Substring(0, 6) == "Search")
			{
				newDetail =  new cSearchForm(conn, trenode, s_cat, s_event);
				if (newDetail != null && newDetail.DetPanelExists)
				{
					b_search = true;
				}
			}
			
			// Intentionally empty: a usable search form skips the whole category chain.
			if (b_search)
			{
			}
			else if (s_cat == "U" ||
				s_cat == "R" ||
				s_cat == "EIENDOM" ||
				s_cat == "K" ||
				s_cat == "BOK" ||
				s_cat == "ADM" ||
				s_cat == "DP" || 
				(s_cat == "RCM" && trenode != null && trenode.NodeType == "UTSTYR"))
			{
				// Categories R and K at tree levels 0 to 2 are grouping levels. They get an
				// equipment form only when creating, and an empty form otherwise. A missing node
				// counts as level 0.
				if ((s_cat == "R" || s_cat == "K") &&
					(trenode == null || trenode.NodeLevel < 3))
				{
					// At grouping levels only create events get a real equipment form.
					if (s_event.Length > 2 && 
						s_event.Substring(0, 3) == "New")
					{
						newDetail = new cEquipForm(conn, trenode, s_cat, s_event);
					}
					else
					{
						newDetail = new cEmptyForm(conn);
					}
				}
				else
				{
					newDetail = new cEquipForm(conn, trenode, s_cat, s_event);
				}
			}
			else if (s_cat == "M")
			{
				newDetail = new cEmptyForm(conn);
			}
			else if (s_cat == "MD")
			{
				newDetail = new cEmptyForm(conn);
			}
			else if (s_cat == "MDM")
			{
				newDetail = new cEmptyForm(conn);
			}
			else if (trenode != null && trenode.NodeType == "USERQUERY")
			{
				newDetail = new cEmptyForm(conn);
			}
			else if (s_cat == "D" || s_cat == "I" || s_cat == "DOKMAL")
			{
				// Writes "0" into the NodeCode of the node object passed in, before the document
				// form reads it.
				if (s_event == "New_ImageDB" || 
					s_event == "New_DocDB" || s_event == "New_DocLink")
				{
					if (trenode != null)
					{
						trenode.NodeCode = "0";
					}
				}
				newDetail = new cDocForm(conn, trenode, s_cat, s_event);
			}
			else if ((s_cat == "J" || s_cat == "HISTSOK") && trenode != null)
			{
				if (trenode != null &&
					trenode.NodeType == "ESTIMATEDJOB" &&
					s_event.Substring(0, 3) == "Get")
				{
					newDetail = new cJobSpecificationForm(conn, trenode, s_cat, s_event, false);
				}
				else
				{
					newDetail = new cWorkOrderForm(conn, trenode, "J", s_event);
				}
			}
			else if (s_cat == "J" && trenode == null)
			{
				newDetail = new cWorkOrderForm(conn, trenode, s_cat, s_event);
			}
			else if ((s_cat == "JS" || s_cat == "JSSOK") &&
				!(cStartData.JTAppType == "ISYPark" && s_event.StartsWith("Search")))
			{
				newDetail = new cJobSpecificationForm(conn, trenode, "JS", s_event, false);
			}
			else if (s_cat == "C")
			{
				newDetail = new cEquipForm(conn, trenode, s_cat, s_event, b_subform);
			}
			else if (s_cat == "F")
			{
				newDetail = new cDefectForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "A")
			{
				newDetail = new cDefectForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "T")
			{
				newDetail = new cConditionForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "TR")
			{
				newDetail = new cConditionReadingForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "CONC")
			{
				newDetail = new cConceptTextForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "TRJS")
			{
				newDetail = new cJSConditionReadingForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "BILAG" || s_cat == "KOST" || s_cat == "KOSTNAD" || s_cat == "KONTELEM")
			{
				newDetail = new cInvoiceForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "QUAL")
			{
				newDetail = new cQualificationsForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat =="DBJOBS")
			{
				newDetail = new cDBJobsForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "M_A")
			{
				newDetail = new cJobSpecificationForm(conn, trenode, s_cat, s_event, true);
			}
			else if (s_cat == "JP")
			{
				newDetail = new cForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "LEV")
			{
				newDetail = new cSupplierForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "PROSJ")
			{
				newDetail = new cProjectForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "LAGER")
			{
				newDetail = new cStoreForm(conn, trenode, s_cat, s_event);
			}
            else if (s_cat == "RESDEL")
            {
                newDetail = new cArticleForm(conn, trenode, s_cat, s_event);
            }
			else if (s_cat == "RESSURS")
			{
				newDetail = new cResourceForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "JSRESSURS")
			{
				newDetail = new cResourceForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "ANMODN" || s_cat == "BESTORDER")
			{
				newDetail = new cOrderForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "BEHOV")
			{
				newDetail = new cRequirementForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "GROV")
			{
				newDetail = new cAnalysisForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "CAD")
			{
				newDetail = new cCadForm(conn, trenode, "CAD", s_event);
			}
			else if (s_cat == "ANALYSE")
			{
				if (trenode != null &&
					trenode.ObjectCatType == "KOST")
				{
					newDetail = new cCostAnalysis(conn, trenode, s_cat, s_event);
				}
				else
				{
					newDetail = new cAnalysisForm(conn, trenode, s_cat, s_event);
				}
			}
			else if (s_cat == "PERS")
			{
				newDetail = new cPersonDetailForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "B" || s_cat == "P" || s_cat == "BRUKERE")
			{
				newDetail = new cUserForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "MDGRAPHIC")
			{
				newDetail = new cMaleDGraphicForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "MDSKJEMA")
			{
				newDetail = new cMaleDSchemaForm(conn, trenode, s_cat, s_event);
			}
            else if (s_cat == "FEEDBACK_JS")
            {
                newDetail = new cJobSpecificationForm(conn, trenode, "JS", s_event, false);
            }
			else if (s_cat == "MDCHART")
			{
					if (trenode.ObjectCatType == "PROPERTYVIEW")
					{
						newDetail = new cMaleDCurveForm(conn, trenode, s_cat, s_event);
					}
					else
					{
						newDetail = new cMaleDChartForm(conn, trenode, s_cat, s_event);
					}
			}
			else if (s_cat == "TOOL")
			{
				newDetail = new cToolForm(conn, trenode, s_cat, s_event);
			}
			else if (s_cat == "KVSKJ")
			{
				newDetail = new cJTKvittSkjemaForm(conn, trenode, s_cat, s_event);
			}
			else
			{
				if (trenode != null && trenode.NodeType != null && trenode.NodeType.ToUpper() == "OBJFOLDERS")
				{
					newDetail = new cEmptyForm(conn);
				}
				else if (trenode != null && trenode.NodeType != null && trenode.NodeType.ToUpper() == "STATIC")
				{
					newDetail = new cStaticForm(conn, trenode, s_cat, s_event);
				}
				else
				{
					// A trailing "SOK" is stripped before building the generic object form, so
					// "JSSOK" becomes "JS".
					string s = s_cat;
					if (s_cat.EndsWith("SOK"))
					{
						s = s_cat.Substring(0, s_cat.Length - 3);
					}
					if(s_event.StartsWith("Search"))
					{
						if(s == "JS" && cStartData.JTAppType == "ISYPark")
						{
							// Changes ObjectCatType on the node passed in, which later readers of
							// that node will see.
							trenode.ObjectCatType = "PRKSKJ";
						}
					}
					newDetail = new cObjectForm(conn, trenode, s, s_event);
				}
			}

			// A form that disposed itself during construction is treated like no form.
			if (newDetail == null || newDetail.IsDisposed)
			{
				newDetail = new cEmptyForm(conn);
			}

			return newDetail;
		}

		/// <summary>
		/// Builds the detail-type key. Search and New events use the event itself. Otherwise the
		/// key is chosen by category, usually after confirming the object's table, with EMPTY when
		/// the table does not match. OBJFOLDERS and STATIC node types override the result, and
		/// EMPTY gets a second chance through CheckMainTable. Any key other than EMPTY or STATIC
		/// has the event appended, so LEV with event "GetDetail" returns "SUPPLIERGetDetail".
		/// </summary>
		public static string GetDetailFormType(cDBConn conn, string s_cat, cNodeType trenode, string s_event)
		{
			// Defaults used when there is no node: object "0", node type "NULL" and level 0.
			string s_obj = "0";
			string s_type = "NULL";
			string s_objcat = "";
			string s_objcattype = "";
			string s_detail = "";
			int n_node_lev = 0;

			if (trenode != null)
			{
				s_obj = trenode.NodeCode;
				s_type = trenode.NodeType;
				s_objcat = trenode.ObjectCategory;
				s_objcattype = trenode.ObjectCatType;
				n_node_lev = trenode.NodeLevel;
			}

			if(s_event.Length > 5 &&
				s_event.Substring(0, 6) == "Search")
			{
				s_detail =  s_event;
			}
			else if (s_event.Length > 2 && 
				s_event.Substring(0, 3) == "New")
			{
				s_detail = s_event;
			}
			else if (s_type == "USERQUERY")
			{
				s_detail = "EMPTY";
			}
			else if (s_type == "OBJFOLDERS")
			{
				s_detail = "EMPTY";
			}
			else
			{
				if (s_cat == "LEV")
				{
					s_detail = "SUPPLIER";
				}
				else if (s_cat == "PROSJ")
				{
					s_detail = "PROJECT";
				}
				else if (s_cat == "D")
				{
					// Only an object stored in t110dok_dokument gets a document key, suffixed with
					// its category type.
					if (cObject.GetObjectTable(conn, s_obj, s_cat)
						== "t110dok_dokument")
					{
						s_detail = "DOC" + s_objcattype;
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat == "I")
				{
					if (trenode != null &&
						cObject.GetObjectTable(conn, s_obj, s_cat)
						== "t110dok_dokument")
					{
						if (trenode != null)
						{
							s_detail = "IMAGE" + s_objcattype;
						}
						else
						{
							s_detail = "IMAGE";
						}
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat == "DOKMAL")
				{
					if (trenode != null &&
						cObject.GetObjectTable(conn, s_obj, s_cat)
						== "t110dok_dokument")
					{
						if (trenode != null)
						{
							s_detail = "DOKMAL" + s_objcattype;
						}
						else
						{
							s_detail = "DOKMAL";
						}
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat == "U" ||
					s_cat == "R" ||
					s_cat == "EIENDOM" ||
					s_cat == "K" ||
					s_cat == "BOK" ||
					s_cat == "ADM" ||
					s_cat == "DP")
				{
					// Mirrors GetDetailForm, which shows an empty form for non-create events at
					// levels below 3 for R and K.
					if ((s_cat == "R" || s_cat == "K")
						&& n_node_lev < 3)
					{
						s_detail = "EMPTY";
					}
					else if (s_cat == "EIENDOM")
					{
						if (trenode != null &&
							trenode.IsPhysicalEquipment == "J")
						{
							s_detail = "EIENDOM";
						}
						else
						{
							s_detail = "EIENDOM";
						}
					}
					else
					{
						// The table name only has to contain "utstyr". For example, category U,
						// category type X and level 4 give "OBJEKTUX4".
						if (cObject.GetObjectTable(conn, s_obj, s_cat)
							.IndexOf("utstyr") > -1)
						{
							s_detail = "OBJEKT" + s_cat + s_objcattype + n_node_lev.ToString();
						}
						else
						{
							s_detail = "EMPTY";
						}
					}
				}
				else if (s_cat == "M")
				{
					s_detail = "EMPTY";
				}
				else if (s_cat == "MD")
				{
					s_detail = "EMPTY";
				}
				else if (s_cat == "MDM")
				{
					s_detail = "EMPTY";
				}
				else if (s_cat == "M_JMAL")
				{
					s_detail = "EMPTY";
				}
				else if ((s_cat == "J") && trenode != null)
				{
					// Same ESTIMATEDJOB rule as GetDetailForm. The object is checked against the
					// JS table first, then against the work order table.
					if (trenode != null &&
						s_type == "ESTIMATEDJOB" &&
						s_event.Substring(0, 3) == "Get")
					{
						if (s_obj.Length > 0 &&
							cObject.GetObjectTable(conn, s_obj, "JS")
							== "t29jobb_spesifikasjon")
						{
							s_detail = "JOBSPECIFICATION" + s_objcattype;
						}
						else
						{
							if (cObject.GetObjectTable(conn, s_obj, s_cat)
								== "t24jobb_historikk")
							{
								s_detail = "WORKORDER" + s_objcattype;
							}
							else
							{
								s_detail = "EMPTY";
							}
						}
					}
					else
					{
						if (cObject.GetObjectTable(conn, s_obj, s_cat)
							== "t24jobb_historikk")
						{
							s_detail = "WORKORDER" + s_objcattype;
						}
						else
						{
							s_detail = "EMPTY";
						}
					}
				}
				else if (s_cat == "J" && trenode == null)
				{
					// With no node, the table check uses the fixed object code "0".
					if (cObject.GetObjectTable(conn, "0", s_cat)
						== "t24jobb_historikk")
					{
						s_detail = "WORKORDERJ";
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat == "JS")
				{
					if (cObject.GetObjectTable(conn, s_obj, s_cat)
						== "t29jobb_spesifikasjon")
					{
						s_detail = "JOBSPECIFICATION" + s_objcattype;
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat == "C")
				{
					// For SUBFORM nodes the node code is a function object id. It is mapped to the
					// t243individ row whose funksjon_objectid matches it. A code that is not a
					// whole number, or a lookup whose status is not "OK", yields EMPTY.
					string s_obj_tmp = s_obj;
					if (s_objcattype == "SUBFORM")
					{
						int n_outobject = 0;
						long n_funcobject;
						// The parsed number, not the raw node code, is put into the query text.
						string stest = long.TryParse(s_obj_tmp, out n_funcobject)
							? conn.GetInteger("select objectid from t243individ where funksjon_objectid = "
								+ n_funcobject.ToString(), ref n_outobject)
							: "";
						if (stest != "OK")
						{
							s_detail = "EMPTY";
						}
						else
						{
							s_obj_tmp = n_outobject.ToString();
						}
					}

					if (s_detail != "EMPTY")
					{
						if (cObject.GetObjectTable(conn, s_obj_tmp, s_cat)
							== "t243individ")
						{
							// The key is the bare category type with no prefix. An empty category
							// type gives an empty key, which then becomes just the event.
							s_detail = s_objcattype;
						}
						else
						{
							s_detail = "EMPTY";
						}
					}
				}
				else if (s_cat == "F")
				{
					if (cObject.GetObjectTable(conn, s_obj, s_cat)
						== "t119feil")
					{
						// The object code is part of the key, so each defect gets its own key.
						s_detail = "DEFECT" + s_obj;
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat == "A")
				{
					if (cObject.GetObjectTable(conn, s_obj, s_cat)
						== "t119feil")
					{
						s_detail = "NONCONF" + s_obj;
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat != null && s_cat.StartsWith("PARK"))
				{
					s_detail = s_cat;
				}
				else if (s_cat == "LAGER")
				{
					s_detail = "LAGER";
				}
                else if (s_cat == "RESDEL")
                {
                    s_detail = "RESDEL";
                }
				else if (s_cat == "RESSURS")
				{
					s_detail = "RESSURS";
				}
				else if (s_cat == "JSRESSURS")
				{
					s_detail = "JSRESSURS";
				}
				else if (s_cat == "ANMODN")
				{
					s_detail = "ANMODN" + s_objcattype;
				}
				else if (s_cat == "BESTORDER")
				{
					s_detail = "BESTORDER" + s_objcattype;
				}
				else if (s_cat == "BEHOV")
				{
					s_detail = "BEHOV";
				}
				else if (s_cat == "ANALYSE")
				{
					s_detail = "ANALYSE" + s_objcattype;
				}
				else if (s_cat == "GROV")
				{
					if (trenode != null && trenode.IsPhysicalEquipment != "J")
					{
						s_detail = "EMPTY";
					}
					else
					{
						s_detail = "ANALYSEGROV";
					}
				}
				else if (s_cat == "CAD")
				{
					s_detail = "CAD";
				}
				else if (s_cat == "PERS")
				{
					s_detail = "PERSON";
				}
				else if (s_cat == "B" || s_cat == "P" || s_cat == "BRUKERE")
				{
					s_detail = "USER";
				}
				else if (s_cat == "TOOL")
				{
					s_detail = "TOOL";
				}
				else if (s_cat == "T")
				{
					if (cObject.GetObjectTable(conn, s_obj, s_cat).IndexOf("t160tilstander") > -1)
					{
						s_detail = "CONDITION" + s_objcattype;
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat == "TRJS")
				{
					if (cObject.GetObjectTable(conn, s_obj, s_cat)
						== "t246js_tilstander")
					{
						s_detail = "JSCONDITIONREADING";
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat == "BILAG" || s_cat == "KONTELEM")
				{
					if (cObject.GetObjectTable(conn, s_obj, s_cat)
						== "t155konteringsbilag")
					{
						s_detail = "INVOICE";
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat == "KOST" || s_cat == "KOSTNAD")
				{
					if (cObject.GetObjectTable(conn, s_obj, s_cat)
						== "t155konteringsbilag")
					{
						s_detail = "COST";
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat == "QUAL")
				{
					s_detail = "QUALIFICATIONS";
				}
				else if (s_cat == "DBJOBS")
				{
					s_detail = "DBJOBS";
				}
				else if (s_cat == "JTMT")
				{
					s_detail = "JTMT";
				}
				else if (s_cat == "M_A")
				{
					if (cObject.GetObjectTable(conn, s_obj, "M_A")
						== "t29jobb_spesifikasjon")
					{
						s_detail = "JOBTEMPLATE";
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
				else if (s_cat == "JP")
				{
					s_detail = "SEARCH";
				}
				else if (s_cat == "MDSKJEMA")
				{
					s_detail = "MDSKJEMA";
				}
				else if (s_cat == "MDCHART")
				{
					s_detail = "MDCHART";
				}
				else if (s_cat == "MDGRAPHIC")
				{
					s_detail = "MDGRAPHIC";
				}
				else
				{
					if (s_type.ToUpper() == "OBJFOLDERS")
					{
						s_detail = "EMPTY";
					}
					else if (s_type.ToUpper() == "STATIC")
					{
						s_detail = "STATIC";
					}
					else
					{
						s_detail = "EMPTY";
					}
				}
			}

			// Applied after all branches, including Search and New events, so a New event on an
			// OBJFOLDERS node still ends as EMPTY before the main-table check.
			if (s_type.ToUpper() == "OBJFOLDERS")
			{
				s_detail = "EMPTY";
			}
			else if (s_type.ToUpper() == "STATIC")
			{
				s_detail = "STATIC";
			}

			// An EMPTY key may be replaced by the object category when that category is a
			// main-table class. The event is then appended to it.
			if (s_detail == "EMPTY")
			{
				s_detail = CheckMainTable(conn, s_objcat);
			}
			
			if (s_detail == "EMPTY" || s_detail == "STATIC")
			{
				return s_detail;
			}
			else
			{
				return s_detail + s_event;
			}
		}

		/// <summary>
		/// Returns the category itself when objektklassedefinisjon has a row whose upper-cased
		/// kategori matches and whose hovedtabell is 'J'; otherwise it returns "EMPTY". A null
		/// category returns "EMPTY" without querying. Single quotes are doubled before the value
		/// goes into the SQL text.
		/// </summary>
		private static string CheckMainTable(cDBConn conn, string category)
		{
			if (category != null)
			{
				string sql_main = "select kategori, hovedtabell from objektklassedefinisjon where upper(kategori) = '"
					+ category.ToUpper().Replace("'", "''") + "' and hovedtabell = 'J'";
				DataSet dataset = new DataSet();
				string s = conn.GetDataSet(ref dataset, "objektklassedefinisjon", sql_main);
				// Any status other than "OK" from GetDataSet is thrown as a cDBException.
				if (s != "OK")
				{
					throw new cDBException(s);
				}
				
				if (dataset.Tables[0].Rows.Count > 0)
				{
					return category;
				}
				else
				{
					return "EMPTY";
				}
			}
			else
			{
				return "EMPTY";
			}
		}

		/// <summary>
		/// Shorthand for the overload below, with b_subform false.
		/// </summary>
		public static cForm DetailType(cDBConn conn, cNodeType trenode, string s_event)
		{
			return DetailType(conn, trenode, s_event, false);
		}

		/// <summary>
		/// Entry point. It resolves the object and category from the node or the event, computes
		/// the key, builds the form and assigns the key to it. A cExplorerException is shown to the
		/// user and makes the method return null, so callers must handle a null form.
		/// </summary>
		public static cForm DetailType(cDBConn conn, cNodeType trenode, string s_event, bool b_subform)
		{
			
			cForm newDetail = null;

			try
			{
				string s_obj = "0";
				string s_cat = "";
				string s_cattype = "";
				string s_cattype2 = "";

				//Get necessary info about node selected from the tree view
				cNodeType tmpNode = trenode;
				if (tmpNode != null)
				{
					// Only "Get" events read the object, category and category types straight from
					// the node. Events shorter than three characters throw here.
					if (s_event.Substring(0, 3) == "Get")
					{
						s_obj = tmpNode.NodeCode;
						s_cat = tmpNode.ObjectCategory;
						s_cattype = tmpNode.ObjectCatType;
						s_cattype2 = tmpNode.ObjectCatType2;
					}
					else
					{
						s_obj = null;
					
						//Get node data from parent node if new/search node
						s_cat = tmpNode.ObjectCategory;
						// The node's category goes in as the default. GetNewCategory may keep it,
						// overwrite it or null it.
						GetNewCategory(s_event, ref s_cat, ref s_cattype);

						if (s_cat == null)
						{
							s_cat = trenode.ObjectCategory;
						}
					}

					// A missing category ends the call through the catch below.
					if (s_cat == null || s_cat.Length == 0)
					{
						throw new cExplorerException();
					}
					
				}
				else
				{
					if (s_event.Substring(0, 3) != "Get" && s_event != "ShowEmpty")
					{
						s_obj = null;
						GetNewCategory(s_event, ref s_cat, ref s_cattype);
						if (s_cat == null || s_cat.Length == 0)
						{
							throw new cExplorerException();
						}

						// Create fake node type initiated with category (from constant world node)
						if (s_event.Substring(0, 6) == "Search")
						{
							tmpNode = new cNodeType();
							tmpNode.NodeName = "";
							tmpNode.NodeType = "";
							tmpNode.NodeCode = "110";
							tmpNode.ObjectCategory = s_cat;
							tmpNode.ObjectCatType = "SEARCH";
							s_cattype = "SEARCH";
						}
					}
					else
					{
						s_obj = null;
						s_cat = "";
					}
				}

				//create the detail form
				
				if (s_event == "ShowEmpty")
				{
					// ShowEmpty skips all category logic and always yields an empty form keyed
					// "EMPTY".
					newDetail = new cEmptyForm(conn);
					newDetail.DetailType = "EMPTY";
				}
				else
				{
					string dettype = "";
					if (tmpNode != null)
					{
						dettype = GetDetailFormType(conn, s_cat, tmpNode, s_event);
					}
					else
					{
						// Same Search/New rule as GetDetailFormType, but without the
						// OBJFOLDERS/STATIC override or the main-table check.
						if (s_event.Length > 5 && 
							s_event.Substring(0, 6) == "Search")
						{
							dettype =  s_event;
						}
						else if (s_event.Length > 2 && 
							s_event.Substring(0, 3) == "New")
						{
							dettype = s_event;
						}
						else
						{
							dettype = "EMPTY";
						}
					}

					newDetail = GetDetailForm(conn, s_cat, tmpNode, s_event, b_subform);
					// A form that already reports EMPTY keeps that type; every other form takes
					// the computed key.
					if (newDetail.DetailType != "EMPTY")
					{
						newDetail.DetailType = dettype;
					}
				}
				
				newDetail.Top=10;
				newDetail.Left=10;
			}
			catch(cExplorerException ce)
			{
				// Shows the exception's message for the "NewDetail" context. Returning null tells
				// the caller no form was built.
				cUserMessage.ShowMessage(ce.JTMessage("NewDetail"));
				newDetail = null;
			}
			finally
			{
			}
			return newDetail;
		}
	}
}
