/*
 * Produces display values for grid cells that are not plain columns. GetDSPValue looks at a cell's
 * field type and DSP text, then routes to one of several sources: an icon lookup, a document
 * image, a select statement filled from the row (GetSelectValue), or a keyword handled by the long
 * dispatch in GetSpecialValue. Most lookups go through the DatabaseHandler given at construction,
 * and GetSpecialValue yields empty strings while that handler is null. Several public double
 * fields carry totals from one call to the next on the same instance, so the order in which
 * columns are evaluated matters. The static image list, icon index table and combo value cache are
 * shared by every instance and are filled lazily; datacell_BeforePrint runs the same path for
 * report printing.
 */
using System;
using System.Data;
using System.Collections;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms;
using System.Drawing;
using FDVLib;
using FDVUserMessage;
using FDVSQL.Objektklasser;

namespace FDVSQL
{
	#region --- Grid Support Class ----

	/// <summary>
	/// Holds per-grid settings (grid type, category, object id, folder view) and the connection,
	/// plus scratch totals that some keywords write and later keywords read. Dispose releases only
	/// the connection reference.
	/// </summary>
	public class GridSupport : IDisposable
	{
		public bool b_fetchunbound = true;
		/// <summary>
		/// Exposed through UpdatedFromTree and passed to cCommonSQL.EquipmentName only by the
		/// UTSTYR_NAVN keyword.
		/// </summary>
		protected bool b_updatefromtree = false;
		/// <summary>
		/// When true, GetDSPValue ignores the data row and fills only DSP_IMAGE cells, using the
		/// current node's code as the document objectid.
		/// </summary>
		protected bool b_folderview = false;
        protected bool b_foldericonfromdb = false;
		/// <summary>
		/// The categories JS, M_A and PTASK make ENH_PRIS and TOT_PRIS skip the row's status check
		/// and read the timer and antall columns instead of the estimate columns.
		/// </summary>
		public string s_gridcategory = String.Empty;
		/// <summary>
		/// Compared against HENDELSE, HENDELSER, HISTORY_U and the PRIV_O_ grid types to choose
		/// status and object name handling; also passed to cFunctions.GetNodeIcon.
		/// </summary>
		public string s_gridtype = String.Empty;
		public string s_gridobjectid = String.Empty;
		/// <summary>
		/// Null until a constructor sets it and cleared again by Dispose; while it is null,
		/// GetSpecialValue returns String.Empty for every keyword.
		/// </summary>
		protected DatabaseHandler activeconn = null;
		/// <summary>
		/// Scratch value shared between keywords. ENH_PRIS and TOT_PRIS store the resolved unit
		/// price here, FORBRUK_TOT stores its sum, and RESTBUDSJETT_OBJ subtracts whatever was
		/// stored last. The value survives from one row to the next, so a branch that does not
		/// refresh it reuses the previous row's figure.
		/// </summary>
		public double d_unitprice = 0;
		/// <summary>
		/// Read only by RESTBUDSJETT_AKK. Nothing in this class assigns it, so callers set this
		/// public field before that keyword is evaluated.
		/// </summary>
		public double d_accConsumed = 0;
		/// <summary>
		/// Set by BUDSJETT_AKK and read by RESTBUDSJETT_AKK. The budget column has to be evaluated
		/// first for the remainder to belong to the same row.
		/// </summary>
		public double d_accbudget = 0;
		/// <summary>
		/// Set by FORBRUK_OBJ_PALOPT and included in the FORBRUK_TOT sum.
		/// </summary>
		public double d_inccuredCons = 0;
		/// <summary>
		/// Along with d_ordredCons, this is read only by FORBRUK_TOT and never assigned in this
		/// class, so the sum uses whatever callers put into these public fields.
		/// </summary>
		public double d_plannedCons = 0;
		public double d_ordredCons = 0;
		public bool b_card = false;
        public bool b_layout = false;
        /// <summary>
        /// When true, picture documents are loaded at full size rather than as list thumbnails.
        /// </summary>
        public bool b_fromreport = false;
        /// <summary>
        /// Static and shared by all instances. It is created together with ht_listIcons on the
        /// first GetNodeIndex call and stays null until then.
        /// </summary>
        public static ImageList listImages = null;
        /// <summary>
        /// Maps an icon name to an IconNames entry whose Indeks is that image's position in
        /// listImages, so the two structures have to be changed together.
        /// </summary>
        public static Hashtable ht_listIcons = null;
        /// <summary>
        /// Lazily created cache of decoded combo lists, keyed by keyword, "-" and language suffix.
        /// TOOL_STATUS uses it so the message text is decoded once per language while the cache
        /// lives.
        /// </summary>
        public static Hashtable ht_combovalues = null;

		/// <summary>
		/// Leaves activeconn null, so GetSpecialValue returns String.Empty for an instance built
		/// this way.
		/// </summary>
		public GridSupport()
		{
		}

		/// <summary>
		/// Shortcut for a grid with no category, no object id and folder view off.
		/// </summary>
		public GridSupport( DatabaseHandler conn, string sGridtype ):this( conn, sGridtype, null, null, false)
		{
		}

		public GridSupport( DatabaseHandler conn, string sGridtype, string sGridcategory, string sGridobjectid, bool b_fv)
		{
            activeconn = conn;
            b_folderview = b_fv;
            s_gridcategory = sGridcategory;
            s_gridobjectid = sGridobjectid;
			s_gridtype = sGridtype;
		}

        /// <summary>
        /// Builds a node from a subform type written as category_cattype. The text before the first
        /// underscore becomes ObjectCategory and the rest becomes ObjectCatType; with no
        /// underscore, or one at position 0, the whole text is the category and the type is STD.
        /// Only the SUBFORM cat type keeps s_panobjid as NodeCode, and every other type gets "0".
        /// Example: "X_SUBFORM" with id "15" gives category X, type SUBFORM and code 15, while
        /// "A_B_C" gives category A, type B_C and code 0.
        /// </summary>
        public static cNodeType GetSubFormNode(string s_subformtype, string s_panobjid)
        {
            string s_cat = s_subformtype;
            string s_cattp = "STD";
            int n_indx = s_subformtype.IndexOf("_");
            if (n_indx > 0)
            {
                s_cat = s_subformtype.Substring(0, n_indx);
                s_cattp = s_subformtype.Substring(n_indx + 1);
            }
            else
            {
                s_cattp = "STD";
            }
            cNodeType node = new cNodeType();
            node.NodeName = "NodeNavn";
            node.NodeType = s_subformtype;
            node.ObjectCategory = s_cat;
            node.ObjectCatType = s_cattp;
            if (node.ObjectCatType == "SUBFORM")
            {
                node.NodeCode = s_panobjid;
            }
            else
                node.NodeCode = "0";
            return node;

        }

		#region -- Properties --
		
		public bool UpdatedFromTree 
		{
			get
			{
				return b_updatefromtree;
			}
			set
			{
				b_updatefromtree = value;
			}
		}

		public string GridType
		{
			get{return s_gridtype;}
			set{s_gridtype = value;}
		}

		#endregion
		
	
		#region --- Special Grid Data ---


		/// <summary>
		/// Resolves a computed cell value from the keyword in sSQL, testing a fixed chain in which
		/// the first match wins. LEVELNAVN_K, GETWEEK and INTERVAL_ match anywhere in the text; all
		/// other keywords need an exact match. sFieldName matters only to OBJEKT_NAVN and
		/// GET_UTS_TEKN, and b_update and newvalue only to GYLDIGREV and the condition-name
		/// keywords. Branches inside try blocks mostly fall back to an empty value (GETWEEK falls
		/// back to 0). The other branches let exceptions, such as one for a missing column, reach
		/// the caller.
		/// </summary>
		public object GetSpecialValue(string sFieldName, DataRow currentDataRow, string sSQL, bool b_update, object newvalue )			
		{

			// Starting value. Any branch that assigns nothing, such as a lookup that finds no
			// related row, returns this empty string.
			object returnblock = String.Empty; 
		
			if (activeconn != null)
			{
				// Object ids are normalised with cFunctions.ObjectIdToString. An empty result or
				// "0" means there is no equipment, which gives an empty cell without a database
				// call; the same guard recurs in the other equipment-name keywords. This branch is
				// the only one that forwards b_updatefromtree.
				if ( sSQL == "UTSTYR_NAVN")
				{ 
					string sEquipment = cFunctions.ObjectIdToString( currentDataRow["objid"] );			
					if (sEquipment.Length > 0 && sEquipment != "0")
					{
						returnblock = cCommonSQL.EquipmentName(activeconn, sEquipment, this.b_updatefromtree); 
					}
					else 
						returnblock = ""; 
				}
				else if ( sSQL == "NO_ACTWO")
				{
                    // Unlike most branches, this one checks that the objid column exists, so grids
                    // without it get an empty cell instead of an exception.
                    if (currentDataRow.Table.Columns.Contains("objid"))
                    {
                        string sEquipment = cFunctions.ObjectIdToString(currentDataRow["objid"]);
                        if (sEquipment.Length > 0 && sEquipment != "0")
                        {
                            returnblock = cCommonSQL.NoofActiveWorkOrders(activeconn, sEquipment);
                        }
                        else
                            returnblock = "";
                    }
                    else
                        returnblock = "";
                    
				}
				else if ( sSQL == "UTSTYR_NAVNF")
				{
		    		try
					{
						// With the EBA module active, the full path comes from an ISYParentObject
						// built from the row. Otherwise EquipmentName is called with extra flags
						// and the row itself. Any exception on either path yields an empty string.
						if (cStartData.CheckModule("EBA"))
                        {
                            ISYParentObject oNode = new ISYParentObject( currentDataRow, false);
                            returnblock = oNode.FullPathName;
                        } 
                        else
			            {
				            string sEquipment = cFunctions.ObjectIdToString( currentDataRow["objid"] );			
				            if (sEquipment.Length > 0 && sEquipment != "0")
				            {
					            returnblock = cCommonSQL.EquipmentName( activeconn, sEquipment, false, true, currentDataRow ); 
				            }
				            else 
					            returnblock = ""; 
			            }
			        }
			        catch
					{
						returnblock = "";
					}
				}
				else if ( sSQL == "FTA_BD")
				{
					try
					{
						// Same lookup as UTSTYR_NAVN, but keyed by objinf_id, with false as the
						// tree flag, and with errors turned into an empty cell.
						string sEquipment = cFunctions.ObjectIdToString( currentDataRow["objinf_id"] );			
						if (sEquipment.Length > 0 && sEquipment != "0")
						{
							returnblock = cCommonSQL.EquipmentName( activeconn, sEquipment, false );
						}
						else 
							returnblock = "";
					}
					catch
					{
						returnblock = "";
					}
				}
				else if ( sSQL == "PARENTUTSTYR_NAVN")
				{
					try
					{
						// Names the parent equipment stored in parent_objid; exceptions give an
						// empty cell.
						string sEquipment = cFunctions.ObjectIdToString( currentDataRow["parent_objid"] );			
						if (sEquipment.Length > 0 && sEquipment != "0")
						{
							returnblock = cCommonSQL.EquipmentName( activeconn, sEquipment, false );
						}
						else 
							returnblock = "";
					}
					catch
					{
						returnblock = "";
					}
				}
				else if ( sSQL == "PARENTUTSTYR_NAVNT")
				{
					try
					{
						// Works in two steps: read parent_objid for the equipment in uts_objectid,
						// then name that parent. The id goes through NumericId before it is
						// concatenated into the query. Non-numeric text throws FormatException and
						// a non-OK status throws DatabaseException; both land in the catch, which
						// returns an empty string. Example: an id of " 42 " appears as 42 in the
						// where clause.
						string sEquipment = cFunctions.ObjectIdToString( currentDataRow["uts_objectid"] );			
						if (sEquipment.Length > 0 && sEquipment != "0")
						{
							int n_parent = 0;
							string s_equipid = NumericId(sEquipment);
							if (s_equipid == null)
							{
								throw new FormatException(sEquipment);
							}
							string s_ret = activeconn.GetInteger("select parent_objid from utstyr where objid = " + s_equipid, ref n_parent);
							if (s_ret != "OK")
							{
								throw new DatabaseException(s_ret);
							}
							
							string sEquik = cFunctions.ObjectIdToString( n_parent );
							returnblock = cCommonSQL.EquipmentName( activeconn, sEquik, false );
						}
						else 
							returnblock = "";
					}
					catch
					{
						returnblock = "";
					}
				}
				else if ( sSQL == "UTSTYR_NAVNEIE")
				{
					try
					{
						// Same equipment-name lookup, keyed by rel_objid.
						string sEquipment = cFunctions.ObjectIdToString( currentDataRow["rel_objid"] );			
						if (sEquipment.Length > 0 && sEquipment != "0")
						{
							returnblock = cCommonSQL.EquipmentName( activeconn, sEquipment, false );
						}
						else 
							returnblock = "";
					}
					catch
					{
						returnblock = "";
					}
				}
				else if ( sSQL == "UTSTYR_NAVNFN")
				{
					try
					{
						string sEquipment = cFunctions.ObjectIdToString( currentDataRow["objid"] );			
						if (sEquipment.Length > 0 && sEquipment != "0")
						{
							// Uses EquipmentNameFull, which takes only the connection and the id,
							// instead of EquipmentName.
							returnblock = cCommonSQL.EquipmentNameFull(activeconn, sEquipment); 
						}
						else 
							returnblock = "";
					}
					catch
					{
						returnblock = "";
					}
				}
				else if ( sSQL == "UTSTYR_TILST")
				{
					try
					{
						// Same equipment-name lookup as FTA_BD, keyed by uts_objectid.
						string sEquipment = cFunctions.ObjectIdToString( currentDataRow["uts_objectid"] );			
						if (sEquipment.Length > 0 && sEquipment != "0")
						{
							returnblock = cCommonSQL.EquipmentName( activeconn, sEquipment, false );
						}
						else 
							returnblock = "";
					}
					catch
					{
						returnblock = "";
					}
				}
				else  if (sSQL.IndexOf("LEVELNAVN_K") > -1)
				{
					try
					{
						// The level code is everything after the first 11 characters, the length
						// of LEVELNAVN_K, so LEVELNAVN_K2 passes "2". This relies on the keyword
						// starting with that prefix, because the test above accepts the prefix
						// anywhere in the text.
						string cLevel = sSQL.Substring(11);
						returnblock = cCommonSQL.EquipmentLevelNameFromCode( activeconn, currentDataRow, null, cLevel  ); 
					}
					catch
					{
						returnblock = "";
					}
				}				
				else if ( sSQL.IndexOf( "GETWEEK") > -1)
				{
					// Week number of the row's forfdato, using the current culture's calendar with
					// the week rule and first weekday from cStartData. An empty or unconvertible
					// date leaves 0, and the cell receives an int rather than text.
					int i_ukelr = 0;
					try
					{
						if (currentDataRow["forfdato"].ToString().Length > 0)
						{
							i_ukelr = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear( Convert.ToDateTime(currentDataRow["forfdato"]), 
								cStartData.CalendarWeekRule, cStartData.DayOfWeek);
						}
					}
					catch{}
					returnblock = i_ukelr;
				}
				else if (sSQL == "RES_UTSTYR" )
				{
                    DataRow currentDataRow1 = null;
                    // cObject.GetObjectData reports which table res_objectid belongs to. Equipment
                    // is named directly. For job history and job specification rows, their objid
                    // is looked up first and that equipment is named.
                    string s_bret = cObject.GetObjectData(activeconn, currentDataRow["res_objectid"].ToString(), ref currentDataRow1, false, null);
					if (s_bret == "utstyr") 
					{
						returnblock = cCommonSQL.EquipmentName( activeconn, currentDataRow["res_objectid"].ToString(), false);
					}
					else if (s_bret == "t24jobb_historikk")
					{
						string sEquipment = "";
						// NumericId guards the concatenated id. A non-numeric id skips the query,
						// sEquipment stays empty and the cell keeps its initial empty value.
						string s_resid = NumericId(currentDataRow["res_objectid"].ToString());
						if (s_resid != null)
						{
							activeconn.GetText("select objid from t24jobb_historikk where objectid = "+ s_resid, ref sEquipment);
						}
						if (sEquipment.Length > 0)
						{
							returnblock = cCommonSQL.EquipmentName( activeconn, sEquipment, false);
						}
					}
					else if (s_bret == "t29jobb_spesifikasjon")
					{
						string sEquipment = "";
						string s_resid = NumericId(currentDataRow["res_objectid"].ToString());
						if (s_resid != null)
						{
							activeconn.GetText("select objid from t29jobb_spesifikasjon where objectid = "+ s_resid, ref sEquipment);
						}
						if (sEquipment.Length > 0)
						{
							returnblock = cCommonSQL.EquipmentName( activeconn, sEquipment, false);
						}
					}
					else
						returnblock = "";
				}
				else if (sSQL == "UTSTYR_TYPE" )
				{
					// Equipment type of the row's objid.
					returnblock = cCommonSQL.GetEquipmentType( activeconn , cFunctions.ObjectIdToString( currentDataRow["objid"])); 
				}
				else if (sSQL == "JOBB_NAVN" ) 
				{
					// The JOBB_ and FJOBB_ keywords differ only in which column holds the job id
					// (objectid or j_objectid) and whether JobNameTekOk replaces JobName.
					returnblock = cCommonSQL.JobName( activeconn, cFunctions.ObjectIdToString( currentDataRow["objectid"]) );
				}
				else if (sSQL == "JOBB_NAVN_TEKOK" ) 
				{
					returnblock = cCommonSQL.JobNameTekOk( activeconn, cFunctions.ObjectIdToString( currentDataRow["objectid"]), true);
				}
				else if (sSQL == "FJOBB_NAVN" ) 
				{
					returnblock = cCommonSQL.JobName( activeconn, cFunctions.ObjectIdToString( currentDataRow["j_objectid"]) );
				}
				else if (sSQL == "FJOBB_NAVN_TEKOK" ) 
				{
					returnblock = cCommonSQL.JobNameTekOk( activeconn, cFunctions.ObjectIdToString( currentDataRow["j_objectid"]), true);
				}
				else if (sSQL == "FJGETSTATUS" ) 
				{
                    // Uses the three-argument JobStatus overload with a null second argument and
                    // the raw j_objectid, whereas GETSTATUS passes a status code.
                    returnblock = cCommonSQL.JobStatus( activeconn, null,
                        currentDataRow["j_objectid"].ToString() ); 
				}
				else if (sSQL == "RECURINFO" ) 
				{
					// RECURINFO always yields an empty string.
					returnblock = ""; 
				}
				else if (sSQL == "ELEMENTTYPE" ) 
				{
					returnblock = cCommonSQL.ElementType( activeconn, cFunctions.ObjectIdToString( currentDataRow["objid"]) );
				}
				else if (sSQL == "ELEMENTKODE" ) 
				{
					returnblock = cCommonSQL.ElementKode( activeconn, cFunctions.ObjectIdToString( currentDataRow["objid"]) );
				}
				else if ( sSQL == "PRKMENGDE")
				{
					try
					{
						// Formats a quantity with its unit. A unit of m, m2 or rs (in any case)
						// reads lengde, areal or antall respectively. Any other unit, including
						// none, takes the first non-empty of antall, areal and lengde, and
						// replaces the unit with stk, m2 or m. Example: enhet "m2" with areal 12.5
						// gives "12.50 m2"; enhet "kg" with antall 3 gives "3.00 stk". The decimal
						// separator follows the current culture.
						string s_enhet = "";
						string s_mengde = "";
						if (currentDataRow.Table.Columns.Contains("enhet"))
						{
							s_enhet = currentDataRow["enhet"].ToString();
						}
						
						if (s_enhet.ToLower() == "m")
						{
							if (currentDataRow.Table.Columns.Contains("lengde"))
							{
								s_mengde = Convert.ToDouble(currentDataRow["lengde"]).ToString("0.00" );
							}		
						}
						else if (s_enhet.ToLower() == "m2")
						{
							if (currentDataRow.Table.Columns.Contains("areal"))
							{
								s_mengde = Convert.ToDouble(currentDataRow["areal"]).ToString("0.00"); 
							}		
						}
						else if (s_enhet.ToLower() == "rs")
						{
							if (currentDataRow.Table.Columns.Contains("antall"))
							{
								s_mengde = Convert.ToDouble(currentDataRow["antall"]).ToString("0.00"); 
							}		
						}
						else if (currentDataRow.Table.Columns.Contains("antall") && currentDataRow["antall"].ToString().Length > 0)
						{
							s_mengde = Convert.ToDouble(currentDataRow["antall"]).ToString("0.00"); 
							s_enhet = "stk";
						}
						else if (currentDataRow.Table.Columns.Contains("areal") && currentDataRow["areal"].ToString().Length > 0)
						{
							s_mengde = Convert.ToDouble(currentDataRow["areal"]).ToString("0.00"); 
							s_enhet = "m2";
						}
						else if (currentDataRow.Table.Columns.Contains("lengde") && currentDataRow["lengde"].ToString().Length > 0)
						{
							s_mengde = Convert.ToDouble(currentDataRow["lengde"]).ToString("0.00"); 
							s_enhet = "m";
						}

						// When a unit is known but its column is missing or empty, the result is a
						// space followed by the unit, such as " m". A conversion error yields an
						// empty string instead.
						if (s_enhet.Length > 0)
						{
							returnblock = s_mengde + " " + s_enhet;
						}
						else
							returnblock = s_mengde;

					}
					catch
					{
						returnblock = "";
					}
				}
				else if (sSQL == "STDSKJKODE" ) 
				{
					returnblock = cCommonSQL.SkjotselCode( activeconn, currentDataRow["objectid"].ToString() );
				}
				else if (sSQL == "COMMONPCT" ) 
				{
					// Both area keywords hand the whole row to InvoiceCalculations, which reads
					// the columns it needs.
					returnblock = InvoiceCalculations.EstimateCommonAreaPercentage(currentDataRow); 
				}
                else if (sSQL == "ESTIMATEDAREA" )
                {
                    returnblock = InvoiceCalculations.GetInvoiceableAreaForLeaseObject(currentDataRow);
                }
				else if (sSQL == "COSTYEARAREA_OLD" ) 
				{
					// The second argument is passed as a prefix: "old_", "new_", or empty for the
					// plain COSTYEARAREA and COSTYEARMONTH keywords.
					returnblock = LeieKontrakt.CostYearArea ( currentDataRow, "old_"); 
				}
                else if (sSQL == "COSTYEARAREA_NEW" )
                {
                    returnblock = LeieKontrakt.CostYearArea(currentDataRow, "new_");
                }
                else if (sSQL == "COSTYEARAREA" )
                {
                    returnblock = LeieKontrakt.CostYearArea(currentDataRow, "");
                }
				else if (sSQL == "COSTYEARMONTH_OLD" ) 
				{
					returnblock = LeieKontrakt.CostYearMonth ( currentDataRow, "old_"); 
				}
                else if (sSQL == "COSTYEARMONTH_NEW" )
                {
                    returnblock = LeieKontrakt.CostYearMonth(currentDataRow, "new_");
                }
                else if (sSQL == "COSTYEARMONTH" )
                {
                    returnblock = LeieKontrakt.CostYearMonth(currentDataRow, "");
                }
				else if (sSQL == "LEAFREQLEASE" ) 
				{
					// lealease_id must parse as a number before it is concatenated into the query;
					// otherwise the cell stays empty. The description is read through
					// HelpClasses.GetDBText rather than activeconn.
					string s_leaseid = NumericId(currentDataRow["lealease_id"].ToString());
					if (s_leaseid != null)
					{
						returnblock = HelpClasses.GetDBText("select leafreqtype.description from leafreqtype inner join lealease on leafreqtype.leafreq_type = lealease.leafreq_type where lealease.lealease_id = " +
							s_leaseid ).ToString();
					}
				}
				else if (sSQL == "FJDATO" ) 
				{
                    
					// Switches GetDetailData off before calling GetData for j_objectid, then asks
					// the loaded job for its date.
					cJob oJob = new cJob( activeconn);
                    oJob.GetDetailData = false;
					oJob.GetData( currentDataRow["j_objectid"].ToString());
					returnblock = oJob.JobDate();
				}
                else if (sSQL == "ANALYSE_NAVN")
                {
                    returnblock = cCommonSQL.AnalyseNavn( activeconn, cFunctions.ObjectIdToString( currentDataRow["analyse_id"])); 
                }
                else if (sSQL == "JS_NAME")
                {
                    // Prefers js_objectid and falls back to objectid. With neither column, or an
                    // empty id, the cell stays empty.
                    string s_objectid = "";
                    if (currentDataRow.Table.Columns.Contains("js_objectid"))
                    {
                        s_objectid = currentDataRow["js_objectid"].ToString();
                    }
                    else if (currentDataRow.Table.Columns.Contains("objectid"))
                    {
                        s_objectid = currentDataRow["objectid"].ToString();
                    }
                    if (s_objectid.Length > 0)
                    {
                        returnblock = cCommonSQL.JobSpecName(activeconn, cFunctions.ObjectIdToString(s_objectid));
                    }
                }
                else if (sSQL == "JSREL_CODE")
                {
                    // Without a rel_k column the cell is empty rather than an exception.
                    if (currentDataRow.Table.Columns.Contains("rel_k"))
                    {
                        returnblock = cCommonSQL.JSRelationType(activeconn, currentDataRow["rel_k"].ToString());
                    }
                    else
                        returnblock = "";
                }
                else if (sSQL == "JOBB_NAVNF")
                {
                    returnblock = cCommonSQL.JobName(activeconn, cFunctions.ObjectIdToString(currentDataRow["objectid"]), true);
                }
				else if (sSQL == "JOBB_NAVNF_TEKOK")
				{
					returnblock = cCommonSQL.JobNameTekOk(activeconn, cFunctions.ObjectIdToString(currentDataRow["objectid"]), true);
				}
				else if (sSQL == "BEST_ART" )
				{
					// The article keywords all pass resdel_k as text to a cArticle lookup.
					returnblock = cArticle.ArticleInOrderName( activeconn, currentDataRow["resdel_k"].ToString() ); 
				}
				
				else if (sSQL == "INV_BEST" )
				{
					// The order is identified by the pair bestref_k and indeks.
					returnblock = cInvoice.GetInvoiceForOrder( activeconn, currentDataRow["bestref_k"].ToString(), currentDataRow["indeks"].ToString(), false );
				}
				else if (sSQL == "INV_STATUS" )
				{
					returnblock = cInvoice.GetInvoiceStatusForOrder( activeconn, currentDataRow["bestref_k"].ToString(), currentDataRow["indeks"].ToString() );
				}
				else if (sSQL == "LEV_ART" )
				{
					returnblock = cArticle.ArticleSupplierType( activeconn, currentDataRow["resdel_k"].ToString() ); 
				}
				else if (sSQL == "BUD_COMMENT" )
				{
					returnblock = cCommonSQL.GetBudgetComments( activeconn, currentDataRow ); 
				}
				else if (sSQL == "ART_MANUFAC" )
				{
                    returnblock = cArticle.ArticleManufacturer(activeconn, currentDataRow["resdel_k"].ToString());
                }
				else if (sSQL == "ART_MODEL" )
				{
                    returnblock = cArticle.ArticleModel(activeconn, currentDataRow["resdel_k"].ToString());
                }
                else if (sSQL == "BILAG_KOPITIL")
                {
                    returnblock = cInvoice.BilagKopiTil(activeconn, currentDataRow["objectid"].ToString(), "FULLNAME" ); 
				}
				else if (sSQL == "BILAG_KOPITIL_INIT" )
				{
					returnblock = cInvoice.BilagKopiTil( activeconn, currentDataRow["objectid"].ToString(), "INITIALS" ); 
				}
				else if (sSQL == "TOOL_STATUS")
				{
                    ArrayList al_combo = null;
                    // The decoded STATUSTOOL list is cached in the static ht_combovalues under the
                    // keyword plus the language suffix, so every instance reuses one decoded list
                    // per language.
                    if (GridSupport.ht_combovalues != null && GridSupport.ht_combovalues.ContainsKey(
                        sSQL + "-" + cStartData.LangSuffix))
                    {
                        al_combo = (ArrayList)GridSupport.ht_combovalues[sSQL + "-" + cStartData.LangSuffix];
                        
                    }
                    else
                    {
                        al_combo = FDVLib.cComboValues.DecodeComboValues(FDVLib.cJTApplicationText.GetUserMessage("STATUSTOOL"));
                        if (GridSupport.ht_combovalues == null)
						{
							GridSupport.ht_combovalues = new System.Collections.Hashtable();
						}
                        GridSupport.ht_combovalues.Add(sSQL + "-" + cStartData.LangSuffix, al_combo);
                    }
                    if (al_combo != null)
					{
						// Every entry is compared with the row's status and the loop does not stop
						// at a match, so the last entry with that short name wins. No match leaves
						// the cell empty.
						for (int n = 0; n < al_combo.Count; n++)
						{
							FDVLib.cComboValues oValue = (FDVLib.cComboValues)al_combo[n];
							if (oValue.ShortName == currentDataRow["status"].ToString())
							{
								returnblock = oValue.LongName;
							}
						}
					}
				}
				else if (sSQL == "TOOL_STORE")
				{
					// A non-empty utldato shows the UTLANT message; otherwise the PALAGER message
					// is shown.
					if (currentDataRow["utldato"].ToString().Length > 0)
					{
						returnblock = FDVLib.cJTApplicationText.GetUserMessage("UTLANT");
					}
					else
						returnblock = FDVLib.cJTApplicationText.GetUserMessage("PALAGER");
				}
				else if (sSQL == "ART_TYPE" )
				{
					returnblock = cArticle.ArticleType( activeconn , currentDataRow["resdel_k"].ToString() ); 
				}
				
				else if (sSQL == "BESTINDEKS" )
				{
					// Joins bestref_k and bestref_k_indeks with " - ", so 123 and 2 give "123 -
					// 2".
					string s_rad = currentDataRow["bestref_k"].ToString();
					string s_indeks = currentDataRow["bestref_k_indeks"].ToString();
					returnblock = s_rad + " - " + s_indeks; 
				}
				else if (sSQL == "DEFSTATUS" )
				{
					returnblock = cCommonSQL.DefectStatus(  activeconn , currentDataRow["status"].ToString() ) ; 
				}
				else if (sSQL == "BOSTATUS" )
				{
					// BOSTATUS and ANMSTATUS share BestOrderStatus and differ only in the category
					// text passed with the status.
					returnblock = cCommonSQL.BestOrderStatus( activeconn , currentDataRow["status"].ToString() , "BESTORDER" ); 
				}
				else if (sSQL == "ANMSTATUS" )
				{
					returnblock = cCommonSQL.BestOrderStatus( activeconn , currentDataRow["status"].ToString(), "ANMODN" ); 
				}
				else if (sSQL == "BEST_KAT" )
				{
					returnblock = cCommonSQL.BestCategory( activeconn, currentDataRow["kategori"].ToString() );
				}
				else if (sSQL == "GENORDER" )
				{
					returnblock = cCommonSQL.BestOrderGenDoc( activeconn , currentDataRow["status"].ToString() );
				}
                
				else if (sSQL == "GETDEPARTMENT" )
				{
					returnblock = cCommonSQL.GetPersonDepartment( activeconn, currentDataRow["firma_k"].ToString(), currentDataRow["person_k"].ToString() );
				}
				else if (sSQL == "OBJEKT_NAVN" )
				{
					// The id column depends on the field name: jobt_objectid_DSP, dsp_objid and
					// dsp_res_objectid map to jobt_objectid, objid and res_objectid, and every
					// other field reads objectid. An empty id skips the lookup.
					string sobjid = "objectid";
					if (sFieldName == "jobt_objectid_DSP")
					{
						sobjid = "jobt_objectid";
					}
					else if (sFieldName == "dsp_objid")
					{
						sobjid = "objid";
					}
					else if (sFieldName == "dsp_res_objectid")
					{
						sobjid = "res_objectid";
					}
                    DataRow currentDataRow1 = null;
					if (currentDataRow[sobjid].ToString().Length > 0)
					{
						string s_bret = cObject.GetObjectData(activeconn, currentDataRow[sobjid].ToString(), ref currentDataRow1, false, null);
						// Any table name that begins with utstyr counts as equipment here, unlike
						// RES_UTSTYR, which needs the exact name. Both job tables are named with
						// JobName.
						if (s_bret.IndexOf("utstyr") == 0)
						{
							returnblock = cCommonSQL.EquipmentName( activeconn, currentDataRow[sobjid].ToString(), false);
						}
						else if (s_bret == "t24jobb_historikk")
						{
							returnblock = cCommonSQL.JobName( activeconn, currentDataRow[sobjid].ToString());
						}
						else if (s_bret == "t29jobb_spesifikasjon")
						{
							returnblock = cCommonSQL.JobName( activeconn, currentDataRow[sobjid].ToString() );
						}
					}
				}
				else if (sSQL == "GET_KONTO"  || sSQL == "GET_KOSTNADSSTED")
				{
					try
					{
						// Both keywords read the account and cost place for the equipment in
						// jobt_objectid. As a side effect, the row's objekt_kode is overwritten
						// with the looked-up cost place when they differ, which changes the
						// DataRow and its RowState. Any failure, including a non-OK status, is
						// swallowed and the cell stays empty.
						string s_object = cFunctions.ObjectIdToString( currentDataRow["jobt_objectid"] );	
						string objekt_kode = currentDataRow["objekt_kode"].ToString();	
						if (s_object.Length > 0)
						{
							string s_account = "";
							string s_costplace = "";
							string s_bret = cCommonSQL.GetEquipAccountInfo( activeconn, s_object, ref s_account, ref s_costplace);
							if (s_bret != "OK")
							{
								throw new Exception( s_bret );
							}
							if (objekt_kode != s_costplace)
							{
								currentDataRow["objekt_kode"] = s_costplace;
							}

							if (sSQL == "GET_KONTO")
							{
								returnblock = cCommonSQL.GetAccountName( activeconn, s_account ); 
							}
							else 
							{
								returnblock = cCommonSQL.GetCostPlaceName( activeconn, s_costplace);
							}
						}
					}
					catch
					{
					}
				}
				else if (sSQL == "GET_NET_AMOUNT")
				{
					try
					{
						// A stored netto_belop is returned as text. Only when it is empty is a
						// value computed from belop and the percent returned for avgifts_kode,
						// with the type reported by GetMVAPercent choosing the formula.
						string avgifts_kode = currentDataRow["avgifts_kode"].ToString();
						string s_netamount = currentDataRow["netto_belop"].ToString();
						if (s_netamount.Length > 0)
						{
							returnblock = s_netamount;
						}
						else if (avgifts_kode.Length > 0)
						{
							string s_type = "";
							double d_mva_pct =  Convert.ToDouble(cCommonSQL.GetMVAPercent( activeconn, avgifts_kode, ref s_type ));	
							string s_gross = currentDataRow["belop"].ToString();
							if (s_gross.Length > 0)
							{
								// Worked numbers: type M with gross 125 and percent 0.25 gives 125
								// / 1.25 = 100. Type P with gross 100 and percent 25 gives 100 +
								// 100 * 0.25 = 125. Type F adds the value as a fixed amount, so
								// 100 and 25 give 125. Any other type leaves the cell empty, and
								// these three branches return a double rather than text.
								if (s_type == "M")
								{
									returnblock = Convert.ToDouble( s_gross )/(1+d_mva_pct); 
								}
								else if (s_type == "P")
								{
									returnblock = Convert.ToDouble( s_gross )+ Convert.ToDouble( s_gross )*(d_mva_pct/100); 
								}
								else if (s_type == "F")
								{
									returnblock = Convert.ToDouble( s_gross )+ d_mva_pct; 
								}
							}
							else
								returnblock = "";
						}
						else
							returnblock = "";
					}
					catch
					{
					}
				}
				else if (sSQL == "GET_UTS_TEKN" )
				{
					// The field name is passed through, so one keyword can serve several
					// technical-value columns of the same equipment.
					returnblock = cFunctions.GetUtsTeknValue( activeconn , sFieldName, cFunctions.ObjectIdToString( currentDataRow["objid"] ), currentDataRow["utstyr_k"].ToString() );
				}
				else if (sSQL == "ORD_ENHPRIS")
				{
					// Divides antatt_pris by antall, each taken as 0 when empty, so 300 and 4 give
					// 75. A zero or empty antall returns 0 instead of dividing.
					double d_pris = 0;
					if (currentDataRow["antatt_pris"].ToString().Length > 0)
					{
						d_pris = Convert.ToDouble( currentDataRow["antatt_pris"] );
					}
					double d_antall = 0;
					if (currentDataRow["antall"].ToString().Length > 0)
					{
						d_antall = Convert.ToDouble( currentDataRow["antall"] );
					}
					if (d_antall != 0)
					{
						returnblock =  d_pris / d_antall;
					}
					else
						returnblock = 0;
				}
				else if (sSQL == "ENH_PRIS")
				{
					// Status U, which is checked only outside the JS, M_A and PTASK categories,
					// shows the row's own pris. Otherwise a non-empty restype and kode fetch the
					// unit price through GetResourceUnitPrice and store it in d_unitprice. With an
					// empty kode, the previously stored d_unitprice is shown unchanged.
					string sType = currentDataRow["restype"].ToString();
					string sEst = "";
					if (s_gridcategory == "JS" || s_gridcategory == "M_A" || s_gridcategory == "PTASK")
					{
						sEst = "";  //Real costs;
					}
					else 
						sEst = currentDataRow["status"].ToString();  //Est or Real costs;
					
					if (sEst == "U")
					{
						double d_pris = 0;
						if (currentDataRow["pris"].ToString().Length > 0) 
						{
							d_pris = Convert.ToDouble( currentDataRow["pris"] );
						}
						returnblock = d_pris.ToString();

					}
					else if (sType != null && sType.Length > 0)
					{
						string sKode = currentDataRow["kode"].ToString();
						if (sKode.Length > 0)
						{
							d_unitprice = cCommonSQL.GetResourceUnitPrice( activeconn, sType, sKode, currentDataRow["pris"].ToString() );
						}
						returnblock = d_unitprice.ToString(); 
					}
					else
						returnblock = ""; 
				}
				else if (sSQL == "TOT_PRIS")
				{
					string sEst = "";
					if (s_gridcategory == "JS" || s_gridcategory == "M_A" || s_gridcategory == "PTASK")
					{
						sEst = "";  //Real costs;
					}
					else 
						sEst = currentDataRow["status"].ToString();  //Est or Real costs;
					
					// Collects hours, quantity and unit price, then lets GetTotalPriceForResource
					// combine them by restype. Status U uses the row's pris, timer and antall. JS,
					// M_A and PTASK use timer and antall with a looked-up price; other categories
					// use timer_est and antall_est. A missing restype or kode keeps d_unitprice
					// from the previous evaluation.
					string s_hour = "0";
					string s_qty = "0";
					if (sEst == "U")
					{
						string s_pris = currentDataRow["pris"].ToString();
						s_hour = currentDataRow["timer"].ToString();
						s_qty = currentDataRow["antall"].ToString();
						if (s_pris != null && s_pris.Length > 0)
						{
							d_unitprice = Convert.ToDouble( currentDataRow["pris"].ToString() ); 
						}
						else
							d_unitprice = 0;
					}
					else
					{
						string sType = currentDataRow["restype"].ToString();
						if (s_gridcategory == "JS" || s_gridcategory == "M_A" || s_gridcategory == "PTASK")
						{
							s_hour = currentDataRow["timer"].ToString();
							s_qty = currentDataRow["antall"].ToString();
						}
						else
						{
							s_hour = currentDataRow["timer_est"].ToString();
							s_qty = currentDataRow["antall_est"].ToString();
						}
						if (sType != null && sType.Length > 0)
						{
							string sKode = currentDataRow["kode"].ToString();
							if (sKode.Length > 0)
							{
								d_unitprice = cCommonSQL.GetResourceUnitPrice( activeconn, sType, sKode, currentDataRow["pris"].ToString() );
							}
						}
					}
					returnblock = cFunctions.GetTotalPriceForResource( currentDataRow["restype"].ToString(), s_qty, s_hour, d_unitprice);
				}
				else if (sSQL == "FORBRUK_OBJ_PALOPT")
				{
					// Fixed flags for GetResourceUseIncurredForObject; only b_overfort and
					// b_viskontru are true.
					bool b_ktoapprov = false;
					bool b_konsapprov = false;
					bool b_stkortid    = false;
					bool b_inoptimal   = false;
					bool b_miljoopt    = false;
					bool b_overfort   = true;
					bool b_viskontru   = true;

					string sAar = currentDataRow["aar"].ToString();
					string sObjid = cFunctions.ObjectIdToString( currentDataRow["objid"]);
					string sKonto = currentDataRow["konto"].ToString();
					// The result is kept in d_inccuredCons for FORBRUK_TOT. An empty aar keeps and
					// shows the previous value, formatted as currency in the current culture.
					if (sAar != null && sAar.Length > 0)
					{
						d_inccuredCons = cFunctions.GetResourceUseIncurredForObject (activeconn, sAar, sObjid, sKonto,
							b_ktoapprov, b_konsapprov, b_stkortid, b_inoptimal, b_miljoopt, b_overfort, b_viskontru );
					}
					returnblock = String.Format("{0:C}",d_inccuredCons);		
				}
				else if (sSQL == "FORBRUK_TOT")
				{
					// Sums incurred, ordered and planned consumption into d_unitprice, so a later
					// RESTBUDSJETT_OBJ on the same row subtracts this total from bsum. Example:
					// 100 + 50 + 25 = 175, and a bsum of 1000 then leaves 825.
					d_unitprice = d_inccuredCons + d_ordredCons + d_plannedCons;
					returnblock = String.Format("{0:C}",d_unitprice);		
				}
				else if (sSQL == "RES_NAME")
				{
					// For restype R the store is found from lager and kode, and for S from the
					// tool code alone; either is appended after " Lager: ". ENTREPRISE discards
					// the resource name and shows the TOTENTRKOST message.
					returnblock = cCommonSQL.GetResourceName( activeconn, currentDataRow["restype"].ToString(), currentDataRow["kode"].ToString()  );
					
					if(currentDataRow["restype"].ToString()== "R")	
					{
						returnblock += " Lager: " +cStore.GetStoreName(activeconn,currentDataRow["lager"].ToString(),currentDataRow["kode"].ToString());

					}
					else if(currentDataRow["restype"].ToString()== "S")	
					{
						returnblock += " Lager: " +cTool.GetStoreNameForTool(activeconn,currentDataRow["kode"].ToString());
					}
					else if (currentDataRow["restype"].ToString() == "ENTREPRISE")
					{
						returnblock = FDVLib.cJTApplicationText.GetUserMessage("TOTENTRKOST");
					}
				}
				else if (sSQL == "RES_AMOUNT")
				{
					returnblock = cCommonSQL.GetResourceEstAmount( activeconn, currentDataRow );
				}
       
				else if (sSQL == "PARKSKJ")
				{
					// The keyword itself is passed as the last argument, so one method serves all
					// three park keywords. PARKDETN reads prolanddetail_id instead of objinf_id.
					returnblock = cParkObject.GetParkObjectName( activeconn, currentDataRow["objinf_id"].ToString() , sSQL );
				}
				else if (sSQL == "PARKMENGDE")
				{
					returnblock = cParkObject.GetParkObjectName( activeconn, currentDataRow["objinf_id"].ToString() , sSQL );
				}
   				else if (sSQL == "PARKDETN")
				{
					returnblock = cParkObject.GetParkObjectName( activeconn, currentDataRow["prolanddetail_id"].ToString() , sSQL );
				}

				else if (sSQL == "RES_TYPE" )
				{
					returnblock = cCommonSQL.GetResourceType( activeconn , currentDataRow["restype"].ToString() );
				}
				else if (sSQL == "CONSUM_O" )
				{
					returnblock = cCommonSQL.GetSparePartConsumptionOrigin( activeconn , currentDataRow["opphav"].ToString() ); 
				}
				else if (sSQL == "BILAG_NR" )
				{
					returnblock = cInvoice.GetInvoiceID( activeconn ,  currentDataRow["bilag_objectid"].ToString() ); 
				}
				else if (sSQL == "STORELABEL" )
				{
					if (currentDataRow["restype"].ToString() == "R")
					{
						returnblock = FDVLib.cJTApplicationText.GetUserMessage("MStore");
					}
					else
						returnblock = "";
				}
				else if ( sSQL == "JOB_ARSAK")
				{
					returnblock = cCommonSQL.GetJobCause( activeconn, currentDataRow["objectid"].ToString() );
				}
				else if ( sSQL == "RESTBUDSJETT_OBJ" )
				{
					// A bsum that cannot be converted counts as 0. The result depends on
					// d_unitprice having been set earlier for the same row.
					string s_sum = currentDataRow["bsum"].ToString();
					double d_sum = 0;
					try
					{
						d_sum = Convert.ToDouble( s_sum );
					}
					catch{d_sum = 0;}
					
					double d_bud = d_sum - d_unitprice;
					returnblock = String.Format("{0:C}", d_bud );
				}
				else if ( sSQL == "NEDETID" )
				{
					double d_sum = 0;
					try
					{
						// A nedetid that cannot be converted shows as zero. The number uses the
						// current culture's "n" format, followed by the text GetTimeUnit gives for
						// ned_enh.
						d_sum = Convert.ToDouble( currentDataRow["nedetid"] );
					}
					catch{d_sum = 0;}
					string s_unit = currentDataRow["ned_enh"].ToString();
					returnblock = String.Format("{0:n}", d_sum ) + " " + cFunctions.GetTimeUnit( s_unit );
				}
				else if ( sSQL == "INTERV" )
				{
					double d_sum = 0;
					try
					{
						// Same formatting as NEDETID, applied to interv and interv_enh.
						d_sum = Convert.ToDouble( currentDataRow["interv"] );
					}
					catch{d_sum = 0;}
					string s_unit = currentDataRow["interv_enh"].ToString();
					returnblock = String.Format("{0:n}", d_sum ) + " " + cFunctions.GetTimeUnit( s_unit );
				}
				else if ( sSQL == "RESTBUDSJETT_AKK" )
				{
					// Remaining accumulated budget: a budget of 1000 less 400 consumed shows 600
					// in currency format. This relies on BUDSJETT_AKK and the caller having set
					// both fields for the row.
					double d_sum = d_accbudget - d_accConsumed;
					returnblock = String.Format("{0:C}", d_sum );
				}
				else if ( sSQL == "BUDSJETT_AKK" )
				{
					// sAar holds the objid, while s_aar holds the aar column. The accumulated
					// budget is fetched only when objid, aar and rev are all non-empty; otherwise
					// the previous d_accbudget is kept and shown.
					string sAar = cFunctions.ObjectIdToString( currentDataRow["objid"] );	
					string s_aar = currentDataRow["aar"].ToString();	
					string s_period = currentDataRow["periode"].ToString();	
					string s_rev = currentDataRow["rev"].ToString();	
					string sKontotype = currentDataRow["konto"].ToString();	
					if (sAar.Length > 0 && s_aar.Length > 0 && s_rev.Length > 0)
					{
						d_accbudget = cFunctions.GetAccumulatedBudget( activeconn , sAar, s_aar, s_period, s_rev, sKontotype );
					}
					returnblock = String.Format("{0:C}",d_accbudget);
				}
				else if ( sSQL == "BUDGREVSTATUS" )
				{
					try
					{
						string s_aar = currentDataRow["aar"].ToString();	
						string s_period = currentDataRow["periode"].ToString();	
						string s_rev = currentDataRow["rev"].ToString();	
						returnblock = cFunctions.GetBudgetRevisionStatus( activeconn, s_aar, s_period, s_rev);
					}
					catch
					{
						returnblock = "";
					}
				}
				else if ( sSQL == "GYLDIGREV" )
				{
					try
					{
						string s_aar = currentDataRow["aar"].ToString();	
						string s_period = currentDataRow["periode"].ToString();	
						// An explicit rev wins. An empty rev is resolved through
						// GetValidBudgetRevision when aar and periode are set; a result of -1, or
						// missing inputs, leaves the cell empty.
						if (currentDataRow["rev"].ToString().Length == 0)
						{
							int i_rev = -1;
							if (s_aar.Length > 0 && s_period.Length > 0)
							{
								i_rev = cFunctions.GetValidBudgetRevision( activeconn, s_aar, s_period);
							}
							if (i_rev > -1)
							{
								returnblock = i_rev;
							}
							else
								returnblock = "";
						}
						else
							returnblock = currentDataRow["rev"].ToString();

						// With b_update, a resolved revision is written back to the row's rev
						// column, so later evaluations of the row take the explicit-rev branch.
						if (b_update && returnblock.ToString().Length > 0)
						{
							currentDataRow["rev"] = returnblock.ToString();
						}
					}
					catch
					{
						returnblock = "";
					}
				}
		
				else if ( sSQL == "GETSTATUS")
				{
					// For HENDELSE, HENDELSER and HISTORY_U grids, the code comes from status or
					// else status_k. A kategori of J or F selects job or defect status text, and
					// any other kategori shows the raw code. All other grid types read status_k as
					// a job status.
					if (s_gridtype == "HENDELSE" || s_gridtype== "HENDELSER" || s_gridtype == "HISTORY_U"  )
					{
						string sStatus = "";
						if (currentDataRow.Table.Columns.Contains("status"))
						{
							sStatus = currentDataRow["status"].ToString();
						}
						else if (currentDataRow.Table.Columns.Contains("status_k"))
						{
							sStatus = currentDataRow["status_k"].ToString();
						}
						if (currentDataRow["kategori"].ToString() == "J")
						{
							returnblock = cCommonSQL.JobStatus( activeconn, sStatus) ;
						}
						else if (currentDataRow["kategori"].ToString() == "F")
						{
							returnblock = cCommonSQL.DefectStatus( activeconn, sStatus) ;
						}
						else
							returnblock = sStatus;
					}
					else
					{
						returnblock = cCommonSQL.JobStatus( activeconn, currentDataRow["status_k"].ToString()) ;
					}
				}
				else if ( sSQL == "GETSYSSTATUS")
				{
					if (s_gridtype== "HENDELSE" || s_gridtype=="HENDELSER")
					{
						if (currentDataRow["kategori"].ToString() == "J")
						{
							// System status codes are looked up as job statuses with the prefix
							// SYS, so a systemstatus of 3 is looked up as SYS3.
							returnblock = cCommonSQL.JobStatus( activeconn, "SYS" + currentDataRow["systemstatus"].ToString()) ;
						}
						else if (currentDataRow["kategori"].ToString() == "F")
						{
							returnblock = cCommonSQL.DefectStatus( activeconn, currentDataRow["status"].ToString()) ;
						}
						else
							returnblock = currentDataRow["status"].ToString();
					}
					else
					{
						if (currentDataRow["systemstatus"].ToString().Length > 0)
						{
							returnblock = cCommonSQL.JobStatus( activeconn, "SYS" + currentDataRow["systemstatus"].ToString()) ;
						}
						else
							returnblock = "";
					}
				}
				else if ( sSQL == "GETCOSTSTATUS")
				{
					// FAKTURA and the two KOSTNAD types give fixed text. ANMODN and BESTORDER pass
					// the restype itself as the order status category. ENTREPRISE shows text only
					// for status R and leaves other statuses empty. Anything else is treated as a
					// job status.
					if (currentDataRow["restype"].ToString() == "FAKTURA")
					{
						returnblock = "Fakturert";
					}
                    else if (currentDataRow["restype"].ToString() == "KOSTNAD" || currentDataRow["restype"].ToString() == "KOSTNAD_V")
                    {
                        returnblock = "Kostnadsført i Visma";
                    }
                    else if (currentDataRow["restype"].ToString() == "ANMODN" || currentDataRow["restype"].ToString() == "BESTORDER")
                    {
                        returnblock = cCommonSQL.BestOrderStatus(activeconn, currentDataRow["status_k"].ToString(), currentDataRow["restype"].ToString());
                    }
                    else if (currentDataRow["restype"].ToString() == "ENTREPRISE")
                    {
                        if (currentDataRow["status_k"].ToString() == "R")
                        {
                            returnblock = FDVLib.cJTApplicationText.GetUserMessage("TILTSTATUS_REG");
                        }
                    }
					else
					{
						returnblock = cCommonSQL.JobStatus( activeconn, currentDataRow["status_k"].ToString()) ;
					}
				}
				else if ( sSQL == "JOBBSPES_STYRING")
				{
					returnblock = cFunctions.WorkOrderSpecControlType( activeconn, currentDataRow["objectid"].ToString() );
				}
				else if ( sSQL == "TIL_INDIVID" )
				{
					// The boolean selects the direction: false for TIL_INDIVID, true for
					// FRA_INDIVID.
					returnblock = cIndividual.GetToIndivid( activeconn, currentDataRow, false);
				}
				else if ( sSQL == "FRA_INDIVID" )
				{
					returnblock = cIndividual.GetToIndivid( activeconn, currentDataRow, true);
				}
                else if (sSQL == "HIGH_RISK")
                {
                    returnblock = cAnalysis.GetHighestRisk(activeconn, currentDataRow["analyse_id"].ToString(), null );               
                }
                else if (sSQL == "RCM_OBJ")
                {
                    // Returns directly instead of assigning returnblock, which gives the same
                    // result because nothing else runs after the chain.
                    return cAnalysis.AnalysisObjectName( activeconn, currentDataRow["objid"].ToString(), currentDataRow["parent_objectid"].ToString() );               
                }
                else if (sSQL == "RCM_FUNK")
                {
                    // This rule is shared by the analysis keywords that follow. When the row has
                    // no siste_revisjon column, or it holds "0", the value is resolved from the
                    // row's own code column with null analysis and revision. Otherwise the pair
                    // analyse_id and siste_revisjon selects the stored revision.
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        returnblock = cAnalysis.FunctionAnalysis( activeconn, null, null, currentDataRow["funksjon"].ToString() );               
                    }
                    else
                        returnblock = cAnalysis.FunctionAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), null);
                }
                else if (sSQL == "RCM_FUFE")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        returnblock = cAnalysis.FunctionDefectAnalysis( activeconn, null, null, currentDataRow["funkfeil"].ToString() );               
                    }
                    else
                        returnblock = cAnalysis.FunctionDefectAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), null);
                }
                else if (sSQL == "RCM_FMOD")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        returnblock = cAnalysis.DefectmodeAnalysis( activeconn, null, null, currentDataRow["feilmode"].ToString() );               
                    }
                    else
                        returnblock = cAnalysis.DefectmodeAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), null);
                }
                else if (sSQL == "RCM_FAAR")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        returnblock = cAnalysis.DefectCauseAnalysis( activeconn, null, null, currentDataRow["feilaarsak"].ToString() );               
                    }
                    else
                        returnblock = cAnalysis.DefectCauseAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), null);
                }
                else if (sSQL == "A_RISK")
                {
                    // An unrevised row with a risiko column shows that value directly. A revised
                    // row, or one without risiko, asks GetHighestRisk for the given revision.
                    if (currentDataRow.Table.Columns.Contains("risiko") && 
                        (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0") )
                    {
                        returnblock = currentDataRow["risiko"].ToString();
                    }
                    else
                        returnblock = cAnalysis.GetHighestRisk(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString());
                }
                else if (sSQL == "A_UTF_DATO")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        returnblock = currentDataRow["utfort_dato"].ToString();
                    }
                    else
                    {
                        // A revised row shows the execution date of its revision.
                        int i_revid = cFunctions.ObjectIdToInt(cAnalysis.GetRevisionID(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString()));
                        // The revision id is bound as an int parameter rather than concatenated.
                        // When the query fails or finds no row, the cell keeps its empty value.
                        DataSet ds_rev = new DataSet();
                        activeconn.NewSelectCommand("select utfort_dato from t163rcm_analyse where analyse_id = ?");
                        activeconn.NewParameterValue("Select", "analyse_id", "int", 0, i_revid);
                        if (activeconn.GetDataSetForSelectCommand(ds_rev, "t163rcm_analyse") == "OK" && ds_rev.Tables[0].Rows.Count > 0)
                            returnblock = ds_rev.Tables[0].Rows[0]["utfort_dato"].ToString();
                    }
                }
                else if (sSQL == "A_LIFETIME")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        // A_LIFETIME and A_VEDLTILT share Analysiscode and differ in the code
                        // group name and the column read for unrevised rows.
                        returnblock = cAnalysis.Analysiscode(activeconn, null, null, "LIFETIME", currentDataRow["levetid"].ToString());
                    }
                    else
                        returnblock = cAnalysis.Analysiscode(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), "LIFETIME", "");
                }
                else if (sSQL == "A_VEDLTILT")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        returnblock = cAnalysis.Analysiscode(activeconn, null, null, "VEDLTILT", currentDataRow["vedltype"].ToString());
                    }
                    else
                        returnblock = cAnalysis.Analysiscode(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), "VEDLTILT", "");
                }
                else if (sSQL == "RCM_VEDLTILT_DESC" || sSQL == "RCM_VEDLTILT_DEP" || sSQL == "RCM_VEDLTILT_CIR")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        // Unrevised rows pass "0" as the revision text here, where most other
                        // analysis keywords pass null.
                        returnblock = cAnalysis.GetFirstMaintAction( activeconn, sSQL, currentDataRow["analyse_id"].ToString(), "0");
                    }
                    else
                        returnblock = cAnalysis.GetFirstMaintAction( activeconn, sSQL, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString());
                }
                else if (sSQL == "A_ANTJS")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        returnblock =cAnalysis.NoofJSAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), null );
                    }
                    else
                        returnblock = cAnalysis.NoofJSAnalysis(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString());
                }
                else if (sSQL == "SKJULT")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        returnblock = cAnalysis.HiddenFuncDefect(activeconn, null, null, currentDataRow["skjult"].ToString() );
                    }
                    else
                        returnblock = cAnalysis.HiddenFuncDefect(activeconn, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString(), currentDataRow["skjult"].ToString() );
                }
                else if (sSQL.IndexOf( "INTERVAL_") > -1)
                {
                    // The text after the 9-character INTERVAL_ prefix names the column to read,
                    // and its unit sits in the same name plus _enh. INTERVAL_interv reads interv
                    // and interv_enh and passes interv as the last argument. The exact INTERV
                    // keyword is tested earlier in the chain, so it never reaches this branch.
                    string s_int = sSQL.Substring(9);                
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        returnblock = cAnalysis.IntervalText(activeconn, null, null, 
                            currentDataRow[s_int].ToString(), currentDataRow[s_int + "_enh"].ToString(), s_int );
                    }
                    else
                        returnblock = cAnalysis.IntervalText(activeconn, currentDataRow["analyse_id"].ToString(), 
                            currentDataRow["siste_revisjon"].ToString(), currentDataRow[s_int].ToString(), 
                            currentDataRow[s_int + "_enh"].ToString(), s_int);
                }
                else if (sSQL == "RELTAB_INTERV" || sSQL == "RELTAB_NEDETID")
                {
                    if (!currentDataRow.Table.Columns.Contains("siste_revisjon") || currentDataRow["siste_revisjon"].ToString() == "0")
                    {
                        returnblock = cAnalysis.RelTabIntervalText(activeconn, sSQL, currentDataRow["analyse_id"].ToString(), null );
                    }
                    else
                        returnblock = cAnalysis.RelTabIntervalText(activeconn, sSQL, currentDataRow["analyse_id"].ToString(), currentDataRow["siste_revisjon"].ToString());
                }
                else if (sSQL == "TILST_KN" )
				{
					// The boolean chooses between the two location forms: false for TILST_KN, true
					// for TILST_UTS.
					returnblock = cCondition.GetLocation( activeconn, currentDataRow, false );
				}
				else if (sSQL == "TILST_UTS" )
				{
					returnblock = cCondition.GetLocation( activeconn, currentDataRow, true );
				}
                else if (sSQL == "TILST_OVRE")
				{
					// The letter passed selects which value GetValueText describes: O, N, S, C, or
					// empty for TILST_AVL.
					returnblock = cCondition.GetValueText( activeconn, currentDataRow, "O" );
				}
				else if (sSQL == "TILST_NEDRE" )
				{
					returnblock = cCondition.GetValueText( activeconn, currentDataRow, "N" );
				}
				else if (sSQL == "TILST_ENHET"  )
				{
					returnblock = cCondition.GetValueUnit( activeconn, currentDataRow );
				}
				else if (sSQL == "TILST_SISTE" )
				{
					returnblock = cCondition.GetValueText( activeconn, currentDataRow, "S" );
				}
				else if (sSQL == "TILST_AVL")
				{
					returnblock = cCondition.GetValueText( activeconn, currentDataRow, "" );
				}
				else if (sSQL == "TILST_AVL_COMMENT" )
				{
					returnblock = cCondition.GetValueText( activeconn, currentDataRow, "C" );
				}
				else if (sSQL == "TILST_PAR")
				{
					// The condition-name keywords forward b_update and newvalue to GetCondName.
					// The id column is tilst_objectid for TILST_PAR and TILST_NAVN_CHART, and
					// objectid for TILST_NAVN.
					returnblock = cCondition.GetCondName( activeconn , cFunctions.ObjectIdToString( currentDataRow["tilst_objectid"]), b_update,  newvalue);
				}
				else if (sSQL == "KONS_PAR" )
				{
					returnblock = cCondition.GetCondParamName( activeconn, currentDataRow["paramnr"].ToString() );
				}
				else if (sSQL == "TILST_TYPE" )
				{
					returnblock = cCondition.GetCondTypeName( activeconn , currentDataRow["paramnr"].ToString()  );
				}
				else if (sSQL == "TILST_NAVN" )
				{
					returnblock = cCondition.GetCondName( activeconn , cFunctions.ObjectIdToString( currentDataRow["objectid"]), b_update,  newvalue );
				}
				else if (sSQL == "TILST_NAVN_CHART" )
				{
					returnblock = cCondition.GetCondName( activeconn , cFunctions.ObjectIdToString( currentDataRow["tilst_objectid"]), b_update,  newvalue );
				}
				else if (sSQL == "TILST_NAVN_L" )
				{
					// The _L, _D, _N, _P and _V variants differ only in the table name passed to
					// GetCondNameDP.
					returnblock = cCondition.GetCondNameDP( activeconn , cFunctions.ObjectIdToString( currentDataRow["objectid"]), b_update, newvalue, "t160tilstander_l");
				}
				else if (sSQL == "TILST_NAVN_D" )
				{
					returnblock = cCondition.GetCondNameDP( activeconn , cFunctions.ObjectIdToString( currentDataRow["objectid"]), b_update, newvalue, "t160tilstander_d");
				}
				else if (sSQL == "TILST_NAVN_N" )
				{
					returnblock = cCondition.GetCondNameDP( activeconn , cFunctions.ObjectIdToString( currentDataRow["objectid"]), b_update, newvalue, "t160tilstander_n");
				}
				else if (sSQL == "TILST_NAVN_P" )
				{
					returnblock = cCondition.GetCondNameDP( activeconn , cFunctions.ObjectIdToString( currentDataRow["objectid"]), b_update, newvalue, "t160tilstander_p");
				}
				else if (sSQL == "TILST_NAVN_V" )
				{
					returnblock = cCondition.GetCondNameDP( activeconn , cFunctions.ObjectIdToString( currentDataRow["objectid"]), b_update, newvalue, "t160tilstander_v");
				}
				else if (sSQL == "PERSNAVN" )
				{
					returnblock = cCommonSQL.GetPersonName( activeconn , currentDataRow["person_k"].ToString() , "INTERN"  );
				}
				else if (sSQL == "LAGER_NAVN")
				{
					// Reads lager when that column exists, and reslager_k otherwise.
					if (currentDataRow.Table.Columns.Contains("lager"))
					{
						returnblock = cStore.GetStoreName(activeconn, currentDataRow["lager"].ToString(), null );
					}
					else
						returnblock = cStore.GetStoreName(activeconn, currentDataRow["reslager_k"].ToString(), null ); 
				}
				else if (sSQL == "REL_ANM") 
				{
					returnblock = cOrder.GetRelAnm( activeconn, currentDataRow["rel_bestref_k"].ToString(), currentDataRow["rel_indeks"].ToString() );
				}
				else if (sSQL == "JOBB_STYRING" )
				{
					string s_fastpris = "";
					// omstendig_k1 is optional; without it an empty value is passed as the
					// fixed-price argument.
					if (currentDataRow.Table.Columns.Contains("omstendig_k1"))
					{
						s_fastpris = currentDataRow["omstendig_k1"].ToString();
					}
					returnblock = cFunctions.WorkOrderControlType( activeconn , currentDataRow["status_k"].ToString(), 
						currentDataRow["jobbspes_k"].ToString(), currentDataRow["styringstype"].ToString(), 
						currentDataRow["tidant_forf"].ToString(), currentDataRow["hvatid_forf"].ToString(),
						s_fastpris, cFunctions.ObjectIdToString( currentDataRow["objectid"]));
				}
				else if (sSQL == "SPEC_CODE" )
				{
					returnblock = cFunctions.WorkOrderSpecificationCode( activeconn , null, "", cFunctions.ObjectIdToString( currentDataRow["objectid"]));
				}
				else if (sSQL == "HIST_STYRING" )
				{
					// Passes empty codes, so the control type comes from the object id alone.
					returnblock = cFunctions.WorkOrderControlType( activeconn, null, "", 
						"", "", "", "", cFunctions.ObjectIdToString( currentDataRow["objectid"]));
				}
				else if (sSQL == "DOK_TITTEL")
				{
					returnblock = cCommonSQL.GetDocumentTitle( activeconn, sSQL, currentDataRow );
				}
				else if (sSQL == "RELTYPE")
				{
					returnblock = cFunctions.ObjectRelationType( currentDataRow["reltype"].ToString() );
				}
				else if (sSQL == "RELOBJ")
				{
					returnblock = cCommonSQL.ObjectRelationObject( activeconn, 
						currentDataRow["objectid1"].ToString(), currentDataRow["reltype"].ToString());
				}
				else if (sSQL == "RELOBJT")
				{
					returnblock = cCommonSQL.ObjectRelationObjectText( activeconn, 
						currentDataRow["kode_1"].ToString(), currentDataRow["reltype"].ToString());
				}
				else if (sSQL == "DOK_TYPE")
				{
					// The document type and title keywords pass the keyword itself, so one method
					// serves the plain, REL and TREL variants.
					returnblock = cCommonSQL.GetDocumentType( activeconn, sSQL, currentDataRow );
				}
				else if (sSQL == "DOK_TYPE_REL")
				{
					returnblock = cCommonSQL.GetDocumentType( activeconn, sSQL, currentDataRow );
				}
				else if (sSQL == "DOK_TYPE_TREL")
				{
					returnblock = cCommonSQL.GetDocumentType( activeconn, sSQL, currentDataRow);
				}
				else if (sSQL == "DOK_TITTEL_REL")
				{
					returnblock = cCommonSQL.GetDocumentTitle( activeconn, sSQL, currentDataRow );
				}
				else if (sSQL == "DOK_TITTEL_TREL")
				{
					returnblock = cCommonSQL.GetDocumentTitle( activeconn, sSQL, currentDataRow );
				}
				else if (sSQL == "DOK_TITTEL_VAR")
				{
					// Shows meta1 directly, without a database call.
					returnblock = currentDataRow["meta1"].ToString();
				}
				else if (sSQL == "PRIV_OBJEKT_NAVN")
				{
					if (s_gridtype == "PRIV_O_U" || s_gridtype == "PRIV_O_ADM" || s_gridtype=="PRIV_O_BOK"  )
					{
						// For the PRIV_O_ grid types, a nivaa of -99 marks the all-areas row,
						// shown as "% - " followed by the PRIVALLAREAS message; any other row
						// names omrade_k as equipment.
						if (currentDataRow["nivaa"].ToString() == "-99")
						{
							returnblock = "% - " + FDVLib.cJTApplicationText.GetUserMessage( "PRIVALLAREAS" ); 
						}
						else
						{
							string sEquip = currentDataRow["omrade_k"].ToString();
							if (sEquip.Length > 0 && sEquip != "0")
							{
								returnblock = cCommonSQL.EquipmentName( activeconn, sEquip); 
							}
							else 
								returnblock = "";
						}
					}
					else
					{
						string s_eq = currentDataRow["omrade_k"].ToString();
						// For other grids, an omrade_k of % shows the ALLOBJECTSVIS message.
						// Otherwise a category name is looked up only when both kategori and nivaa
						// are present, and the cell stays empty if either is missing.
						if ( s_eq == "%")
						{
							returnblock = FDVLib.cJTApplicationText.GetUserMessage("ALLOBJECTSVIS" );
						}
						else
						{
							string s_skat = currentDataRow["kategori"].ToString();
							string s_nivaa = currentDataRow["nivaa"].ToString();
							if (s_skat != null && s_skat.Length > 0 && s_nivaa != null && s_nivaa.Length > 0)
							{
								returnblock = cCommonSQL.GetEqCategoryName( activeconn, s_eq, s_skat, s_nivaa );
							}
						}
					}

				}			
			}
			return returnblock;
		}

		#endregion

		#region -- Select Grid Data --

		/// <summary>
		/// Runs a select whose placeholders are filled from the current row and formats the single
		/// text result by sFieldType. Placeholders are written {_name_}, {name}, or by default
		/// p_name_p, and one style is chosen for the whole statement. If any placeholder's value is
		/// empty, no query runs and the cell stays empty. Errors are shown to the user through
		/// cUserMessage, and the value built so far is returned.
		/// </summary>
		public object GetSelectValue( string sFieldType, DataRow currentDataRow, string sSQL)			
		{
			object returnblock = String.Empty;

			try
			{
				string sdson = "OK";
				string s_tmp = "";
				string sField = "";
				string s_ret = "";
				int n_pos = 0;
				int n_endpos = 0;
				bool b_ok = false;
				ArrayList al_fields = new ArrayList();

				n_endpos = 0;
				int n_incrlen = 2;
				string s_prestr = "p_";
				string s_endstr = "_p";

				
				// Chooses the delimiters. When both {_ and _} are present the prefix is 2
				// characters long; plain braces use 1; otherwise p_ and _p use 2. n_incrlen is the
				// prefix length and is also the step taken past the closing marker.
				if (sSQL.IndexOf("{_") > -1 && sSQL.IndexOf("_}") > -1)
				{
					s_prestr = "{_";
					s_endstr = "_}"; 
				}
				else if (sSQL.IndexOf("{") > -1 && sSQL.IndexOf("}") > -1)
				{
					s_prestr = "{";
					s_endstr = "}"; 
					n_incrlen = 1;
				}
				n_pos = sSQL.IndexOf(s_prestr, 0);
				n_endpos = sSQL.IndexOf(s_endstr, n_pos + n_incrlen );
				
				if (n_pos > -1 && n_endpos > -1 && n_endpos > n_pos)
				{
					while (n_pos > -1 && n_endpos > -1)
					{
						if (n_pos > -1 && n_endpos > -1)
						{
							// Worked example with braces: in "select navn from t where id =
							// {objid}" the opening brace is at 30 and the closing one at 36, so
							// Substring(31, 36 - 30 - 1) extracts "objid". The next search starts
							// past the closing marker, and the loop ends once no further opening
							// marker exists.
							s_ret = sSQL.Substring(n_pos+ n_incrlen, n_endpos - n_pos - n_incrlen );
							al_fields.Add( s_ret);
						}
						else
							n_pos = -1;
						n_pos = sSQL.IndexOf( s_prestr, n_endpos + n_incrlen );
						n_endpos = sSQL.IndexOf(s_endstr, n_pos + n_incrlen );
					}
				}
				
				s_tmp = sSQL;				
				b_ok = true;
				n_pos = 0;
				for (int n_cnt = 0; n_cnt < al_fields.Count; n_cnt++)
				{
					// Each placeholder is replaced wherever it occurs by the row's value, with
					// single quotes doubled, so it's becomes it''s. A missing column throws from
					// the DataRow indexer and ends in the general catch.
					if (currentDataRow[al_fields[n_cnt].ToString()] != null &&
						(al_fields[n_cnt].ToString()).Length > 0)
					{
						sField = currentDataRow[al_fields[n_cnt].ToString()].ToString();
					}
					else
						sField = "";

					if (sField.Length > 0)
					{
						s_tmp = s_tmp.Replace( s_prestr + al_fields [n_cnt].ToString() + s_endstr, sField.Replace("'", "''"));
					}
					else
						b_ok = false;
				}
				if (s_tmp.Length > 0 & b_ok)
				{
					// After substitution the statement goes through cJTGetDataLists.ReplaceSQLText
					// before it runs, and it is expected to yield one text value.
					s_tmp = cJTGetDataLists.ReplaceSQLText( activeconn, s_tmp, null, null, null, null);
					// GetText returns a status, OK on success, and fills s_ret. Any other status
					// is raised as a DatabaseException and shown to the user.
					sdson = activeconn.GetText( s_tmp, ref s_ret ); 
					if (sdson != "OK") 
					{
						throw new DatabaseException( sdson ); 
					}
					
					if (s_ret == "NOTVALID")
					{
						// A result of NOTVALID from the query means an empty cell.
						returnblock = "";												
					}																					 
					else if (sFieldType.IndexOf("_CUR") > 1)
					{
						// Reached when _CUR appears after position 1 of the field type, as in
						// DSP_CUR. The result is formatted as currency in the current culture, and
						// empty text leaves the cell empty.
						if (s_ret.Length > 0)
						{
							returnblock = String.Format("{0:c}",Convert.ToDouble(s_ret));
						}

					}
					else if (sFieldType.EndsWith("_DATE"))
					{
						if (s_ret.ToString().Length > 0)
						{
							try
							{
								// _DATE fields get a DateTime object rather than text, and text
								// that cannot be converted leaves the cell empty.
								returnblock = Convert.ToDateTime(s_ret); 
							}
							catch
							{}
						
						}
					}
					else if (sFieldType.EndsWith("_DATESORT"))
					{
						if (s_ret.ToString().Length > 0)
						{
							try
							{
								// Gives text in year.month.day order with a four-digit year and
								// two-digit month and day, so sorting the text matches date order.
								returnblock = Convert.ToDateTime(s_ret).ToString( "yyyy.MM.dd");
							}
							catch
							{}
						}
					}
					else
					{
						returnblock = s_ret;
					}
				}
			}
			catch( DatabaseException odbex)		
			{
				// Database failures show the handler's own message rather than the exception text.
				cUserMessage.ShowMessage( odbex.DatabaseMessage ); 
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage( e.Message );
			}
			return returnblock;
		}

		#endregion
		
		#region -- Document Var Image ---

		/// <summary>
		/// Returns the list thumbnail for image id s_img, read through activeconn. Any exception is
		/// caught and null is returned.
		/// </summary>
		public Image GetDocumentVarImage(DatabaseHandler conn, string s_img)
		{
			Image img = null;
			
			try
			{
				img = cImages.GetThbForListFromDB( activeconn , s_img) ;
			}
			catch (DatabaseException oex )
			{
				string s_err = oex.DatabaseMessage;
			}
			catch (Exception e)
			{
				string s_err = e.Message;
			}
			return img;
		}
		
		#endregion
		
		#region --- Document Image ---

		/// <summary>
		/// Chooses an image for a document by objectid; the document row is read through conn and
		/// must be the only match. BILDE documents give their stored image, at full size when
		/// b_fromreport is set and as a list thumbnail otherwise, or null when image_id is 0.
		/// BILDESERIE gives a fixed series icon, and any other type gets an icon chosen from its
		/// file name. A non-numeric id, a failed query or any exception returns null.
		/// </summary>
		public Image GetDocumentImage(DatabaseHandler conn, string s_objid)
		{
			string sRet = "OK";
			Image img = null;
			
			try
			{
				string sObjid = NumericId(s_objid);
				if (sObjid == null)
				{
					return img;
				}
				string sSQL = "select dok_tittel, reg_som, dok_filnavn, image_id, objectid as docobjectid" +
					" from t110dok_dokument Where objectid =" + sObjid;
				DataSet dsDok = new DataSet();
				sRet = conn.GetDataSet( dsDok, "t110dok_dokument", sSQL ); 
				if (sRet != "OK") 
				{
					throw new DatabaseException( sRet ); 
				}
				if (dsDok.Tables["t110dok_dokument"].Rows.Count == 1)
				{
					string sType = dsDok.Tables["t110dok_dokument"].Rows[0]["reg_som"].ToString();
					if (sType == "BILDE")
					{
						string sImgid = dsDok.Tables["t110dok_dokument"].Rows[0]["image_id"].ToString();
						if (sImgid != "0")
						{
							if (b_fromreport)
							{
								img= cImages.GetImageFromDB( activeconn, sImgid );
							}
							else
								img= cImages.GetThbForListFromDB( activeconn, sImgid );
						}
					}
					else if (sType == "BILDESERIE")
					{
                        img = global::WelriLix.cFDVImageRes.GetJTImage("ImageSerieF_big");
					}
					else
					{
						img = WelriLix.cFDVImageRes.GetJTImage( cFunctions.GetDocumentFileIcon( dsDok.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString(), false));
					}
				}
			}
			catch (DatabaseException oex )
			{
				sRet = oex.DatabaseMessage;
			}
			catch (Exception e)
			{
				sRet = e.Message;
			}
			return img;
		}

		/// <summary>
		/// Makes the same choice as the objectid overload, but finds the document by dok_ref and
		/// rev. A null rev is treated as "0" and a null dok_ref as empty, and single quotes in both
		/// are doubled before they go between quotes in the SQL.
		/// </summary>
		public Image GetDocumentImage(DatabaseHandler conn, string s_dok_ref, string s_rev)
		{
			string sRet = "OK";
			Image img = null;
			
			try
			{
				string srev = s_rev;
				if (srev == null)
					srev = "0";
				string sDokRef = (s_dok_ref ?? "").Replace("'", "''");
				srev = srev.Replace("'", "''");
				string sSQL = "select dok_tittel, reg_som, dok_filnavn, image_id, objectid as docobjectid" +
					" from t110dok_dokument Where dok_ref = '" + sDokRef + "' and rev = '" + srev + "'";
				DataSet dsDok = new DataSet();
				sRet = conn.GetDataSet( dsDok, "t110dok_dokument", sSQL ); 
				if (sRet != "OK") 
				{
					throw new DatabaseException( sRet ); 
				}
				if (dsDok.Tables["t110dok_dokument"].Rows.Count == 1)
				{
					string sType = dsDok.Tables["t110dok_dokument"].Rows[0]["reg_som"].ToString();
					if (sType == "BILDE")
					{
						string sImgid = dsDok.Tables["t110dok_dokument"].Rows[0]["image_id"].ToString();
						if (sImgid != "0")
						{
							if (b_fromreport)
							{
								img= cImages.GetImageFromDB( activeconn, sImgid );
							}
							else
								img= cImages.GetThbForListFromDB( activeconn, sImgid );
						}
					}
					else if (sType == "BILDESERIE")
					{
						img = global::WelriLix.cFDVImageRes.GetJTImage("ImageSerieF_big");
					}
					else
					{
						img = WelriLix.cFDVImageRes.GetJTImage(cFunctions.GetDocumentFileIcon(dsDok.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString(), false));
					}
				}
			}
			catch (DatabaseException oex )
			{
				sRet = oex.DatabaseMessage;
			}
			catch (Exception e)
			{
				sRet = e.Message;
			}
			return img;
		}

		#endregion
			
		#region -- GetData for Cell --

		/// <summary>
		/// Entry point for one cell; b_folderview, and then whether a data row is given, decide the
		/// path. With a row, the field type selects an icon, a hyperlink caption, a document image
		/// or a DSP-driven value. Without a row, the node's own row and icon are used and every
		/// exception is swallowed. DSPSQL text that starts with select in any case runs as a query;
		/// any other text is a GetSpecialValue keyword.
		/// </summary>
		public object GetDSPValue( cControl cell_tag, DataRow currentDataRow, cNodeType currentnode, bool b_update, object newvalue )
		{
			object cVal = string.Empty;
		
			string sSQL = cell_tag.DSPSQL;
			
			if (b_folderview)
			{
				if (cell_tag.FieldType == "DSP_IMAGE" )
				{
					cVal = this.GetDocumentImage( activeconn, currentnode.NodeCode );
				}
			}
			else if (currentDataRow != null)
			{
				if (cell_tag.FieldType == "pictureedit")
				{
					string sIcon = "";
					
					// Icon names are resolved in this order: the row's foldericon column, then
					// cFunctions.GetNodeIcon. If that is empty, the current node's icon is used,
					// or else that of a node built from the row and its upper-cased table name.
					// The final fallback is YellowF.
					if (currentDataRow.Table.Columns.Contains("foldericon"))
					{
						sIcon = currentDataRow["foldericon"].ToString();
					}
					else
						sIcon = cFunctions.GetNodeIcon( activeconn, currentDataRow, s_gridtype);

					if (sIcon.Length == 0)
					{
						if (currentnode != null)
						{
							sIcon = currentnode.NodeIconName;
						}
						else if (currentDataRow != null)
						{
							cNodeType n_node = new cNodeType(activeconn, currentDataRow, currentDataRow.Table.TableName.ToUpper());
							sIcon = n_node.NodeIconName;
						}
						if (sIcon == null || sIcon.Length == 0)
						{
							sIcon = "YellowF";
						}
					}

					// GetNodeIndex loads and caches the image on first use, which also creates the
					// static listImages before it is indexed here.
					int i_indx = GetNodeIndex(sIcon);
					cVal = GridSupport.listImages.Images[i_indx];
				}
				else if (cell_tag.FieldType == "DSP_HYPERLINK" )
				{
					// Hyperlink cells show the control's caption, not row data.
					cVal = cell_tag.FieldCaption;
				}
				else if (cell_tag.FieldType == "DSP_IMAGE" )
				{
					// The image field types differ in their key. DSP_IMAGE uses dok_ref and rev,
					// DSP_IMAGE_REL uses objectid2 and DSP_IMAGE_TREL uses kode_2 as the document
					// objectid, and DSP_IMAGE_VAR uses image_id directly.
					cVal = this.GetDocumentImage( activeconn, currentDataRow["dok_ref"].ToString(), currentDataRow["rev"].ToString()  );
				}
                else if (cell_tag.FieldType == "DSP_IMAGE_REL")
                {
                    cVal = this.GetDocumentImage(activeconn, currentDataRow["objectid2"].ToString());
                }
                else if (cell_tag.FieldType == "DSP_IMAGE_TREL")
                {
                    cVal = this.GetDocumentImage(activeconn, currentDataRow["kode_2"].ToString());
                }
				else if (cell_tag.FieldType == "DSP_IMAGE_VAR" )
				{
					cVal = this.GetDocumentVarImage( activeconn, currentDataRow["image_id"].ToString() );
				}
				else if (sSQL != null && sSQL.Length > 0)
				{
					// A DSPSQL of six characters or fewer is treated as a keyword, because the
					// select test needs more than six characters.
					if (sSQL.Length > 6 && sSQL.Substring(0,6).ToLower() == "select")
					{
						cVal = GetSelectValue( cell_tag.FieldType, currentDataRow, sSQL);
					}
					else
						cVal = this.GetSpecialValue( cell_tag.FieldName, currentDataRow, sSQL, b_update, newvalue );

				}
			}
			else
			{
				try
				{
					cNodeType node = currentnode;
					if (node != null)
					{
						// Without a data row, the node's NodeRow stands in for it, so DSP lookups
						// read the node's columns.
						currentDataRow = node.NodeRow;
						if (cell_tag.FieldType == "pictureedit")
						{
							string sIcon = node.NodeIconName;
							if (sIcon != null && sIcon.Length > 0)
							{
								int i_indx = GetNodeIndex(sIcon);
								// A node without an icon name shows the first cached image
								// instead.
								cVal = GridSupport.listImages.Images[i_indx];
							}
							else
								cVal = GridSupport.listImages.Images[0];
						}
						else
						{
							if (sSQL != null && sSQL.Length > 0)
							{
								if (sSQL.Substring(0,6).ToLower() == "select")
								{
									cVal = this.GetSelectValue( cell_tag.FieldType, currentDataRow, sSQL);
								}
								else
									cVal = this.GetSpecialValue( cell_tag.FieldName, currentDataRow, sSQL, b_update, newvalue ); 
							}
						}
					}

				}
				catch
				{
				}
			}
			return cVal;
	
		}
        /// <summary>
        /// Normalises text to a plain number for concatenation into SQL, or returns null. After
        /// trimming, a leading sign and a decimal point are accepted in the invariant culture;
        /// thousands separators, exponents and letters are not. Examples: " 42 " gives "42", "-7"
        /// gives "-7", and "12.50" gives "12.50" because decimal keeps its scale. "1,000", "abc"
        /// and null all give null.
        /// </summary>
        private static string NumericId(string s_value)
        {
            decimal d_value;
            if (s_value != null && decimal.TryParse(s_value.Trim(),
                System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint,
                System.Globalization.CultureInfo.InvariantCulture, out d_value))
            {
                return d_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return null;
        }

        /// <summary>
        /// Check if image with specified code exists. If not: Add it to list
        /// </summary>
        private int GetNodeIndex(string sIcon)
        {
            int n_indx = 0;
     
            // The first call creates both static structures together. The 32-bit colour depth
            // keeps the icons' alpha channel.
            if (ht_listIcons == null)
            {
                ht_listIcons = new Hashtable();
                listImages = new ImageList();
                listImages.ColorDepth = ColorDepth.Depth32Bit;
            }
            if (ht_listIcons.ContainsKey( sIcon))
            {
                // A name seen before reuses its stored index without loading the image again.
                n_indx = ((IconNames)ht_listIcons[sIcon]).Indeks;
            }
            else
            {
                bool b_added = false;
                Image img = WelriLix.cFDVImageRes.GetJTImage(sIcon);
                if (img == null)
                {
                    // When the first lookup returns null, the same name is tried again through the
                    // global-qualified type name.
                    Image img1 = global::WelriLix.cFDVImageRes.GetJTImage(sIcon);
                    if (img1 != null)
                    {
                        listImages.Images.Add(img1);
                        b_added = true;
                    }
                }
                else
                {
                    listImages.Images.Add(img);
                    b_added = true;
                }
                // A name whose image is not found is not cached and returns 0, so it is looked up
                // again on every request.
                if (b_added)
                {
                    // The new image is last in the list, so its index is Count - 1; the third icon
                    // added gets 2.
                    n_indx = listImages.Images.Count - 1;
                    IconNames oName;
                    oName.Alias = sIcon;
                    oName.Indeks = n_indx;
                    ht_listIcons.Add(oName.Alias, oName);
                }
            }
            return n_indx;
        }

		#endregion

        #region -- Used by Report --

        public object datacell_BeforePrint(FDVLib.cControl ctl, DataRow dr)
        {
            // Report hook: evaluates the control for a row with no node, no update and no new
            // value. A null result, or one whose text is empty, comes back as String.Empty.
            object retObject = GetDSPValue(ctl, dr, null, false, null);
            if (retObject != null)
            {
                if (retObject.ToString() == String.Empty)
                {
                    return String.Empty;
                }
                else
                    return retObject;
            }
            return String.Empty;
        }

        #endregion

		#region -- Dispose --

		public void Dispose()
		{
			// Only drops the connection reference; the handler itself is not closed here, and the
			// static caches stay alive for other instances.
			activeconn = null;
		}

		#endregion

        /// <summary>
        /// Value stored in ht_listIcons. Because it is a struct kept in a Hashtable, reading it
        /// unboxes a copy, so changes made to the read value do not reach the table.
        /// </summary>
        protected struct IconNames
        {
            public int Indeks;
            public string Alias;
        }
	}
	
	#endregion

}
