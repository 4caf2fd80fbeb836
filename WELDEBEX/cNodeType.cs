/*
 * Builds explorer nodes from database rows of many kinds, so that a tree or a list can show them.
 * The main row constructor first settles the row type through the relation lookup, the search
 * category, the event type or the view name. Exactly one branch for that type then fills in code,
 * parent code, names, category, types, icon and flags. Types without a fixed branch are read from
 * objektklassedefinisjon and cached in the static ht_nodetypes table, keyed "parentcat->rowtype"
 * in lower case. Most other members are plain properties that callers set after construction.
 * NodeName, DspName and ToString resolve a stored FORMAT: name on first read, and several getters
 * query the database through the node's connection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;


namespace WELDEBEX
{
    /// <summary>
    /// One item in an explorer tree or list. The row constructor maps a database row type to code,
    /// parent code, name, category, type, status and icon; the properties format the text shown and
    /// resolve deferred names.
    /// </summary>
    public class cNodeType : IDisposable
    {
        /*  s_type = DUMMY; hack to avoid { to be shown as +, even if they has no children */

        public static Hashtable ht_nodetypes = new Hashtable();
        /// <summary>
        /// Definition of one configured object class as read by ReadNodeTypeDefinition. Every field
        /// except s_ikon and s_code is stored in lower case.
        /// </summary>
        private struct ISYNodeType
        {
            /// <summary>
            /// The row type passed to ReadNodeTypeDefinition, stored exactly as given. Unlike the
            /// text fields read from the definition row, it is not lower-cased.
            /// </summary>
            public string s_table;
            /// <summary>
            /// The child_kategori of the definition row. When it equals "child_" followed by
            /// s_parentcat, the node takes the parent's category instead of its own.
            /// </summary>
            public string s_isyecat;
            /// <summary>
            /// One column, or a comma-separated list of columns, that GetNodeCode reads into
            /// ParentNodeCode. An empty value leaves the parent code unset.
            /// </summary>
            public string s_parentfield;
            /// <summary>
            /// The kategori of the definition row. It is the parent side of the lookup key, and it
            /// becomes the node category for CHILD_ definitions.
            /// </summary>
            public string s_parentcat;
            /// <summary>
            /// The column or columns for the node code, in the same format as s_parentfield. An
            /// empty value keeps the code "0" from the base constructor.
            /// </summary>
            public string s_pkfield;
            /// <summary>
            /// Either a template with {field} placeholders, or text starting with "FORMAT:" whose
            /// remainder is passed to cCommonSQL.Format when the name is first read.
            /// </summary>
            public string s_namefields;
            /// <summary>
            /// Either a plain variant, or "category;type" or "category;type;type2", which the row
            /// constructor splits on ';'.
            /// </summary>
            public string s_variant;
            /// <summary>
            /// Icon name copied to NodeIconName with its case kept. Icon names are compared as
            /// given elsewhere, so they are not lower-cased.
            /// </summary>
            public string s_ikon;
            /// <summary>
            /// Upper-cased kode flag. "J" (or "j" in the table) marks the node as a code row
            /// through IsCodeRow.
            /// </summary>
            public string s_code;
        }

        /// <summary>
        /// System status letter. Only the job history and job plan branches fill it, each with its
        /// own default when the row column is empty. It is exposed as SystemStatus and otherwise
        /// stays "".
        /// </summary>
        private string ssysstatus = "";
        /// <summary>
        /// Stored detail-form flag. ShowDetailForm returns it unless the detail-view parameter
        /// forces a form for some categories.
        /// </summary>
        private bool bshowdetailform = false;
        /// <summary>
        /// Job plan counter kept as text. The job plan branch stores js_teller here and uses "-1"
        /// for an empty value. Every other job branch leaves "0".
        /// </summary>
        private string sJSCounter = "0";
        /// <summary>
        /// -1 means no icon index for the selected state has been set. Only callers change it.
        /// </summary>
        private int iNodeSelectedicon = -1;
        /// <summary>
        /// Whether the node lists its contents. The base constructor turns it on, and user, folder,
        /// query and equipment branches set it again explicitly.
        /// </summary>
        private bool b_showlist = false;
        /// <summary>
        /// ToString shows "code - name" only when this is "J". Nothing in this class ever sets it
        /// to "J".
        /// </summary>
        private string s_fullname = "N";
        /// <summary>
        /// Set when ObjectRow or EquipmentRow put a code in front of the name. Callers can read it
        /// as ShowCode.
        /// </summary>
        private bool bshowcode = false;
        private bool b_isroot = false;
        /// <summary>
        /// Flag that callers set once detail columns have been loaded into Det. The class itself
        /// only stores it.
        /// </summary>
        private bool b_detailcolumnsfetchted = false;
        /// <summary>
        /// -1 until a caller assigns the node's position in a list.
        /// </summary>
        private int i_listindex = -1;
        /// <summary>
        /// True by default. The branches for parts, stores, tools, orders, analyses and configured
        /// classes clear it, so IsObject tells database objects apart from these other rows.
        /// </summary>
        private bool b_isobject = true;
        /// <summary>
        /// Read-only through IsCodeRow. It is set by the configured-class branch when kode is J,
        /// and by ObjectRow for kode values that start with KONFIG_.
        /// </summary>
        private bool b_coderow = false;
        /// <summary>
        /// Taken from an isyobjecttypename column when the row has one. A non-empty value takes
        /// precedence over every other rule in NodeTypeName.
        /// </summary>
        private string isyobjecttypename = "";
        /// <summary>
        /// The main row constructor has no parameter named rowtype, so it writes this field
        /// directly. After construction the field holds the final remapped type; for example a
        /// VIEW_HISTU row reports T24JOBB_HISTORIKK and a LEASEPRO row may report PROBLDROM.
        /// </summary>
        private string rowtype = null;

        /// <summary>
        /// Connection used for every database lookup in this class. Dispose sets it to null. After
        /// that, NodeFullName and NodeTypeText return the stored name instead of querying.
        /// </summary>
        private cDBConn activeconn;
        /// <summary>
        /// Free slot for the caller. The class never reads it, and CopyNode does not copy it.
        /// </summary>
        private object o_nodetag;

        /// <summary>
        /// Public fields for callers. Nothing in this class reads or writes RootNode or
        /// NodesObject.
        /// </summary>
        public cNodeType RootNode;
        public object NodesObject;


        /// <summary>
        /// Uses the shared active connection, so any node built this way reads through
        /// cActiveConn.ActiveConn.
        /// </summary>
        public cNodeType() : this(cActiveConn.ActiveConn)
        {
        }

        // The newer windows hold FDVSQL's version of this class: each side gets a new node of its
        // own version with the same state and the same connection.
        public static implicit operator cNodeType(FDVSQL.cNodeType node)
        {
            // A null source converts to null, so converting a missing node does not throw.
            if (node == null) return null;
            // FDVSQL's class keeps its connection in a private instance field named activeconn, so
            // it is read by reflection and then cast to DatabaseHandler. If that field were
            // renamed, GetField would return null and GetValue would throw.
            cNodeType n = new cNodeType((CommonLibraries.DatabaseManager.DatabaseHandler)typeof(FDVSQL.cNodeType)
                .GetField("activeconn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(node));
            // cFunctions.CopyFields gets the source first and the new node second. The state is
            // copied only after the new node is built on the same connection.
            cFunctions.CopyFields(node, n);
            return n;
        }

        /// <summary>
        /// This direction needs no reflection, because this class can read its own private
        /// activeconn field.
        /// </summary>
        public static implicit operator FDVSQL.cNodeType(cNodeType node)
        {
            if (node == null) return null;
            // The FDVSQL node is built on this node's connection before the state copy, so both
            // sides query the same database.
            FDVSQL.cNodeType n = new FDVSQL.cNodeType(node.activeconn);
            cFunctions.CopyFields(node, n);
            return n;
        }

        /// <summary>
        /// Sets the defaults every node starts from: type OBJEKTER, code "0", level 1, icon index
        /// 0, empty names, expandable, shown and listing. Every row constructor reaches this
        /// through the parameterless constructor and then overwrites what its row supplies.
        /// </summary>
        public cNodeType(cDBConn conn)
        {
            activeconn = conn;
            // b_canexpand and b_allowshow have no field initialisers and would otherwise be false.
            // Setting them here makes new nodes expandable and visible.
            b_canexpand = true;
            b_allowshow = true;
            b_showlist = true;
            sNodename = "";
            sDspname = "";
            // OBJEKTER is only a default. Every row branch that sets a node type replaces it, and
            // ObjectRow restores it for plain object categories.
            sNodetype = "OBJEKTER";
            sNodecode = "0";
            sJSCounter = "0";
            sJSCode = "0";
            iNodeicon = 0;
            iNodeLevel = 1;
            iDetailImage = 0;
            bshowdetailform = false;
            snodeevent = "";
            b_isobject = true;
            sLevelcode = "";
        }

        /// <summary>
        /// "Child" builds a DUMMY placeholder node. Per the class comment, it is used so a branch
        /// shows an expand sign before its real children are loaded. Any other value gives a plain
        /// default node.
        /// </summary>
        public cNodeType(string s_type) : this()
        {
            // The test is case-sensitive. "child", or any text other than "Child", gives a plain
            // default node.
            if ( s_type == "Child")
            {
                sNodename = "Child"; 
                sDspname = "Child";
                sNodetype = "DUMMY";
                sNodecode = "0";
                iNodeicon = 0;
                iNodeLevel = 1;
            }
        }

        // use to create nodes for ISE
        public cNodeType(cDBConn conn, DataRow row, string rowtype) : this(conn, row, rowtype, null)
        {
        }

        /// <summary>
        /// Passes a null parent node. The configured-class lookup then falls back to the row type
        /// itself as the parent category.
        /// </summary>
        public cNodeType(cDBConn conn, DataRow listrow, string listrowtype, string s_listtype) : this(conn, listrow,listrowtype, s_listtype, null)
        {

        }

        /// <summary>
        /// Passes a null explicit parent category. The configured-class lookup then uses the parent
        /// node's ObjectCategory when a parent is given.
        /// </summary>
        public cNodeType( cDBConn conn, DataRow listrow, string listrowtype, string s_listtype, cNodeType parentnode) : this(conn, listrow, listrowtype, s_listtype, parentnode, null)
        {
        }

        /// <summary>
        /// Main row constructor. The order matters. First rowtype is resolved (relation rows,
        /// search rows and events can be remapped to another table), then VIEW rows are read, then
        /// exactly one branch of the chain below fills in the node. If dr or rowtype ends up null,
        /// NodeCode is set to null so callers can detect an unusable row.
        /// </summary>
        public cNodeType(cDBConn conn, DataRow listrow, string listrowtype, string s_listtype, cNodeType parentnode, string s_parentcat) : this()
        {
            // create a node with row

            activeconn = conn;
            // Kept so that FromListType reports which list built the node. In this constructor the
            // list type also controls document icons and the PROROMZONE mapping.
            s_fromlisttype = s_listtype;

            // When the relation lookup below is used, dr may be a different row from listrow, and
            // rowtype is supplied by that lookup.
            DataRow dr = null; 

            // test if special rows 
            if ( cRelObjects.RelTable(listrowtype))
            {
                // special codescodes; return new columns codedspname und rowtype in row
                dr = cRelObjects.GetRelObjects(activeconn, listrowtype.ToUpper(), s_listtype, listrow, out rowtype);
            }
            else
            {
                dr = listrow;
                rowtype = listrowtype;
            }
 

            // Search results carry the real object kind in searchkategori. A value not listed here
            // leaves rowtype as FDVSEARCH, so the row falls through to the objektklassedefinisjon
            // lookup.
            if (rowtype != null && rowtype.ToUpper() == "FDVSEARCH")
            {
                if (dr["searchkategori"].ToString() == "D" || dr["searchkategori"].ToString() == "I")
                {
                    rowtype = "t110dok_dokument";
                }
                else if (dr["searchkategori"].ToString() == "U")
                {
                    // UTSTYR rows go to EquipmentRow below.
                    rowtype = "UTSTYR";
                }
                else if (dr["searchkategori"].ToString() == "J")
                {
                    rowtype = "t24jobb_historikk";
                }
                else if (dr["searchkategori"].ToString() == "JP")
                {
                    rowtype = "t100jobbplan";
                }
            }

            // Event rows are split by their type column into executed jobs or defects. Without a
            // type column the row stays "hendelser" and is resolved through the configured class
            // definitions. A null rowtype skips this step.
            if( rowtype != null && (rowtype.ToLower() == "hendelser" || rowtype.ToLower() == "history_u")) // hendelser er utført jobb as defect
            {
                if (dr.Table.Columns.Contains("type"))
                {
                    // HISTORY and WORKORDER become job history, and NONCONF and DEFECT become
                    // t119feil. Any other value leaves rowtype as it was, so the row reaches the
                    // configured-class lookup under that name.
                    string s_hest = dr["type"].ToString();
                    if (s_hest == "HISTORY" || s_hest == "WORKORDER")
                    {
                        rowtype = "t24jobb_historikk";
                    }
                    else if (s_hest == "NONCONF" || s_hest == "DEFECT")
                    {
                        rowtype = "t119feil";
                    }
                }
                else
                {
                    // This also turns history_u into hendelser. Rows of both kinds without a type
                    // column then share one lookup key.
                    rowtype = "hendelser";
                }
            }
            // Every branch below reads dr columns directly, so this is the only null check on the
            // row. It also stops a relation lookup that returned no row type.
            if ( dr != null && rowtype != null)
            {
                // VIEW rows carry ready-made isy* columns. After the node type is taken from the
                // view name, three views are renamed to their base table so that RowType reports
                // that table. The dispatch below still sees "VIEW" in rowtype only for the other
                // views.
                if (rowtype.ToUpper().StartsWith("VIEW"))
                {
                    // Each isy column is optional. A missing column leaves the default from the
                    // base constructor; for example, without isykode the code stays "0".
                    if ( dr.Table.Columns.Contains("isykode"))
                    {
                        sNodecode = dr["isykode"].ToString();
                    }
                    if ( dr.Table.Columns.Contains("isynavn"))
                    {
                        sNodename = dr["isynavn"].ToString();
                        sDspname = sNodename;
                    }
                    if ( dr.Table.Columns.Contains("foldericon"))
                    {
                        // foldericon is taken as an icon name, not as an index, so it goes to
                        // NodeIconName.
                        sNodeicon = dr["foldericon"].ToString();
                    }
                    if ( dr.Table.Columns.Contains("isykategori"))
                    {
                        sObjectCategory = dr["isykategori"].ToString();
                    }
                    // NodeType keeps the view name in upper case, even when rowtype is renamed to
                    // a base table just below.
                    this.sNodetype = rowtype.ToUpper();

                    if ( rowtype.ToUpper() == "VIEW_HISTU" )
                    {
                        rowtype = "T24JOBB_HISTORIKK";
                    }
                    else if (rowtype.ToUpper() == "VIEW_JS")
                    {
                        rowtype = "T29JOBB_SPESIFIKASJON";
                    }
                    else if (rowtype.ToUpper() == "VIEW_EQUIPART_BOM")
                    {
                        rowtype = "T45RESERVE_DEL";
                    }
                }

                // The row is kept on the node before dispatch, so NodeRow is set for every row
                // type.
                noderow = dr;
                // isyobjecttypename is read before dispatch, so a row of any kind can supply its
                // own type name for NodeTypeName.
                if (dr.Table.Columns.Contains("isyobjecttypename"))
                {
                    isyobjecttypename = dr["isyobjecttypename"].ToString();
                }
                // VIEW rows were fully handled above and must be matched first. Otherwise they
                // would reach the configured-class fallback at the end. Because of this, the later
                // VIEW branch is never reached.
                if (rowtype.ToUpper().StartsWith("VIEW"))
                { 
                }
                else if (rowtype.ToUpper().StartsWith("ISYE"))
                {
                    // The prefix test ignores case, but the rowtype is passed on unchanged. The
                    // lookup inside IsyEiendomRow therefore depends on the case of the row type.
                    IsyEiendomRow(dr, rowtype, parentnode);
                }
                else if (rowtype.ToUpper().StartsWith("E_"))
                {
                    IsyEiendomRowJT(dr, rowtype, parentnode);
                }
                else if (rowtype.ToUpper() == "KODER")
                {
                    // Code rows never open a detail form, even though CodeRow does not set this
                    // itself.
                    CodeRow(dr);
                    this.bshowdetailform = false;
                }
                else if (rowtype.ToUpper() == "OBJEKTER")
                {
                    // ObjectRow reads objectid, kategori, brukerid and parent_objectid without a
                    // column check, so an OBJEKTER row must carry them.
                    ObjectRow(dr);
                }
                else if (rowtype.ToUpper() == "UTSTYR")
                {
                    // EquipmentRow checks most columns before it reads them. It also validates the
                    // equipment type against objektkonfig with one query per row.
                    EquipmentRow(dr);
                }
                else if( rowtype.ToUpper().StartsWith("VIEW"))// created in SearchList
                {
                    if (dr.Table.Columns.Contains("isykode"))
                    {
                        sNodecode = dr["isykode"].ToString();
                    }
                    if (dr.Table.Columns.Contains("isynavn"))
                    {
                        sNodename = dr["isynavn"].ToString();
                        sDspname = sNodename;
                    }
                    if (dr.Table.Columns.Contains("foldericon"))
                    {
                        sNodeicon = dr["foldericon"].ToString();
                    }
                    if (dr.Table.Columns.Contains("isykategori"))
                    {
                        sObjectCategory = dr["isykategori"].ToString();
                    }
                    this.sNodetype = rowtype.ToUpper();
                    // the followings rows lacks proper ObjectCategory field

                }

                else if (rowtype.ToUpper() == "T110DOK_DOKUMENT")
                {
                    // The document branch reads dok_tittel, objectid, metatype, reg_som, reg_id
                    // and image_id without a check. dok_filnavn is read only for templates and
                    // ordinary documents.
                    sNodename = dr["dok_tittel"].ToString();
                    sDspname = dr["dok_tittel"].ToString() ;
                    sNodetype = "DOC";
                    // The node code is the document objectid in text form through
                    // ObjectIdToString, and the same conversion is used for most object ids below.
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    iNodeicon = 1;
                    iNodeLevel = 1;
                    sObjectCatType = dr["metatype"].ToString();
                    sObjectCatType2 = dr["reg_som"].ToString();
                    sObjectOwner = dr["reg_id"].ToString();
                    
                    // An image_id other than empty or "0" makes the document an image, whatever
                    // its reg_som value is.
                    if (dr["image_id"].ToString().Length > 0 && dr["image_id"].ToString() != "0" ) // is an image
                    {
                        sObjectCategory = "I";
                        sNodeicon = "PhotoSmall";
                        // The image id is also stored as NodeImage. Document rows without an image
                        // keep the default of 0.
                        iDetailImage = cFunctions.ObjectIdToInt(dr["image_id"]);
                    }
                    else
                    {
                        if (sObjectCatType2 == "BILDESERIE") // ImageSerie
                        {
                            sObjectCategory = "I";
                            sNodeicon = "ImageSerieF_big";
                        }
                        else
                        {
                            string s_dok_filnavn;
                            if (sObjectCatType2 == "DOKMAL")  // DocTemplate
                            {
                                sObjectCategory = "DOKMAL";
                                sNodeicon = "DocSmall";

                                s_dok_filnavn = dr["dok_filnavn"].ToString();
                                // File-type icons are skipped for cJTListGrid lists. Those lists
                                // keep the generic document icon, or the physical-document icon.
                                if (s_dok_filnavn.Length > 0 && s_listtype != "cJTListGrid")
                                {
                                    // The icon comes from cDocument.GetFileIcon for the file name.
                                    // For example, a document with a file name in a tree gets that
                                    // icon, while the same row in a cJTListGrid list keeps
                                    // DocSmall or, for PHYSICAL metatype, PhysicalDocument.
                                    sNodeicon = cDocument.GetFileIcon(s_dok_filnavn);
                                }
                                else if (sObjectCatType == "PHYSICAL")// always refs Master
                                {
                                    sNodeicon = "PhysicalDocument";
                                }
                            }
                            else //assume doc
                            {
                                sNodeicon = "DocSmall";
                                sObjectCategory = "D";

                                s_dok_filnavn = dr["dok_filnavn"].ToString();
                                if (s_dok_filnavn.Length > 0 && s_listtype != "cJTListGrid")
                                {
                                    sNodeicon = cDocument.GetFileIcon(s_dok_filnavn);
                                }
                                else if (sObjectCatType == "PHYSICAL")// always refs Master
                                {
                                    sNodeicon = "PhysicalDocument";
                                }

                            }
                        }
                    }

                }
                else if (rowtype.ToUpper() == "T250DOK_REVISJON")
                {
                    // A revision row is named by its file name, and its parent code is the owning
                    // document's dok_objectid. That value is copied as raw text, not through
                    // ObjectIdToString.
                    sNodename = dr["dok_filnavn"].ToString();
                    sDspname = dr["dok_filnavn"].ToString();
                    sNodetype = "DOC";
                    sNodecode = cFunctions.ObjectIdToString(dr["doc_id"]);
                    sParentNodecode = dr["dok_objectid"].ToString();
                    iNodeicon = 1;
                    iNodeLevel = 1;
                    sObjectCatType = "STD";
                    sObjectCatType2 = "Dokument";
                    sObjectCategory = "D";
                }
                else if (rowtype.ToUpper() == "T275AOS_ENDRINGSBEHOV")
                {
                    // Change-request rows take their code from js_objectid, so the node code is
                    // the job spec's id. No name is set, so NodeName stays "" from the base
                    // constructor.
                    sNodetype = "FEEDBACK_JS";
                    sNodecode = cFunctions.ObjectIdToString(dr["js_objectid"]);
                    iNodeicon = 1;
                    iNodeLevel = 1;
                    sObjectCatType = "STD";
                    sObjectCatType2 = "JS";
                    sObjectCategory = "FEEDBACK_JS";
                    sNodeicon = "AvvikSmall";
                }
 
                else if (rowtype.ToUpper() == "DOC_VARIANT")
                {
                    // PhotoSmall
                    sNodename = dr["meta1"].ToString();
                    // The variant name comes from meta1, and the version goes into ObjectCatType
                    // further down.
                    sDspname = dr["meta1"].ToString();
                    sNodetype = "DOC_VARIANT";
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    iNodeicon = 1;
                    iNodeLevel = 1;
                    sNodeicon = "PhotoSmall";
                    sObjectCategory = "I";
                    sObjectCatType2 = "BILDE";
                    sObjectCatType = dr["versjon"].ToString();
                    // Unlike document rows, any non-empty image_id here, including "0", is passed
                    // to ObjectIdToInt and stored as the detail image.
                    if ( dr["image_id"].ToString().Length > 0 )
                    {
                        iDetailImage = cFunctions.ObjectIdToInt(dr["image_id"]);
                    }
                    this.bshowdetailform = false;
                }
                else if (rowtype.ToUpper() == "T112DOK_PROSJEKT")
                {
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    sNodetype = "PROSJ";
                    sNodename = dr["prosj_navn"].ToString();
                    sObjectCategory = "PROSJ";
                    sObjectCatType = "STD";
                    sObjectCatType2 = "";
                    // Default icon for category PROSJ; the type argument is empty.
                    sNodeicon = getnodeicon(this.sObjectCategory, 1, sObjectCatType2);
                }

                else if (rowtype.ToUpper() == "JS_JOBS") // old style Jobs
                {
                    // For these old-style job rows the node code and JSCode are the same objectid.
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    sJSCode = sNodecode;
                    // The tree name combines the job spec code and the name. The display name and
                    // code keep just the name.
                    sNodename = dr["jobbspes_k"].ToString() + " - " + dr["navn"].ToString() ;
                    sDspname = dr["navn"].ToString();
                    sDspcode = dr["navn"].ToString();
                    // objid becomes the parent code, through ObjectIdToString.
                    sParentNodecode = cFunctions.ObjectIdToString(dr["objid"]);
                    // The status letter is kept in ObjectCatType2, and the icon and node type
                    // below depend on it.
                    sObjectCatType2 = dr["status_k"].ToString(); //jfr cJob.IsFinishedStatus()
                    DateTime dtemp;
                    // dtemp starts at now and keeps that value when forfdato is empty.
                    dtemp = DateTime.Now;
                    // A missing or unparsable due date falls back to today, so the node sorts and
                    // colours as if it were due now.
                    if( dr["forfdato"].ToString().Length > 0 )
                    {
                        try
                        {
                            dtemp = Convert.ToDateTime(dr["forfdato"].ToString());
                        }
                        catch
                        {
                            dtemp = DateTime.Now;
                        }
                    }
                    d_date = dtemp;
                    int iplandur = 0;

                    this.sObjectCategory = "J"; 
                    // The type comes from cFunctions.GetJobVariant, given kategori, jobbspes_k,
                    // status_k and bestilling in that order.
                    this.sObjectCatType = cFunctions.GetJobVariant(dr["kategori"].ToString(), dr["jobbspes_k"].ToString(), dr["status_k"].ToString(),dr["bestilling"].ToString()); 
                    // Executed jobs get a done or not-done icon. Status "I" gets the not-done
                    // icon.
                    if (cJob.IsExecutedStatus(sObjectCatType2))  // isye jan 2007
                    {
                        if (sObjectCatType2 == "I")
                        {
                            sNodeicon = "IkkeUtf";
                        }
                        else
                        {
                            sNodeicon = "Utført";
                        }
                        // Executed rows are HISTORY whatever their category, and they keep
                        // category J.
                        sNodetype = "HISTORY";
                    }
                    else
                    {
                        // Statuses F and B come from a job spec, so they are shown as estimated
                        // jobs with the job spec category and styringstype+kategori as type.
                        if (sObjectCatType2 == "F" || sObjectCatType2 == "B") // jobber fra JS
                        {
                            sObjectCategory = "JS";
                            sObjectCatType = dr["styringstype"].ToString() + dr["kategori"].ToString(); 
                            sNodetype = "ESTIMATEDJOB";
                        }
                        else if (sObjectCatType2 == "C")
                        {
                            // Status C is an order. Every other status that is not executed and is
                            // not F or B becomes a work order.
                            sNodetype = "ORDER"; 
                        }
                        else
                        {
                            sNodetype = "WORKORDER";
                        }
                        // A varighet that is not numeric is treated as a duration of zero.
                        if( dr["varighet"].ToString().Length > 0 )
                        {
                            try
                            {
                                iplandur = Convert.ToInt32(dr["varighet"].ToString());
                            }
                            catch
                            {
                                iplandur = 0;
                            }
                        }
                        // finn dato og exekveringstall

                        d_date = dtemp;

                        int iTotDur = 0;
                        sNodeicon = "Planlagt";
                        // Worked example: a due date three days ago with a planned duration that
                        // FindTotalJobDuration turns into 5 days gives due+5 >= today, so the icon
                        // is "Pågående" (ongoing). With a total of 2 days, due+2 is before today,
                        // so the icon is "Forfalt" (overdue). A due date of today or later stays
                        // "Planlagt".
                        if (iplandur > 0)
                        {
                            // With no duration the total stays 0. A due date before today then
                            // gives Forfalt at once, because due+0 is still before today.
                            iTotDur = cFunctions.FindTotalJobDuration(iplandur, dtemp); // isye ... med kjøringdager og helgedager
                        }
                        if (dtemp.Date < DateTime.Now.Date)
                        {
                            if (dtemp.AddDays(iTotDur).Date >= DateTime.Now.Date)
                            {
                                sNodeicon = "Pågående";
                            }
                            else
                            {
                                sNodeicon = "Forfalt";
                            }
                        }
                    }
                }
                else if (rowtype.ToUpper().StartsWith("T29JOBB_SPESIFIKASJON"))
                {
                    // prkskj and masterb are matched without regard to case. Other categories use
                    // the raw kategori value, where MAL is the only special case.
                    if (dr["kategori"].ToString().ToLower() == "prkskj")
                    {
                        // prkskj rows set no icon name, so NodeIconName stays null unless a caller
                        // assigns one.
                        sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                        sJSCode = sNodecode;
                        sNodename = dr["ovskrift"].ToString();
                        sNodetype = "JOBBSPES";
                        sDspname = dr["ovskrift"].ToString();
                        sDspcode = dr["ovskrift"].ToString();
                        sParentNodecode = cFunctions.ObjectIdToString(dr["objid"]);
                        sObjectCategory = "JS";
                        sObjectCatType = "PRKSKJ"; 
                        // Category JS together with ObjectCatType2 PRKSKJ makes NodeTypeName show
                        // the PRKTASK text instead of MJobSpec.
                        sObjectCatType2 = "PRKSKJ";
                        if (dr["forfdato"].ToString().Length > 0)
                        {
                            // This Convert is not guarded, unlike in the job branches. An
                            // unparsable forfdato throws out of the constructor.
                            this.NodeDate = (Convert.ToDateTime(dr["forfdato"]));
                        }
                        else
                        {
                            this.NodeDate = DateTime.Now;
                        }
                    }
                    else if (dr["kategori"].ToString().ToLower() == "masterb")
                    {
                        // MASTERB job specs set no date, so NodeDate keeps DateTime's default
                        // value. They also set no icon name.
                        sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                        sJSCode = sNodecode;
                        sNodename = dr["ovskrift"].ToString();
                        sNodetype = "JOBBSPES";
                        sDspname = dr["ovskrift"].ToString();
                        sDspcode = dr["ovskrift"].ToString();
                        sParentNodecode = cFunctions.ObjectIdToString(dr["objid"]);
                        sObjectCategory = "JS";
                        // Both category types carry MASTERB, so code testing either one sees the
                        // same value.
                        sObjectCatType = "MASTERB"; // Type of bookmarkfolder
                        sObjectCatType2 = "MASTERB"; // Type of bookmark
                    }
                    else
                    {
                        sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                        sJSCode = sNodecode;
                        // The tree name is "jobbspes_k - ovskrift", while the display name and
                        // code keep ovskrift alone.
                        sNodename = dr["jobbspes_k"].ToString() + " - " + dr["ovskrift"].ToString();
                        sNodetype ="JOBBSPES";
                        sDspname = dr["ovskrift"].ToString();
                        sDspcode = dr["ovskrift"].ToString();
                        sParentNodecode = cFunctions.ObjectIdToString(dr["objid"]);
                        // kategori is read without lower-casing, so only exactly "MAL" counts as a
                        // template; for example "mal" becomes a normal JS job spec.
                        sObjectCategory = dr["kategori"].ToString();
                        // Templates (MAL) get their own category, M_A, which NodeTypeName shows as
                        // a job template.
                        if (sObjectCategory == "MAL")
                        {
                            sObjectCategory = "M_A";
                            sObjectCatType = "JS";
                            sObjectCatType2 = "M_A";
                        }
                        else
                        {
                            sObjectCategory = "JS";
                            // For ordinary job specs the type joins styringstype and kategori; for
                            // example, values "X" and "Y" give "XY".
                            sObjectCatType = dr["styringstype"].ToString() + dr["kategori"].ToString();
                            sObjectCatType2 = "JS";
                        }
                        // Parked and Planned are two different kinds of jobspecs.
                        if (dr.Table.Columns.Contains("parkert") && dr["parkert"].ToString() == "J")
                        {
                            sNodeicon = "JSParkert";
                        }
                        else
                        {
                            sNodeicon = "Planlagt";
                        }
                        if (dr["forfdato"].ToString().Length > 0)// if template , forfdato is NULL
                        {
                            this.NodeDate = (Convert.ToDateTime(dr["forfdato"]));
                        }
                        else
                        {
                            this.NodeDate = DateTime.Now;
                        }

                    }
                }

                else if (rowtype.ToUpper() == "T119FEIL_A") // avvik as installed List
                {
                    // The deviation number is both the node code and the first part of the name.
                    sNodename = dr["avviknr"].ToString() + " - " + dr["navn"].ToString() ;
                    sNodetype ="AVVIK";
                    sNodecode = dr["avviknr"].ToString();
                    // Only an icon index is set. NodeIconName stays null for these rows.
                    this.iNodeicon = 2;
                }
                else if (rowtype.ToUpper() == "OBJFOLDERS") // used only in OwnFolderCreate
                {
                    string s_parentnavn = dr["ParentNavn"].ToString();
                    // When full codes are switched on, the parent name is replaced by its full
                    // tag. A failure there keeps the plain ParentNavn instead of aborting the
                    // node.
                    if (cStartData.GetJTParameterBool("ListHeaderIncludeFullCode"))
                    {
                        try
                        {
                            string sTemp = "";
                            string s_p = dr["MappeKode"].ToString();
                            // ObjectNameFullTag is queried with the folder code MappeKode, not
                            // with a parent id column.
                            sTemp = cCommonSQL.ObjectNameFullTag(activeconn, s_p);
                            s_parentnavn = sTemp;
                        }
                        catch
                        {
                        }
                    }

                    // The localised folder name column is used when present. The fallback joins
                    // its text with a literal " for " rather than the FOLDER_FOR message.
                    if (dr.Table.Columns.Contains("MappeNavn_" + cStartData.LangSuffix))
                    {
                        this.sNodename = dr["MappeNavn_" + cStartData.LangSuffix].ToString() + " " + cJTApplicationText.GetUserMessage("FOLDER_FOR")  + " "
                            + s_parentnavn; 
                        // DspCode keeps only the folder name, without the parent part that the
                        // tree name carries.
                        sDspcode = dr["MappeNavn_" + cStartData.LangSuffix].ToString();
                    }
                    else
                    {
                        this.sNodename = dr["MappeNavn"].ToString() + " for " + s_parentnavn;
                        sDspcode = dr["MappeNavn"].ToString();
                    }
                    // Node type, code, icon and category all come from the folder row itself, so a
                    // folder query must return MappeType, MappeKode, MappeIkon and MappeKategori.
                    this.sNodetype = dr["MappeType"].ToString();
                    this.sNodecode = dr["MappeKode"].ToString();
                    this.sNodeicon = dr["MappeIkon"].ToString();
                    this.sObjectCategory = dr["MappeKategori"].ToString();
                    // The JOBPLAN_ prefix is 8 characters long. So a category such as "JOBPLAN_X"
                    // becomes category JOBPLAN with type "X".
                    if (sObjectCategory.IndexOf("JOBPLAN_") == 0)   // folders from t100jobbplan; osae_getownfoldercatslist
                    {
                        this.sObjectCatType = sObjectCategory.Substring(8);
                        this.sObjectCategory = "JOBPLAN";
                    }
                    if (dr.Table.Columns.Contains("ParentKategori"))
                    {
                        // ParentKategori is optional. It ends up in ParentCategory, and otherwise
                        // the parent category stays null.
                        sparentcat = dr["ParentKategori"].ToString();
                    }

                    // The display name is the full tree name, parent part included.
                    sDspname = sNodename;
                    this.b_showlist = true;
                    this.bshowdetailform = false;
                    // Folder visibility follows the start-up configuration for the folder's
                    // category.
                    this.AllowShow = cStartData.ShowFolder(sObjectCategory);

                }
                else if (rowtype.ToUpper() == "BRUKERSPORRINGER")
                {
                    // USERQUERY as node type makes ShowDetailForm skip its category overrides, so
                    // a user query always uses its stored false flag.
                    this.sNodetype = "USERQUERY";
                    this.iNodeLevel = 1;
                    // The code is the query's indeks as text. The localised-name test below relies
                    // on that text being numeric.
                    sNodecode = cFunctions.ObjectIdToString(dr["indeks"]);
                    this.sNodeicon = "BlueF";
                    this.sObjectCategory = dr["kategori"].ToString();
                    this.sObjectCatType = dr["objvariant"].ToString();
                    // xml_id is kept in NodeProperty1 for the caller.
                    snodeprop1 = dr["xml_id"].ToString();
                    // A RAPPARAM category takes precedence over a SEARCH variant for the icon; all
                    // other queries keep BlueF.
                    if (this.sObjectCategory == "RAPPARAM")
                    {
                        this.sNodeicon = "Report";
                    }
                    else if (this.sObjectCatType == "SEARCH")
                    {
                        this.sNodeicon = "SearchSmall";
                    }
                    // The stored SQL text and its table are exposed as SQLText and ObjTable.
                    this.ssql_tekst = dr["sql_tekst"].ToString();
                    this.sobjtable = dr["objtabell"].ToString();
                    string sTemp = dr["Navn"].ToString();
                    // An index that is not numeric makes Convert throw. The catch then keeps the
                    // plain Navn, and a language-specific tooltip is not read.
                    try
                    {
                        // Only positive indexes use the localised name column. Zero and negative
                        // indexes keep Navn.
                        if (Convert.ToInt32(sNodecode) > 0) sTemp = dr["Navn_" + cStartData.LangSuffix].ToString();
                        // For a numeric index of zero or below, the tooltip is still read. Only
                        // the name stays Navn.
                        if (dr.Table.Columns.Contains("tooltip_" + cStartData.LangSuffix)) stooptip = dr["tooltip_" + cStartData.LangSuffix].ToString();
                    }
                    catch
                    {
                    }
                    // parent_objectid is copied as raw text, not through ObjectIdToString.
                    if (dr.Table.Columns.Contains("parent_objectid"))
                    {
                        this.sParentNodecode = dr["parent_objectid"].ToString();
                    }
                    this.sNodename = sTemp;
                    this.sDspname = sTemp;
                    this.sDspcode = sTemp;
                    // Brukerid becomes ObjectOwner.
                    this.sObjectOwner = dr["Brukerid"].ToString();
                    this.b_showlist = true;
                    this.bshowdetailform = false; 
                }

                else if (rowtype.ToUpper() == "T247VARSEL")
                {
                    // Alert rows take their parent code from rel_object. The alert type and status
                    // become category and type.
                    this.sNodename = dr["navn"].ToString();
                    this.sNodetype = "ALERT";
                    this.iNodeLevel = 1;
                    sNodecode = dr["varsl_nr"].ToString();
                    this.sParentNodecode = dr["rel_object"].ToString();
                    this.sObjectCategory = dr["type"].ToString();
                    this.sObjectCatType = dr["status"].ToString();
                    this.sObjectOwner = dr["reg_av"].ToString();
                    
                    this.b_showlist = true;                
                }
                else if (rowtype.ToUpper() == "T264KVITTSKJEMA")
                {
                    // The form's kategori is used as both the name and the type.
                    this.sNodename = dr["kategori"].ToString();
                    this.sNodetype = "KVSKJ";
                    this.iNodeLevel = 1;
                    sNodecode = dr["skjemaid"].ToString();
                    this.sObjectCategory = "KVSKJ";
                    // The category is fixed at KVSKJ, so NodeTypeName looks up the GetKVSKJ
                    // message.
                    this.sObjectCatType = dr["kategori"].ToString(); 
                    
                    this.b_showlist = true;   

                }
                else if (rowtype.ToUpper() == "T146PERSON")
                {
                    // Person rows get no icon name and never open a detail form.
                    this.sNodename = dr["person_t"].ToString();
                    this.sNodetype = "PERSON";
                    this.iNodeLevel = 1;
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    this.sObjectCategory = "PERS";
                    this.bshowdetailform = false;
                }
                else if (rowtype.ToUpper() == "EKSTERNEKOSTNADER")
                {
                    // External cost rows are keyed by the resource number. Their category is
                    // restype, and the type is empty.
                    sNodename = dr["Navn"].ToString();
                    this.sNodetype = "EXT_COST";
                    this.iNodeLevel = 1;
                    this.sNodecode = dr["ressnr"].ToString();
                    this.sNodeicon = "BlueF";
                    this.sObjectCategory = dr["restype"].ToString();
                    this.sObjectCatType = "";
                    this.sDspname = dr["Navn"].ToString();
                    this.sDspcode = dr["Navn"].ToString();
                    this.b_showlist = true;
                    this.bshowdetailform = false; 
                }
                else if (rowtype.ToUpper() == "T24JOBB_HISTORIKK")
                {
                    // These reads have no column check, so a job history row must carry objectid,
                    // objid, navn, js_objectid, kategori, jobbspes_k, status_k, bestilling and
                    // systemstatus.
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    sParentNodecode = cFunctions.ObjectIdToString(dr["objid"]);
                    sNodename = dr["navn"].ToString(); 
                    this.sNodeicon = "BlueF";
                    sDspname = dr["navn"].ToString();
                    sDspcode = dr["navn"].ToString();
                    this.sJSCode = cFunctions.ObjectIdToString(dr["js_objectid"]);
                    // Job history always starts at counter "0", whereas job plans read js_teller.
                    this.sJSCounter = "0";
                    sObjectCategory = "J";
                    sObjectCatType = cFunctions.GetJobVariant(dr["kategori"].ToString(), dr["jobbspes_k"].ToString(), dr["status_k"].ToString(), dr["bestilling"].ToString()); 
                    this.sObjectCatType2 = dr["status_k"].ToString(); //jfr cJob.IsFinishedStatus()

                    // An empty system status means "O". For orders it is then changed to "B"
                    // below, so every order has a non-empty status.
                    this.ssysstatus = dr["systemstatus"].ToString();
                    if (this.ssysstatus.Length == 0)
                    {
                        this.ssysstatus = "O";
                    }

                    // This first split holds for short rows. Long rows run the same test again
                    // below with the same outcome for HISTORY, ORDER and WORKORDER.
                    if (cJob.IsExecutedStatus(this.sObjectCatType2))  // isye jan 2007
                    {
                        this.sNodetype = "HISTORY";                        
                    }
                    else if (this.sObjectCatType2 == "C")
                    {
                        this.sNodetype = "ORDER";                        
                        // An order whose system status is already "O" in the row is also changed
                        // to "B", not only one that was empty.
                        if (this.ssysstatus == "O")
                        {
                            this.ssysstatus = "B";
                        }
                    }
                    else
                    {
                        this.sNodetype = "WORKORDER";
                    }
                    // Rows with 6 or fewer columns are short list rows that lack the date and
                    // duration columns, so they just get the planned icon. The column count is
                    // what selects this, not the column names.
                    if (dr.ItemArray.Length > 6)
                    {
                        if (cJob.IsExecutedStatus(this.sObjectCatType2))  // isye jan 2007
                        {
                            if (sObjectCatType2 == "I")
                            { 
                                sNodeicon = "IkkeUtf";
                            }
                            else
                            {
                                sNodeicon = "Utført";
                            }                     
                            this.sNodetype = "HISTORY";

                        }
                        else
                        {
                            string stemp;
                            if (this.sObjectCatType2 == "C")
                            {
                                // Orders are dated by forf_dato, and work orders by plan_dato.
                                this.sNodetype = "ORDER";
                                stemp = dr["forf_dato"].ToString();
                            }
                            else
                            {
                                this.sNodetype = "WORKORDER";
                                stemp = dr["plan_dato"].ToString();
                            }
                            DateTime dtemp;
                            dtemp = DateTime.Now;
                            int iplandur = 0;
                            // An empty or unparsable date leaves dtemp at now. The date test below
                            // then fails, so the icon stays Planlagt.
                            if (stemp.Length > 0)
                            {
                                try
                                {
                                    dtemp = Convert.ToDateTime(stemp);
                                }
                                catch
                                {
                                    dtemp = DateTime.Now;
                                }
                            }
                            if (dr["varighet"].ToString().Length > 0)
                            {
                                try
                                {
                                    iplandur = Convert.ToInt32(dr["varighet"].ToString());
                                }
                                catch
                                {
                                    iplandur = 0;
                                }
                            }
                            // finn dato og exekveringstall

                            this.d_date = dtemp;

                            int iTotDur = 0;
                            this.sNodeicon = "Planlagt";
                            if (iplandur > 0)
                            {
                                iTotDur = cFunctions.FindTotalJobDuration(iplandur, dtemp); // isye ... med kjøringdager og helgedager
                            }
                            // Same ongoing/overdue rule as for JS_JOBS: the due date plus the
                            // total duration from FindTotalJobDuration is compared with today.
                            if (dtemp.Date < DateTime.Now.Date)
                            {
                                if (dtemp.AddDays(iTotDur).Date >= DateTime.Now.Date)
                                {
                                    this.sNodeicon = "Pågående";
                                }
                                else
                                {
                                    this.sNodeicon = "Forfalt";
                                }
                            }
                        }
                    }
                    else // take the first iconindex
                    {
                        this.sNodeicon = "Planlagt";
                    }
                }

                else if (rowtype.ToUpper() == "T100JOBBPLAN")
                {
                    // Job plans use the same ids as job history: objectid as code, objid as parent
                    // and js_objectid as JSCode.
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    sParentNodecode = cFunctions.ObjectIdToString(dr["objid"]);
                    this.sJSCode = cFunctions.ObjectIdToString(dr["js_objectid"]);
                    sJSCounter = dr["js_teller"].ToString();
                    // A missing counter becomes "-1". Only counter "1" starts as "Y"; all others
                    // start as JOBPLANNOTFIRST.
                    if (this.sJSCounter.Length == 0)
                    {
                        this.sJSCounter = "-1";
                    }
                    if (sJSCounter == "1")
                    {
                        s_notenabled = "Y"; // s_notenabled used for JobPlan
                    }
                    else
                    {
                        s_notenabled = "JOBPLANNOTFIRST";
                    }
                    // overskrift supplies the tree name, the display name and the display code.
                    sNodename = dr["overskrift"].ToString();
                    this.sNodeicon = "BlueF";
                    sDspname = dr["overskrift"].ToString();
                    sDspcode = dr["overskrift"].ToString();
                    this.sObjectCategory = "J";
                    // Job plans pass an empty bestilling to GetJobVariant.
                    this.sObjectCatType = cFunctions.GetJobVariant(dr["kategori"].ToString(), dr["jobbspes_k"].ToString(), dr["status_k"].ToString(), "");
                    this.sObjectCatType2 = dr["status_k"].ToString(); // cJob.IsFinishedStatus()
                    // A plan with neither status nor due date is treated as a status-B plan, so it
                    // is classed as an estimated job.
                    if (this.sObjectCatType2.Length == 0 && dr["forfdato"].ToString().Length == 0)
                    {
                        this.sObjectCatType2 = "B";
                    }
                    // Plans default to system status B, whereas job history defaults to O.
                    this.ssysstatus = dr["systemstatus"].ToString();
                    if (this.ssysstatus.Length == 0)
                    {
                        this.ssysstatus = "B";
                    }
                    // These assignments always overwrite the counter-based value set above. When
                    // jp_enabled is empty or absent the result is "Y".
                    if (dr.Table.Columns.Contains("jp_enabled"))
                    {
                        if (dr["jp_enabled"].ToString().Length > 0)
                        {
                            s_notenabled = dr["jp_enabled"].ToString();
                        }
                        else
                        {
                            s_notenabled = "Y";
                        }
                    }
                    else
                    {
                        s_notenabled = "Y";
                    }
                    {
                        // The due date falls back to now when forfdato is empty or cannot be
                        // parsed, as in the other job branches.
                        DateTime dtemp;
                        dtemp = DateTime.Now;
                        int iplandur = 0;
                        if (dr["forfdato"].ToString().Length > 0)
                        {
                            try
                            {
                                dtemp = Convert.ToDateTime(dr["forfdato"].ToString());
                            }
                            catch
                            {
                                dtemp = DateTime.Now;
                            }
                        }

                        this.d_date = dtemp;

                        if (cJob.IsExecutedStatus(this.sObjectCatType2))  // isye jan 2007
                        {
                            if (sObjectCatType2 == "I")
                            {
                                sNodeicon = "IkkeUtf";
                            }
                            else
                            {
                                sNodeicon = "Utført";
                            }                                
                            this.sNodetype = "HISTORY";
                        }
                        else
                        {
                            // Example: an empty status with a due date stays empty and becomes
                            // WORKORDER. With no due date either, it was set to B above and
                            // becomes ESTIMATEDJOB.
                            if (this.sObjectCatType2 == "F" || this.sObjectCatType2 == "B") // jobber fra JS
                            {
                                this.sNodetype = "ESTIMATEDJOB";
                            }
                            else if (this.sObjectCatType2 == "C")
                            {
                                this.sNodetype = "ORDER";
                            }
                            else
                            {
                                this.sNodetype = "WORKORDER";
                            }
                            if( dr["varighet"].ToString().Length > 0 )
                            {
                                try
                                {
                                    iplandur = Convert.ToInt32(dr["varighet"].ToString());
                                }
                                catch
                                {
                                    iplandur = 0;
                                }
                            }
                            this.d_date = dtemp;
                            this.sNodeicon = "Planlagt";

                            // Unlike the work order branches, this uses the raw duration in days
                            // with a strict comparison. Example: due 3 days ago with duration 3
                            // gives due+3 equal to today, so the icon is "Forfalt", not
                            // "Pågående".
                            if (dtemp.Date < DateTime.Now.Date)
                            {
                                if (dtemp.AddDays(iplandur).Date > DateTime.Now.Date)
                                {
                                    this.sNodeicon = "Pågående";
                                }
                                else
                                {
                                    this.sNodeicon = "Forfalt";
                                }
                            }
                        }
                    }
                }

                else if (rowtype.ToUpper() == "T119FEIL")
                {
                    // Defect and non-conformity rows read objectid, objid, navn and type without a
                    // check. The status column is optional.
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    sParentNodecode = cFunctions.ObjectIdToString(dr["objid"]);
                    this.sNodename = dr["navn"].ToString() ;
                    this.sDspname = dr["navn"].ToString() ;
                    this.sDspcode = dr["navn"].ToString() ;
                    string s_type = dr["type"].ToString();
                    // Type F or DEFECT makes a defect. Every other type is treated as a
                    // non-conformity. Status L marks the node as closed.
                    if ( s_type == "F" || s_type =="DEFECT")
                    {
                        this.sObjectCategory = "F";
                        if (dr.Table.Columns.Contains("status") && dr["status"].ToString() == "L")
                        {
                            this.sNodeicon = "DefectClosedSmall";
                        }
                        else
                        {
                            this.sNodeicon = "DefectSmall";
                        }
                        this.sNodetype = "DEFECT";
                        this.sObjectCatType = "DEFECT"; 
                    }
                    else
                    {
                        this.sObjectCategory = "A";
                        if ( dr.Table.Columns.Contains("status") && dr["status"].ToString() == "L")
                        {
                            this.sNodeicon = "AvvikClosedSmall";
                        }
                        else if ( dr.Table.Columns.Contains("status") && dr["status"].ToString() == "A") // Refused
                        {
                            this.sNodeicon = "AvvikRejectedSmall";
                        }
                        else
                        {
                            this.sNodeicon = "AvvikSmall";
                        }
                        this.sNodetype = "NONCONF";
                        // NONCONF is set as both node type and type, so code can test either one.
                        this.sObjectCatType = "NONCONF"; 
                    }
                    // A row without a status column gets an empty status here.
                    this.sObjectCatType2 = dr.Table.Columns.Contains("status") ? dr["status"].ToString() : ""; // status is set to A if refused
                }


                else if (rowtype.ToUpper() == "T243INDIVID")
                {
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]).ToString();
                    // An individual's parent code comes from funksjon_objectid.
                    sParentNodecode = cFunctions.ObjectIdToString(dr["funksjon_objectid"]);
                    // status_k is kept for IndividualStatus and is also the KANBAN test below.
                    this.sIndividualStatus = dr["status_k"].ToString();
                    this.sNodetype = "INDIVID";
                    string stemp = dr["navn"].ToString();
                    // If there is no name, it is built as "utstyr_k - status".
                    if (stemp.Length == 0)
                    {
                        // Example: with no navn, utstyr_k "P1" and status "S" give "P1 - S".
                        stemp = dr["utstyr_k"].ToString() + " - " + dr["status"].ToString();
                    }
                    sNodename = stemp;
                    sNodeicon = "CompSmall";
                    sDspname = stemp;
                    this.sDspcode = stemp; // ID_Nr er utelatt
                    this.sObjectCategory = "C";
                    // The first matching test decides the type, so a child individual is SUBIND
                    // even if it also has a store or KANBAN status.
                    if (cFunctions.ObjectIdToString(dr["parent_objectid"]).Length > 0 && cFunctions.ObjectIdToString(dr["parent_objectid"]) != "0" )
                    {
                        this.sObjectCatType = "SUBIND"; // child till annen individ;
                    }
                    else if (dr["reslager_k"].ToString().Length > 0 && dr["reslager_k"].ToString() != "NULL")
                    {
                        // Reached when reslager_k is neither empty nor the literal text "NULL".
                        // Child individuals were already caught above.
                        this.sObjectCatType = "LINDIVID";
                    }
                    else if (sIndividualStatus == "K") // KANBAN INDIVIDUAL
                    {
                        this.sObjectCatType = "KINDIVID";
                    }
                    else
                    {
                        this.sObjectCatType = "INDIVID";
                    }
                }

                else if (rowtype.ToUpper() == "T253SKJEMA")
                {
                    // The name comes from the beskrivelse column of the current language, which
                    // the row must have.
                    sNodecode = cFunctions.ObjectIdToString(dr["skjemaid"]).ToString();
                    this.sParentNodecode = cFunctions.ObjectIdToString(dr["objid"]);
                    this.sNodetype = "MDSKJEMA";
                    string stemp = dr["beskrivelse_" + cStartData.LangSuffix].ToString();
                    sNodename = stemp;
                    sNodeicon = "PropSmall";
                    sDspname = stemp;
                    this.sDspcode = stemp; 
                    this.sObjectCategory = "MDGRAPHIC";
                }

                else if (rowtype.ToUpper() == "T256KURVE_MALER") // Kurver jan 07
                {
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]).ToString();
                    // Chart templates hang under uts_objectid. Their type is stored in
                    // ObjectCatType2.
                    this.sParentNodecode = cFunctions.ObjectIdToString(dr["uts_objectid"]);
                    this.sNodetype = "KUREVMALER";
                    string stemp = dr["kurvenavn"].ToString();
                    sNodename = stemp;
                    sNodeicon = "Report";
                    sDspname = stemp;
                    this.sDspcode = stemp;
                    this.sObjectCategory = "MDCHART";
                    this.sObjectCatType2 = dr["type"].ToString();  // for historikk
                }

                else if (rowtype.ToUpper() == "FUNKSJONER") // fra from å gå
                {
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    this.sParentNodecode = cFunctions.ObjectIdToString(dr["objid"]);
                    // These rows get node type DEFECT, category F and type DEFECT, the same values
                    // the t119feil branch gives a defect.
                    this.sNodetype = "DEFECT";
                    this.sNodename = dr["navn"].ToString() ;
                    this.sNodeicon = "BlueF";
                    sDspname = dr["navn"].ToString() ;
                    this.sDspcode = dr["navn"].ToString() ;
                    this.sObjectCategory = "F";
                    this.sObjectCatType = "DEFECT";
                }


                else if (rowtype.ToUpper() == "T11BRUKER")
                {
                    this.sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    this.sNodetype = "BRUKERE";
                    // brukerid is used for the name, ObjectOwner and ObjectCatType2, and profil
                    // becomes the type.
                    this.sNodename = dr["brukerid"].ToString() + " - " + dr["navn"].ToString() ;
                    this.sObjectOwner = dr["brukerid"].ToString();
                    this.sObjectCategory = dr["type"].ToString();
                    this.sObjectCatType = dr["profil"].ToString();
                    this.sObjectCatType2 = dr["brukerid"].ToString();
                    b_showlist = false;
                    // Type B is a single user and shows "brukerid - navn". Other types are user
                    // groups, which show only the name and list their members.
                    if (this.sObjectCategory == "B")
                    {
                        this.sNodeicon = "User";
                        this.sNodename = dr["brukerid"].ToString() + " - " + dr["navn"].ToString();
                        b_showlist = false;
                    }
                    else
                    {
                        this.sNodeicon = "Users";
                        this.sNodename = dr["navn"].ToString() ;
                        b_showlist = true;
                    }
                }

                else if (rowtype.ToUpper() == "T155KONTERINGSBILAG")
                {
                    // The voucher code is objectid. kategori is read unchecked further down.
                    this.sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    this.sNodetype = "BILAG";
                    // Voucher rows from lists carry bilagsnummer and bilagsdato. Other rows only
                    // carry navn.
                    if (dr.Table.Columns.Contains("bilagsnummer"))
                    {
                        this.sNodename = dr["bilagsnummer"].ToString();
                        this.sDspname = dr["bilagsnummer"].ToString();
                        this.sDspcode = dr["bilagsnummer"].ToString();
                        this.snodeprop1 = dr["bilagsnummer"].ToString();
                        if (dr["bilagsdato"].ToString().Length > 0)
                        {
                            // This conversion has no guard, so a non-empty bilagsdato that cannot
                            // be parsed throws out of the constructor.
                            this.d_date = Convert.ToDateTime(dr["bilagsdato"]);
                        }
                    }
                    else
                    {
                        this.sNodename = dr["navn"].ToString();
                        this.sDspname = dr["navn"].ToString();
                        this.sDspcode = dr["navn"].ToString();
                    }
                    this.sObjectCategory = "BILAG";
                    // Cost vouchers (KOSTNAD or KOSTNAD_V) become their own node type and
                    // category.
                    if (dr["kategori"].ToString() == "KOSTNAD" || dr["kategori"].ToString() == "KOSTNAD_V")
                    {
                        this.sNodetype = "KOSTNAD";
                        this.sObjectCategory = "KOSTNAD";
                    }
                    this.sObjectCatType = "STD";
                    this.sObjectCatType2 = "";
                    // The icon is the default for the final category, BILAG or KOSTNAD, at level
                    // 1.
                    sNodeicon = getnodeicon(this.sObjectCategory, 1, sObjectCatType2);
                }

                else if (rowtype.ToUpper() == "T156KONTERINGSELEMENT")
                {
                    // Posting element rows set no name, so NodeName stays "".
                    this.sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    this.sNodetype = "KONTELEM";
                    this.sObjectCategory = "KONTELEM";
                    this.sObjectCatType = "STD";
                    this.sObjectCatType2 = "";
                    sNodeicon = getnodeicon(this.sObjectCategory, 1, sObjectCatType2);
                }

                else if (rowtype.ToUpper() == "T33LEVERANDOR")
                {
                    this.sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    this.sNodetype = "LEV";
                    this.sNodename = dr["levnavn"].ToString();
                    this.sObjectCategory = "LEV";
                    this.sObjectCatType = "STD";
                    this.sObjectCatType2 = "";
                    // Suppliers are named by levnavn and get the default LEV icon.
                    sNodeicon = getnodeicon(this.sObjectCategory, 1, sObjectCatType2);
                }

                else if (rowtype.ToUpper() == "T90LAGER")
                {
                    sNodecode = dr["reslager_k"].ToString();
                    // A store is keyed by reslager_k and named "reslager_k - navn".
                    sNodename = dr["reslager_k"].ToString() + " - " + dr["navn"].ToString();
                    // Some queries supply kategori, and then it overrides the default LAGER type.
                    if (dr.Table.Columns["kategori"] != null)
                    {
                        sNodetype = dr["kategori"].ToString();
                        sObjectCategory = dr["kategori"].ToString();
                    }
                    else
                    {
                        sNodetype = "LAGER";
                        sObjectCategory = "LAGER";
                    }
                    sObjectCatType = "STD";
                    sObjectCatType2 = "";
                    // Stores, tools, parts and orders are marked as non-objects.
                    b_isobject = false;
                    sNodeicon = "StoreSmall";
                }

                else if (rowtype.ToUpper() == "T51SPESIAL_VERKTOY")
                {
                    sNodecode = dr["sverk_k"].ToString();
                    sNodename = dr["navn"].ToString();
                    sNodetype = "TOOL";
                    sObjectCategory = "TOOL";
                    sObjectCatType = "STD";
                    sObjectCatType2 = "";
                    b_isobject = false;
 
                    // Each of these rows makes a database call to check whether the tool is
                    // discarded.
                    if (cFunctions.IsToolDiscarded(conn,sNodecode)) sNodeicon = "WrenchCloseSmall"; else sNodeicon = "WrenchSmall"; 
                }
                else if (rowtype.ToUpper() == "TEKOKANLEGG")
                {
                    // objid and parent_objid are copied as raw text.
                    sNodecode = dr["objid"].ToString();
                    sParentNodecode = dr["parent_objid"].ToString();
                    sNodename = dr["navn"].ToString();
                    if (dr.Table.Columns.Contains("anleggsdel"))
                    {
                        if (dr["anleggsdel"].ToString().Length > 0)
                        {
                            // Example: navn "A", anleggsdel "B", katalogvalg "C" and antall 2 give
                            // "A (B, C Antall: 2)". katalogvalg and antall are read without a
                            // column check.
                            sNodename = sNodename + " (" + dr["anleggsdel"].ToString() + ", " + dr["katalogvalg"].ToString() + " Antall: " + dr["antall"].ToString() + ")";
                        }
                    }
                    sNodetype = "TEKOKOBJ";
                    sObjectCategory = "EXTOBJ";
                    sObjectCatType = "STD";
                    sObjectCatType2 = "";
                    b_isobject = false;

                    // The icon name is made by joining ikon and tekokikon, and only when both
                    // columns exist.
                    if( dr.Table.Columns.Contains("ikon") && dr.Table.Columns.Contains("tekokikon"))
                    {
                        sNodeicon = dr["ikon"].ToString()+ dr["tekokikon"].ToString();

                    }
                    if (dr.Table.Columns.Contains("winmapikon"))
                    {
                        // winmapikon goes into NodeProperty1.
                        this.snodeprop1 = dr["winmapikon"].ToString();
                    }

                }
                else if (rowtype.ToUpper() == "T45RESERVE_DEL")
                {
                    sNodecode = dr["resdel_k"].ToString();
                    sNodetype = "RESDEL";
                    sNodename = dr["navn"].ToString();
                    sObjectCategory = "RESDEL";
                    sObjectCatType = "STD";
                    sObjectCatType2 = "";
                    b_isobject = false;
                    // Both part branches call IsArticleDiscarded, one database query per row, to
                    // choose between the closed and the open gear icon.
                    if (cFunctions.IsArticleDiscarded(conn, dr["resdel_k"].ToString()))  sNodeicon = "GearCloseSmall"; else sNodeicon = "GearSmall";
                }
                else if (rowtype.ToUpper() == "FORBRUK")
                {
                    sNodecode = dr["resdel_k"].ToString();
                    sNodetype = "RESDEL";
                    // Consumption rows use the part code as their name as well as their code.
                    sNodename = dr["resdel_k"].ToString() ;
                    sObjectCategory = "RESDEL";
                    sObjectCatType = "STD";
                    sObjectCatType2 = "";
                    b_isobject = false;
                    if (cFunctions.IsArticleDiscarded(conn, dr["resdel_k"].ToString()))  sNodeicon = "GearCloseSmall"; else sNodeicon = "GearSmall";
                }

                else if (rowtype.ToUpper() == "T09BESTILLING")
                {
                    sNodecode = dr["bestref_k"].ToString();
                    sNodename = dr["bestinfo_t"].ToString();

                    if (dr["kategori"].ToString() == "ANMODN")
                    {
                        sNodetype = "ANMODN";
                        sObjectCategory = "ANMODN";
                        sObjectCatType = "ANMODN"; 
                    }
                    else
                    {
                        sNodetype = "BESTORDER";
                        sObjectCategory = "BESTORDER";
                        sObjectCatType = "BESTILL"; 
                    }    
         
                    sObjectCatType2 = "";
                    b_isobject = false;
                    // Unlike most branches, the icon is chosen by category with ObjectCatType, not
                    // ObjectCatType2, as third argument.
                    sNodeicon = getnodeicon(this.sObjectCategory, 1, sObjectCatType);
 
                }
                else if (rowtype.ToUpper() == "T10BESTILLINGS_LINJE")
                {
                    // Order lines hang under their order through bestref_k, and they get no icon
                    // name.
                    sNodecode = dr["indeks"].ToString();
                    sNodename = dr["beskrivelse"].ToString();
                    sNodetype = "BESTLINE";
                    sObjectCategory = "BESTLINE";
                    sParentNodecode = dr["bestref_k"].ToString();
                    b_isobject = false;
                }
                else if (rowtype.ToUpper() == "T09BEHOVSMELDING")
                {
                    sNodecode = dr["behovsmelding_ref"].ToString();
                    sNodetype = "BEHOV";
                    sNodename = dr["beskrivelse"].ToString();
                    sObjectCategory = "BEHOV";
                    sObjectCatType = "STD";
                    sObjectCatType2 = "";
                    b_isobject = false;
                    // The BEHOV icon is the category default, and NodeTypeName shows the GetBEHOV
                    // message.
                    sNodeicon = getnodeicon(this.sObjectCategory, 1, sObjectCatType2);
                }

                else if (rowtype.ToUpper() == "T160TILSTANDER" || 
                    rowtype.ToUpper() == "T160TILSTANDER_D" ||
                    rowtype.ToUpper() == "T160TILSTANDER_V" ||
                    rowtype.ToUpper() == "T160TILSTANDER_L" ||
                    rowtype.ToUpper() == "T160TILSTANDER_N" ||
                    rowtype.ToUpper() == "T160TILSTANDER_P")
                {
                    // All six T160 variants map to the same TILSTAND node. Name and type each cost
                    // one query per row, by condition id.
                    sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                    this.sNodetype = "TILSTAND";
                    sNodename = cCondition.GetCondName(activeconn, sNodecode, false, null);
                    this.sObjectCategory = "T";
                    this.sObjectCatType = cCondition.GetCondType(activeconn, sNodecode);
                    this.sObjectCatType2 = "";
                    this.sNodeicon = "Tilstand";
                }
                else if (rowtype.ToUpper() == "T159TILSTANDSPARAM")
                {
                    sNodecode = cFunctions.ObjectIdToString(dr["paramnr"]);
                    this.sNodetype = "TILSTANDSPARAM";
                    sNodename = dr["beskrivelse_" + cStartData.LangSuffix].ToString();
                    this.sObjectCategory = "T";
                    // paramnr is used both as the code and, as an int, as the ref argument to
                    // GetCondType.
                    int ivarnr = cFunctions.ObjectIdToInt(dr["paramnr"]);
                    this.sObjectCatType = cCondition.GetCondType(activeconn, "", ref ivarnr);
                    this.sObjectCatType2 = "";
                    this.sNodeicon = "Tilstand";
                }
                else if (rowtype.ToUpper().IndexOf("T246JS_TILSTANDER") > -1)
                {
                    // When a condition table sits in the same DataSet, these rows show their job
                    // spec (target plan). Otherwise they show the condition.
                    if (dr.Table != null && dr.Table.DataSet != null && dr.Table.DataSet.Tables["t160tilstander"] != null) // for target plan
                    {
                        sNodecode = cFunctions.ObjectIdToString(dr["js_objectid"]);
                        this.sNodetype = "JOBSPEC";
                        sNodename = cCommonSQL.JobSpecName(activeconn, dr["js_objectid"].ToString());
                        this.sObjectCategory = "JS";
                        this.sObjectCatType2 = "";
                        this.sNodeicon = "CyanF";
                    }
                    else
                    {
                        sNodecode = cFunctions.ObjectIdToString(dr["tilst_objectid"]);
                        this.sNodetype = "TILSTAND";
                        sNodename = cCondition.GetCondName(activeconn, cFunctions.ObjectIdToString(dr["tilst_objectid"]), false, null);
                        this.sObjectCategory = "T";
                        this.sObjectCatType2 = "";
                        this.sNodeicon = "CyanF";
                    }

                }
                else if (rowtype.ToUpper().IndexOf("T161TILSTANDER_VERDI") > -1)
                {
                    // Value rows show the condition they belong to through tilst_objectid. The
                    // name costs one query per row.
                    sNodecode = cFunctions.ObjectIdToString(dr["tilst_objectid"]);
                    this.sNodetype = "TILSTAND";
                    sNodename = cCondition.GetCondName(activeconn, cFunctions.ObjectIdToString(dr["tilst_objectid"]), false, null);
                    this.sObjectCategory = "T";
                    this.sObjectCatType2 = "";
                    this.sNodeicon = "CyanF";
                }

                else if (rowtype.ToUpper().IndexOf("T142MOTTAK") > -1)
                {
                    // The values set here are kept when the row has no workflow_id column, or when
                    // it has no link at all.
                    sNodecode = cFunctions.ObjectIdToString(dr["melding_id"]);
                    sNodetype = "MOTTAK";
                    sNodename = dr["overskrift"].ToString();
                    sObjectCategory = "MOTTAK";
                    sObjectCatType = "MOTTAK";
                    sNodeicon = "AvvikSmall";

                    // The first non-empty link decides: workflow, then job, then defect. With none
                    // of them, the type stays MOTTAK.
                    if (dr != null && dr.Table.Columns.Contains("workflow_id"))
                    {
                        if (dr["workflow_id"].ToString().Length > 0)
                        {
                            sObjectCatType = "WF"; 
                            sNodeicon = "isye236";
                        }
                        else if (dr.Table.Columns.Contains("objectid") && dr["objectid"].ToString().Length > 0  )
                        {
                            // A filled objectid links the message to a job. Status L then shows it
                            // as done.
                            sObjectCatType = "J";
                            if (dr.Table.Columns.Contains("status") && dr["status"].ToString() == "L")
                            {
                                sNodeicon = "Utført";
                            }
                            else
                            {
                                sNodeicon = "Planlagt";
                            }
                        }
                        else if (dr.Table.Columns.Contains("feil_objectid") && dr["feil_objectid"].ToString().Length > 0)
                        {
                            sObjectCatType = "F";
                            sNodeicon = "DefectSmall";
                        }
                        else
                        {
                            //desverre ikke linket
                        }

                    }
                    else   // fanges opp i isye 
                    {
                        sNodecode = cFunctions.ObjectIdToString(dr["melding_id"]);
                        sNodetype = "MOTTAK";
                        sNodename = dr["overskrift"].ToString();
                        sObjectCategory = "MOTTAK";
                        sObjectCatType2 = "";
                        sNodeicon = "AvvikSmall";
                    }

                }

                else if (rowtype.ToUpper().IndexOf("T163RCM_ANALYSE") > -1)
                {
                    // The name is queried per row by AnalyseNavn from analyse_id, even when the
                    // code also has the vedltilt_id suffix.
                    sNodecode = cFunctions.ObjectIdToString(dr["analyse_id"]);
                    this.sParentNodecode = cFunctions.ObjectIdToString(dr["objid"]);
                    // When present, vedltilt_id is appended, so the code reads
                    // "analyse_id-vedltilt_id" and is unique for each action.
                    if (dr.Table.Columns.Contains("vedltilt_id"))
                    {
                        sNodecode = sNodecode + "-" + dr["vedltilt_id"].ToString();
                    }
                    sNodetype = "ANALYSE";
                    sNodename = cCommonSQL.AnalyseNavn(activeconn, cFunctions.ObjectIdToString(dr["analyse_id"]));
                    sDspname = sNodename;
                    sObjectCategory = "ANALYSE";
                    sObjectCatType = dr["kategori"].ToString();
                    sObjectCatType2 = dr["kategori"].ToString();
                    // The four property slots hold funksjon, funkfeil, feilmode and feilaarsak, in
                    // that order.
                    this.snodeprop1 = dr["funksjon"].ToString();
                    this.snodeprop2 = dr["funkfeil"].ToString();
                    this.snodeprop3 = dr["feilmode"].ToString();
                    this.snodeprop4 = dr["feilaarsak"].ToString();
                    if (dr.Table.Columns.Contains("calledfromobject"))
                    {
                        this.scalledfromobject = dr["calledfromobject"].ToString();
                    }
                    // RCM analyses get a brown folder, and all others a cyan one.
                    if (sObjectCatType2 == "RCM")
                    {
                        sNodeicon = "BrownF";
                    }
                    else
                    {
                        sNodeicon = "CyanF";
                    }
                    b_isobject = false;
                }




                else if (rowtype.ToUpper() == "T15ERSTATNINGS_DEL")
                {
                    // When the parts table is in the same DataSet, the code is the equipment objid
                    // and the category is U. Otherwise the spare part code is used.
                    if ( dr.Table.DataSet.Tables.Contains("t45reserve_del") ) // Felles Reservedel standardisert i 2007
                    {
                        // Only code and category are set here. Name, type and icon keep their
                        // defaults.
                        sNodecode = dr["objid"].ToString() ;
                        sObjectCategory = "U";
                    }
                    else
                    {
                        sNodecode = dr["resdel_k"].ToString() ;
                        sObjectCategory = "RESDEL";
                    }

                }



                // This sql returns value of 2 different object kind ...
                else if (rowtype.ToUpper() == "KOSTNADER")
                {
                    // One cost query returns several kinds of objects. resobj_type selects which
                    // kind this row is. Any unlisted value leaves the constructor defaults in
                    // place.
                    if (dr.Table.Columns.Contains("resobj_type"))
                    {
                        if (dr["resobj_type"].ToString() == "JS")
                        {
                            sNodecode = cFunctions.ObjectIdToString(dr["res_objectid"]);
                            this.sJSCode = sNodecode;
                            this.sNodetype = "JOBBSPES";
                            this.sObjectCategory = "JS";
                        }
                        else if (dr["resobj_type"].ToString() == "J")
                        {
                            sNodecode = cFunctions.ObjectIdToString(dr["res_objectid"]);
                            this.sJSCode = sNodecode;
                            this.sNodetype = "WORKORDER";
                            this.sObjectCategory = "J";
                        }
                        else if (dr["resobj_type"].ToString() == "TILTAK")
                        {
                            sNodecode = cFunctions.ObjectIdToString(dr["res_objectid"]);
                            this.sNodetype = "TILTAK";
                            this.sObjectCategory = "TILTAK";
                        }
                        else if (dr["resobj_type"].ToString() == "BEST") // used by kostnader
                        {
                            // BEST rows are keyed by kode, not by res_objectid.
                            sNodecode = dr["kode"].ToString();
                            // The koststatus text "Planlagt" marks a requisition rather than an
                            // order.
                            if (dr["koststatus"].ToString() == "Planlagt") // JT60-Planlagt i kostnadene
                            {

                                this.sNodetype = "ANMODN";
                                this.sObjectCategory = "ANMODN";
                                this.sObjectCatType = "ANMODN";
                            }
                            else
                            {
                                this.sNodetype = "BESTORDER";
                                this.sObjectCategory = "BESTORDER";
                                this.sObjectCatType = "BESTILL";
                            }   
                            this.b_isobject = false;
                        }
                        else if (dr["resobj_type"].ToString() == "FAKT") // used by kostnader
                        {
                            // FAKT rows use objectid and restype and follow the voucher branch's
                            // rules for BILAG versus KOSTNAD.
                            sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                            this.sNodetype = "BILAG";
                            this.sObjectCategory = "BILAG";
                            if (dr["restype"].ToString() == "KOSTNAD" || dr["restype"].ToString() == "KOSTNAD_V")
                            {
                                this.sNodetype = "KOSTNAD";
                                this.sObjectCategory = "KOSTNAD";
                            }
                            this.sObjectCatType = "STD";
                            this.sObjectCatType2 = "";
                            sNodeicon = getnodeicon(this.sObjectCategory, 1, sObjectCatType2);
                        }
                    }
                }
                // this sql returns value of 2 different object kind ... 
                else if (rowtype.ToUpper() == "RESSURSER")
                {
                    if (dr.Table.Columns.Contains("opphav"))
                    {
                        // opphav holds translated text, so it is compared with the user-language
                        // messages. With another UI language the match fails, and the node keeps
                        // its defaults.
                        if (dr["opphav"].ToString() == cJTApplicationText.GetUserMessage("MWorkOrder"))  // language for opphav
                        {
                            // A work order from the resource list gets its objectid as both code
                            // and JSCode.
                            sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                            this.sJSCode = sNodecode;
                            this.sNodetype = "WORKORDER";
                            this.sObjectCategory = "J";
                        }
                        else if (dr["opphav"].ToString() == cJTApplicationText.GetUserMessage("MJobSpec"))  // language for opphav
                        {
                            sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                            this.sJSCode = sNodecode;
                            this.sNodetype = "JOBBSPES";
                            this.sObjectCategory = "JS";
                        }
                    }
                }
                // all other types are described in objektklassedefinisjon
                else
                {
                    // The lookup key needs a parent category. An explicit s_parentcat wins, then
                    // the parent node's category, then the row type itself. A "CHILD_" prefix is
                    // removed so child and parent share one definition.
                    sparentcat = rowtype;
                    if (s_parentcat != null)
                    {
                        sparentcat = s_parentcat;
                    }
                    else if (parentnode != null)
                    {
                        sparentcat = parentnode.ObjectCategory;
                    }
                    // Replace removes every occurrence of CHILD_; for example, CHILD_X becomes X.
                    if (sparentcat.StartsWith("CHILD_"))
                    {
                        sparentcat = sparentcat.Replace("CHILD_", "");
                    }

                    // LEASEPRO rows are re-typed by the most specific non-empty level code,
                    // checked from room down to property.
                    if (rowtype.ToUpper() == "LEASEPRO")
                    {
                        // Only the room level also changes the parent category. Example: a row
                        // whose first filled code is pro_code becomes PRO under the parent
                        // category found above. Each code column the tests reach must exist.
                        if (dr["probldrom_code"].ToString() != "")
                        {
                            sparentcat = "PROBLDROM";
                            rowtype = "PROBLDROM";
                        }
                        else if (dr["probldflat_code"].ToString() != "")
                        {
                            rowtype = "PROBLDFLAT";
                        }
                        else if (dr["probldzone_code"].ToString() != "")
                        {
                            rowtype = "PROBLDZONE";
                        }
                        else if (dr["probldfloor_code"].ToString() != "")
                        {
                            rowtype = "PROBLDFLOOR";
                        }
                        else if (dr["probld_code"].ToString() != "")
                        {
                            rowtype = "PROBLD";
                        }
                        else if (dr["pro_code"].ToString() != "")
                        {
                            rowtype = "PRO";
                        }
                    }
                    else if (rowtype.ToUpper() == "LEAOUTDET")
                    {
                        // LEAOUTDET keeps its row type but is always looked up under parent
                        // category leaout.
                        sparentcat = "leaout";
                    }
                    else if (rowtype.ToUpper() == "PROROMZONE")
                    {
                        // A null list type or PROROMZONE gives rooms, and PROZONEROM gives zones.
                        // Any other list type keeps PROROMZONE as the row type.
                        if (s_listtype == null)
                        {
                            rowtype = "PROBLDROM";
                        }
                        else if (s_listtype.ToUpper() == "PROROMZONE")
                        {
                            rowtype = "PROBLDROM";
                        }
                        else if (s_listtype.ToUpper() == "PROZONEROM")
                        {
                            rowtype = "PROBLDZONE";
                        }
                    }
                    else if (rowtype.ToUpper() == "PROORG")
                    {
                        // PROORG rows use the ECOORG definition.
                        rowtype = "ECOORG";
                    }

                    // This key must match the lower-cased key used in ht_nodetypes.
                    string s_key = sparentcat + "->" + rowtype;
                    // Only a miss runs the query, so a found definition is read once and then
                    // reused for as long as the static table lives. A key with no definition is
                    // not cached, so every such row queries again.
                    if (!ht_nodetypes.ContainsKey(s_key.ToLower()))
                    {
                        string s_ret = "OK";
                        try
                        {
                            // The definition for parent category -> child category is tried first.
                            // If none exists, the main-table definition for this table name is
                            // used. Values are quoted with SqlQuote.
                            string s_sql = "select kategori, child_kategori, variant, parent_felt, pk_felt, navn_felter, ikon, kode from objektklassedefinisjon where upper(kategori) = '"
                                + SqlQuote(sparentcat.ToUpper()) + "' and upper(child_kategori) = '" + SqlQuote(rowtype.ToUpper()) + "'";
                            DataSet ds = new DataSet();
                            // GetDataSet reports failure in its return text. Anything other than
                            // "OK" is turned into a cDBException so that the catch below shows it.
                            s_ret = activeconn.GetDataSet(ref ds, "objektklassedefinisjon", s_sql);
                            if (s_ret != "OK")
                            {
                                throw new cDBException(s_ret);
                            }
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                // Only the first matching definition row is used.
                                ht_nodetypes.Add(s_key.ToLower(), ReadNodeTypeDefinition(ds.Tables[0].Rows[0], rowtype));
                            }
                            else
                            {
                                // The fallback matches db_tabellnavn against the row type and
                                // requires hovedtabell = 'J', so only main-table definitions
                                // qualify.
                                s_sql = "select kategori, child_kategori, variant, parent_felt, pk_felt, navn_felter, ikon, kode from objektklassedefinisjon where upper(db_tabellnavn) = '"
                                    + SqlQuote(rowtype.ToUpper()) + "' and hovedtabell = 'J'";
                                s_ret = activeconn.GetDataSet(ref ds, "objektklassedefinisjon", s_sql);
                                if (s_ret != "OK")
                                {
                                    throw new cDBException(s_ret);
                                }
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    ht_nodetypes.Add(s_key.ToLower(), ReadNodeTypeDefinition(ds.Tables[0].Rows[0], rowtype));
                                }
                            }
                        }
                        catch (cDBException dbex)
                        {
                            // Lookup errors are shown to the user and not thrown. The node then
                            // falls through to the generic column-based branch below.
                            cUserMessage.ShowMessage(dbex.JTMessage);
                        }
                        catch (Exception ex)
                        {
                            cUserMessage.ShowMessage(ex.Message);
                        }
                    }

                    // Tested again because the query above may have just added the key. If both
                    // queries failed, the generic branch below runs.
                    if (ht_nodetypes.ContainsKey(s_key.ToLower()))
                    {
                        b_isobject = false;
                        ISYNodeType nt = (ISYNodeType)ht_nodetypes[s_key.ToLower()];
                        // An empty pk field keeps the code "0" from the base constructor.
                        if (nt.s_pkfield.Length > 0)
                        {
                            sNodecode = GetNodeCode(dr, nt.s_pkfield);
                        }
                        if (nt.s_parentfield.Length > 0)
                        {
                            sParentNodecode = GetNodeCode(dr, nt.s_parentfield);
                        }
                        // A child category defined as "CHILD_<parent>" is shown under the parent's
                        // category.
                        if (nt.s_isyecat.ToUpper() == "CHILD_" + nt.s_parentcat.ToUpper())
                        {
                            // Example: child_kategori child_lea with kategori lea gives category
                            // LEA.
                            sObjectCategory = nt.s_parentcat.ToUpper();
                        }
                        else
                        {
                            sObjectCategory = nt.s_isyecat.ToUpper();
                        }
                        sObjectCatType2 = "";
                        // Example: variant "lea;lease;x" gives category LEA, type LEASE and type2
                        // X. A plain variant other than null or std becomes the category, with
                        // type STD.
                        if (nt.s_variant.Contains(";"))
                        {
                            int i_pos = nt.s_variant.IndexOf(";");
                            sObjectCategory = nt.s_variant.Substring(0, i_pos).ToUpper();
                            sObjectCatType = nt.s_variant.Substring(i_pos + 1).ToUpper();
                            if (sObjectCatType.Contains(";"))
                            {
                                i_pos = sObjectCatType.IndexOf(";");
                                sObjectCatType2 = sObjectCatType.Substring(i_pos + 1).ToUpper();
                                sObjectCatType = sObjectCatType.Substring(0, i_pos).ToUpper();
                            }
                        }
                        else if (nt.s_variant.ToUpper() != "NULL" && nt.s_variant.ToUpper() != "STD")
                        {
                            sObjectCategory = nt.s_variant.ToUpper();
                            sObjectCatType = "STD";
                        }
                        else
                        {
                            // A variant of null or std is copied upper-cased as the type, for
                            // example STD, and the category chosen above stays.
                            sObjectCatType = nt.s_variant.ToUpper();
                        }
                        // The node type is the final row type, after any LEASEPRO, PROROMZONE or
                        // PROORG remapping.
                        sNodetype = rowtype;
                        sNodeicon = nt.s_ikon;
                        if (nt.s_code == "J")
                        {
                            b_coderow = true;
                        }
                        // The first present column of level, codelevel and nivaa sets the level.
                        // Without any of them it stays 1.
                        if (dr.Table.Columns.Contains("level"))
                        {
                            iNodeLevel = cFunctions.ObjectIdToInt(dr["level"]);
                        }
                        else if (dr.Table.Columns.Contains("codelevel"))
                        {
                            iNodeLevel = cFunctions.ObjectIdToInt(dr["codelevel"]);
                        }
                        else if (dr.Table.Columns.Contains("nivaa"))
                        {
                            iNodeLevel = cFunctions.ObjectIdToInt(dr["nivaa"]);
                        }

                        string s_name = nt.s_namefields;
                        // FORMAT: names are stored as they are and resolved when the name is first
                        // read. See NodeName.
                        if (s_name.ToUpper().StartsWith("FORMAT:"))
                        {
                            // The template is also stored as the node name below. The getters
                            // detect that match and resolve the name through cCommonSQL.Format.
                            snameformat = s_name;
                        }
                        else
                        {
                            // replace {field} with the value of the field; {field_lang} uses the language suffix
                            while (s_name.IndexOf("{") > -1 && s_name.IndexOf("}") > -1)
                            {
                                // Each round replaces the first placeholder. Example: "{kode} -
                                // {navn}" with kode A and navn B takes two rounds and gives "A -
                                // B". A template where a } comes before the first { makes
                                // Substring throw.
                                int i_start = s_name.IndexOf("{");
                                int i_end = s_name.IndexOf("}");
                                string s_field = s_name.Substring(i_start + 1, i_end - i_start - 1);
                                string s_before = "";
                                if (i_start > 0)
                                {
                                    s_before = s_name.Substring(0, i_start);
                                }
                                string s_after = s_name.Substring(i_end + 1);
                                // Example: {navn_lang} reads the column navn_ plus the current
                                // language suffix. The template is already lower-cased, so _lang
                                // must be written in lower case.
                                if (s_field.EndsWith("_lang"))
                                {
                                    s_field = s_field.Replace("_lang", "_" + cStartData.LangSuffix);
                                }
                                if (dr.Table.Columns.Contains(s_field))
                                {
                                    s_name = s_before + dr[s_field].ToString() + s_after;
                                }
                                else
                                {
                                    // A missing column just drops the placeholder, so each round
                                    // removes one pair and the loop ends.
                                    s_name = s_before + s_after;
                                }
                            }
                        }
                        sNodename = s_name;
                        sDspname = sNodename;
                    }
                    else
                    {
                        // Without a definition, the node is built from conventional column names,
                        // and anything missing gets a neutral default.
                        if (dr.Table.Columns.Contains("objectid"))
                        {
                            // Fallback for row types with no definition: the node is built from
                            // the conventional column names.
                            sNodecode = cFunctions.ObjectIdToString(dr["objectid"]);
                        }
                        else
                        {
                            sNodecode = "0";
                        }
                        if (dr.Table.Columns.Contains("type"))
                        {
                            sNodetype = dr["type"].ToString();
                        }
                        else
                        {
                            sNodetype = "";
                        }
                        if (dr.Table.Columns.Contains("navn"))
                        {
                            sNodename = dr["navn"].ToString();
                            sDspname = dr["navn"].ToString();
                            sDspcode = dr["navn"].ToString();
                        }
                        else
                        {
                            sNodename = "";
                            sDspname = "";
                            sDspcode = "";
                        }
                        if (dr.Table.Columns.Contains("kategori"))
                        {
                            sObjectCategory = dr["kategori"].ToString();
                        }
                        else
                        {
                            // A missing kategori gives the text "NULL" as the category.
                            sObjectCategory = "NULL";
                        }
                        if (dr.Table.Columns.Contains("variant"))
                        {
                            sObjectCatType = dr["variant"].ToString();
                        }
                        else
                        {
                            sObjectCatType = "";
                        }
                        if (dr.Table.Columns.Contains("kategori2"))
                        {
                            sObjectCatType2 = dr["kategori2"].ToString();
                        }
                        else
                        {
                            sObjectCatType2 = "";
                        }
                        if (sObjectCategory == "J")
                        {
                            if (dr.Table.Columns.Contains("variant") && dr.Table.Columns.Contains("kategori2"))
                            {
                                // For jobs, variant is passed as both of the first two arguments,
                                // and kategori2 as the status, to GetJobVariant.
                                sObjectCatType = cFunctions.GetJobVariant(dr["variant"].ToString(), dr["variant"].ToString(), dr["kategori2"].ToString(), "");
                                sObjectCatType2 = dr["kategori2"].ToString();
                            }
                            if (dr.Table.Columns.Contains("js_objectid"))
                            {
                                sJSCode = cFunctions.ObjectIdToString(dr["js_objectid"]);
                            }
                            sJSCounter = "0";
                        }
                        // The category's default icon is used only when both variant and kategori2
                        // exist. Otherwise the node gets a yellow folder.
                        if (dr.Table.Columns.Contains("variant") && dr.Table.Columns.Contains("kategori2"))
                        {
                            sNodeicon = getnodeicon(sObjectCategory, 1, sObjectCatType2);
                        }
                        else
                        {
                            sNodeicon = "YellowF";
                        }
                    }
                }

            }
            else
            {
                this.sNodecode = null;
            }
        }

        /// <summary>
        /// Builds a cache entry from one objektklassedefinisjon row. Lower-casing here makes the
        /// later field lookups and comparisons independent of case.
        /// </summary>
        private static ISYNodeType ReadNodeTypeDefinition(DataRow defrow, string s_table)
        {
            // The two definition queries select exactly the columns read here, and each is read
            // without a check.
            ISYNodeType nt = new ISYNodeType();
            nt.s_table = s_table;
            nt.s_isyecat = defrow["child_kategori"].ToString().ToLower();
            nt.s_parentcat = defrow["kategori"].ToString().ToLower();
            nt.s_variant = defrow["variant"].ToString().ToLower();
            nt.s_parentfield = defrow["parent_felt"].ToString().ToLower();
            nt.s_pkfield = defrow["pk_felt"].ToString().ToLower();
            nt.s_namefields = defrow["navn_felter"].ToString().ToLower();
            nt.s_ikon = defrow["ikon"].ToString();
            // kode is upper-cased, so both j and J mark a code row.
            nt.s_code = defrow["kode"].ToString().ToUpper();
            return nt;
        }

        /// <summary>
        /// Doubles single quotes for use inside a SQL string literal. Null gives an empty string.
        /// </summary>
        private static string SqlQuote(string s_value)
        {
            if (s_value == null)
            {
                return "";
            }
            // Example: ab'c becomes ab''c, so the value stays inside its quoted SQL literal.
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the code from one field, or from a comma-separated list of fields. For a list the
        /// values are joined with "-&gt;"; example: "a, b" with values 1 and 2 gives "1-&gt;2".
        /// Fields not in the row are skipped. When no field is found the result is empty.
        /// </summary>
        private string GetNodeCode(DataRow dr, string s_pk)
        {
            string s_code = "";
            // The list form is chosen whenever the field text has a comma anywhere.
            if (s_pk.IndexOf(",") > -1)
            {
                bool b_last = false;
                string s_rest = s_pk;
                bool b_first = true;
                while (!b_last)
                {
                    string s_tmp = "";
                    int i_index = s_rest.IndexOf(",");
                    if (i_index > -1)
                    {
                        s_tmp = s_rest.Substring(0, i_index);
                        // Spaces after a comma are trimmed away, but a space before a comma stays
                        // in the name. Example: "a ,b" looks up "a " and skips it.
                        // Columns.Contains ignores case, so lower-cased field names still match.
                        s_rest = s_rest.Substring(i_index + 1).Trim();
                    }
                    else
                    {
                        s_tmp = s_rest;
                        s_rest = "";
                    }
                    if (dr.Table.Columns.Contains(s_tmp))
                    {
                        if (b_first)
                        {
                            s_code = dr[s_tmp].ToString();
                            b_first = false;
                        }
                        else
                        {
                            s_code = s_code + "->" + dr[s_tmp].ToString();
                        }
                    }

                    // The loop ends when nothing follows the last comma, so a trailing comma just
                    // ends the list.
                    if (s_rest.Length == 0)
                    {
                        b_last = true;
                    }
                }
            }
            else
            {
                if (dr.Table.Columns.Contains(s_pk))
                {
                    s_code = dr[s_pk].ToString();
                }
            }
            return s_code;
        }
        #region Props
        private string s_treesql;

        public string ISYModule
        {
            get
            {
                return _ISYModule;
            }
            set
            {
                _ISYModule = value;
            }
        }
        public string ConfFromTable
        {
            get
            {
                return s_conffromtable;
            }
            set
            {
                s_conffromtable = value;
            }
        }


        private string _ISYModule;
        public string TreeSQL
        {
            get
            {
                return s_treesql;
            }
            set
            {
                s_treesql = value;
            }
        }

        private string s_listsql;
        public string ListSQL
        {
            get
            {
                return s_listsql;
            }
            set
            {
                s_listsql = value;
            }
        }

        private string s_folders;
        public string FolderSQL
        {
            get
            {
                return s_folders;
            }
            set
            {
                s_folders = value;
            }
        }

        public int NoDet
        {
            get
            {
                return this.iNoDet;
            }
            set
            {
                this.iNoDet = value;
            }
        }
        public bool ShowCode
        {
            get
            {
                return bshowcode ;
            }
            set
            {
                bshowcode = value;
            }
        }

        private int iNoDet;

        /// <summary>
        /// Tree name. For configured classes it can hold the FORMAT: template until a getter
        /// resolves it.
        /// </summary>
        private string sNodename;

        /// <summary>
        /// Set by EquipmentRow from the RCM status description. It is separate from ToolTip, which
        /// holds the tooltip of user queries.
        /// </summary>
        private string snodetooltip;

        private string sNodetype;

        /// <summary>
        /// The main category key. NodeFullName, NodeTypeText, NodeTypeName and ShowDetailForm all
        /// branch on it.
        /// </summary>
        private string sObjectCategory;

        /// <summary>
        /// Subtype within the category, for example EQUIP or AREA for equipment, or the job variant
        /// for jobs.
        /// </summary>
        private string sObjectCatType;

        /// <summary>
        /// Second subtype. Job rows store their status letter here, defect rows their status, and
        /// user rows the user id.
        /// </summary>
        private string sObjectCatType2;

        /// <summary>
        /// From individoppf on equipment rows. It is read-only through IndividualFollowUp.
        /// </summary>
        private string sIndividialFollowUp;

        private string sIndividualStatus;

        /// <summary>
        /// "J" or "N", set only by EquipmentRow. Null reads as "N" through IsPhysicalEquipment.
        /// </summary>
        private string sIsPhysicalEquipment;

        public bool ShowList
        {
            get { return b_showlist; }
            set { b_showlist = value; }
        }

        /// <summary>
        /// Folder rows set this from cStartData.ShowFolder. All other nodes keep true from the base
        /// constructor.
        /// </summary>
        public bool AllowShow
        {
            get { return b_allowshow; }
            set { b_allowshow = value; }
        }


        public bool IsRoot
        {
            get { return b_isroot; }
            set { b_isroot = value; }
        }
        public System.Collections.ArrayList Det
        {
            get
            {
                return alDet;
            }
            set
            {
                alDet = value;
            }
        }
        /// <summary>
        /// Read-only. Only the configured-class branch and ObjectRow's KONFIG_ rule can make it
        /// true.
        /// </summary>
        public bool IsCodeRow
        {
            get
            {
                return b_coderow;
            }
        }
        public string RowType
        {
            get
            {
                return rowtype;
            }
            set
            {
                rowtype = value;
            }
        }
        /// <summary>
        /// Level in the hierarchy. EquipmentRow also uses it to pick the k&lt;level&gt; column and
        /// the EBL grading.
        /// </summary>
        private int iNodeLevel;

        /// <summary>
        /// Key of the node. A null value after construction marks a row whose row or type could not
        /// be resolved.
        /// </summary>
        private string sNodecode;

        private string sParentNodecode;

        private string sJSCode;

        /// <summary>
        /// Display name. For configured classes it can also hold the FORMAT: template, which
        /// DspName resolves.
        /// </summary>
        private string sDspname;

        /// <summary>
        /// Icon index, separate from the icon name in sNodeicon. CodeRow sets it to -1.
        /// </summary>
        private int iNodeicon;

        /// <summary>
        /// Icon name. It stays null for row kinds whose branch sets none.
        /// </summary>
        private string sNodeicon;

        /// <summary>
        /// The row the node was built from. It is a reference, so changes to the row are seen
        /// through NodeRow.
        /// </summary>
        private System.Data.DataRow noderow;

        public System.Data.DataRow NodeRow
        {
            get
            {
                return noderow;
            }
            set
            {
                noderow = value;
            }
        }
        /// <summary>
        /// Image id for documents, image variants and equipment. It is 0 when the row has none.
        /// </summary>
        private int iDetailImage;

        private string sObjectOwner;

        private string ssql_tekst;

        public string ObjTable
        {
            get
            {
                return sobjtable;
            }
            set
            {
                sobjtable = value;
            }
        }
        public string SQLText
        {
            get
            {
                return ssql_tekst;
            }
            set
            {
                ssql_tekst = value;
            }
        }

        private string sobjtable;
        /// <summary>
        /// Due, plan or voucher date. ToString shows it before the name for job rows in the tree.
        /// Branches that set no date leave DateTime's default value.
        /// </summary>
        private DateTime d_date;
        /// <summary>
        /// Detail column values. DetColumn reads from it, CopyNode shares it, and Dispose clears
        /// it.
        /// </summary>
        private System.Collections.ArrayList alDet;
        // allowed in node; RkFavorites,RKJobtype,MasterPlan,KP(News)
        private string s_notenabled;

        /// <summary>
        /// The value "Tree" turns on the date prefix in ToString.
        /// </summary>
        private string s_shown_in;

        /// <summary>
        /// Display code. ToString in full-name mode and NodeTypeText for equipment pair it with the
        /// display name.
        /// </summary>
        private string sDspcode;

        /// <summary>
        /// Null until IsyEiendomRow fills it through CreateValueTable. The keys are upper-cased
        /// column names, for example NODE_ID for a node_id column.
        /// </summary>
        public System.Collections.Hashtable NodeItemArray
        {
            get
            {
                return nodeitemarray;
            }
        }


        /// <summary>
        /// Code of the node's own level: the k&lt;level&gt; column for equipment, or kode for
        /// objects when codes are shown.
        /// </summary>
        private string sLevelcode;

        private bool b_allowshow;

        private bool b_canexpand;

        private string snodeevent;

        /// <summary>
        /// The FORMAT: template as read, in lower case. Only the configured-class branch sets it,
        /// and the getters compare it by value with the stored names.
        /// </summary>
        private string snameformat;

        /// <summary>
        /// Localised tooltip of user queries, exposed as ToolTip.
        /// </summary>
        private string stooptip;

        /// <summary>
        /// Free property slots whose meaning depends on the row type: xml_id for user queries,
        /// bilagsnummer for vouchers, winmapikon for TEKOKANLEGG, and funksjon up to feilaarsak for
        /// analyses.
        /// </summary>
        private string snodeprop1;

        private string snodeprop2;

        private string snodeprop3;

        private string snodeprop4;

        private string scopynewobject;

        /// <summary>
        /// Filled only for analysis rows that have a calledfromobject column.
        /// </summary>
        private string scalledfromobject;

        /// <summary>
        /// Name of the key column for ISYE rows: the configured pk field, or
        /// &lt;source_table&gt;_code.
        /// </summary>
        private string sobjectfieldname;

        /// <summary>
        /// Parent category used in the configured-class lookup key, or ParentKategori for folder
        /// rows. It is exposed as ParentCategory.
        /// </summary>
        private string sparentcat;
        /*  s_type = DUMMY; hack to avoid { to be shown as +, event if they has no children */
        private System.Collections.Hashtable nodeitemarray;

        /// <summary>
        /// Set and read only by callers.
        /// </summary>
        private System.Collections.Hashtable parentnames;
        
        public System.Collections.Hashtable ParentNames
        {
            set
            {
                parentnames = value;
            }
            get
            {
                return parentnames;
            }
        }

        public object NodeTag
        {
            get
            {
                return o_nodetag;
            }
            set
            {
                o_nodetag = value;
            }
        }

        public string CalledFromObject
        {
            get
            {
                return scalledfromobject;
            }
            set
            {
                scalledfromobject = value;
            }
        }

        /// <summary>
        /// A name that still equals the "FORMAT:" template is resolved once through
        /// cCommonSQL.Format, using the text after the 7-character prefix. The result is stored, so
        /// later reads skip the query.
        /// </summary>
        public string NodeName
        {
            get
            {
                if (snameformat != null && snameformat.Length > 0 && sNodename == snameformat)
                {
                    // Substring(7) drops the "format:" prefix before upper-casing; for example,
                    // "format:abc" passes "ABC". The match is by value, so a name later assigned
                    // that equals the template would also be resolved.
                    sNodename = cCommonSQL.Format(activeconn, snameformat.Substring(7).ToUpper(), sNodecode, null, null);
                    return sNodename;
                }
                else
                {
                    return sNodename;
                }
            }
            set
            {
                sNodename = value;
            }
        }

        /// <summary>
        /// Categories U, RCM, ADM, JS and J are recomputed from the database on every read, and
        /// each read overwrites the stored name. There is no query when the node has no connection.
        /// </summary>
        public string NodeFullName
        {
            get
            {
                // Example: a U node with code 123 gets its name from ObjectNameFullTag for 123,
                // and that result also replaces what NodeName returns.
                if (activeconn != null)
                {
                    if (snameformat != null && snameformat.Length > 0 && sNodename == snameformat)
                    {
                        sNodename = cCommonSQL.Format(activeconn, snameformat.Substring(7).ToUpper(), sNodecode, null, null);
                        return sNodename;
                    }
                    else if (sObjectCategory == "U" || sObjectCategory == "RCM" || sObjectCategory == "ADM")
                    {
                        sNodename = cCommonSQL.ObjectNameFullTag(activeconn, sNodecode);
                        return sNodename;
                    }
                    else if (sObjectCategory == "JS")
                    {
                        sNodename = cCommonSQL.JobSpecName(activeconn, sNodecode);
                        return sNodename;
                    }
                    else if (sObjectCategory == "J")
                    {
                        sNodename = cCommonSQL.JobName(activeconn, sNodecode, true);
                        return sNodename;
                    }
                    else
                    {
                        return sNodename;
                    }
                }
                else
                {
                    return sNodename;
                }
            }
            set
            {
                sNodename = value;
            }
        }

        public string NodeTypeText
        {
            get
            {
                if (sObjectCategory == "U")
                {
                    // For equipment, the display code holds the level parts joined by
                    // EquipmentRow, so this reads like "<code path> - <name>".
                    return sDspcode + " - " + sDspname;
                }
                else if (sObjectCategory == "J")
                {
                    // Jobs query JobName on every read. Unlike NodeFullName, this getter does not
                    // store the result.
                    if (activeconn != null)
                    {
                        return cCommonSQL.JobName(activeconn, sNodecode, true);
                    }
                    else
                    {
                        return sNodename;
                    }
                }
                else
                {
                    return sNodename;
                }
            }
            // The setter writes the tree name, the same field NodeName uses.
            set
            {
                sNodename = value;
            }
        }

        public string NotEnabledText
        {
            get
            {
                return s_notenabled;
            }
            set
            {
                s_notenabled = value;
            }
        }

        public string DspName
        {
            get
            {
                if (snameformat != null && snameformat.Length > 0 && sDspname == snameformat)
                {
                    // DspName is resolved separately from NodeName, so reading both runs the
                    // format query once for each.
                    sDspname = cCommonSQL.Format(activeconn, snameformat.Substring(7).ToUpper(), sNodecode, null, null);
                    return sDspname;
                }
                else
                {
                    return sDspname;
                }
            }
            set
            {
                sDspname = value;
            }
        }

        public string NodeType
        {
            get
            {
                return sNodetype;
            }
            set
            {
                sNodetype = value;
            }
        }

        /// <summary>
        /// A type name from the row wins. After that, the name depends on the category, mostly
        /// through the user-message key "Get"+category, and the node type is the last fallback. For
        /// BESTORDER this queries the order status.
        /// </summary>
        public string NodeTypeName
        {
            get
            {
                if (isyobjecttypename.Length > 0)
                {
                    return isyobjecttypename;
                }
                else if (sObjectCategory == "J")
                {
                    // Jobs show the status text that JobStatus returns for the letter in
                    // ObjectCatType2.
                    return cCommonSQL.JobStatus(activeconn, sObjectCatType2);
                }
                else if (sObjectCategory == "HISTSOK")
                {
                    return cJTApplicationText.GetUserMessage("EXECWORK");
                }
                else if (sObjectCategory == "JSSOK")
                {
                    return cJTApplicationText.GetUserMessage("PRKTASK");
                }
                else if (sObjectCategory == "JS")
                {
                    if (sObjectCatType2 == "PRKSKJ")
                    {
                        return cJTApplicationText.GetUserMessage("PRKTASK");
                    }
                    else
                    {
                        return cJTApplicationText.GetUserMessage("MJobSpec");
                    }
                }
                else if (sObjectCategory == "M_A")
                {
                    return cJTApplicationText.GetUserMessage("MJobTemplet");
                }
                else if (sObjectCategory == "I")
                {
                    return cJTApplicationText.GetUserMessage("MPic");
                }
                else if (sObjectCategory == "D")
                {
                    return cJTApplicationText.GetUserMessage("MDoc");
                }
                else if (sObjectCategory == "F")
                {
                    // Defects return ObjectCatType2 as it is, which for t119feil rows is the
                    // status letter or "".
                    return sObjectCatType2;
                }
                else if (rowtype != null && rowtype.ToUpper() == "UTSTYR")
                {
                    return "";
                }
                else if (sNodetype == "OBJFOLDERS")
                {
                    return "";
                }
                else if (sObjectCategory == "ANMODN")
                {
                    // Unlike the default branch below, ANMODN and BEHOV return their message even
                    // when it is empty.
                    return cJTApplicationText.GetUserMessage("Get" + sObjectCategory);
                }
                else if (sObjectCategory == "BESTORDER")
                {
                    // Gives "<GetBESTORDER message> - <order status>", with one status query on
                    // each read.
                    return cJTApplicationText.GetUserMessage("Get" + sObjectCategory) + " - " + cOrder.GetOrderStatus(activeconn, sNodecode, sObjectCategory);
                }
                else if (sObjectCategory == "BEHOV")
                {
                    return cJTApplicationText.GetUserMessage("Get" + sObjectCategory);
                }
                else
                {
                    // Example: category LAGER looks up GetLAGER. If that message is empty, the
                    // node type is shown instead.
                    string s_text = cJTApplicationText.GetUserMessage("Get" + sObjectCategory);
                    if (s_text.Length > 0)
                    {
                        return s_text;
                    }
                    else
                    {
                        return sNodetype;
                    }
                }
            }
            set
            {
                // The setter changes the node type, not a separate type name.
                sNodetype = value;
            }
        }

        public string ObjectCategory
        {
            get
            {
                return sObjectCategory;
            }
            set
            {
                sObjectCategory = value;
            }
        }

        public string ObjectCatType
        {
            get
            {
                return sObjectCatType;
            }
            set
            {
                sObjectCatType = value;
            }
        }

        public string ObjectCatType2
        {
            get
            {
                return sObjectCatType2;
            }
            set
            {
                sObjectCatType2 = value;
            }
        }

        /// <summary>
        /// Only job history and job plan rows fill it. All other nodes return "".
        /// </summary>
        public string SystemStatus
        {
            get
            {
                return ssysstatus;
            }
            set
            {
                ssysstatus = value;
            }
        }

        public string ToolTip
        {
            get
            {
                return stooptip;
            }
            set
            {
                stooptip = value;
            }
        }

        public string ObjectOwner
        {
            get
            {
                return sObjectOwner;
            }
            set
            {
                sObjectOwner = value;
            }
        }

        /// <summary>
        /// A null value after construction means the row or its type could not be resolved.
        /// </summary>
        public string NodeCode
        {
            get
            {
                return sNodecode;
            }
            set
            {
                sNodecode = value;
            }
        }

        public string ParentNodeCode
        {
            get
            {
                return sParentNodecode;
            }
            set
            {
                sParentNodecode = value;
            }
        }

        public string JSCode
        {
            get
            {
                return sJSCode;
            }
            set
            {
                sJSCode = value;
            }
        }

        public string JSCounter
        {
            get
            {
                return sJSCounter;
            }
            set
            {
                sJSCounter = value;
            }
        }

        public string DspCode
        {
            get
            {
                return sDspcode;
            }
            set
            {
                sDspcode = value;
            }
        }

        public string LevelCode
        {
            get
            {
                return sLevelcode;
            }
            set
            {
                sLevelcode = value;
            }
        }

        /// <summary>
        /// Without a date-setting branch this holds DateTime's default value.
        /// </summary>
        public DateTime NodeDate
        {
            get
            {
                return d_date;
            }
            set
            {
                d_date = value;
            }
        }

        public bool DetailColumnsFetched
        {
            get
            {
                return b_detailcolumnsfetchted;
            }
            set
            {
                b_detailcolumnsfetchted = value;
            }
        }

        public int NodeIcon
        {
            get
            {
                return iNodeicon;
            }
            set
            {
                iNodeicon = value;
            }
        }

        public int NodeSelectedIcon
        {
            get
            {
                return iNodeSelectedicon;
            }
            set
            {
                iNodeSelectedicon = value;
            }
        }

        /// <summary>
        /// May be null for row kinds that set no icon name, such as persons or order lines.
        /// </summary>
        public string NodeIconName
        {
            get
            {
                return sNodeicon;
            }
            set
            {
                sNodeicon = value;
            }
        }

        public int NodeLevel
        {
            get
            {
                return iNodeLevel;
            }
            set
            {
                iNodeLevel = value;
            }
        }

        public string ShownIn
        {
            get
            {
                return s_shown_in;
            }
            set
            {
                s_shown_in = value;
            }
        }

        public string CopyNewObject
        {
            get
            {
                return scopynewobject;
            }
            set
            {
                scopynewobject = value;
            }
        }

        public string NodeProperty1
        {
            get
            {
                return snodeprop1;
            }
            set
            {
                snodeprop1 = value;
            }
        }

        public string NodeProperty2
        {
            get
            {
                return snodeprop2;
            }
            set
            {
                snodeprop2 = value;
            }
        }

        public string NodeProperty3
        {
            get
            {
                return snodeprop3;
            }
            set
            {
                snodeprop3 = value;
            }
        }

        public string NodeProperty4
        {
            get
            {
                return snodeprop4;
            }
            set
            {
                snodeprop4 = value;
            }
        }

        public string NodeTooltip
        {
            get
            {
                return snodetooltip;
            }
            set
            {
                snodetooltip = value;
            }
        }

        public string ObjectFieldName
        {
            get
            {
                return sobjectfieldname;
            }
            set
            {
                sobjectfieldname = value;
            }
        }

        public int NodeImage
        {
            get
            {
                return iDetailImage;
            }
            set
            {
                iDetailImage = value;
            }
        }

        /// <summary>
        /// Indexes beyond the end give "", but alDet must be set, and a negative index throws.
        /// </summary>
        public string DetColumn(int n)
        {
            if (n > alDet.Count - 1)
            {
                return "";
            }
            else
            {
                return (string)alDet[n];
            }
        }


        /// <summary>
        /// This is a shallow copy. Det and NodeRow are shared with the old node. NodeName and
        /// DspName are copied through their getters, so a FORMAT: name is resolved first. The
        /// connection is the shared active one, and NodeProperty4, the format template and the
        /// config fields are not copied.
        /// </summary>
        public static cNodeType CopyNode(cNodeType oldnode)
        {
            cNodeType nn = new cNodeType();
            nn.AllowShow = oldnode.AllowShow;
            nn.Det = oldnode.Det;
            nn.DspCode = oldnode.DspCode;
            nn.DspName = oldnode.DspName;
            nn.JSCode = oldnode.JSCode;
            nn.NodeCode = oldnode.NodeCode;
            nn.NodeDate = oldnode.NodeDate;
            nn.NodeEvent = oldnode.NodeEvent;
            nn.NodeIcon = oldnode.NodeIcon;
            nn.NodeIconName = oldnode.NodeIconName;
            nn.NodeImage = oldnode.NodeImage;
            nn.NodeLevel = oldnode.NodeLevel;
            nn.NodeName = oldnode.NodeName;
            nn.NodeRow = oldnode.NodeRow;
            nn.NoDet = oldnode.NoDet;
            nn.NodeType = oldnode.NodeType;
            nn.NotEnabledText = oldnode.NotEnabledText;
            nn.ObjectCategory = oldnode.ObjectCategory;
            nn.ObjectCatType = oldnode.ObjectCatType;
            nn.ObjectCatType2 = oldnode.ObjectCatType2;
            nn.ObjectOwner = oldnode.ObjectOwner;
            nn.ObjTable = oldnode.ObjTable;
            nn.ParentNodeCode = oldnode.ParentNodeCode;
            // The getter's result is copied, so a category override from the detail-view parameter
            // becomes the copy's stored flag.
            nn.ShowDetailForm = oldnode.ShowDetailForm;
            nn.ShowList = oldnode.ShowList;
            nn.ShownIn = oldnode.ShownIn;
            nn.SQLText = oldnode.SQLText;
            nn.ListIndex = oldnode.ListIndex;
            nn.JSCode = oldnode.JSCode;
            nn.JSCounter = oldnode.JSCounter;
            nn.CanExpand = oldnode.CanExpand;
            nn.DetailColumnsFetched = oldnode.DetailColumnsFetched;
            nn.NodeSelectedIcon = oldnode.NodeSelectedIcon;
            // Besides what the summary names, ShowCode, SystemStatus, NodeTag, ParentNames,
            // NodeTooltip, CalledFromObject, ObjectFieldName, IsCodeRow, IsPhysicalEquipment,
            // FromListType, the individual fields and the tree, list and folder SQL start at their
            // defaults in the copy.
            nn.RowType = oldnode.RowType;
            nn.IsObject = oldnode.IsObject;
            nn.ToolTip = oldnode.ToolTip;
            nn.LevelCode = oldnode.LevelCode;
            nn.NodeProperty1 = oldnode.NodeProperty1;
            nn.NodeProperty2 = oldnode.NodeProperty2;
            nn.NodeProperty3 = oldnode.NodeProperty3;
            nn.IsRoot = oldnode.IsRoot;
            nn.ParentCategory = oldnode.ParentCategory;
            return nn;
        }
        #endregion

        #region CreateRow
        /// <summary>
        /// The first column is the code and the second, if present, is the name. A one-column row
        /// uses the code as name.
        /// </summary>
        private void CodeRow(System.Data.DataRow row)
        {
            // Code row from t130code_table
            this.sNodetype = "KODER";
            this.sObjectCategory = "";
            // row[0] is read by position, so the query's column order decides which value becomes
            // the code.
            sNodecode = row[0].ToString();
            if (row.ItemArray.Length > 1)
            {
                sNodename = row[1].ToString();
                sDspname = row[1].ToString();
            }
            else
            {
                sNodename = row[0].ToString();
                sDspname = row[0].ToString();
            }
            // An icon index of -1, together with a green folder as the icon name.
            this.iNodeicon = -1;
            this.sNodeicon = "GreenF";
        }

        private void ObjectRow(System.Data.DataRow row)
        {
            // Object row from t999
            sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
            // Starts with a yellow folder. The category and type tests below may replace it.
            this.sNodeicon = "YellowF";

            // itemp stays 0 when the id cannot be converted, and that selects the localised name
            // column.
            int itemp = 0;
            try
            {
                // Negative object ids select the plain navn column, while others use the localised
                // one.
                itemp = cFunctions.ObjectIdToInt(sNodecode);
            }
            catch
            {
            }
            if (itemp < 0)
            {
                sNodename = row["navn"].ToString();
            }
            else
            {
                sNodename = row["navn_" + cStartData.LangSuffix].ToString();
            }

            sObjectCategory = row["kategori"].ToString();
            this.iNodeLevel = 1;

            // KODER and RCMKODER share node type KODER, with kode as the type.
            if (sObjectCategory == "KODER" || sObjectCategory == "RCMKODER")
            {
                this.sNodetype = "KODER";
                this.sObjectCatType = row["kode"].ToString();
                this.sNodeicon = "GreenF";
           }
            else if (sObjectCategory == "ISYKODER")
            {
                this.sNodetype = "ISYKODER";
                this.sObjectCatType = row["kode"].ToString();
                this.sNodeicon = "GreenF";
            }    
            else if( sObjectCategory == "PARKKODER")
            {
                this.sNodetype = "PARKKODER";
                this.sObjectCatType = row["kode"].ToString();
                this.sNodeicon = "GreenF";
            }
            else if (sObjectCategory == "KONFIG")
            {
                this.sNodetype = sObjectCategory;
                this.sObjectCatType = row["kode"].ToString();
                // A kode starting with FOLDER gets a red folder; other KONFIG rows get the codes
                // icon.
                if( this.sObjectCatType.StartsWith("FOLDER"))
                {
                    sNodeicon = "RedF";
                }
                else
                {
                    this.sNodeicon = "CodesSmall";
                }
            }
            else if (sObjectCategory == "MASTERB")
            {
                // MASTERB and M_JMAL change only the icon. Their node type stays OBJEKTER from the
                // base constructor, and their type stays unset.
                this.sNodeicon = "LegoPieceSmall";
            }
            else if (sObjectCategory == "M_JMAL")
            {
                this.sNodeicon = "BrownF";
            }
            else if (sObjectCategory == "RAPPORTER")
            {
                this.sNodetype = "RAPPORTER";
                this.sObjectCatType = row["kode"].ToString();
            }
            else
            {
                this.sNodetype = "OBJEKTER";
            }
            // Categories U, M, MD and MDM list their contents.
            if (sObjectCategory == "U" || sObjectCategory == "M" || sObjectCategory == "MD" || sObjectCategory == "MDM")
            {
                b_showlist = true;
            }
            else
            {
                if (itemp < 0)
                {
                    sNodename = row["navn"].ToString();
                }
                else
                {
                    sNodename = row["navn_" + cStartData.LangSuffix].ToString();
                }
            }
            // When codes are shown, the name gets a "kode - " prefix, but DspName is set below
            // from the name only.
            if (cJTGetDataLists.GetShowCode(this.activeconn, this) == "J")
            {
                // Example: kode 10 and name N give the tree name "10 - N", while DspName below
                // stays "N".
                sNodename = row["kode"].ToString() + " - " + sNodename;
                sLevelcode = row["kode"].ToString();
                bshowcode = true;
            }
            if (itemp < 0)
            {
                sDspname = row["navn"].ToString();
            }
            else
            {
                sDspname = row["navn_" + cStartData.LangSuffix].ToString();
            }
            this.sObjectOwner = row["brukerid"].ToString();
            // parent_objectid is read without a check, so object rows must carry it.
            this.sParentNodecode = cFunctions.ObjectIdToString(row["parent_objectid"]);

            if (sObjectCategory == "M" || sObjectCategory == "MD" || sObjectCategory == "MDM") // no detail form; Issue
            {
                bshowdetailform = false;
            }


            // The type is checked by prefix to choose codes, report or file icons. These checks
            // override the category icons set above.
            if (this.sObjectCatType != null && this.sObjectCatType.Length > 4 && this.sObjectCatType.Substring(0, 5) == "KODE_")
            {
                this.sNodeicon = "CodesSmall";
            }
            else if (this.sObjectCatType != null && this.sObjectCatType.StartsWith("ISYKODE_"))
            {
                this.sNodeicon = "CodesSmall";
            }
            else if (this.sObjectCatType != null && (this.sObjectCatType.IndexOf("RAP_") > -1 || this.sObjectCatType.IndexOf("LR_") > -1 || this.sObjectCatType.IndexOf("DET_") > -1))
            {
                // The RAP_, LR_ and DET_ tests use IndexOf, so they match anywhere in the type;
                // for example, XRAP_1 also gets the report icon. FILE_ works the same way.
                this.sNodeicon = "Report";
            }
            else if (this.sObjectCatType != null && this.sObjectCatType.IndexOf("FILE_") > -1)
            {
                this.sNodeicon = "ExcelSmall";
            }
            else if (this.sObjectCatType == "LEAPARAM")
            {
                this.sNodeicon = "CodesSmall";
            }

            // special codes ...
            if (row.Table.Columns.Contains("kode") && row["kode"].ToString().StartsWith("KONFIG_"))
            {
                b_coderow = true;
                this.sNodeicon = "CodesSmall";
                this.sNodetype = "KONFIG";
                this.sObjectCatType = row["kode"].ToString();
            }
        }
        /// <summary>
        /// Replaces each {field} in s_cc with that column's value; missing columns become empty.
        /// Example: "{a}-{b}" with a=1, b=2 gives "1-2". A "}" with no "{" before it stops the
        /// loop, and the rest is kept as literal text.
        /// </summary>
        private string GetCaption(string s_cc, DataRow dr)
        {
            string s_ret = "";

            string s_rest = s_cc;

            bool b_last = true;
            while (b_last)
            {
                int i_index1 = s_rest.IndexOf("{");
                int i_index2 = s_rest.IndexOf("}");
                if (i_index1 > -1 && i_index2 > -1 && i_index2 > i_index1)
                {
                    string s_field = s_rest.Substring(i_index1 + 1, i_index2 - i_index1 - 1);
                    if (dr.Table.Columns.Contains(s_field))
                    {
                        s_ret = s_ret + s_rest.Substring(0, i_index1) + dr[s_field].ToString();
                    }
                    else
                    {
                        s_ret = s_ret + s_rest.Substring(0, i_index1);
                    }
                    // The text after the } is scanned again, so several placeholders are handled
                    // from left to right.
                    s_rest = s_rest.Substring(i_index2 + 1);
                }
                else
                {
                    b_last = false;
                    s_ret += s_rest;
                }
            }
            return s_ret;
        }

        /// <summary>
        /// Stores every column value under its upper-cased column name. Two column names that
        /// differ only in case would make Add throw.
        /// </summary>
        private void CreateValueTable(DataRow row)
        {
            // Clearing reuses the table when a node is filled again, so old keys do not remain.
            if (nodeitemarray != null)
            {
                nodeitemarray.Clear();
            }
            else
            {
                nodeitemarray = new System.Collections.Hashtable();
            }

            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                // The raw column objects are stored, so a database null stays DBNull.Value.
                nodeitemarray.Add(row.Table.Columns[i].ColumnName.ToUpper(), row[row.Table.Columns[i].ColumnName]);
            }


        }

    
        /// <summary>
        /// Rows are configured through cISYEReadConfig, keyed by the exact row type. The primary
        /// key field is tried first, then &lt;source_table&gt;_code. Unknown types give an empty
        /// node with the default icon.
        /// </summary>
        private void IsyEiendomRow(DataRow row, string rowtype, cNodeType parentnode)
        {

            // The value table is filled even when the row type has no configuration.
            CreateValueTable(row);
            if (cISYEReadConfig.ht_isyeconfig.ContainsKey(rowtype))
            {
                cISYEReadConfig.isyeconfig ii = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig[rowtype];
                // Example: if the row lacks pkfield and source_table is X, the code comes from
                // column X_code. If neither column exists, the code stays "0".
                if (row.Table.Columns.Contains(ii.pkfield))
                {
                    sNodecode = row[ii.pkfield].ToString();
                    sobjectfieldname = ii.pkfield;
                }
                else
                {
                    if (row.Table.Columns.Contains(ii.source_table + "_code"))
                    {
                        sNodecode = row[ii.source_table + "_code"].ToString();
                        sobjectfieldname = ii.source_table + "_code";
                    }
                }
                // The caption uses GetCaption's {field} syntax, with no language suffix handling.
                sNodename = this.GetCaption(ii.caption, row);
                sDspname = sNodename; 
                // The node type is ISYE_ followed by ii.s_isyedb.
                sNodetype = "ISYE_" + ii.s_isyedb;
                // fsnav_node_id serves as both the category and the type.
                sObjectCategory = ii.fsnav_node_id;
                sObjectCatType = ii.fsnav_node_id;
                sObjectCatType2 = "";
                b_isobject = false;
                sNodeicon = ii.icon;
            }
            else
            {
                sNodecode = "";
                sParentNodecode = "";
                sNodename = "";
                sNodetype = "";
                sObjectCategory = "";
                sObjectCatType = "";
                sObjectCatType2 = "";
                b_isobject = false;
                sNodeicon = "YellowF";

            }
        }

/// <summary>
/// Fixed mappings for E_ row types. The key is upper-cased, so case does not matter. Unknown types
/// give an empty node.
/// </summary>
private void IsyEiendomRowJT(DataRow row, string rowtype, cNodeType parentnode)
{

            // Each mapping reads its columns without a check, so the row type alone decides which
            // columns must exist.
            if (rowtype.ToUpper() == "E_PROLAND")
            {
                sNodecode = row["proland_code"].ToString();
                sNodename = row["description"].ToString();
                sDspname = sNodename;
                sNodetype = "PARKOBJ";
                sObjectCategory = "PARKOBJ";
                sObjectCatType = "STD";
                sObjectCatType2 = "";
                b_isobject = false;
                sNodeicon = "ProceduralTextureSmall";
            }
            else if (rowtype.ToUpper() == "E_PROLANDGROUP")
            {
                sNodecode = row["kode"].ToString();
                // Land groups use kode as the code and the localised beskrivelse column as the
                // name.
                sNodename = row["beskrivelse_" + cStartData.LangSuffix].ToString();
                sDspname = sNodename;
                sNodetype = "PARKGRP";
                sObjectCategory = "PARKGRP";
                sObjectCatType = "STD";
                sObjectCatType2 = "";
                b_isobject = false;
                sNodeicon = "isye328";
            }
            else if (rowtype.ToUpper() == "E_MWOTASK")
            {
                sNodecode = row["mwotask_code"].ToString();
                sNodename = row["description"].ToString();
                sDspname = sNodename;
                sNodetype = "PARKTASKGR";
                sObjectCategory = "PARKTASKGR";
                sObjectCatType = "STD";
                sObjectCatType2 = "";
                b_isobject = false;
                sNodeicon = "isye209";
            }
            else if (rowtype.ToUpper() == "E_MWOTASKPROC")
            {
                sNodecode = row["mwotaskproc_id"].ToString();
                sNodename = row["description"].ToString();
                sDspname = sNodename;
                sNodetype = "PARKTASKPR";
                sObjectCategory = "PARKTASKPR";
                sObjectCatType = "STD";
                sObjectCatType2 = "";
                b_isobject = false;
                sNodeicon = "isye209";
            }
            else if (rowtype.ToUpper() == "E_PROLANDDETAIL")
            {
                sNodecode = row["prolanddetail_id"].ToString();
                sParentNodecode = row["proland_code"].ToString();
                sNodename = row["description"].ToString();
                sDspname = sNodename;
                sNodetype = "PARKDET";
                sObjectCategory = "PARKDET";
                sObjectCatType = "STD";
                sObjectCatType2 = "";
                b_isobject = false;
                sNodeicon = "TreeSmall";
            }
            else if (rowtype.ToUpper() == "E_OBJINF")
            {
                sNodecode = row["objinf_id"].ToString();
                sNodename = row["description"].ToString();
                sDspname = sNodename;
                sNodetype = "PARKSKJ";
                sObjectCategory = "PARKSKJ";
                sObjectCatType = "STD";
                sObjectCatType2 = "";
                b_isobject = false;
                sNodeicon = "TreeSmall";
            }
            else if (rowtype.ToUpper() == "E_OBJGRP")
            {
                sNodecode = row["objgrp_code"].ToString();
                sNodename = row["objgrp_code"].ToString() + " - " + row["description"].ToString();
                sDspname = sNodename;
                sNodetype = "PARKELEMGR";
                sObjectCategory = "PARKELEMGR";
                sObjectCatType = "STD";
                sObjectCatType2 = "";
                b_isobject = false;
                sNodeicon = "isye209" ;
            }
            else if (rowtype.ToUpper() == "E_OBJGRPTYPE")
            {
                // Element types join group code and type with "+"; for example, G and T give
                // "G+T". The parent code is the group code.
                sNodecode = row["objgrp_code"].ToString() + "+" + row["objgrp_type"].ToString();
                sParentNodecode = row["objgrp_code"].ToString();
                sNodename = row["objgrp_type"].ToString() + " - " + row["description"].ToString();
                sDspname = sNodename;
                sNodetype = "PARKELEM";
                sObjectCategory = "PARKELEM";
                sObjectCatType = "STD";
                sObjectCatType2 = "";
                b_isobject = false;
                sNodeicon = "isye209" ;
            }
            else
            {
                sNodecode = "";
                sParentNodecode = "";
                sNodename = "";
                sNodetype = "";
                sObjectCategory = "";
                sObjectCatType = "";
                sObjectCatType2 = "";
                b_isobject = false;
                sNodeicon = "YellowF";
            }       
}



        ///<summary>
        /// Exceppt for separate rows of KANBAN stuff, all things besides jobs is handled here. Jobids are separate but objectids of targetobjects are added to 
        /// normal tables..
        ///</summary>
        private void EquipmentRow(System.Data.DataRow row)
        {
            // kategori and utstyr_k are optional. Without utstyr_k the type defaults to STD.
            if (row.Table.Columns.Contains("kategori"))
                this.sObjectCategory = row["kategori"].ToString();
            if (row.Table.Columns.Contains("utstyr_k"))
                this.sObjectCatType = row["utstyr_k"].ToString();
            if (this.sObjectCatType == null || this.sObjectCatType.Length == 0)
            {
                this.sObjectCatType = "STD";
            }
            else
            {
                try
                {
                    // check that ObjektType is valid

                    string s_temp = "";
                    string s_ret = "OK";
                    // One query per row checks the type against objektkonfig. A failed query, an
                    // empty result or NOTVALID gives STD, while an exception is caught and keeps
                    // the unchecked type.
                    s_ret = this.activeconn.GetText("select type from objektkonfig where kategori = 'U' and type = '" + SqlQuote(this.sObjectCatType) + "'", ref s_temp);

                    if (s_ret != "OK" || s_temp.Length == 0 || s_temp == "NOTVALID")
                    {
                        this.sObjectCatType = "STD";
                    }
                }
                catch (Exception)
                {
                }
            }
            this.b_showlist = true;

            // The level picks the code column "k<level>". Levels below 1 fall back to k1.
            if (row.Table.Columns.Contains("nivaa") && row["nivaa"].ToString().Length > 0)
            {
                // Convert.ToInt32 has no guard here, so a nivaa value that is not numeric throws.
                this.iNodeLevel = Convert.ToInt32(row["nivaa"]);
            }
            else
            {
                this.iNodeLevel = 1;
            }
            string scolname = "k" + this.iNodeLevel.ToString();
            // Example: level 0 first gives k0, which is replaced by k1.
            if (iNodeLevel < 1) scolname = "k1";
            if (row.Table.Columns.Contains(scolname))
            {
                sLevelcode = row[scolname].ToString();
            }

            if (row.Table.Columns.Contains("image_id"))
                this.iDetailImage = cFunctions.ObjectIdToInt(row["image_id"]);
            this.sNodetype = "UTSTYR";
            if (row.Table.Columns.Contains("navn"))
            {
                // Categories R, K and BOK, or show-code N, get the bare name. Others get "<level
                // code> - navn" and ShowCode on, reading the k<level> column without a check.
                if (this.sObjectCategory == "R" || this.sObjectCategory == "K" || this.sObjectCategory == "BOK" || cJTGetDataLists.GetShowCode(activeconn ,this) == "N")
                {
                    this.sNodename = row["navn"].ToString();
                }
                else
                {
                    this.sNodename = row[scolname].ToString() + " - " + row["navn"].ToString();
                    bshowcode = true;
                }
            }

            string sTemp = "";
            if (row.Table.Columns.Contains("individoppf"))
            {
                sIndividialFollowUp = row["individoppf"].ToString();
            }
            if (this.iNodeLevel > 0)
            {
                // The display code joins k1..k<level>, with the category's separator placed before
                // each part. The k columns up to the level must exist.
                for (int i = 1; i <= this.iNodeLevel; i++)
                {
                    // Example: at level 3 with parts A, B and C, the display code is
                    // sep1+A+sep2+B+sep3+C, where each separator comes from cStartData.Separators
                    // for the category and level.
                    sTemp = sTemp + cStartData.Separators(this.sObjectCategory, i) + row["k" + i.ToString()].ToString();
                }
            }
            else
            {
                // At level 0 or below, k1 alone is the display code.
                sTemp = row["k1"].ToString() ;
            }

            sIsPhysicalEquipment = "N";
            // Only the EBL code plan grades standard equipment by depth. Example: with 10 levels,
            // levels below 5 are EQUIPGROUP, level 5 is AREA, level 6 is GROUP, and deeper levels
            // are EQUIP. Every other plan always gives EQUIP.
            if (cStartData.CodePlanName == "EBL")
            {
                // && binds tighter than ||, so this reads as (U and STD) or GROV. A GROV row is
                // graded whatever its type.
                if (this.sObjectCategory == "U" && this.sObjectCatType == "STD" || this.sObjectCategory == "GROV")
                {
                    if (iNodeLevel < cStartData.NoOfEquipLevels - 5)
                    {
                        this.sObjectCatType = "EQUIPGROUP";
                    }
                    else if (iNodeLevel == cStartData.NoOfEquipLevels - 5)
                    {
                        this.sObjectCatType = "AREA";
                    }
                    else if (iNodeLevel == cStartData.NoOfEquipLevels - 4)
                    {
                        this.sObjectCatType = "GROUP";
                    }
                    else
                    {
                        this.sObjectCatType = "EQUIP";
                        sIsPhysicalEquipment = "J";
                    }
                }
            }
            else
            {
                // Outside the EBL plan, every equipment row becomes EQUIP and physical, even one
                // with a category other than U.
                this.sObjectCatType = "EQUIP";
                sIsPhysicalEquipment = "J";
            }
            sDspcode = sTemp;
            this.sDspname = sNodename;
            if (row.Table.Columns.Contains("objid"))
            {
                // The code comes from objid only when that column is present. Otherwise it stays
                // "0".
                sNodecode = cFunctions.ObjectIdToString(row["objid"]);
            }
            if (row.Table.Columns.Contains("parent_objid"))
            {
                this.sParentNodecode = row["parent_objid"].ToString();
            }
            // Default icon for the category and level, with no status. RCM status and status P
            // below can still replace it.
            this.sNodeicon = this.getnodeicon(this.sObjectCategory, this.iNodeLevel, null);




            // RCM status overrides the level icon with a colour folder (colour + "F") and sets a
            // tooltip.
            if(row.Table.Columns.Contains("rcmstatus") && (sObjectCategory == "RCM" || sObjectCategory == "GROV"))
            {
                string s_descr = "";
                // GetBeslTreColor returns a value and fills s_descr. A returned value X gives the
                // icon XF, and an empty return gives a yellow folder.
                string s_icon = cCommonSQL.GetBeslTreColor(activeconn,row["rcmstatus"].ToString(),ref s_descr);
                if( s_icon.Length > 0 )
                {
                    sNodeicon = s_icon + "F";
                    snodetooltip = s_descr;
                }
                else
                {
                    this.sNodeicon = "YellowF";
                }
            }


            // objects marked for deletion
            if (row.Table.Columns.Contains("status") && row["status"].ToString() == "P")
            {
                // Status P takes precedence over every earlier icon, including the RCM colour.
                sNodeicon = "GrayF";
            }

        }
        #endregion

        private string getnodeicon(string sCategory)
        {
            return getnodeicon(sCategory, 0, null);
        }
        private string getnodeicon(string sCategory, int ilevel, string s_status)
        {
            // Passes null for the last two arguments of GetDefaultNodeIcon.
            string s_icon = cFunctions.GetDefaultNodeIcon(sCategory, ilevel, s_status, null, null);
            return s_icon ;
        }

                /// <summary>
                /// When the detail view parameter is on, the PRO, LEALEASE and LEASTATUS categories
                /// always show a detail form. User queries and everything else use the stored flag.
                /// </summary>
                public bool ShowDetailForm
        {
            get
            {
                // The parameter is read on every access, so a change takes effect without
                // rebuilding nodes.
                if(cStartData.GetJTParameterBool("UseDetailViewInExplorer"))
                {
                    if (NodeType != "USERQUERY")
                    {
                        if (ObjectCategory == "PRO")
                        {
                            return true; 
                        }
                        else if (ObjectCategory == "LEALEASE")
                        {
                            return true;
                        }
                        else if (ObjectCategory == "LEASTATUS")
                        {
                            return true;
                        }
                        else
                        {
                            return bshowdetailform;
                        }
                    }
                    else
                    {
                        return bshowdetailform;
                    }
                }
                else
                {
                    return bshowdetailform;
                }
            }
            set
            {
                bshowdetailform = value;
            }
        }

        public bool CanExpand
        {
            get
            {
                return b_canexpand;
            }
            set
            {
                b_canexpand = value;
            }
        }
        public string NodeEvent
        {
            get
            {
                return snodeevent;
            }
            set
            {
                snodeevent = value;
            }
        }

        public string ParentCategory
        {
            get
            {
                return sparentcat;
            }
            set
            {
                sparentcat = value;
            }
        }

        public int ListIndex
        {
            get
            {
                return i_listindex;
            }
            set
            {
                i_listindex = value;
            }
        }
        public string IndividualFollowUp
        {
            get
            {
                return sIndividialFollowUp;
            }
        }
        public string IsPhysicalEquipment
        {
            get
            {
                if (sIsPhysicalEquipment == null)
                {
                    return "N";
                }
                else
                {
                     return sIsPhysicalEquipment;
                }
            }
            set
            {
                sIsPhysicalEquipment = value;
            }
        }
        public bool IsObject
        {
            get
            {
                return b_isobject;
            }
            set
            {
                b_isobject = value;
            }
        }
        public string IndividualStatus
        {
            get
            {
                return sIndividualStatus;
            }
        }

        /// <summary>
        /// The text order is: a pending FORMAT: name, then "code - name" in full-name mode, then in
        /// the tree a short-date prefix for job history and job plan rows.
        /// </summary>
        public override string ToString()
        {
            if (snameformat != null && snameformat.Length > 0 && sNodename == snameformat)
            {
                sNodename = cCommonSQL.Format(activeconn ,snameformat.Substring(7).ToUpper(), sNodecode, null, null);
                return sNodename;
            }
            else if (s_fullname == "J" && sDspcode != null && sDspcode.Length > 0 )
            {
                // Full-name mode also needs a non-empty DspCode. Otherwise the plain rules below
                // apply.
                return sDspcode + " - " + sDspname ;
            }
            else
            {
			    if( s_shown_in != null && s_shown_in == "Tree" && rowtype != null )
			    {
				    if( rowtype.ToUpper() == "T24JOBB_HISTORIKK" || rowtype.ToUpper() =="T100JOBBPLAN" )
				    {
					    // Example: a job history row in the tree reads "<short date> - name", with
					    // the date formatted by the current culture.
					    return d_date.ToShortDateString() + " - " + sNodename ;
				    }
				    else
				    {
				    return sNodename;
				    }
			    }
			    else
			    {
				    return sNodename;
			    }
            }
        }
        /// <summary>
        /// Drops references only. The row and its DataTable are not disposed, and Det is cleared,
        /// which also clears it for any copy that shares the list.
        /// </summary>
        public void Dispose()
        {

            // Clearing the connection makes NodeFullName and NodeTypeText return the stored name
            // afterwards.
            activeconn = null;

            if(alDet != null)
            {
                alDet.Clear();
                alDet = null;
            }
            if(noderow != null)
            {
                noderow = null;
            }
        }

        #region Config
       
        #region ConfigProps
        /// <summary>
        /// The Conf* properties below are plain storage for callers. No constructor sets them, and
        /// CopyNode does not copy them.
        /// </summary>
        private string s_confcat;
        public string ConfCategory
        {
            get
            {
                return s_confcat;
            }
            set
            {
                s_confcat = value;
            }
        }


        private int i_conflevel;
        public int ConfLevel
        {
            get
            {
                return i_conflevel;
            }
            set
            {
                i_conflevel = value;
            }
        }

        private string s_conftype;

        public string ConfType
        {
            get
            {
                return s_conftype;
            }
            set
            {
                s_conftype = value;
            }
        }

        private string s_confshowtreeobj;

        public string ConfShowTreeObj
        {
            get
            {
                return s_confshowtreeobj;
            }
            set
            {
                s_confshowtreeobj = value;
            }
        }

        private string s_confextralistobj;

        public string ConfExtraListObj
        {
            get
            {
                return s_confextralistobj;
            }
            set
            {
                s_confextralistobj = value;
            }
        }

        private string s_confshowobjintree;

        public string ConfShowObjInTree
        {
            get
            {
                return s_confshowobjintree;
            }
            set
            {
                s_confshowobjintree = value;
            }
        }

        private string s_conftreesql;

        public string ConfTreeSQL
        {
            get
            {
                return s_conftreesql;
            }
            set
            {
                s_conftreesql = value;
            }
        }


        private string s_conflistsql;
        public string ConfListSQL
        {
            get
            {
                return s_conflistsql;
            }
            set
            {
                s_conflistsql = value;
            }
        }

        private string s_conftable;

        public string ConfTable
        {
            get
            {
                return s_conftable;
            }
            set
            {
                s_conftable = value;
            }
        }

        private string s_conflistname;

        public string ConfListName
        {
            get
            {
                return s_conflistname;
            }
            set
            {
                s_conflistname = value;
            }
        }

        private string s_conffolders;

        public string ConfFolders
        {
            get
            {
                return s_conffolders;
            }
            set
            {
                s_conffolders = value;
            }
        }

        private string s_conffromtable;
        /// <summary>
        /// Set from the list type passed to the row constructor, and null for nodes built without a
        /// row.
        /// </summary>
        private string s_fromlisttype;

        #endregion
        public string FromListType
        {
            get
            {
                return s_fromlisttype;
            }
            set
            {
                s_fromlisttype = value;
            }
        }

        #endregion
        #region ClassCtor
        // for ny variant brukt av cTreeConfig/GetConfigXXX som ikke skal ha return tables
        private bool busesqlintree = false;
        /// <summary>
        /// False unless a caller turns it on. The class itself never reads it.
        /// </summary>
        public bool UseSQLInTree
        {
            get
            {
                return busesqlintree;
            }
            set
            {
                busesqlintree = value;
            }
        }


        #endregion
    }
}
