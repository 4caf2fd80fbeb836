/*
 * Works out which detail panel the explorer shows for a tree node and an event string such as
 * Get…, New… or Search…. DetailType is the entry point. It takes the category from the node for
 * Get events, or from GetNewCategory otherwise. It then asks GetDetailFormType for a string key
 * and GetDetailForm for the form instance, and stamps the key onto the form. Both of those helpers
 * branch on category, node type and event prefix, and several branches query the database to
 * confirm which table holds the object. CheckMainTable is the database fallback when the key comes
 * out EMPTY. The class keeps no fields, but the node object passed in is shared by every step, and
 * GetDetailForm can change its NodeCode.
 */
using System;
using System.Windows.Forms;

using System.Data;

using CommonLibraries.DatabaseManager;
using QuadaNix.Egenskapsbilder;
using FDVSQL;
using FDVLib;
using FDVUserMessage;
using SeldaNex;

using DateType = System.Int32;

namespace QuadaNix
{
	/// <summary>
	/// Static helpers only; every method works from its arguments, cStartData.JTAppType and
	/// database lookups.
	/// </summary>
	public class cDetails
	{
		/// <summary>
		/// Maps an event name to a category (scat) and a variant (s_var), both passed by ref. Some
		/// branches keep a non-empty scat the caller supplied, while others always overwrite it.
		/// Branches that don't mention s_var leave the caller's value. Branches are tested top to
		/// bottom, so the first match wins. s_event must not be null: an equality test tolerates
		/// null, but the first .Length or .Substring call would throw.
		/// </summary>
		public static void GetNewCategory(string s_event, ref string scat, ref string s_var)
		{
			if (s_event == "New_Equip")
			{
				// Equipment-style events fall back to U when the incoming category is empty or
				// starts with PRO, so a node from a PRO category never hands its category to a new
				// equipment object.
				if (scat == null || scat.Length == 0 || scat.StartsWith("PRO"))
				{
					scat = "U";
				}
				s_var = "STD";
			}
			else if (s_event.Length > 9 && s_event.Substring(0, 9) == "New_Equip")
			{
				if (scat == null || scat.Length == 0 || scat.StartsWith("PRO"))
				{
					scat = "U";
				}
				// Any longer event that begins with New_Equip lands here, and the variant is the
				// upper-cased remainder. For example, New_EquipArea yields AREA and New_EquipGroup
				// yields GROUP.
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
				// From here the category defaults only when the caller passed none, so creating
				// under an existing node keeps that node's category.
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
			else if (s_event == "New_BRUKSRETT")
			{
				if (scat == null || scat.Length == 0)
				{
					scat = "BRUKSRETT";
				}
			}
			else if (s_event == "New_Parkskj")
			{
				// From here on, the category is forced regardless of what the caller passed in.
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
		  else if (s_event == "New_Image" ||
             s_event == "New_ImageDB")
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
				// Same category as the other document events, but with a PHYSICAL variant instead
				// of leaving s_var unchanged.
				s_var = "PHYSICAL";
			}
			else if (s_event == "New_WorkOrder" ||
			  s_event == "New_WorkOrderFromWO" ||
			  s_event == "New_WorkOrder_Tillegg")
			{
				s_var = "++"; // Meldt i fra
				scat = "J";
			}
			else if (s_event.StartsWith("New_WorkOrderFromJobSpes"))
			{
				s_var = "JS"; // WO Meldt i fra
				scat = "J";
			}
			else if (s_event == "New_History")
			{
				s_var = "+++"; // Meldt i fra
				scat = "J";
			}
			else if (s_event.StartsWith("New_TaskPerf"))
			{
				s_var = "+++TASK"; // Meldt i fra
				scat = "J";
			}
			else if (s_event.StartsWith("New_CleanTaskPerf"))
			{
				s_var = "+++TASK"; // Meldt i fra
				scat = "J";
			}
			else if (s_event == "New_Order" ||
			  s_event == "New_Order_Tillegg" ||
			  s_event.StartsWith("New_OrderFromWO"))
			{
				s_var = "++"; // Meldt i fra
				scat = "J";
			}
			else if (s_event == "New_OrderFromJobSpes")
			{
				s_var = "JS"; // WO Meldt i fra
				scat = "J";
			}
			else if (s_event.IndexOf("New_JobSpec") > -1)
			{
				scat = "JS";
				// The test uses IndexOf rather than StartsWith, so any event containing
				// New_JobSpec matches this branch.
				if (s_event == "New_JobSpec")
				{
					s_var = "STD";
				}
				else
				{
					// Skips New_JobSpec plus one separator character. For example,
					// New_JobSpec_Pump gives PUMP, because index 12 is the P.
					s_var = s_event.Substring(12).ToUpper();
				}
			}
			else if (s_event == "New_Individ")
			{
				scat = "C";
				s_var = "STD"; // Subform type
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
			else if (s_event == "New_BehovsMeld" ||
			  s_event == "New_BehovsProvInDB")
			{
				scat = "BEHOV";
				s_var = "STD";
			}
			else if (s_event.IndexOf("New_Analysis") > -1)
			{
				scat = "ANALYSE";
				if (s_event.Length > 13)
				{
					// New_Analysis is 12 characters, so index 13 skips one separator.
					// New_Analysis_ROS gives ROS, while New_Analysis_ (length 13) falls to STD.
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
			else if (s_event == "Search_EquipBRUKSRETT")
			{
				scat = "BRUKSRETT";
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
			else if (s_event == "Search_BRUKSRETT")
			{
				scat = "BRUKSRETT";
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
			else if (s_event.Length > 5 && s_event.Substring(0, 6) == "Search")
			{
				// Generic search events take the text after "Search" plus one separator character.
				// For example, Search_Foo gives Foo.
				if (s_event.Length > 8)
				{
					scat = s_event.Substring(7);
				}
				else
				{
					// Events of 6 to 8 characters keep their category. Only an empty string
					// becomes EMPTY; a null category stays null.
					if (scat == "")
					{
						scat = "EMPTY";
					}
				}
			}
			else if (s_event.Length > 4 && s_event.Substring(0, 3) == "New")
			{
				// Generic New events take everything after the first four characters and use STD.
				// For example, New_Xyz gives category Xyz.
				scat = s_event.Substring(4);
				s_var = "STD";
			}
			else
			{
				// A null category tells DetailType that the event was not recognised. DetailType
				// then either falls back to the node's category or throws cExplorerException.
				scat = null;
			}
		}




		/// <summary>
		/// Chooses and constructs the form class for a category, node and event. The result is
		/// never null: an unmatched or disposed form is replaced by cEmptyForm at the exit label.
		/// b_subform is only passed on for category C.
		/// </summary>
		private static  cForm GetDetailForm(DatabaseHandler conn,
		  string s_cat,
		  cNodeType trenode,
		  string s_event,
		  bool b_subform)
		{

		  cForm frm = null;
			// In the ISYPark application, search events return here. UTEANL and UTEOBJ get their
			// own forms, and every other category gets a search form. If the chosen form has no
			// detail panel, an empty form is returned instead.
			if (s_event.StartsWith("Search") && cStartData.JTAppType == "ISYPark")
			{
			  if (s_cat == "UTEANL")
			  {
			    frm = new cUteAnleggForm(conn, trenode, s_cat, s_event);
			  }
          else if (s_cat == "UTEOBJ")
			  {
			    frm = new cObjectForm(conn, trenode, s_cat, s_event);
			  }
				else
				{
					frm = new cSearchForm(conn, trenode, s_cat, s_event);
				}
				if (frm != null && frm.DetPanelExists)
				{
					// Search Exists, use it!
					return frm;
				}
				else
				{
					// Search Not Exists, view empty panel
					frm = new cEmptyForm(conn);
					return frm;
				}
			}

			// All forms except searche forms
			bool bDetailFormNotExists = false;
			// Outside ISYPark, a search form is tried first. The flag is set to true when that
			// form has a panel, and in that case the category chain below is skipped and the
			// search form is kept.
			if (s_event.Length > 5 && s_event.Substring(0, 6) == "Search")
			{
				frm = new cSearchForm(conn, trenode, s_cat, s_event);
				if (frm != null && frm.DetPanelExists)
				{
					bDetailFormNotExists = true;
				}
			}
			if (!bDetailFormNotExists)
			{
				// Nodes whose type starts with ISYE are routed by node category rather than by
				// s_cat. The category passed to the form is prefixed with ISYE.
				if (trenode != null && trenode.NodeType.StartsWith("ISYE"))
				{
					if (trenode.ObjectCategory.EndsWith("_CAD") || trenode.ObjectCategory.EndsWith("_FIRE"))
					{
						frm = new cCadForm(conn, trenode, "ISYE" + s_cat, s_event);
					}
					else
					{
						frm = new cISYEPropForm(conn, trenode, "ISYE" + s_cat, s_event);
					}
					if (frm == null || frm.IsDisposed)
					{
						frm = new cEmptyForm(conn);
					}
				}
				else if (s_cat == "U" ||
					s_cat == "R" ||
					s_cat == "EIENDOM" ||
					s_cat == "K" ||
					s_cat == "BOK" ||
					s_cat == "ADM" ||
					s_cat == "BRUKSRETT" ||
					s_cat == "DP" ||
					(s_cat == "RCM" && trenode != null && trenode.NodeType == "UTSTYR")
					)
				{
				  if (s_cat == "R" || s_cat == "K")
				  {
				    // Warrant and contract nodes above level 3 are folders. Only a "New" event
				    // opens an editor there. A missing node counts as level 0.
				    if (trenode == null || trenode.NodeLevel < 3)
				    {
				      if (s_event.Length > 2 && s_event.Substring(0, 3) == "New")
				      {
				        frm = new cEquipForm(conn, trenode, s_cat, s_event);
				      }
				      else
				      {
				        frm = new cEmptyForm(conn);
				      }
				      // Jumps straight to the exit check and skips the general equipment form
				      // below.
				      goto exit;
				    }
				  }
					// Covers U, EIENDOM, BOK, ADM, BRUKSRETT, DP, RCM under an UTSTYR node, and R
					// or K at level 3 or deeper.
					frm = new cEquipForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "M")
				{
					frm = new cEmptyForm(conn);
				}
        else if (s_cat == "MD")
				{
          frm = new cEmptyForm(conn);
        }
        else if (s_cat == "MDM")
        {
          frm = new cEmptyForm(conn);
        }
				else if (trenode!= null && trenode.NodeType == "USERQUERY")
				{
					frm = new cEmptyForm(conn);
				}
				else if (s_cat == "D" || 
                    s_cat == "I" ||
                    s_cat == "DOKMAL")
				{
					if (s_event == "New_ImageDB" ||
						  s_event == "New_DocDB" ||
						  s_event == "New_DocLink")
					{
						if (trenode != null)
						{
							// This sets NodeCode on the node object itself. The object passed into
							// DetailType is the same one, so the caller sees the change.
							trenode.NodeCode = "0";
						}
					}
					frm = new cDocForm(conn, trenode, s_cat, s_event);
				}
				else if ((s_cat == "J" ||
				  s_cat == "HISTSOK") && trenode != null)
				{
					// Substring(0, 3) needs an event of at least three characters. Only an
					// ESTIMATEDJOB node opened with a Get event shows the job specification;
					// everything else in J opens the work order form under category J.
					if (trenode != null &&
					  trenode != null && trenode.NodeType == "ESTIMATEDJOB" &&
					  s_event.Substring(0, 3) == "Get")
					{
						frm = new cJobSpecificationForm(conn, trenode, s_cat, s_event, false);
					}
					else
					{
					  frm = (cForm)new cWorkOrderForm(conn, trenode, "J", s_event);
					}
				}
				else if (s_cat == "J" && trenode == null)
				{
					frm = new cWorkOrderForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "JS" ||
				  s_cat == "JSSOK")
				{
					// No form is created for a JS search in ISYPark, so frm keeps its earlier
					// value and the exit check decides what is returned.
					if (cStartData.JTAppType != "ISYPark" ||
					  !s_event.StartsWith("Search"))
					{
						frm = (cForm)new cJobSpecificationForm(conn, trenode, "JS", s_event, false);
					}
				}
				else if (s_cat == "C")
				{
					frm = new cEquipForm(conn, trenode, s_cat, s_event, b_subform);
				}
				else if (s_cat == "F")
				{
					frm = new cDefectForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "A")
				{
					frm = new cDefectForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "T")
				{
					frm = new cConditionForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "TR")
				{
					frm = new cConditionReadingForm(conn, trenode, s_cat, s_event);
				}
        else if (s_cat == "CONC")
        {
          frm = new cConceptTextForm(conn, trenode, s_cat, s_event);
        }
        else if (s_cat == "TRJS")
				{
					frm = new cJSConditionReadingForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "BILAG" ||
                 s_cat == "KOST" ||
                 s_cat == "KOSTNAD" ||
          s_cat == "KONTELEM")
				{
					frm = new cInvoiceForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "QUAL")
				{
					frm = new cQualificationsForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "DBJOBS")
				{
					frm = new cDBJobsForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "M_A" ||
				  s_cat == "PTASK")
				{
					frm = new cJobSpecificationForm(conn, trenode, s_cat, s_event, true);
				}
				else if (s_cat == "JP")
				{
					frm = new cForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "LEV")
				{
					frm = new cSupplierForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "PROSJ")
				{
					frm = new cProjectForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "LAGER")
				{
					frm = new cStoreForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "RESDEL")
				{
					frm = new cArticleForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "RESSURS")
				{
					frm = new cResourceForm(conn, trenode, s_cat, s_event);
				}
        else if (s_cat == "JSRESSURS")
        {
          frm = new cResourceForm(conn, trenode, s_cat, s_event);
        }
        else if (s_cat == "ANMODN" ||
				  s_cat == "BESTORDER")
				{
					frm = new cOrderForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "BEHOV")
				{
					frm = new cRequirementForm(conn, trenode, s_cat, s_event);
				}
              
				else if (s_cat == "GROV")
				{
				}
				else if (s_cat == "CAD")
				{
					frm = new cCadForm(conn, trenode, "CAD", s_event);
				}
				else if (s_cat == "ANALYSE")
				{
					// Only cost-type analysis nodes get a form. Other analysis nodes leave frm
					// unchanged for the exit check.
					if (trenode != null && trenode.ObjectCatType == "KOST")
					{
						frm = new cCostAnalysis(conn, trenode, s_cat, s_event);
					}
				}
				else if (s_cat == "PERS")
				{
					frm = new cPersonDetailForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "B" ||
				  s_cat == "P" ||
				  s_cat == "BRUKERE")
				{
					frm = new cUserForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "MDGRAPHIC")
				{
					frm = new cMaleDGraphicForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "MDSKJEMA")
				{
					frm = new cMaleDSchemaForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "FEEDBACK_JS")
				{
					frm = (cForm)new cJobSpecificationForm(conn, trenode, "JS", s_event, false);
				}
				else if (s_cat == "MDCHART")
				{
					// This reads the node's ObjectCatType directly, so the branch relies on a node
					// being present.
					if (trenode.ObjectCatType == "PROPERTYVIEW")
					{
						frm = new cMaleDCurveForm(conn, trenode, s_cat, s_event);
					}
					else
					{
						frm = new cMaleDChartForm(conn, trenode, s_cat, s_event);
					}
				}
				else if (s_cat == "TOOL")
				{
					frm = new cToolForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "KVSKJ")
				{
					frm = new cJTKvittSkjemaForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "PROTRANSS" ||
				  s_cat == "PROTRANSK" ||
					s_cat == "PROTRANS")
				{
					frm = new ProTransForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "PRORETTIGHET")
				{
					frm = new ProRettighetForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "PROBLD")
				{
					frm = new BygningUI(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "TILTAK")
				{
					frm = new cTiltakForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "UTEANL")
				{
					frm = new cUteAnleggForm(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "PROBLDROM")
				{
					frm = new RomUI(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "PROBLDFLAT")
				{
					frm = new LeilighetUI(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "PROBLDFLOOR")
				{
					frm = new FloorUI(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "MVNDCON")
				{
					frm = new AvtaleUI(conn, trenode, s_cat, s_event);
				}
				else if (s_cat == "CADRULE")
				{
					frm = new CadRuleForm(conn, trenode, s_cat, s_event);
				}
                else if (s_cat == "CADIMPRULE")
                {
                    frm = new CadImportRuleForm(conn, trenode, s_cat, s_event);

                }
                else if (s_cat == "PROGROUND")
				{
					// This form is built without the database handler.
					frm = new GrunnEiendomUI(trenode, s_event, false);
				}
				else if (s_cat == "PROLAND")
				{
				}
				else if (s_cat == "MWORKSHOP")
				{
					frm = new CleaningTeamUI(conn, trenode, s_cat, s_event);
				}
        else if (s_cat == "FTADAMLIST")
        {
          frm = new ConditionRegistrationUI(conn, trenode, s_cat, s_event);
        }
        else if (trenode != null && trenode.NodeType !=null && trenode.NodeType.ToUpper() == "OBJFOLDERS")
				{
					frm = new cEmptyForm(conn);
				}
				else if (trenode != null && trenode.NodeType != null && trenode.NodeType.ToUpper() == "STATIC")
				{
					frm = new cStaticForm(conn, trenode, s_cat, s_event);
				}
				else
				{
					string sCategory = s_cat;
					// A trailing SOK is dropped before building the generic object form. For
					// example, XYZSOK becomes XYZ.
					if (s_cat.EndsWith("SOK"))
					{
						sCategory = s_cat.Substring(0, s_cat.Length-3);
					}
					if (s_event.StartsWith("Search") && sCategory == "JS" && cStartData.JTAppType == "ISYPark")
					{
						trenode.ObjectCatType = "PRKSKJ";
					}
					frm = new cObjectForm(conn, trenode, sCategory, s_event);
				}
			}

			// Every path ends here. A null form, or one that disposed itself during construction,
			// is replaced so the caller always receives a usable form.
			exit:

			if (frm == null | (frm != null && frm.IsDisposed))
			{
				frm = new cEmptyForm(conn);
			}
			return frm;
		}


		/// <summary>
		/// Get DetailFormType from event and Search for correct detailPanel
		/// </summary>
		/// <returns>DetailFormType</returns>
		public static string GetDetailFormType(DatabaseHandler conn, 
			string s_cat,
			cNodeType trenode,
			string s_event)
		{
			// These defaults apply when there is no node: object id "0", node type "NULL" and
			// level 0.
			string s_objectid = "0";
			string s_nodetype = "NULL";
			string s_category = "";
			string s_objecttype = "";
			string s_detailformtype = "";
			int n_nodeLevel = 0;
			if (trenode != null)
			{
				s_objectid = trenode.NodeCode;
				s_nodetype = trenode.NodeType;
				s_category = trenode.ObjectCategory;
				s_objecttype = trenode.ObjectCatType;
				n_nodeLevel = trenode.NodeLevel;
			}
			// New and Search events use the event itself as the key. The event is appended again
			// at the end, so Search_Equip becomes Search_EquipSearch_Equip unless the node type
			// overrides it at exit.
			if (s_event.Length > 5 && s_event.Substring(0, 6) == "Search")
			{
				s_detailformtype = s_event;
			}
			else if (s_event.Length > 2 && s_event.Substring(0, 3) == "New")
			{
				s_detailformtype = s_event;
			}
			else if (s_nodetype == "USERQUERY")
			{
				s_detailformtype = "EMPTY";
			}
			else if (s_nodetype == "OBJFOLDERS")
			{
				s_detailformtype = "EMPTY";
			}
			else if (s_cat == "LEV")
			{
				s_detailformtype = "SUPPLIER";
			}

			else if (s_cat == "PROSJ")
			{
				s_detailformtype = "PROJECT";
			}

			else if (s_cat == "D")
			{
				// The document key is used only when the object's table lookup confirms the
				// document table. Otherwise the key stays EMPTY and the main-table fallback at the
				// end decides.
				if (cObject.GetObjectTable(conn, s_objectid, s_cat) == "t110dok_dokument")
				{
					s_detailformtype = "DOC" + s_objecttype;
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "I")
			{
				if (trenode != null && 
                     cObject.GetObjectTable(conn, s_objectid, s_cat) == "t110dok_dokument")
				{
					if (trenode != null)
					{
						s_detailformtype = "IMAGE" + s_objecttype;
					}
					else
					{
						s_detailformtype = "IMAGE";
					}
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "DOKMAL")
			{
				if (trenode != null &&
                     cObject.GetObjectTable(conn, s_objectid, s_cat) == "t110dok_dokument")
				{
					if (trenode != null)
					{
						s_detailformtype = "DOKMAL" + s_objecttype;
					}
					else
					{
						s_detailformtype = "DOKMAL";
					}
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "U" ||
				s_cat == "BRUKSRETT" ||
				s_cat == "R" ||
				s_cat == "EIENDOM" ||
				s_cat == "K" ||
				s_cat == "BOK" ||
				s_cat == "ADM" ||
				s_cat == "DP")
			{
				// For BRUKSRETT, R and K, nodes above level 3 (including a missing node, which
				// counts as level 0) get no panel and skip straight to the exit handling.
				if (s_cat == "BRUKSRETT" || s_cat == "R" || s_cat == "K")
				{
					if (n_nodeLevel < 3)
					{
						s_detailformtype = "EMPTY";
						goto exit;
					}
				}
				// Every EIENDOM path produces the same key, whatever IsPhysicalEquipment holds.
				if (s_cat == "EIENDOM")
				{
					if (trenode != null)
					{
						if (trenode.IsPhysicalEquipment == "J")
						{
							s_detailformtype = "EIENDOM";
						}
						else
						{
							s_detailformtype = "EIENDOM";
						}
					}
					else
					{
						s_detailformtype = "EIENDOM";
					}
				}
				else if (cObject.GetObjectTable(conn, s_objectid, s_cat).IndexOf("utstyr") > -1)
				{
					// The key combines category, object type and node level. For example, category
					// U with object type S at level 2 gives OBJEKTUS2, and the event is appended
					// at the end.
					s_detailformtype = "OBJEKT" + s_cat + s_objecttype + n_nodeLevel.ToString();
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "M")
			{
				s_detailformtype = "EMPTY";
			}
			else if (s_cat == "MD")
			{
				s_detailformtype = "EMPTY";
			}
			else if (s_cat == "MDM")
			{
				s_detailformtype = "EMPTY";
			}
			else if (s_cat == "M_JMAL")
			{
				s_detailformtype = "EMPTY";
			}
			else if (s_cat == "J" && trenode != null)
			{
				// Estimated-job nodes opened with Get check the job specification table first,
				// then the work order table.
				if (trenode != null && s_nodetype == "ESTIMATEDJOB" && s_event.Substring(0, 3) == "Get")
				{
					if (s_objectid.Length > 0 && cObject.GetObjectTable(conn, s_objectid, "JS") == "t29jobb_spesifikasjon")
					{
						s_detailformtype = "JOBSPECIFICATION" + s_objecttype;
					}
					else if (cObject.GetObjectTable(conn, s_objectid, s_cat) == "t24jobb_historikk")
					{
						s_detailformtype = "WORKORDER" + s_objecttype;
					}
					else
					{
						s_detailformtype = "EMPTY";
					}
				}
				else if (cObject.GetObjectTable(conn, s_objectid, s_cat) == "t24jobb_historikk")
				{
					s_detailformtype = "WORKORDER" + s_objecttype;
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "J" && trenode == null)
			{
				// Without a node, the lookup uses object id "0" and the key is always WORKORDERJ.
				if (cObject.GetObjectTable(conn, "0", s_cat) == "t24jobb_historikk")
				{
					s_detailformtype = "WORKORDERJ";
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "JS")
			{
				if (cObject.GetObjectTable(conn, s_objectid, s_cat) == "t29jobb_spesifikasjon")
				{
					s_detailformtype = "JOBSPECIFICATION" + s_objecttype;
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "C")
			{
				string s_objectid_err = s_objectid;
				// For SUBFORM nodes, the node code is treated as a function object id. The
				// matching t243individ row supplies the id that is actually checked. A non-numeric
				// code or a failed query gives EMPTY.
				if (s_objecttype == "SUBFORM")
				{
					int n_subobjectid = 0;
					long n_funcobjectid;
					if (!long.TryParse(s_objectid_err, out n_funcobjectid) ||
					  conn.GetInteger("select objectid from t243individ where funksjon_objectid = " + n_funcobjectid.ToString(),
					  ref n_subobjectid) != "OK")
					{
						s_detailformtype = "EMPTY";
					}
					else
					{
						s_objectid_err = n_subobjectid.ToString();
					}
				}
				if (s_detailformtype != "EMPTY")
				{
					if (cObject.GetObjectTable(conn, s_objectid_err, s_cat) == "t243individ")
					{
						// The key is the node's object type itself, for example SUBFORM, not a
						// prefixed name.
						s_detailformtype = s_objecttype;
					}
					else
					{
						s_detailformtype = "EMPTY";
					}
				}
			}
			else if (s_cat == "F")
			{
				if (cObject.GetObjectTable(conn, s_objectid, s_cat) == "t119feil")
				{
					// Defect and non-conformance keys append the object id, not the object type.
					// For example, object 42 gives DEFECT42.
					s_detailformtype = "DEFECT" + s_objectid;
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "A")
			{
				if (cObject.GetObjectTable(conn, s_objectid, s_cat) == "t119feil")
				{
					s_detailformtype = "NONCONF" + s_objectid;
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat != null && s_cat.StartsWith("PARK"))
			{
				s_detailformtype = s_cat;
			}
			else if (s_cat == "LAGER")
			{
				s_detailformtype = "LAGER";
			}
			else if (s_cat == "RESDEL")
			{
				s_detailformtype = "RESDEL";
			}
			else if (s_cat == "RESSURS")
			{
				s_detailformtype = "RESSURS";
			}
			else if (s_cat == "JSRESSURS")
			{
				s_detailformtype = "JSRESSURS";
			}
			else if (s_cat == "ANMODN")
			{
				s_detailformtype = "ANMODN" + s_objecttype;
			}
			else if (s_cat == "BESTORDER")
			{
				s_detailformtype = "BESTORDER" + s_objecttype;
			}
			else if (s_cat == "BEHOV")
			{
				s_detailformtype = "BEHOV";
			}
			else if (s_cat == "ANALYSE")
			{
				s_detailformtype = "ANALYSE" + s_objecttype;
			}
			else if (s_cat == "GROV")
			{
				// Without a node, GROV yields ANALYSEGROV; with a node, only physical equipment
				// (J) does.
				if (trenode != null && trenode.IsPhysicalEquipment != "J")
				{
					s_detailformtype = "EMPTY";
				}
				else
				{
					s_detailformtype = "ANALYSEGROV";
				}
			}
			else if (s_cat == "CAD")
			{
				s_detailformtype = "CAD";
			}
			else if (s_cat == "PERS")
			{
				s_detailformtype = "PERSON";
			}
			else if (s_cat == "B" || s_cat == "P" || s_cat == "BRUKERE")
			{
				s_detailformtype = "USER";
			}
			else if (s_cat == "TOOL")
			{
				s_detailformtype = "TOOL";
			}
			else if (s_cat == "T")
			{
				if (cObject.GetObjectTable(conn, s_objectid, s_cat).IndexOf("t160tilstander") > -1)
				{
					s_detailformtype = "CONDITION" + s_objecttype;
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "TRJS")
			{
				if (cObject.GetObjectTable(conn, s_objectid, s_cat) == "t246js_tilstander")
				{
					s_detailformtype = "JSCONDITIONREADING";
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "BILAG" || s_cat == "KONTELEM")
			{
				if (cObject.GetObjectTable(conn, s_objectid, s_cat) == "t155konteringsbilag")
				{
					s_detailformtype = "INVOICE";
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "KOST" || s_cat == "KOSTNAD")
			{
				if (cObject.GetObjectTable(conn, s_objectid, s_cat) == "t155konteringsbilag")
				{
					s_detailformtype = "COST";
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "QUAL")
			{
				s_detailformtype = "QUALIFICATIONS";
			}
			else if (s_cat == "DBJOBS")
			{
				s_detailformtype = "DBJOBS";
			}
			else if (s_cat == "JTMT")
			{
				s_detailformtype = "JTMT";
			}
			else if (s_cat == "M_A" ||
			  s_cat == "PTASK")
			{
				if (cObject.GetObjectTable(conn, s_objectid, "M_A") == "t29jobb_spesifikasjon")
				{
					s_detailformtype = "JOBTEMPLATE";
				}
				else
				{
					s_detailformtype = "EMPTY";
				}
			}
			else if (s_cat == "JP")
			{
				s_detailformtype = "SEARCH";
			}
			else if (s_cat == "MDSKJEMA")
			{
				s_detailformtype = "MDSKJEMA";
			}
			else if (s_cat == "MDCHART")
			{
				s_detailformtype = "MDCHART";
			}
			else if (s_cat == "MDGRAPHIC")
			{
				s_detailformtype = "MDGRAPHIC";
			}
			else if (s_nodetype.ToUpper() == "OBJFOLDERS")
			{
				s_detailformtype = "EMPTY";
			}
			else if (s_nodetype.ToUpper() == "STATIC")
			{
				s_detailformtype = "STATIC";
			}
			else
			{
				s_detailformtype = "EMPTY";
			}
			// OBJFOLDERS and STATIC node types override whatever key was chosen above, including
			// keys from New and Search events and from the level check's jump.
			exit:
			if (s_nodetype.ToUpper() == "OBJFOLDERS")
			{
				s_detailformtype = "EMPTY";
			}
			else if (s_nodetype.ToUpper() == "STATIC")
			{
				s_detailformtype = "STATIC";
			}
			
			// Check if category has its own main table
			if (s_detailformtype == "EMPTY")
			{
				// The fallback uses the node's own ObjectCategory, not s_cat. With no node, that
				// category is empty, which CheckMainTable answers with EMPTY.
				s_detailformtype = CheckMainTable(conn, s_category);
			}
			
			if (s_detailformtype == "EMPTY" || s_detailformtype == "STATIC")
			{
				return s_detailformtype;
			}

			// EMPTY and STATIC are returned bare. Every other key gets the event appended, for
			// example INVOICE followed by the Get event's name.
			return s_detailformtype + s_event;
		}

		/// <summary>
		/// Returns the category unchanged when objektklassedefinisjon marks it as having its own
		/// main table (hovedtabell = 'J'), and EMPTY otherwise or when the category is null.
		/// </summary>
		private static string CheckMainTable(DatabaseHandler conn, string category)
		{
			if (category != null)
			{
				// The category match ignores case, and single quotes are doubled so the value
				// stays inside the SQL string literal.
				string sql = "select kategori, hovedtabell " +
					"from objektklassedefinisjon " +
					"where upper(kategori) = '"+category.ToUpper().Replace("'", "''")+"' and hovedtabell = 'J'";

				DataSet ds = new DataSet();
				string s_ret = conn.GetDataSet(ds, "objektklassedefinisjon", sql);
				// A failed query throws instead of returning EMPTY. DetailType does not catch this
				// exception type.
				if (s_ret != "OK")
					throw new DatabaseException(s_ret);

				// Any matching row is enough. The category is returned in the caller's original
				// casing.
				if (ds.Tables[0].Rows.Count > 0)
					return category;
				else
					return "EMPTY";
			}
			else
			{
				return "EMPTY";
			}
		}


	  /// <summary>
	  /// Convenience overload for callers that never open a subform.
	  /// </summary>
	  public static cForm DetailType(DatabaseHandler conn, cNodeType trenode,
	    string s_event)
	  {
	    return DetailType(conn, trenode, s_event, false);
	  }

		/// <summary>
		/// Builds the detail form for a node and event, positions it, and labels it with the
		/// detail-type key. It returns null only when the category cannot be resolved, after
		/// showing a message. Events are compared with Substring(0, 3), so they must be at least
		/// three characters long.
		/// </summary>
		public static cForm DetailType(DatabaseHandler conn, cNodeType trenode, 
		  string s_event, bool b_subform)
		{
			cForm frm = null;
			try
			{
        string s_cat = "";
				string s_objecttype = "";

				cNodeType trenodeLoc = trenode;
				if (trenodeLoc != null)
				{
					// For Get events, the category and object type come straight from the node and
					// GetNewCategory is not consulted.
					if (s_event.Substring(0, 3) == "Get")
					{
						string sObjectid = trenodeLoc.NodeCode;
						s_cat = trenodeLoc.ObjectCategory;
						s_objecttype = trenodeLoc.ObjectCatType;
						string sObjecttype2 = trenodeLoc.ObjectCatType2;
					}
					else
					{
						s_cat = trenodeLoc.ObjectCategory;
						// The node's category is passed in so GetNewCategory can keep it for
						// events that only fill in a missing category.
						GetNewCategory(s_event, ref s_cat, ref s_objecttype); // Returnerer s_cat og eventuelt subtype s_objecttype
						if (s_cat == null)
						{
							// An unrecognised event falls back to the node's own category.
							s_cat = trenode.ObjectCategory;
						}
					}
					if (s_cat == null || s_cat.Length == 0)
					{
						// An empty category ends the whole call in the catch below, which shows a
						// message and returns null.
						throw new cExplorerException();
					}
				}
				else if (s_event.Substring(0, 3) != "Get" && s_event != "ShowEmpty")
				{
					// With no node, the category starts empty, so only events GetNewCategory
					// recognises can proceed.
					GetNewCategory(s_event, ref s_cat, ref s_objecttype);
					if (s_cat == null || s_cat.Length == 0)
					{
						throw new cExplorerException();
					}
					if (s_event.Substring(0, 6) == "Search")
					{
						// A search with no selected node gets a freshly built node carrying the
						// resolved category and object type SEARCH, so GetDetailFormType and
						// GetDetailForm take their node-based paths.
						trenodeLoc = new cNodeType();
						trenodeLoc.NodeName = "";
						trenodeLoc.NodeType = "";
						trenodeLoc.NodeCode = "110";
						trenodeLoc.ObjectCategory= s_cat;
						trenodeLoc.ObjectCatType = "SEARCH";
						s_objecttype = "SEARCH";
					}
				}
				else
				{
					// A "Get" or "ShowEmpty" event with no node has no category. For "Get",
					// GetDetailForm then falls through to its generic branch.
					s_cat = "";
				}

				if (s_event == "ShowEmpty")
				{
					frm = new cEmptyForm(conn);
					frm.DetailType = "EMPTY";
				}
				else
				{
					string s_detailtype_mod = "";
					if (trenodeLoc != null)
					{
						// The key is computed before the form is built. GetDetailForm may reset
						// the node's NodeCode afterwards, which does not affect this key.
						s_detailtype_mod = GetDetailFormType(conn, s_cat, trenodeLoc, s_event);
					}
					else if (s_event.Length > 5 && s_event.Substring(0, 6) == "Search")
					{
						s_detailtype_mod = s_event;
					}
					else if (s_event.Length > 2 && s_event.Substring(0, 3) == "New")
					{
						s_detailtype_mod = s_event;
					}
					else
					{
						s_detailtype_mod = "EMPTY";
					}

					frm = GetDetailForm(conn, s_cat, trenodeLoc, s_event, b_subform);
					// A form that already reports EMPTY keeps that label, so an empty panel never
					// carries the computed key.
					if (frm.DetailType != "EMPTY")
					{
						frm.DetailType = s_detailtype_mod;
					}
				}
				// Every form returned from this method is placed at the same offset.
				frm.Top = 10;
				frm.Left = 10;

			}
			catch (cExplorerException p)
			{
        // Only cExplorerException is caught here. Other exceptions, including the
        // DatabaseException from CheckMainTable, propagate to the caller.
        cUserMessage.ShowMessage(p.DatabaseMessage("NewDetail"));
				frm = null;
			}
			return frm;
		}
	}
}
