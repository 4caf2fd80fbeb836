/*
 * Builds the identity and display data for one tree or list node from a database row. A row type
 * string chooses a branch that maps the row's columns onto the node's code, parent code, name,
 * node type, category, variants and icon name, and the properties then hand these values to the
 * view. Row types with no fixed branch are resolved through the objektklassedefinisjon table. The
 * results are kept in the static ht_nodetypes cache, which every instance shares. A FORMAT:
 * template or a full-name lookup is resolved lazily through the held database handler the first
 * time NodeName, DspName, NodeFullName or ToString asks for it.
 */
using System;
using System.Data;
using System.Collections;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
	/// <summary>
	/// cNodeType inneholder alle elementer for å identifisere et objekt for bruk i TreeView (winList)
	/// </summary>
	public class cNodeType : IDisposable 
	{
		// --------------------------------------------------------------------------------------
		// Felter for en node og de properties som exponerer disse feltene
		// --------------------------------------------------------------------------------------

        string ssysstatus = "";
		private string _ISYModule;
		private string s_treesql;
		private string s_listsql;
		private string s_folders;
		private string sNodename;
		private string snodetooltip;
		private string sNodetype;
		private string sObjectCategory;
		private string sObjectCatType;
		private string sObjectCatType2;
		private string sIndividialFollowUp;
		private string sIndividualStatus;
		private string sIsPhysicalEquipment;
		private bool bshowdetailform;
		private int iNodeLevel;
		private string sNodecode;
		private string sParentNodecode;
		private string sJSCode;
		/// <summary>
		/// Starts as "0". The T100JOBBPLAN branch reads it from js_teller and stores "-1" when that
		/// column is empty, which the JSCounter documentation treats as a counter that is not
		/// shown.
		/// </summary>
		private string sJSCounter = "0";
		private string sDspname;
		private int iNodeicon;
        /// <summary>
        /// Stays -1 until a caller sets NodeSelectedIcon. CopyNode carries the value over to
        /// copies.
        /// </summary>
        private int iNodeSelectedicon = -1;
		private string sNodeicon;
		private DataRow noderow;
		private int iDetailImage;
		private string sObjectOwner;
		private string ssql_tekst;
		private string sobjtable;
		private bool b_showlist;
		private DateTime d_date;
		private ArrayList alDet;
		private int iNoDet;
		private string s_notenabled;
		/// <summary>
		/// ToString returns "code - name" only when this holds "J" and a display code is present.
		/// The initial "N" keeps that branch off.
		/// </summary>
		private string s_fullname = "N";
		private string s_shown_in;
		private string sDspcode;
		private string sLevelcode;
		private bool b_allowshow;
		private bool b_canexpand;
        private string snodeevent;
		/// <summary>
		/// Starts at -1 until ListIndex is assigned. CopyNode carries it over.
		/// </summary>
		private int i_listindex = -1;
		/// <summary>
		/// Defaults to true. Most branches that map rows from tables outside the main object model
		/// set it to false, and so does the configuration-driven branch.
		/// </summary>
		private bool b_isobject = true;
		/// <summary>
		/// Initialised to an empty string so NodeTypeName can test its Length without a null check.
		/// It is filled only when the row has an isyobjecttypename column, and then it overrides
		/// every other type text.
		/// </summary>
		private string isyobjecttypename = "";
        /// <summary>
        /// Holds a name template starting with "FORMAT:" taken from the configured name fields.
        /// While sNodename or sDspname still equals this exact string, the name getters and
        /// ToString replace it with the formatted result.
        /// </summary>
        string snameformat;
        private bool bshowcode;
		private bool b_isroot;
		/// <summary>
		/// Set to true by the OBJFOLDERS branch when the folder category carries the SHOWDRAVORIA_
		/// prefix. ShowDravoriaData exposes it.
		/// </summary>
		private bool showjtdata;

		/// <summary>
		/// Defaults to true. Nothing in the row mapping changes it, so only callers switch
		/// refreshing off through RefreshAllowed.
		/// </summary>
		private bool refreshallowed = true;

		#region Properties displaying node values
		// ---------------------------------------------------------------------
		// Properties displaying node values
		// ---------------------------------------------------------------------
		
		/// <summary>
		/// Settes til true hvis eksplorertreet i sin helhet skal vise UTSTYR i forhold til MJOBB
		/// </summary>
		public bool ShowDravoRiaData 
		{ 
			get
			{
				return showjtdata;
			}
			set
			{
				showjtdata = value;
			}
		}

		private bool busesqlintree;
		/// <summary>
		/// Settes til true hvis eksplorertreet bruke SQL'er i treet i stedet for de spesielle lagringsstedene for nodene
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
		
		/// <summary>
		/// Navn på isy-modul som benyttes for å hente objektet
		/// </summary>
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

		public bool RefreshAllowed 
		{ 
			get
			{
				return refreshallowed;
			}
			set
			{
				refreshallowed = value;
			}
		}

		private string s_conffromtable;
		/// <summary>
		/// Inneholder databasetabell som verdiene i sql'en til treet hentes fra (detaljtre)
		/// </summary>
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

		private string s_confcat;
		/// <summary>
		/// Inneholder kategorien til noden (treet) som det arbeides med, settes ved bruk av konfigurasjon i isy-objektklasse-definisjon
		/// </summary>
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
		/// <summary>
		/// Inneholder antall undenivåer som skal vises, benyttes for eiendommstreet ved hjelp av konfigurasjon i isy-objektklasse-definisjon
		/// </summary>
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
		/// <summary>
		/// Inneholder varianten til objekt i treet, brukes ved registrering av nyoppretting av objekt i treet
		/// </summary>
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
		/// <summary>
		/// Inneholder eventuelle objekter som ikke er en fysisk hierakisk struktur, men som skal vises i listen
		/// </summary>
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
		/// <summary>
		/// Ekstra objekter hvis ekstra objekter skal vises i listen
		/// </summary>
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
		/// <summary>
		/// Inneholder objekter som skal vises i detaljtreet
		/// </summary>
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
		/// <summary>
		/// Inneholder sql for treediagrammet som skal vises
		/// </summary>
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
		/// <summary>
		/// Inneholder spesiell sql for listen til noden (treet)
		/// </summary>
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
		/// <summary>
		/// Inneholder databasetabell som verdiene i sql'en til treet hentes fra (hindrer at verdier hentes fra feil tabell)
		/// </summary>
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
		/// <summary>
		/// Inneholder Spesielt navn til denne noden (treet)
		/// </summary>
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
		/// <summary>
		/// Mapper som skal vises under objektet
		/// </summary>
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

		private string s_fromlisttype;
		/// <summary>
		/// Type listegrid som opprinnelig aktiveres (implementert for å kunne bestemme ikonvalg i listen)
		/// </summary>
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

		/// <summary>
		/// SQL til treediagrammet
		/// </summary>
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

		/// <summary>
		/// ListSQL SQL til spesiell liste til diagrammet/SQL til spesiell liste til treet
		/// </summary>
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

		/// <summary>
		/// SQL til mapper i eksempelvis objekttreet
		/// </summary>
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

		/// <summary>
		/// Settes til true hvis koden vises i nodenavnet
		/// </summary>
		public bool ShowCode 
		{ 
			get
			{
				return bshowcode;
			}
			set
			{
				bshowcode = value;
			}
		}

		/// <summary>
		/// Settes til true hvis listen alltid skal vises i parenttreet 
		/// </summary>
		public bool IsRoot 
		{ 
			get
			{
				return b_isroot;
			}
			set
			{
				b_isroot = value;
			}
		}

		private bool b_detailcolumnsfetchted;
		/// <summary>
		/// Settes til true hvis detaljene er gjort tilgjenglige i objektet
		/// De kan lastes senere enn alle nodene i treet, skal kun lastes når f.eks. tooltipteksten skal
		/// vises på denne noden...
		/// </summary>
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

		private string stooptip;
		/// <summary>
		/// teksten som kommer i ToolTip på objektet i treet
		/// </summary>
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

		private string snodeprop1;
		/// <summary>
		/// Generisk egenskap som man kan putte noe på en node i treet som  kan hentes igjen senere
		/// </summary>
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

		private string snodeprop2;
		/// <summary>
		/// Generisk egenskap som man kan putte noe på en node i treet som  kan hentes igjen senere
		/// </summary>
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

		private string snodeprop3;
		/// <summary>
		/// Generisk egenskap som man kan putte noe på en node i treet som  kan hentes igjen senere
		/// </summary>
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

		private string snodeprop4;
		/// <summary>
		/// Generisk egenskap som man kan putte noe på en node i treet som  kan hentes igjen senere
		/// </summary>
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

		private string scopynewobject;
		/// <summary>
		/// Brukes ved IDM (integrasjonsmål), er objektet man skal kopiere når man oppretter objektet
		/// </summary>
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

		private string scalledfromobject;
		/// <summary>
		/// Inneholder kategori til objektet som måtte kalle reservedel døgnvarsel i MWO
		/// </summary>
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

		private string sobjectfieldname;
		/// <summary>
		/// Hvilket nøkkelfelt til dataraden som dette er (ved arbeid med ISY-objektklassedefinisjon i bla. eiendomstreet)
		/// </summary>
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

		private string sparentcat;
		/// <summary>
		/// Foreldrebobjektets kategori
		/// </summary>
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

		/// <summary>
		/// list index
		/// </summary>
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

		/// <summary>
		/// Return til om dette er en kode eller ikke
		/// </summary>
		public bool IsCodeRow 
		{ 
			// Read-only. b_coderow becomes true only in ObjectRow for a kode value starting with
			// KONFIG_, or in the configuration branch when the matched objektklassedefinisjon row
			// has kode J.
			get
			{
				return b_coderow;
			}
		}

		private bool b_coderow;

		/// <summary>
		/// Return til om dette er et objekt eller ikke
		/// </summary>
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

		/// <summary>
		/// Returnerer status til individet, gir mulighet for visualisering vha farge i treet
		/// </summary>
		public string IndividualStatus
		{ 
			// Filled only by the T243INDIVID branch from status_k. For every other row type it
			// stays null, because the field has no initial value.
			get
			{
				return sIndividualStatus;
			}
		}

		/// <summary>
		/// Brukes for den detaljerte objektinformasjonen til noden
		/// </summary>
		public ArrayList Det 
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
		private string rowtype;

		/// <summary>
		/// Settes ved arbeid med ISYE ved at dataraden som er relevant for noden legges inn når de hentes
		/// </summary>
		public DataRow NodeRow 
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
		/// Til hvilket nodebestanddel som er objektet i denne noden (eks: conf_v_leatilt)
		/// </summary>
		public string ObjTable 
		{
			get{ return sobjtable; }
			set{ sobjtable = value; }
		}

		/// <summary>
		/// Brukes ved søk for å få SQL automatisk til terminalobjekter (skal ikke brukes lenger)
		/// </summary>
		public string SQLText 
		{
			get{ return ssql_tekst; }
			set{ ssql_tekst = value; }
		}

	
		/// <summary>
		/// Lookup / brukes i lookupmetodene for kunne returnere nodecode på riktig måte...
		/// </summary>
		public Hashtable NodeItemArray 
		{ 
			// Filled only by CreateValueTable, which IsyEiendomRow calls. Keys are the upper-cased
			// column names of the source row, and values are the raw column objects.
			get
			{
				return nodeitemarray;
			}
		}
		Hashtable nodeitemarray;

		/// <summary>
		/// Parent names, used for getting property names in for instance the EXCEL EXPORT
		/// </summary>
		public Hashtable ParentNames 
		{ 
			get
			{
				return parentnames;
			}
			set
			{
				parentnames = value;
			}
		}
		Hashtable parentnames;

	
		/// <summary>
		/// Lager en ny node basert på en eksisterende
		/// </summary>
		/// <param name="oldnode">Nodetypen som skal kopieres</param>
		/// <returns>Kopien av nodetypen</returns>
		public static cNodeType CopyNode(cNodeType oldnode) 
		{
			// Builds the copy through the parameterless constructor, so the copy holds the active
			// database handler rather than the source node's handler. Det, NodeRow and the other
			// references are assigned, not cloned, so the copy and the original share the same
			// ArrayList and DataRow. Members not listed here, such as the Conf settings,
			// NodeProperty4, NodeTag, ShowCode and the stored name template, keep the constructor
			// defaults in the copy.
			cNodeType node = new cNodeType();
			node.AllowShow = oldnode.AllowShow;
			node.Det = oldnode.Det;
			node.DspCode = oldnode.DspCode;
			node.DspName = oldnode.DspName;
			node.JSCode = oldnode.JSCode;
			node.NodeCode = oldnode.NodeCode;
			node.NodeDate = oldnode.NodeDate;
			node.NodeEvent = oldnode.NodeEvent;
			node.NodeIcon = oldnode.NodeIcon;
			node.NodeIconName = oldnode.NodeIconName;
			node.NodeImage = oldnode.NodeImage;
			node.NodeLevel = oldnode.NodeLevel;
			node.NodeName = oldnode.NodeName;
			node.NodeRow = oldnode.NodeRow;
			node.NoDet = oldnode.NoDet;
			node.NodeType = oldnode.NodeType;
			node.NotEnabledText = oldnode.NotEnabledText;
			node.ObjectCategory = oldnode.ObjectCategory;
			node.ObjectCatType = oldnode.ObjectCatType;
			node.ObjectCatType2 = oldnode.ObjectCatType2;
			node.ObjectOwner = oldnode.ObjectOwner;
			node.ObjTable = oldnode.ObjTable;
			node.ParentNodeCode = oldnode.ParentNodeCode;
			node.ShowDetailForm = oldnode.ShowDetailForm;
			node.ShowList = oldnode.ShowList;
			node.ShownIn = oldnode.ShownIn;
			node.SQLText = oldnode.SQLText;
			node.ListIndex = oldnode.ListIndex;
			node.JSCode = oldnode.JSCode;
			node.JSCounter = oldnode.JSCounter;
			node.CanExpand = oldnode.CanExpand;
			node.DetailColumnsFetched = oldnode.DetailColumnsFetched;
			node.NodeSelectedIcon= oldnode.NodeSelectedIcon;
			node.RowType = oldnode.RowType;
			node.IsObject = oldnode.IsObject;
			node.ToolTip = oldnode.ToolTip;
			node.LevelCode = oldnode.LevelCode;
			node.NodeProperty1 = oldnode.NodeProperty1;
			node.NodeProperty2 = oldnode.NodeProperty2;
			node.NodeProperty3 = oldnode.NodeProperty3;
			node.IsRoot = oldnode.IsRoot;
			node.ParentCategory = oldnode.ParentCategory;
			return node;
		}

		/// <summary>
		/// Public fields with no logic in this class. Callers fill and read them, and CopyNode does
		/// not copy them.
		/// </summary>
		public string NodeObjectId;
		public cNodeType RootNode;
		public object NodesObject;

		/// <summary>
		/// lagrer et object som man vil ta vare på knyttet til en node i treet
		/// </summary>
		public object NodeTag 
		{
			get{ return o_nodetag; }
			set{ o_nodetag = value; }
		}
		private object o_nodetag;
		#endregion

		// --------------------------------------------------------------
		// System variables
		// --------------------------------------------------------------
		CommonLibraries.DatabaseManager.DatabaseHandler activeconn;

		/// <summary>
		/// Maps a KODER row. Column 0 is the code. When the row has more than one column, column 1
		/// supplies both the name and the display name; otherwise the code is used as the name as
		/// well. The node type is fixed to KODER with the GreenF icon.
		/// </summary>
		private void CodeRow(DataRow row)
		{
			// Viser kodetabell (kategori, type)
			sNodetype = "KODER";
			sObjectCategory = "";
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
			iNodeicon = -1;	
			sNodeicon = "GreenF";
		}

		/// <summary>
		/// Maps an OBJEKTER row. The node type and icon are derived from the kategori column and
		/// then refined from kode. Afterwards the name may be prefixed with the code, the owner and
		/// parent are filled, and a kode starting with KONFIG_ can still override the type, the
		/// variant and the icon.
		/// </summary>
		private void ObjectRow(DataRow row)
		{
			// Viser nivå 1 av objektene i OBJEKTER
			sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
			sNodeicon = "YellowF";
			// Find out which is the selected language (in case oe norw)
			int lang_id = 0;
			// A failed ObjectIdToInt call is swallowed and leaves lang_id at 0, so the
			// language-suffixed name column is read below.
			try
			{
				lang_id = cFunctions.ObjectIdToInt(sNodecode);
			}
			catch {}

			// A negative object id selects the plain navn column. Zero and positive ids read navn_
			// followed by the current language suffix, so rows in that range must carry that
			// column. The same rule is applied again for the name and for the display name further
			// down.
			if (lang_id < 0)
			{
				sNodename = row["navn"].ToString();
			}
			else
			{
				sNodename = row["navn_" + cStartData.LangSuffix].ToString();
			}
			sObjectCategory = row["kategori"].ToString();
			iNodeLevel = 1;
			// Only the first matching category applies. The three code categories, KONFIG and
			// RAPPORTER also take their variant from kode; MASTERB and M_JMAL only change the
			// icon; any category not listed gets node type OBJEKTER.
			if (sObjectCategory == "KODER" || sObjectCategory == "RCMKODER")
			{
				// Objektkategorier
				sNodetype = "KODER";
				sObjectCatType = row["kode"].ToString();
				sNodeicon = "GreenF";
			}
			else if (sObjectCategory == "ISYKODER")
			{
				// Objektkategorier (isy-kategorier)
				sNodetype = "ISYKODER";
				sObjectCatType = row["kode"].ToString();
				sNodeicon = "GreenF";
			}
			else if (sObjectCategory == "PARKKODER")
			{
				// Objektkategorier
				sNodetype = "PARKKODER";
				sObjectCatType = row["kode"].ToString();
				sNodeicon = "GreenF";
			}
			else if (sObjectCategory == "KONFIG")
			{
				// Konfigurasjonsmapper
				sNodetype = sObjectCategory;
				sObjectCatType = row["kode"].ToString();
				// Configuration entries whose kode starts with FOLDER show as RedF folders, and
				// the rest show as CodesSmall.
				if (sObjectCatType.StartsWith("FOLDER"))
				{
					sNodeicon = "RedF";
				}
				else
				{
					sNodeicon = "CodesSmall";
				}
			}
			else if (sObjectCategory == "MASTERB")
			{
				// Master benkdefinisjon
				sNodeicon = "LegoPieceSmall";
			}
			else if (sObjectCategory == "M_JMAL")
			{
				// Jobbmalfolder, mal mappe
				sNodeicon = "BrownF";
			}
			else if (sObjectCategory == "RAPPORTER")
			{
				sNodetype = "RAPPORTER";
				sObjectCatType = row["kode"].ToString();
			}
			else
			{
				sNodetype = "OBJEKTER";
			}

			// The categories U, M, MD and MDM enable the list button and keep the name read above.
			// Every other category reads the name again with the same language rule, so both paths
			// reach the code-prefix step with the plain name.
			if (sObjectCategory == "U" || sObjectCategory == "M" || sObjectCategory == "MD" || sObjectCategory == "MDM")
			{
				// Listeknapp skal vises
				b_showlist = true;
			}
			else 
			{
				if (lang_id < 0)
				{
					sNodename = row["navn"].ToString();
				}
				else 
				{
					sNodename = row["navn_" + cStartData.LangSuffix].ToString();
				}
			}

			// When GetShowCode answers J, the name becomes "kode - name". For example, kode 100
			// and name Pump give "100 - Pump", and kode is also stored as the level code. sDspname
			// is reset below to the name without the code.
			if (cJTGetDataLists.GetShowCode(activeconn, this) == "J")
			{
				sNodename = row["kode"].ToString() + " - " + sNodename;
				sLevelcode = row["kode"].ToString();
				bshowcode = true;
			}

			if (lang_id < 0)
			{
				sDspname = row["navn"].ToString();
			}
			else 
			{
				sDspname = row["navn_" + cStartData.LangSuffix].ToString();
			}

			sObjectOwner = row["brukerid"].ToString();
			sParentNodecode = cFunctions.ObjectIdToString(row["parent_objectid"]);
			if (sObjectCategory == "M" ||  sObjectCategory == "MD" ||  sObjectCategory == "MDM")
			{
				bshowdetailform = false;
			}

			// Tests run in order and the first match sets the icon. The Length > 4 guard protects
			// the five-character Substring: "KODE_X" passes, while "KODE" fails the guard and
			// falls through to the next test.
			if (sObjectCatType != null  &&  sObjectCatType.Length > 4  &&  sObjectCatType.Substring(0,5) == "KODE_")
			{
				sNodeicon = "CodesSmall";
			}
			else if (sObjectCatType != null  &&  sObjectCatType.StartsWith("ISYKODE_"))
			{
				sNodeicon = "CodesSmall";
			}
			else if ( (sObjectCatType != null  &&  (sObjectCatType.IndexOf("RAP_") > -1  ||  sObjectCatType.IndexOf("LR_") > -1  ||  sObjectCatType.IndexOf("DET_") > -1  ||  sObjectCatType.IndexOf("OBJ_") > -1)))
			{
				sNodeicon = "Report";
			}
			else if (sObjectCatType != null  &&  sObjectCatType.IndexOf("FILE_")>-1)
			{
				sNodeicon = "ExcelDocumentNewSmall";
			}
			else if (sObjectCatType == "LEAPARAM")
			{
				sNodeicon = "CodesSmall";
			}

			// Codes...
			if (row.Table.Columns.Contains("kode"))
			{
				if (row["kode"].ToString().StartsWith("KONFIG_"))
				{
					b_coderow = true;
					sNodeicon = "CodesSmall";
					sNodetype = "KONFIG";
					sObjectCatType = row["kode"].ToString();
				}
			}
		}

		/// <summary>
		/// Henter ut verdien som skal stå som caption på synlig node i treet
		/// </summary>
		/// <param name="s_cc">Captionconfig/konfigurering av tekst som skal settes i treet</param>
		/// <param name="dr">Dataraden som inneholder data som skal inn på nodene</param>
		/// <returns>Returstrengen som inneholder konfigurert tekst i riktig format</returns>
		private string GetCaption(string s_cc, DataRow dr)
		{
			// Replaces each {field} placeholder with the row's value for that column, working left
			// to right. For example, "{kode} - {navn}" with kode A1 and navn Pump first gives "A1"
			// with " - {navn}" remaining, then "A1 - Pump" with nothing remaining, and the loop
			// ends by appending the empty rest.
			string s_res = "";
            string s_rest = s_cc;
			bool b = true;
			while (b)
			{
				int i_start = s_rest.IndexOf("{");
				int i_slutt = s_rest.IndexOf("}");
				// The loop stops when either brace is missing or when the first } comes before the
				// first {. Whatever is left, braces included, is appended as literal text.
				if (i_start > -1 && i_slutt > -1 && i_slutt > i_start)
				{
					string s_fieldname = s_rest.Substring(i_start + 1, i_slutt - i_start - 1);
					// A placeholder naming a column the row lacks is dropped, but the text before
					// it is kept. For example, "X{nope}Y" gives "XY".
					if (dr.Table.Columns.Contains(s_fieldname))
					{
						s_res = s_res + s_rest.Substring(0, i_start) + dr[s_fieldname].ToString();
					}
					else
					{
						s_res = s_res + s_rest.Substring(0, i_start) ?? "";
					}
                    s_rest = s_rest.Substring(i_slutt + 1);
				}
				else
				{
					b = false;
					s_res = s_res + s_rest;
				}
			}
			return s_res;
		}

		/// <summary>
		/// Reuses the existing Hashtable, clearing it first, so anyone holding the NodeItemArray
		/// reference sees the new row's values. The table is keyed by upper-cased column name, and
		/// DBNull values are stored as they are.
		/// </summary>
		private void CreateValueTable(DataRow row)
		{
			if (nodeitemarray != null)
			{
				nodeitemarray.Clear();
			}
			else 
			{
				nodeitemarray = new Hashtable();
			}

			foreach (DataColumn c in row.Table.Columns)
			{
				nodeitemarray.Add(c.ColumnName.ToUpper(), row[c.ColumnName]);
			}
		}

		/// <summary>
		/// Fills the node from the ISYE configuration entry registered under the exact rowtype
		/// string. For the code it prefers the configured primary-key column, then the source table
		/// name plus _code. If neither column exists, the code stays at the constructor default
		/// "0". Without a configuration entry, the node is blanked with a YellowF icon.
		/// </summary>
		private void IsyEiendomRow(DataRow row, string rowtype, cNodeType parentnode)
		{
			// Viser det parkinformasjonen som hører til objektet
			CreateValueTable(row);

			if (cISYEReadConfig.ht_isyeconfig.ContainsKey(rowtype))
			{
				cISYEReadConfig.isyeconfig ic = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig[rowtype];

				if (row.Table.Columns.Contains(ic.pkfield))
				{
					sNodecode = row[ic.pkfield].ToString();
					sobjectfieldname = ic.pkfield;
				}
				else if (row.Table.Columns.Contains(ic.source_table + "_code"))
				{
					sNodecode = row[ic.source_table + "_code"].ToString();
					sobjectfieldname = ic.source_table + "_code";
				}

				// The caption comes from the configured {field} template through GetCaption. Name
				// and display name end up identical.
				sNodename = GetCaption(ic.caption, row);
				sDspname = sNodename;
				// The node type is "ISYE_" followed by the configured database name, so callers
				// can recognise these nodes by that prefix.
				sNodetype = "ISYE_" + ic.s_isyedb;
				sObjectCategory = ic.fsnav_node_id;
				sObjectCatType = ic.fsnav_node_id;
				sObjectCatType2 = "";
				b_isobject = false;
				sNodeicon = ic.icon;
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

		private void IsyEiendomRowJT(DataRow row, string rowtype, cNodeType parentnode)
		{
			// Viser det parkinformasjonen som hører til objektet
			switch (rowtype.ToUpper())
			{
				case "E_PROLAND":
					sNodecode = row["proland_code"].ToString();
					sNodename = row["description"].ToString();
					sDspname = sNodename;
					sNodetype = "PARKOBJ";
					sObjectCategory = "PARKOBJ";
					sObjectCatType = "STD";
					sObjectCatType2 = "";
					b_isobject = false;
					sNodeicon = "ProceduralTextureSmall";
					break;
				case "E_PROLANDGROUP":
					sNodecode = row["kode"].ToString();
					sNodename = row["beskrivelse_" + cStartData.LangSuffix].ToString();
					sDspname = sNodename;
					sNodetype = "PARKGRP";
					sObjectCategory = "PARKGRP";
					sObjectCatType = "STD";
					sObjectCatType2 = "";
					b_isobject = false;
					sNodeicon = "isye328";
					break;
				case "E_MWOTASK":
					sNodecode = row["mwotask_code"].ToString();
					sNodename = row["description"].ToString();
					sDspname = sNodename;
					sNodetype = "PARKTASKGR";
					sObjectCategory = "PARKTASKGR";
					sObjectCatType = "STD";
					sObjectCatType2 = "";
					b_isobject = false;
					sNodeicon = "isye209";
					break;
				case "E_MWOTASKPROC":
					sNodecode = row["mwotaskproc_id"].ToString();
					sNodename = row["description"].ToString();
					sDspname = sNodename;
					sNodetype = "PARKTASKPR";
					sObjectCategory = "PARKTASKPR";
					sObjectCatType = "STD";
					sObjectCatType2 = "";
					b_isobject = false;
					sNodeicon = "isye209";
					break;
				case "E_PROLANDDETAIL":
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
					break;
				case "E_OBJINF":
					sNodecode = row["objinf_id"].ToString();
					sNodename = row["description"].ToString();
					sDspname = sNodename;
					sNodetype = "PARKSKJ";
					sObjectCategory = "PARKSKJ";
					sObjectCatType = "STD";
					sObjectCatType2 = "";
					b_isobject = false;
					sNodeicon = "TreeSmall";
					break;
				// Group nodes show "code - description", and the code alone becomes the node code.
				case "E_OBJGRP":
					sNodecode = row["objgrp_code"].ToString();
					sNodename = row["objgrp_code"].ToString() + " - " + row["description"].ToString();
					sDspname = sNodename;
					sNodetype = "PARKELEMGR";
					sObjectCategory = "PARKELEMGR";
					sObjectCatType = "STD";
					sObjectCatType2 = "";
					b_isobject = false;
					sNodeicon = "isye209";
					break;
				case "E_OBJGRPTYPE":
					// The code joins group and type with "+". For example, group A and type 2 give
					// "A+2", and the group code is recorded as the parent.
					sNodecode = row["objgrp_code"].ToString() + "+" + row["objgrp_type"].ToString();
					sParentNodecode = row["objgrp_code"].ToString();
					sNodename = row["objgrp_type"].ToString() + " - " + row["description"].ToString();
					sDspname = sNodename;
					sNodetype = "PARKELEM";
					sObjectCategory = "PARKELEM";
					sObjectCatType = "STD";
					sObjectCatType2 = "";
					b_isobject = false;
					sNodeicon = "isye209";
					break;
				// An unknown row type leaves an empty node with the YellowF icon, and its node
				// code is "", not null.
				default: 
					sNodecode = "";
					sParentNodecode = "";
					sNodename = "";
					sNodetype = "";
					sObjectCategory = "";
					sObjectCatType = "";
					sObjectCatType2 = "";
					b_isobject = false;
					sNodeicon = "YellowF";
					break;
			}
		}

		/// <summary>
		/// Maps an equipment (UTSTYR) row. It validates the variant, reads the level and the level
		/// code, builds the separated full code, reclassifies the variant according to the active
		/// code plan, and finally sets the icon. Later icon rules override earlier ones.
		/// </summary>
		private void EquipmentRow(DataRow row)
		{
			//objekt category, x er reserved løsning fra gamle dager
			sObjectCategory = row["kategori"].ToString();
			sObjectCatType = row["utstyr_k"].ToString();
			// An empty utstyr_k becomes STD. Values starting with PRO are kept unchanged, and all
			// others are checked against objektkonfig.
			if (sObjectCatType == null  ||  sObjectCatType.Length == 0)
			{
				sObjectCatType = "STD";
			}
			else if (!sObjectCatType.StartsWith("PRO"))
			{
				// Get Cat Type from objektkonfig table
				try 
				{
					string s_return = "";
					string s_sql;
					// Single quotes in the value are doubled so the value stays inside the SQL
					// string literal.
					s_sql = "select type from objektkonfig where kategori = 'U' and type = '" + sObjectCatType.Replace("'", "''") + "'";
					// A status other than OK, an empty answer or NOTVALID falls back to STD. An
					// exception is swallowed and leaves the unchecked value in place.
					if (activeconn.GetText(s_sql, ref s_return) != "OK" || s_return.Length == 0  ||  s_return == "NOTVALID") 
					{
						sObjectCatType = "STD";
					}
				}
				catch (Exception e) 
				{
					string s_error = e.Message;
				}
			}

			b_showlist = true;

			//objektnivå
			if (row["nivaa"].ToString().Length > 0)
			{
				iNodeLevel = System.Convert.ToInt32(row["nivaa"]);
			}
			else
			{
				iNodeLevel = 1;
			}

			// Viser utstyrsnivå
			string s_KLevel = "k" + iNodeLevel.ToString();
			if (iNodeLevel < 1)
			{
				s_KLevel = "k1";
			}
			sLevelcode = row[s_KLevel].ToString();

			iDetailImage = cFunctions.ObjectIdToInt(row["image_id"]);
			sNodetype = "UTSTYR";
			// The code prefix is left off for categories R, K and BOK, or when GetShowCode answers
			// N. Otherwise the name becomes the level code, " - " and navn, and ShowCode is set.
			if (sObjectCategory == "R" || sObjectCategory == "K" || sObjectCategory == "BOK" || cJTGetDataLists.GetShowCode(activeconn, this) == "N")
			{
				sNodename = row["navn"].ToString();
			}
			else
			{
				sNodename = row[s_KLevel].ToString() + " - " + row["navn"].ToString();
				bshowcode = true;
			}
			string s_code = "";
			if (row.Table.Columns.Contains("individoppf"))
			{
				sIndividialFollowUp = row["individoppf"].ToString();
			}
			// Concatenates, for each level from 1 up to the node's level, that level's separator
			// and the matching k column. For level 2 with k1 "A" and k2 "01", the result is
			// separator(1) + "A" + separator(2) + "01". This full code becomes DspCode.
			if (iNodeLevel > 0)
			{
				for (int i = 1; i <= iNodeLevel; i++)
				{
					s_code = s_code + cStartData.Separators(sObjectCategory, i) + row["k" + i.ToString()].ToString();
				}
			}
			else
			{
				s_code = row["k1"].ToString();
			}
			sIsPhysicalEquipment = "N";
			
			// Samle osa i bunnen av treet..
			if (cStartData.CodePlanName == "EBL")
			{
				if ((sObjectCategory == "U" && sObjectCatType == "STD") || sObjectCategory == "GROV")
				{
					if (iNodeLevel < cStartData.NoOfEquipLevels - 5)
					{
						sObjectCatType = "EQUIPGROUP";
					}
					else if (iNodeLevel == cStartData.NoOfEquipLevels - 5)
					{
						sObjectCatType = "AREA";
					}
					else if (iNodeLevel == cStartData.NoOfEquipLevels - 4)
					{
						sObjectCatType = "GROUP";
					}
					else 
					{
						sObjectCatType = "EQUIP";
						sIsPhysicalEquipment = "J";
					}
				}
			}
			else if (cStartData.CodePlanName == "EBA")
			{
				// Under EBA, non-PRO standard rows below level 3 are groups, and the rest are
				// physical equipment.
				if (!sObjectCatType.StartsWith("PRO") && ((sObjectCategory == "U" && sObjectCatType == "STD") || sObjectCategory == "GROV"))
				{
					if (iNodeLevel < 3)
					{
						sObjectCatType = "EQUIPGROUP";
					}
					else 
					{
						sObjectCatType = "EQUIP";
						sIsPhysicalEquipment = "J";
					}
				}
			}
			else if (cStartData.CodePlanName == "TFM")
			{
				// Under TFM, the same split applies at level 5: levels 1–4 are groups and level 5
				// and up are physical equipment.
				if (!sObjectCatType.StartsWith("PRO") && ((sObjectCategory == "U" && sObjectCatType == "STD") || sObjectCategory == "GROV"))
				{
					if (iNodeLevel < 5)
					{
						sObjectCatType = "EQUIPGROUP";
					}
					else 
					{
						sObjectCatType = "EQUIP";
						sIsPhysicalEquipment = "J";
					}
				}
			}
			else if (!sObjectCatType.StartsWith("PRO"))
			{
				sObjectCatType = "EQUIP";
				sIsPhysicalEquipment = "J";
			}

			sDspcode = s_code;
			sDspname = sNodename;
			sNodecode = cFunctions.ObjectIdToString(row["objid"]);
			sParentNodecode = row["parent_objid"].ToString();
			// The default icon comes from the category and level. The RCM colour, the PRO variant
			// icons and project status below may replace it, in that order, and the last match
			// wins.
			sNodeicon = getnodeicon(sObjectCategory, iNodeLevel, null);
			if (row.Table.Columns.Contains("rcmstatus"))
			{
				if (sObjectCategory == "RCM" || sObjectCategory == "GROV")
				{
					string s_tooltip = "";
					// For RCM and GROV rows, the colour name returned for rcmstatus gets "F"
					// appended to form the icon name, and the returned tooltip is kept. An empty
					// answer gives YellowF.
					string s_return = cCommonSQL.GetBeslTreColor(activeconn, row["rcmstatus"].ToString(), ref s_tooltip);
					if (s_return.Length > 0)
					{
						sNodeicon = s_return + "F";
						snodetooltip = s_tooltip;
					}
					else 
					{
						sNodeicon = "YellowF";
					}
				}
			}
			// Set icon for pro-folder rows
			if (row["utstyr_k"].ToString() == "PROGROUP")
			{
				sNodeicon = "MarketPlaceSmall";
			}
			else if (row["utstyr_k"].ToString() == "PRO")
			{
				sNodeicon = "MarketPlaceSmall";
			}
			else if (row["utstyr_k"].ToString() == "PROBLD")
			{
				sNodeicon = "MuseumSmall";
			}
			else if (row["utstyr_k"].ToString() == "PROBLDFLAT")
			{
				sNodeicon = "CubeSmall";
			}
			else if (row["utstyr_k"].ToString() == "PROBLDFLOOR")
			{
				sNodeicon = "PlaneSmall";
			}
			else if (row["utstyr_k"].ToString() == "PROBLDROM")
			{
				sNodeicon = "isye6";
			}
			else if (row["utstyr_k"].ToString() == "PROBLDZONE")
			{
				sNodeicon = "ScaleSmall";
			}
			else if (row["utstyr_k"].ToString() == "PROGROUND")
			{
				sNodeicon = "MarketPlaceSmall";
			}
			else if (row["utstyr_k"].ToString() == "PROLAND")
			{
				sNodeicon = "ProceduralTextureSmall";
			}

			// Status P is checked last, so GrayF overrides every other icon choice for such rows.
			if (row.Table.Columns.Contains("status"))
			{
				if (row["status"].ToString() == "P")
				{
					// Project object, automatically disabled..
					sNodeicon = "GrayF";
				}
			}
		}

		private string getnodeicon(string sCategory)
		{
			return getnodeicon(sCategory, 0, null);
		}

		/// <summary>
		/// Henter ikonet til node
		/// </summary>
		private string getnodeicon(string sCategory, int ilevel, string s_status)
		{
			// Every icon lookup in this class goes through GetDefaultNodeIcon. The last three
			// arguments are always null.
			return cFunctions.GetDefaultNodeIcon(sCategory, ilevel, s_status, null, null, null);
		}

		/// <summary>
		/// Genererer en node i treet (Brukes eksempelvis ved registrering av kode i f.eks objektkonfig)
		/// </summary>
		public cNodeType() : this(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler)
		{ }

		/// <summary>
		/// Overloadet konstruktør, oppretter node med basis i databaseconnection
		/// </summary>
		/// <param name="conn">Databaseconnection</param>
		/// <returns></returns>
		public cNodeType(CommonLibraries.DatabaseManager.DatabaseHandler conn)
		{
			// Sets the defaults that the row-mapping branches rely on: code "0", type OBJEKTER,
			// level 1, list and display allowed, expandable, detail form off. The parameterless
			// constructor passes the active database handler here, and every row constructor
			// chains through it before storing its own handler.
			activeconn = conn;
			b_canexpand = true;
			b_allowshow = true;
			b_showlist = true;
			sNodename = "";
			sDspname = "";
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
		/// Overloadet konstruktør, oppretter en node med st_type og ingen objektverdier
		/// </summary>
		/// <param name="s_type">datatype i treet som skal settes</param>
		/// <returns></returns>
		public cNodeType(string s_type) : this()
		{
			// "Child" creates a DUMMY placeholder node. Any other string gives a node with only
			// the defaults.
			if (s_type == "Child")
			{
				sNodename = "Child";
				sDspname = "Child";
				sNodetype = "DUMMY";
				sNodecode = "0";
				iNodeicon = 0;
				iNodeLevel = 1;
			}
		}

		/// <summary>
		/// Oppretter nodeobjekt basert på data fra tabell
		/// </summary>
		/// <param name="row"></param>
		/// <param name="rowtype"></param>
		public cNodeType(CommonLibraries.DatabaseManager.DatabaseHandler conn, DataRow row, string rowtype) : this(conn, row, rowtype, null)
		{  }

		/// <summary>
		/// Oppretter nodeobjekt basert på data fra tabell
		/// </summary>
		/// <param name="row"></param>
		/// <param name="rowtype"></param>
		public cNodeType(CommonLibraries.DatabaseManager.DatabaseHandler conn, DataRow listrow, string listrowtype, string s_listtype) : this(conn, listrow, listrowtype, s_listtype, null)
		{  }

		/// <summary>
		/// Oppretter nodeobjekt basert på data fra tabell
		/// </summary>
		/// <param name="row"></param>
		/// <param name="rowtype"></param>
		public cNodeType(CommonLibraries.DatabaseManager.DatabaseHandler conn, DataRow listrow, string listrowtype, string s_listtype, cNodeType parentnode) : this(conn, listrow, listrowtype, s_listtype, parentnode, null)
		{  }

		/// <summary>
		/// Oppretter nodeobjekt basert på data fra tabell
		/// </summary>
		/// <param name="row"></param>
		/// <param name="rowtype"></param>
		public cNodeType(CommonLibraries.DatabaseManager.DatabaseHandler conn, DataRow listrow, string listrowtype, string s_listtype, cNodeType parentnode, string s_parentcat) : this() 
		{
			// The row constructors reach this body after the parameterless constructor has run, so
			// activeconn first holds the active handler and is then replaced by conn.
			activeconn = conn;
			s_fromlisttype = s_listtype;

			DataRow row = null;
			// For related-object tables, GetRelObjects supplies a different row and row type. The
			// out argument writes straight into the rowtype field that RowType exposes, and the
			// rest of the constructor keeps rewriting that same field.
			if (cRelObjects.RelTable(listrowtype))
			{
				row = cRelObjects.GetRelObjects(activeconn, listrowtype.ToUpper(), s_listtype, listrow, out rowtype);
			}
			else 
			{
				row = listrow;
				rowtype = listrowtype;
			}

			if (rowtype != null && rowtype.ToUpper() == "FDVSEARCH")
			{
				if (row["searchkategori"].ToString() == "D"  ||  row["searchkategori"].ToString() == "I")
				{
					rowtype = "t110dok_dokument";
				}
				else if (row["searchkategori"].ToString() == "U")
				{
					rowtype = "UTSTYR";
				}
				else if (row["searchkategori"].ToString() == "J")
				{
					rowtype = "t24jobb_historikk";
				}
				else if (row["searchkategori"].ToString() == "JP")
				{
					rowtype = "t100jobbplan";
				}
			}

			// Event rows are split by their type column: HISTORY and WORKORDER go to job history,
			// NONCONF and DEFECT to deviations. Other type values keep the incoming row type, and
			// rows without a type column are treated as hendelser.
			if (rowtype != null && (rowtype.ToLower() == "hendelser" || rowtype.ToLower() == "history_u"))
			{
				if (row.Table.Columns.Contains("type"))
				{
					string s_type = row["type"].ToString();
					if (s_type == "HISTORY"  ||  s_type == "WORKORDER")
					{
						rowtype = "t24jobb_historikk";
					}
					else if (s_type == "NONCONF"  ||  s_type == "DEFECT")
					{
						rowtype = "t119feil";
					}
				}
				else 
				{
					rowtype = "hendelser";
				}
			}

			// Both a row and a row type are needed. Otherwise the code is set to null at the end.
			if (row != null && rowtype != null)
			{
				// Extra config for ISYview
				if (rowtype.ToUpper().StartsWith("VIEW"))
				{
					if (row.Table.Columns.Contains("isykode"))
					{
						sNodecode = row["isykode"].ToString();
					}
					if (row.Table.Columns.Contains("isynavn"))
					{
						sNodename = row["isynavn"].ToString();
						sDspname = sNodename;
					}
					if (row.Table.Columns.Contains("foldericon"))
					{
						sNodeicon = row["foldericon"].ToString();
					}
					if (row.Table.Columns.Contains("isykategori"))
					{
						sObjectCategory = row["isykategori"].ToString();
					}
					
					sNodetype = rowtype.ToUpper();

					// After this renaming, the VIEW test below no longer matches for these two
					// views, so they also pass through the job-history or job-specification
					// branch, which overwrites most of the view values. Other views stop after
					// this block.
					if (rowtype.ToUpper() == "VIEW_HISTU") 
					{
						rowtype = "T24JOBB_HISTORIKK";
					}
					else if (rowtype.ToUpper() == "VIEW_JS") 
					{
						rowtype = "T29JOBB_SPESIFIKASJON";
					}
				}

				// --------------------------------------
				// Set up the value table
				// --------------------------------------
				noderow = row;
	
				// A non-empty isyobjecttypename takes priority over all other type texts in
				// NodeTypeName.
				if (row.Table.Columns.Contains("isyobjecttypename"))
				{
					isyobjecttypename = row["isyobjecttypename"].ToString();
				}

				if (!rowtype.ToUpper().StartsWith("VIEW"))
				{

					// ISYE EIENDOM
					if (rowtype.ToUpper().StartsWith("ISYE"))
					{
						IsyEiendomRow(row, rowtype, parentnode);
						return;
					}

					if (rowtype.ToUpper().StartsWith("E_"))
					{
						IsyEiendomRowJT(row, rowtype, parentnode);
						return;
					}

					// Viser kodetabell (kategori, type)
					if (rowtype.ToUpper() == "KODER")
					{
						CodeRow(row);
						bshowdetailform = false;
						return;
					}

					// Viser X antall informasjonsnoder
					if (rowtype.ToUpper() == "OBJEKTER")
					{
						ObjectRow(row);
						return;
					}

					// Viser Objektnoder
					if (rowtype.ToUpper() == "UTSTYR")
					{
						EquipmentRow(row);
						return;
					}

					// Document - igjen for alt fra og med PIC_JTINNER 
					if (rowtype.ToUpper() == "T110DOK_DOKUMENT")
					{
						sNodename = row["dok_tittel"].ToString();
						sDspname = row["dok_tittel"].ToString();
						sNodetype = "DOC";
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						iNodeicon = 1;
						iNodeLevel = 1;
						sObjectCatType = row["metatype"].ToString();
						sObjectCatType2 = row["reg_som"].ToString();
						sObjectOwner = row["reg_id"].ToString();
						if (row["image_id"].ToString().Length > 0  && row["image_id"].ToString() != "0" )
						{
							sObjectCategory = "I";
							sNodeicon = "PhotoSmall";
							iDetailImage = cFunctions.ObjectIdToInt(row["image_id"]);

						}
						else if (sObjectCatType2 == "BILDESERIE")
						{
							sObjectCategory = "I";
							sNodeicon = "ImageSerieF_big";
						}
						else if (sObjectCatType2 == "DOKMAL")
						{
							sObjectCategory = "DOKMAL";
							sNodeicon = "DocSmall";
							string s_filename = row["dok_filnavn"].ToString();
							// Lists of type cJTListGrid never use the file-based icon. There, only
							// PHYSICAL documents change away from the default icon.
							if (s_filename.Length > 0 && s_listtype != "cJTListGrid")
							{
								sNodeicon = cDocument.GetFileIcon(s_filename);
							}
							else if (sObjectCatType == "PHYSICAL") 
							{
								sNodeicon = "PhysicalDocument";
							}
						}
						else 
						{
							sNodeicon = "DocSmall";
							sObjectCategory = "D";
							string s_filename = row["dok_filnavn"].ToString();
							string s_url = "";
							if (row.Table.Columns.Contains("external_url"))
							{
								s_url = row["external_url"].ToString();
							}
							// An external URL takes priority over the stored file name when
							// choosing the icon.
							if (s_url.Length > 0 && s_listtype != "cJTListGrid")
							{
								sNodeicon = cDocument.GetFileIcon(s_url);
							}
							else if (s_filename.Length > 0 && s_listtype != "cJTListGrid")
							{
								sNodeicon = cDocument.GetFileIcon(s_filename);
							}
							else if (sObjectCatType == "PHYSICAL") 
							{
								sNodeicon = "PhysicalDocument";
							}
						}
					}
					// Endringsbehov
					else if (rowtype.ToUpper() == "T275AOS_ENDRINGSBEHOV")
					{
						// No name is read for change requests, so NodeName stays the empty string
						// set by the constructor.
						sNodetype = "FEEDBACK_JS";
						sNodecode = cFunctions.ObjectIdToString(row["js_objectid"]);
						iNodeicon = 1;
						iNodeLevel = 1;
						sObjectCatType = "STD";
						sObjectCatType2 = "JS";
						sObjectCategory = "FEEDBACK_JS";
						sNodeicon = "AvvikSmall";
					}
					// Document revision
					else if (rowtype.ToUpper() == "T250DOK_REVISJON")
					{
						sNodename = row["dok_filnavn"].ToString();
						sDspname = row["dok_filnavn"].ToString();
						sNodetype = "DOC";
						sNodecode = cFunctions.ObjectIdToString(row["doc_id"]);
						sParentNodecode = row["dok_objectid"].ToString();
						iNodeicon = 1;
						iNodeLevel = 1;
						sObjectCatType = "STD";
						sObjectCatType2 = "Dokument";
						sObjectCategory = "D";
					}
					// Visualisering i 3D djuphet
					else if (rowtype.ToUpper() == "DOC_VARIANT")
					{
						sNodename = row["meta1"].ToString();
						sDspname = row["meta1"].ToString();
						sNodetype = "DOC_VARIANT";
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						iNodeicon = 1;
						iNodeLevel = 1;
						sNodeicon = "PhotoSmall";
						sObjectCategory = "I";
						sObjectCatType2 = "BILDE";
						sObjectCatType = row["versjon"].ToString();

						if (row["image_id"].ToString().Length > 0)
						{
							iDetailImage = cFunctions.ObjectIdToInt(row["image_id"]);
						}

						bshowdetailform = false;
					}

					// Viser Jobbspesifikasjon
					else if (rowtype.ToUpper() == "JS_JOBS")
					{
						// Job specification rows show "jobbspes_k - navn" in the tree, while
						// display name and display code hold only navn.
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						sJSCode = sNodecode;
						sNodename = row["jobbspes_k"].ToString() + " - " + row["navn"].ToString();
						sDspname = row["navn"].ToString();
						sDspcode = row["navn"].ToString();
						sParentNodecode = cFunctions.ObjectIdToString(row["objid"]);
						sObjectCatType2 = row["status_k"].ToString();
				
						// A missing or unparsable due date falls back to the current time.
						DateTime dt = DateTime.Now;
						if (row["forfdato"].ToString().Length > 0)
						{
							try 
							{
								dt = System.Convert.ToDateTime(row["forfdato"].ToString());
							}
							catch 
							{
								dt = DateTime.Now;
							}						
						}
						d_date = dt;
						int duration = 0;
				
						sObjectCategory = "J";
						sObjectCatType = cFunctions.GetJobVariant(row["kategori"].ToString(), row["jobbspes_k"].ToString(), row["status_k"].ToString(), row["bestilling"].ToString());
						// Jobs with an executed status get the IkkeUtf or Utført icon and return
						// at once, so the duration and overdue checks below are skipped.
						if (cJob.IsExecutedStatus(sObjectCatType2))
						{
							if (sObjectCatType2 == "I")
							{
								sNodeicon = "IkkeUtf";
							}
							else 
							{
								sNodeicon = "Utført";
							}

							sNodetype = "HISTORY";
							return;
						}
						else if (sObjectCatType2 == "F"  ||  sObjectCatType2 == "B")
						{
							sObjectCategory = "JS";
							sObjectCatType = row["styringstype"].ToString() + row["kategori"].ToString();
							sNodetype = "ESTIMATEDJOB";
						}
						else if (sObjectCatType2 == "C")
						{
							sNodetype = "ORDER";
						}
						else 
						{
							sNodetype = "WORKORDER";			// Jobb = planlagt 
						}

						// A missing or non-numeric varighet counts as no duration.
						if (row["varighet"].ToString().Length > 0)
						{
							try 
							{
								duration = System.Convert.ToInt32(row["varighet"].ToString());
							}
							catch 
							{
								duration = 0;
							}						
						}
				
						d_date = dt;
						int i_totaldays = 0;
						sNodeicon = "Planlagt";
				
						// If duration is set..
						if (duration > 0) 
						{
							i_totaldays = cFunctions.FindTotalJobDuration(duration, dt);
						}
				
						// If alert date is today or closer
						if (dt.Date < DateTime.Now.Date) 
						{
							if (dt.AddDays(i_totaldays).Date >= DateTime.Now.Date)
							{
								sNodeicon = "Pågående";
							}
							else 
							{
								sNodeicon = "Forfalt";
							}
						}
					}

					else if (rowtype.ToUpper().StartsWith("T29JOBB_SPESIFIKASJON"))
					{
						// The test uses StartsWith, so suffixed table names also land here. The
						// kategori column selects among three shapes: prkskj, masterb and normal
						// job specifications.
						if (row["kategori"].ToString().ToLower() == "prkskj")
						{
							// Node is original jobbspec..

							sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
							sJSCode = sNodecode;
							sNodename = row["ovskrift"].ToString();
							sNodetype = "JOBBSPES";
							sDspname = row["ovskrift"].ToString();
							sDspcode = row["ovskrift"].ToString();
							sParentNodecode = cFunctions.ObjectIdToString(row["objid"]);
							sObjectCategory = "JS";
							sObjectCatType = "PRKSKJ";
							sObjectCatType2 = "PRKSKJ";
							if (row["forfdato"].ToString().Length > 0)
							{
								NodeDate = System.Convert.ToDateTime(row["forfdato"]); 
							}
							else 
							{
								NodeDate = DateTime.Now;
							}
						}
						else if (row["kategori"].ToString().ToLower() == "masterb")
						{
							// Node is Masterbenk...
							sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
							sJSCode = sNodecode;
							sNodename = row["ovskrift"].ToString();
							sNodetype = "JOBBSPES";
							sDspname = row["ovskrift"].ToString();
							sDspcode = row["ovskrift"].ToString();
							sParentNodecode = cFunctions.ObjectIdToString(row["objid"]);
							sObjectCategory = "JS";
							sObjectCatType = "MASTERB";
							sObjectCatType2 = "MASTERB";
						}
						else 
						{
							// Node is normal JobSpec
							sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
							sJSCode = sNodecode;
							sNodename = row["jobbspes_k"].ToString() + " - " + row["ovskrift"].ToString();
							sNodetype = "JOBBSPES";
							sDspname = row["ovskrift"].ToString();
							sDspcode = row["ovskrift"].ToString();
							sParentNodecode = cFunctions.ObjectIdToString(row["objid"]);
							sObjectCategory = row["kategori"].ToString();
							// Templates (MAL) become category M_A with variant JS. When
							// styringstype is "1", both the category and variant2 become PTASK.
							if (sObjectCategory == "MAL")
							{
								sObjectCategory = "M_A";
								sObjectCatType = "JS";
								sObjectCatType2 = "M_A";

								// periodisk oppgave
								if (row["styringstype"].ToString() == "1")
								{
									sObjectCategory = "PTASK";
									sObjectCatType2 = "PTASK";
								}
							}
							else 
							{
								sObjectCategory = "JS";
								sObjectCatType = row["styringstype"].ToString() + row["kategori"].ToString();
								sObjectCatType2 = "JS";
							}

							if (row.Table.Columns.Contains("parkert") && row["parkert"].ToString() == "J")
							{
                                sNodeicon = "JSParkert";
							}
							else
							{
								sNodeicon = "Planlagt";
							}

							// The due date is converted directly here, without the fallback used
							// for job rows.
							if (row["forfdato"].ToString().Length > 0)
							{
								NodeDate = System.Convert.ToDateTime(row["forfdato"]); 
							}
							else 
							{
								NodeDate = DateTime.Now;
							}
						}
					}

					// Viser Avvik
					else if (rowtype.ToUpper() == "T119FEIL_A")
					{
						sNodename = row["avviknr"].ToString() + " - " + row["navn"].ToString();
						sNodetype = "AVVIK";
						sNodecode = row["avviknr"].ToString();
						iNodeicon = 2;
					}

					// Viser objektmapper
					else if (rowtype.ToUpper() == "OBJFOLDERS")
					{
						
						// The folder's parent name is replaced by the full code tag when
						// ListHeaderIncludeFullCode is set. A failed lookup keeps ParentNavn.
						string s_parent = row["ParentNavn"].ToString();
						if (cStartData.GetJTParameterBool("ListHeaderIncludeFullCode"))
						{
							try 
							{
								string s_id = row["MappeKode"].ToString();
								s_parent = cCommonSQL.ObjectNameFullTag(activeconn, s_id);
							}
							catch 
							{
							}

						}

						// With a language-suffixed folder name column, the name reads "<folder>
						// <FOLDER_FOR text> <parent>". Otherwise the literal word "for" is used.
						if (row.Table.Columns.Contains("MappeNavn_" + cStartData.LangSuffix))
						{
							sNodename = row["MappeNavn_" + cStartData.LangSuffix].ToString() + " " + cJTApplicationText.GetUserMessage("FOLDER_FOR") + " " + s_parent;
							sDspcode = row["MappeNavn_" + cStartData.LangSuffix].ToString();
						}
						else 
						{
							sNodename = row["MappeNavn"].ToString() + " for " + s_parent;
							sDspcode = row["MappeNavn"].ToString();
						}

						sNodetype = row["MappeType"].ToString();
						sNodecode = row["MappeKode"].ToString();
						sNodeicon = row["MappeIkon"].ToString();
						sObjectCategory = row["MappeKategori"].ToString();

						// SHOWDRAVORIA_ shows technical data in listmode.. only possible in MEGET eksplorert..
						if (sObjectCategory.StartsWith("SHOWDRAVORIA_"))
						{
							sObjectCategory = sObjectCategory.Replace("SHOWDRAVORIA_", "");
							showjtdata = true;
						}

						// A JOBPLAN_ prefix moves the rest into the variant. For example,
						// "JOBPLAN_ABC" gives category JOBPLAN and variant ABC; 8 is the length of
						// the prefix.
						if (sObjectCategory.IndexOf("JOBPLAN_") == 0)
						{
							// Add the full job plan
							sObjectCatType = sObjectCategory.Substring(8);
							sObjectCategory = "JOBPLAN";
						}

						if (row.Table.Columns.Contains("ParentKategori"))
						{
							sparentcat = row["ParentKategori"].ToString();
						}
						sDspname = sNodename;
						b_showlist = true;
						bshowdetailform = false;
						// Visibility is decided by ShowFolder on the final category, after both
						// prefixes have been removed.
						b_allowshow = cStartData.ShowFolder(sObjectCategory);

					}

					// Viser Brukerdefinerte spørringer
					else if (rowtype.ToUpper() == "BRUKERSPORRINGER")
					{
						sNodetype = "USERQUERY";
						iNodeLevel = 1;
						sNodecode = cFunctions.ObjectIdToString(row["indeks"]);
						sNodeicon = "BlueF";
						sObjectCategory = row["kategori"].ToString();
						sObjectCatType = row["objvariant"].ToString();
						snodeprop1 = row["xml_id"].ToString();

						if (sObjectCategory == "RAPPARAM")
						{
							sNodeicon = "Report";
						}
						else if (sObjectCatType == "SEARCH")
						{
							sNodeicon = "SearchSmall";
						}

						ssql_tekst = row["sql_tekst"].ToString();
						sobjtable = row["objtabell"].ToString();
						
						string s_name = row["Navn"].ToString();
						try 
						{
							// Positive query ids use the language-suffixed name. A non-numeric
							// code throws, and the catch keeps Navn and also skips the tooltip
							// lookup.
							if (System.Convert.ToInt32(sNodecode) > 0) 
							{
								s_name = row["Navn_" + cStartData.LangSuffix].ToString();
							}
							if (row.Table.Columns.Contains("tooltip_" + cStartData.LangSuffix))
							{
								stooptip = row["tooltip_" + cStartData.LangSuffix].ToString();
							}
						}
						catch 
						{}

						if (row.Table.Columns.Contains("parent_objectid"))
						{
							sParentNodecode = row["parent_objectid"].ToString();
						}
						sNodename = s_name;
						sDspname = s_name;
						sDspcode = s_name;
						sObjectOwner = row["Brukerid"].ToString();
						b_showlist = true;
						bshowdetailform = false;
					}

					// Viser varsler
					else if (rowtype.ToUpper() == "T247VARSEL")
					{
						sNodename = row["navn"].ToString();
						sNodetype = "ALERT";
						iNodeLevel = 1;
						sNodecode = row["varsl_nr"].ToString();
						sParentNodecode = row["rel_object"].ToString();
						sObjectCategory = row["type"].ToString();
						sObjectCatType = row["status"].ToString();
						sObjectOwner = row["reg_av"].ToString();
						b_showlist = true;
					}

					// Viser Sjekklister
					else if (rowtype.ToUpper() == "T264KVITTSKJEMA")
					{
						sNodename = row["kategori"].ToString();
						sNodetype = "KVSKJ";
						iNodeLevel = 1;
						sNodecode = row["skjemaid"].ToString();
						sObjectCategory = "KVSKJ";
						sObjectCatType = row["kategori"].ToString();
						b_showlist = true;
					}

					// Viser Person
					else if (rowtype.ToUpper() == "T146PERSON")
					{
						sNodename = row["person_t"].ToString();
						sNodetype = "PERSON";
						iNodeLevel = 1;
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						sObjectCategory = "PERS";
						bshowdetailform = false;
					}

					// Ekstern ressurs
					else if (rowtype.ToUpper() == "EKSTERNEKOSTNADER")
					{
						sNodename = row["Navn"].ToString();
						sNodetype = "EXT_COST";
						iNodeLevel = 1;
						sNodecode = row["ressnr"].ToString();
						sObjectCategory = row["restype"].ToString();
						sObjectCatType = "";
						sNodeicon = "BlueF";
						sDspname = row["Navn"].ToString();
						sDspcode = row["Navn"].ToString();
						b_showlist = true;
						bshowdetailform = false;
					}

					// Viser Tiltak, gammel versjon
					else if (rowtype.ToUpper() == "TILT_AO_OLD")
					{
						// The old action rows take their code from ao_objectid and clear the job
						// specification code.
						sNodecode = cFunctions.ObjectIdToString(row["ao_objectid"]);
						sParentNodecode = cFunctions.ObjectIdToString(row["objid"]);
						sNodename = row["navn"].ToString();
						sNodeicon = "BlueF";
						sDspname = row["navn"].ToString();
						sDspcode = row["navn"].ToString();
						sJSCode = "";
						sJSCounter = "0";
                        sObjectCategory = "J";
						sObjectCatType = cFunctions.GetJobVariant(row["kategori"].ToString(), row["jobbspes_k"].ToString(), row["status_k"].ToString(), row["bestilling"].ToString());
						sObjectCatType2 = row["status_k"].ToString();
						ssysstatus = row["systemstatus"].ToString();
					}

					// Viser Tiltak
					else if (rowtype.ToUpper() == "T24JOBB_HISTORIKK" || rowtype.ToUpper() == "TILT_AO")
					{
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						sParentNodecode = cFunctions.ObjectIdToString(row["objid"]);
						sNodename = row["navn"].ToString();
						sNodeicon = "BlueF";
						sDspname = row["navn"].ToString();
						sDspcode = row["navn"].ToString();
						sJSCode = cFunctions.ObjectIdToString(row["js_objectid"]);
						sJSCounter = "0";
                        sObjectCategory = "J";
                        sObjectCatType = cFunctions.GetJobVariant(row["kategori"].ToString(), row["jobbspes_k"].ToString(), row["status_k"].ToString(), row["bestilling"].ToString());
						sObjectCatType2 = row["status_k"].ToString();
						ssysstatus = row["systemstatus"].ToString();
						string s_followup = "N";
						if (row.Table.Columns.Contains("followup"))
						{
							s_followup = row["followup"].ToString();
						}

						// An empty system status counts as O. Orders with status C turn O into B
						// below.
						if (ssysstatus.Length == 0)
						{
							ssysstatus = "O";
						}

						if (cJob.IsExecutedStatus(sObjectCatType2))
						{
							sNodetype = "HISTORY";
						}
						else if (sObjectCatType2 == "C")
						{
							sNodetype = "ORDER";
							if (ssysstatus == "O")
							{
								ssysstatus = "B";
							}
						}
						else 
						{
							sNodetype = "WORKORDER";			// Jobb = planlagt 
						}
				
						// Only rows with more than six columns get the status, follow-up and
						// date-based icons. Narrower rows keep Planlagt.
						if (row.ItemArray.Length > 6)
						{
							if (cJob.IsExecutedStatus(sObjectCatType2))
							{
								if (sObjectCatType2 == "I")
								{
									// An executed job whose followup column is J gets a follow-up
									// icon instead of the plain executed or not-executed icon.
									if (s_followup == "J")
									{
										sNodeicon = "NotExecutedButNeedsFollowUp";
									}
									else 
									{
										sNodeicon = "IkkeUtf";
									}
								}
								else 
								{
									if (s_followup == "J")
									{
										sNodeicon = "ExecutedButNeedsFollowUp";
									}
									else 
									{
										sNodeicon = "Utført";
									}
								}

								sNodetype = "HISTORY";
							}
							else 
							{
								string s_plandate;
								// Orders take their date from forf_dato, and work orders from
								// plan_dato. Either falls back to now when empty or unparsable.
								if (sObjectCatType2 == "C")
								{
									sNodetype = "ORDER";
									s_plandate = row["forf_dato"].ToString();		// bestilling  
								}
								else 
								{
									sNodetype = "WORKORDER";
									s_plandate = row["plan_dato"].ToString();			// Jobb = planlagt 
								}

								DateTime dt = DateTime.Now;
								int duration = 0;
						
								if (s_plandate.Length > 0)
								{
									try 
									{
										dt = System.Convert.ToDateTime(s_plandate);
									}
									catch 
									{
										dt = DateTime.Now;
									}						
								}

								if (row["varighet"].ToString().Length > 0)
								{
									try 
									{
										duration = System.Convert.ToInt32(row["varighet"].ToString());
									}
									catch 
									{
										duration = 0;
									}						
								}
						
								d_date = dt;
								int i_totaldays = 0;
								sNodeicon = "Planlagt";
						
								// If duration is set..
								if (duration > 0) 
								{
									i_totaldays = cFunctions.FindTotalJobDuration(duration, dt);
								}
						
								// If alert date is today or closer
								if (dt.Date < DateTime.Now.Date) 
								{
									if (dt.AddDays(i_totaldays).Date >= DateTime.Now.Date)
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
						else 
						{
							sNodeicon = "Planlagt";
						}
					}

					else if (rowtype.ToUpper()	== "T100JOBBPLAN")
					{
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						sParentNodecode = cFunctions.ObjectIdToString(row["objid"]);
						sJSCode = cFunctions.ObjectIdToString(row["js_objectid"]);
						sJSCounter = row["js_teller"].ToString();
						if (sJSCounter.Length == 0)
						{
							sJSCounter = "-1";
						}
						sNodename = row["overskrift"].ToString();
						sNodeicon = "BlueF";
						sDspname = row["overskrift"].ToString();
						sDspcode = row["overskrift"].ToString();
                        sObjectCategory = "J";
						sObjectCatType = cFunctions.GetJobVariant(row["kategori"].ToString(), row["jobbspes_k"].ToString(), row["status_k"].ToString(), "");
						sObjectCatType2 = row["status_k"].ToString();
						// A job plan with neither a status nor a due date is given status B, which
						// makes it an ESTIMATEDJOB below.
						if (sObjectCatType2.Length == 0 && row["forfdato"].ToString().Length == 0)
						{
							sObjectCatType2 = "B";
						}

						ssysstatus = row["systemstatus"].ToString();
						if (ssysstatus.Length == 0)
						{
							ssysstatus = "B";
						}
						// NotEnabledText gets jp_enabled when that column has a value, and "Y"
						// when the column is absent or empty.
						if (row.Table.Columns.Contains("jp_enabled"))
						{
							if (row["jp_enabled"].ToString().Length > 0)
							{
								s_notenabled = row["jp_enabled"].ToString();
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

						DateTime dt = DateTime.Now;
						int duration = 0;
				
						if (row["forfdato"].ToString().Length > 0)
						{
							try 
							{
								dt = System.Convert.ToDateTime(row["forfdato"].ToString());
							}
							catch 
							{
								dt = DateTime.Now;
							}						
						}
						d_date = dt;

						// Brukes for å vise farge
						if (cJob.IsExecutedStatus(sObjectCatType2))
						{
							if (sObjectCatType2 == "I")
							{
								sNodeicon = "IkkeUtf";
							}
							else 
							{
								sNodeicon = "Utført";
							}

							sNodetype = "HISTORY";
							return;
						}
						else if (sObjectCatType2 == "F"  ||  sObjectCatType2 == "B")
						{
							sNodetype = "ESTIMATEDJOB";
						}
						else if (sObjectCatType2 == "C")
						{
							sNodetype = "ORDER";
						}
						else 
						{
							sNodetype = "WORKORDER";			// Jobb = planlagt 
						}
				
						if (row["varighet"].ToString().Length > 0)
						{
							try 
							{
								duration = System.Convert.ToInt32(row["varighet"].ToString());
							}
							catch 
							{
								duration = 0;
							}						
						}
				
						d_date = dt;
						int i_totaldays = 0;
						sNodeicon = "Planlagt";
				
						// If duration is set..
						if (duration > 0) 
						{
							i_totaldays = cFunctions.FindTotalJobDuration(duration, dt);
						}
				
						// If planned date is less than current date
						if (dt.Date < DateTime.Now.Date) 
						{
							if (dt.AddDays(i_totaldays).Date >= DateTime.Now.Date)
							{
								sNodeicon = "Pågående";
							}
							else 
							{
								sNodeicon = "Forfalt";
							}
						}
					}

					// Viser Avvik
					else if (rowtype.ToUpper() == "T119FEIL")
					{
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						sParentNodecode = cFunctions.ObjectIdToString(row["objid"]);
						sNodename = row["navn"].ToString() ;
						sDspname = row["navn"].ToString();
						sDspcode = row["navn"].ToString();
						string s_type = row["type"].ToString();
						// Type F or DEFECT makes a defect node. Every other type is treated as a
						// nonconformance. The status column, when present, goes into
						// ObjectCatType2.
						if (s_type == "F" || s_type == "DEFECT")
						{
							sObjectCategory = "F";
							sNodeicon = "DefectSmall";
							sNodetype = "DEFECT";
							sObjectCatType = "DEFECT";
						}
						else 
						{
							sObjectCategory = "A";
							sNodeicon = "AvvikSmall";
							sNodetype = "NONCONF";
							sObjectCatType = "NONCONF";
						}
						sObjectCatType2 = row.Table.Columns.Contains("status") ? row["status"].ToString() : "";
					}

					// Viser Individer eller ressurser
					else if (rowtype.ToUpper() == "T243INDIVID")
					{
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]).ToString();
						sParentNodecode = cFunctions.ObjectIdToString(row["funksjon_objectid"]);
						sIndividualStatus = row["status_k"].ToString();
						sNodetype = "INDIVID";
						string s_name = row["navn"].ToString();
						// An individual without a name shows "utstyr_k - status" instead.
						if (s_name.Length == 0)
						{
							s_name = row["utstyr_k"].ToString() + " - " + row["status"].ToString();
						}
						sNodename = s_name;
						sNodeicon = "CompSmall";
						sDspname = s_name;
						sDspcode = s_name;
						sObjectCategory = "C";
						// The variant follows the first rule that matches: a non-zero parent gives
						// SUBIND, a stock code other than empty or the text NULL gives LINDIVID,
						// status K gives KINDIVID, and anything else gives INDIVID.
						if (cFunctions.ObjectIdToString(row["parent_objectid"]).Length > 0  &&  cFunctions.ObjectIdToString(row["parent_objectid"]) != "0")
						{
							sObjectCatType = "SUBIND";
						}
						else if (row["reslager_k"].ToString().Length > 0  &&  row["reslager_k"].ToString() != "NULL" )
						{
							sObjectCatType = "LINDIVID";
						}
						else if (sIndividualStatus == "K")
						{
							sObjectCatType = "KINDIVID";
						}
						else 
						{
							sObjectCatType = "INDIVID";
						}
					}
				
					// MD Graphic/Ordpros..
					else if (rowtype.ToUpper()	== "T253SKJEMA")
					{
						sNodecode = cFunctions.ObjectIdToString(row["skjemaid"]).ToString();
						sParentNodecode = cFunctions.ObjectIdToString(row["objid"]);
						sNodetype = "MDSKJEMA";
						string s_name = row["beskrivelse_" + cStartData.LangSuffix].ToString();
						sNodename = s_name;
						sNodeicon = "PropSmall";
						sDspname = s_name;
						sDspcode = s_name;
						sObjectCategory = "MDGRAPHIC";
					}

					// MD Chart
					else if (rowtype.ToUpper()	== "T256KURVE_MALER")
					{
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]).ToString();
						sParentNodecode = cFunctions.ObjectIdToString(row["uts_objectid"]);
						sNodetype = "KUREVMALER";
						string s_name = row["kurvenavn"].ToString();
						sNodename = s_name;
						sNodeicon = "Report";
						sDspname = s_name;
						sDspcode = s_name;
						sObjectCategory = "MDCHART";
						sObjectCatType2 = row["type"].ToString();
					}

					// Viser Funksjoner
					else if (rowtype.ToUpper() == "FUNKSJONER")
					{
						// Function rows are given the same node type, category and variant as
						// defects.
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						sParentNodecode = cFunctions.ObjectIdToString(row["objid"]);
						sNodetype = "DEFECT";
						sNodename = row["navn"].ToString();
						sNodeicon = "BlueF";
						sDspname = row["navn"].ToString();
						sDspcode = row["navn"].ToString();
						sObjectCategory = "F";
						sObjectCatType = "DEFECT";
					}

					// Viser brukere
					else if (rowtype.ToUpper() == "T11BRUKER")
					{
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						sNodetype = "BRUKERE";
						sNodename = row["brukerid"].ToString() + " - " + row["navn"].ToString();
						sObjectOwner = row["brukerid"].ToString();

						sObjectCategory = row["type"].ToString();
						sObjectCatType = row["profil"].ToString();
						sObjectCatType2 = row["brukerid"].ToString();
						b_showlist = false;
						// Type B rows get the single-user icon, show "brukerid - navn" and have
						// the list off. All other types show only navn with the Users icon and the
						// list on.
						if (sObjectCategory == "B")
						{
							sNodeicon = "User";
							sNodename = row["brukerid"].ToString() + " - " + row["navn"].ToString();
							b_showlist = false;
						}
						else 
						{
							sNodeicon = "Users";
							sNodename = row["navn"].ToString();
							b_showlist = true;
						}
					}

					// Viser ressurser for en faktura
					else if (rowtype.ToUpper() == "T155KONTERINGSBILAG") 
					{
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						sNodetype = "BILAG";
						// With a bilagsnummer column, the number becomes name, display values and
						// NodeProperty1, and bilagsdato sets the date. Otherwise navn is used.
						if (row.Table.Columns.Contains("bilagsnummer"))
						{
							sNodename = row["bilagsnummer"].ToString();
							sDspname = row["bilagsnummer"].ToString();
							sDspcode = row["bilagsnummer"].ToString();
							snodeprop1 = row["bilagsnummer"].ToString();
							if (row["bilagsdato"].ToString().Length > 0)
							{
								d_date = System.Convert.ToDateTime(row["bilagsdato"]);
							}
						}
						else 
						{
							sNodename = row["navn"].ToString();
							sDspname = row["navn"].ToString();
							sDspcode = row["navn"].ToString();
						}

						sObjectCategory = "BILAG";
						// KOSTNAD and KOSTNAD_V entries become cost nodes, and the icon is looked
						// up for the final category.
						if (row["kategori"].ToString() == "KOSTNAD" || row["kategori"].ToString() == "KOSTNAD_V")
						{
							sNodetype = "KOSTNAD";
							sObjectCategory = "KOSTNAD";
						}
						sObjectCatType = "STD";
						sObjectCatType2 = "";
						sNodeicon = getnodeicon(sObjectCategory, 1, sObjectCatType2);
					}

					// Viser ressurser for element
					else if (rowtype.ToUpper() == "T156KONTERINGSELEMENT") 
					{
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						sNodetype = "KONTELEM";
						sObjectCategory = "KONTELEM";
						sObjectCatType = "STD";
						sObjectCatType2 = "";
						sNodeicon = getnodeicon(sObjectCategory, 1, sObjectCatType2);
					}

					// Viser leverandør
					else if (rowtype.ToUpper() == "T33LEVERANDOR") 
					{
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						sNodetype = "LEV";
						sNodename = row["levnavn"].ToString();
						sObjectCategory = "LEV";
						sObjectCatType = "STD";
						sObjectCatType2 = "";
						sNodeicon = getnodeicon(sObjectCategory, 1, sObjectCatType2);
					}

					// Viser lager
					else if (rowtype.ToUpper() == "T90LAGER")
					{
						sNodecode = row["reslager_k"].ToString();
						sNodename = row["reslager_k"].ToString() + " - " + row["navn"].ToString();
						// When a kategori column exists, it supplies both the node type and the
						// category; otherwise both are LAGER.
						if (row.Table.Columns["kategori"] != null)
						{
							sNodetype = row["kategori"].ToString();
							sObjectCategory = row["kategori"].ToString();
						}
						else 
						{
							sNodetype = "LAGER";
							sObjectCategory = "LAGER";
						}
						sObjectCatType = "STD";
						sObjectCatType2 = "";
						b_isobject = false;
						sNodeicon = "StoreSmall";
					}

					// Viser verktøy
					else if (rowtype.ToUpper() == "T51SPESIAL_VERKTOY")
					{
						sNodecode = row["sverk_k"].ToString();
						sNodename = row["navn"].ToString();
						sNodetype = "TOOL";
						sObjectCategory = "TOOL";
						sObjectCatType = "STD";
						sObjectCatType2 = "";
						b_isobject = false;
						// Tool and article discard checks use the conn argument passed to the
						// constructor.
						if (cFunctions.IsToolDiscarded(conn, sNodecode))
						{
							sNodeicon = "WrenchCloseSmall";
						}
						else 
						{
							sNodeicon = "WrenchSmall";
						}
					}

					// Viser TEKO-anlegg
					else if (rowtype.ToUpper() == "TEKOKANLEGG")
					{
						sNodecode = row["objid"].ToString();
						sParentNodecode = row["parent_objid"].ToString();
						sNodename = row["navn"].ToString();
						if (row.Table.Columns.Contains("anleggsdel"))
						{
							if (row["anleggsdel"].ToString().Length > 0)
							{
								// With a non-empty anleggsdel, the name is extended to "name
								// (part, catalogue choice Antall: count)".
								sNodename = sNodename + " (" + row["anleggsdel"].ToString() + ", " + row["katalogvalg"].ToString() + " Antall: " + row["antall"].ToString() + ")";
							}
						}
						sNodetype = "TEKOKOBJ";
						sObjectCategory = "EXTOBJ";
						sObjectCatType = "STD";
						sObjectCatType2 = "";
						b_isobject = false;
						if (row.Table.Columns.Contains("ikon") && row.Table.Columns.Contains("tekokikon"))
						{
							// The icon name joins the ikon and tekokikon column values, and it is
							// set only when both columns exist.
							sNodeicon = row["ikon"].ToString() + row["tekokikon"].ToString();
						}
						if (row.Table.Columns.Contains("winmapikon"))
						{
							snodeprop1 = row["winmapikon"].ToString();
						}
					}

					// Viser reservedel
					else if (rowtype.ToUpper() == "T45RESERVE_DEL")
					{
						sNodecode = row["resdel_k"].ToString();
						sNodetype = "RESDEL";
						sNodename = row["navn"].ToString();
						sObjectCategory = "RESDEL";
						sObjectCatType = "STD";
						sObjectCatType2 = "";
						b_isobject = false;
						if (cFunctions.IsArticleDiscarded(conn, row["resdel_k"].ToString()))
						{
							sNodeicon = "GearCloseSmall";
						}
						else 
						{
							sNodeicon = "GearSmall";
						}
					}

					else if (rowtype.ToUpper() == "FORBRUK")
					{
						sNodecode = row["resdel_k"].ToString();
						sNodetype = "RESDEL";
						sNodename = row["resdel_k"].ToString();
						sObjectCategory = "RESDEL";
						sObjectCatType = "STD";
						sObjectCatType2 = "";
						b_isobject = false;
						if (cFunctions.IsArticleDiscarded(conn, row["resdel_k"].ToString()))
						{
							sNodeicon = "GearCloseSmall";
						}
						else 
						{
							sNodeicon = "GearSmall";
						}
					}

					// Viser bestillinger..
					else if (rowtype.ToUpper() == "T09BESTILLING")
					{
						sNodecode = row["bestref_k"].ToString();
						sNodename = row["bestinfo_t"].ToString();
						// ANMODN rows become requests, and every other kategori becomes a purchase
						// order. The icon lookup passes the variant as its status argument.
						if (row["kategori"].ToString() == "ANMODN")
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
						sNodeicon = getnodeicon(sObjectCategory, 1, sObjectCatType);
					}

					// Viser bestillingslinjer
					else if (rowtype.ToUpper() == "T10BESTILLINGS_LINJE")
					{
						sNodecode = row["indeks"].ToString();
						sNodename = row["beskrivelse"].ToString();
						sNodetype = "BESTLINE";
						sObjectCategory = "BESTLINE";
						sParentNodecode = row["bestref_k"].ToString();
						b_isobject = false;
					}

					// Viser Behov
					else if (rowtype.ToUpper() == "T09BEHOVSMELDING")
					{
						sNodecode = row["behovsmelding_ref"].ToString();
						sNodetype = "BEHOV";
						sNodename = row["beskrivelse"].ToString();
						sObjectCategory = "BEHOV";
						sObjectCatType = "STD";
						sObjectCatType2 = "";
						b_isobject = false;
						sNodeicon = getnodeicon(sObjectCategory, 1, sObjectCatType2);
					}

					// Viser prosjekt
					else if (rowtype.ToUpper() == "T112DOK_PROSJEKT")
					{
						// The object id is read from objectid when that column exists, and from
						// prosj_ref otherwise.
						sNodecode =  cFunctions.ObjectIdToString((row.Table.Columns.Contains("objectid") ? row["objectid"].ToString() : row["prosj_ref"].ToString()));
						sNodetype = "PROSJ";
						sNodename = row["prosj_navn"].ToString();
						sObjectCategory = "PROSJ";
						sObjectCatType = "STD";
						sObjectCatType2 = "";
						sNodeicon = getnodeicon(sObjectCategory, 1, sObjectCatType2);
					}

					// Viser tilstander
					else if (rowtype.ToUpper() == "T160TILSTANDER" || rowtype.ToUpper() == "T160TILSTANDER_S" || rowtype.ToUpper() == "T160TILSTANDER_D" || rowtype.ToUpper() == "T160TILSTANDER_V" || rowtype.ToUpper() == "T160TILSTANDER_L" || rowtype.ToUpper() == "T160TILSTANDER_N" ||rowtype.ToUpper() == "T160TILSTANDER_P")
					{
						// All seven T160TILSTANDER variants map the same way. Name and variant
						// come from database lookups for the object id.
						sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
						sNodetype = "TILSTAND";
						sNodename = cCondition.GetCondName(activeconn, sNodecode, false, null);
						sObjectCategory = "T";
						sObjectCatType = cCondition.GetCondType(activeconn, sNodecode);
						sObjectCatType2 = "";
						sNodeicon = "Tilstand";
					}

					// Viser tilstandsparametere
					else if (rowtype.ToUpper() == "T159TILSTANDSPARAM")
					{
						sNodecode = cFunctions.ObjectIdToString(row["paramnr"]);
						sNodetype = "TILSTANDSPARAM";
						sNodename = row["beskrivelse_" + cStartData.LangSuffix].ToString();;
						sObjectCategory = "T";
						int i_paramnr = cFunctions.ObjectIdToInt(row["paramnr"]);
						sObjectCatType = cCondition.GetCondType(activeconn, "", ref i_paramnr);
						sObjectCatType2 = "";
						sNodeicon = "Tilstand";
					}

					// Viser tilstander for jobbspesifikasjoner under tilstander eller tilstandsparametere
					else if (rowtype.ToUpper().IndexOf("T246JS_TILSTANDER") > -1)
					{
						// When the dataset also holds a t160tilstander table, the node represents
						// the job specification. Otherwise it represents the condition.
						if (row.Table != null && row.Table.DataSet != null && row.Table.DataSet.Tables["t160tilstander"] != null)
						{
							sNodecode = cFunctions.ObjectIdToString(row["js_objectid"]);
							sNodetype = "JOBSPEC";
							sNodename = cCommonSQL.JobSpecName(activeconn, row["js_objectid"].ToString());
							sObjectCategory = "JS";
							sObjectCatType2 = "";
							sNodeicon = "CyanF";
						}
						else 
						{
							sNodecode = cFunctions.ObjectIdToString(row["tilst_objectid"]);
							sNodetype = "TILSTAND";
							sNodename = cCondition.GetCondName(activeconn, cFunctions.ObjectIdToString(row["tilst_objectid"]), false, null);
							sObjectCategory = "T";
							sObjectCatType2 = "";
							sNodeicon = "CyanF";
						}
					}

					// Viser verdier tilstander har under tilstander
					else if (rowtype.ToUpper().IndexOf("T161TILSTANDER_VERDI") > -1)
					{
						sNodecode = cFunctions.ObjectIdToString(row["tilst_objectid"]);
						sNodetype = "TILSTAND";
						sNodename = cCondition.GetCondName(activeconn, cFunctions.ObjectIdToString(row["tilst_objectid"]), false, null);
						sObjectCategory = "T";
						sObjectCatType2 = "";
						sNodeicon = "CyanF";
					}

					else if (rowtype.ToUpper().IndexOf("T142MOTTAK") > -1)
					{
						sNodecode = cFunctions.ObjectIdToString(row["melding_id"]);
						sNodetype = "MOTTAK";
						sNodename = row["overskrift"].ToString();
						sObjectCategory = "MOTTAK";
						sObjectCatType = "MOTTAK";
						sNodeicon = "AlertSmall";
						// Received messages are classified by the first non-empty link: a workflow
						// gives WF, then objectid gives job (status L shows as executed), then
						// feil_objectid gives defect.
						if (row != null  &&  row.Table.Columns.Contains("workflow_id"))
						{
							if (row["workflow_id"].ToString().Length > 0)
							{
								// Workflow
								sObjectCatType = "WF";
								sNodeicon = "isye236";
							}
							else if (row.Table.Columns.Contains("objectid")  &&  row["objectid"].ToString().Length > 0)
							{
								sObjectCatType = "J";
								if (row.Table.Columns.Contains("status")  &&  row["status"].ToString() == "L")
								{
									sNodeicon = "Utført";
								}
								else 
								{
									// Jobb
									sNodeicon = "Planlagt";
								}
							}
							else if (row.Table.Columns.Contains("feil_objectid")  &&  row["feil_objectid"].ToString().Length > 0)
							{
								sObjectCatType = "F";
								sNodeicon = "DefectSmall";
							}
						}
						else 
						{
							sNodecode = cFunctions.ObjectIdToString(row["melding_id"]);
							sNodetype = "MOTTAK";
							sNodename = row["overskrift"].ToString();
							sObjectCategory = "MOTTAK";
							sObjectCatType2 = "";
							sNodeicon = "AlertSmall";
						}

					}

					else if (rowtype.ToUpper().IndexOf("T163RCM_ANALYSE") > -1)
					{
						sNodecode = cFunctions.ObjectIdToString(row["analyse_id"]);
						sParentNodecode = cFunctions.ObjectIdToString(row["objid"]);
						// When vedltilt_id is present, it is appended to the analysis code after a
						// dash. For example, analysis 12 and action 3 give "12-3".
						if (row.Table.Columns.Contains("vedltilt_id"))
						{
							sNodecode = sNodecode + "-" + row["vedltilt_id"].ToString();
						}
						sNodetype = "ANALYSE";
						sNodename = cCommonSQL.AnalyseNavn(activeconn, cFunctions.ObjectIdToString(row["analyse_id"]));
						sDspname = sNodename;
						sObjectCategory = "ANALYSE";
						sObjectCatType = row["kategori"].ToString();
						sObjectCatType2 = row["kategori"].ToString();
						snodeprop1 = row["funksjon"].ToString();
						snodeprop2 = row["funkfeil"].ToString();
						snodeprop3 = row["feilmode"].ToString();
						snodeprop4 = row["feilaarsak"].ToString();

						if (row.Table.Columns.Contains("calledfromobject"))
						{
							this.scalledfromobject = row["calledfromobject"].ToString();
						}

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

					// Utstr erstatning and reservedel (in lagerstatus)
					else if (rowtype.ToUpper() == "T15ERSTATNINGS_DEL")
					{
						// When the dataset contains t45reserve_del, the row is treated as
						// equipment keyed by objid. Otherwise it is treated as a spare part keyed
						// by resdel_k.
						if (row.Table.DataSet.Tables.Contains("t45reserve_del"))
						{
							sNodecode = row["objid"].ToString();
							sObjectCategory = "U";	// Mulig forskjell..
						}
						else 
						{
							sNodecode = row["resdel_k"].ToString();
							sObjectCategory = "RESDEL";
						}
					}

					// Beløp på ressurser
					else if (rowtype.ToUpper() == "KOSTNADER")
					{
						// Cost rows are dispatched on resobj_type. BEST rows with koststatus
						// "Planlagt" become requests, and other BEST rows become orders.
						if (row.Table.Columns.Contains("resobj_type"))
						{
							if (row["resobj_type"].ToString() == "JS")
							{
								sNodecode = cFunctions.ObjectIdToString(row["res_objectid"]);
								sJSCode = sNodecode;
								sNodetype = "JOBBSPES";
								sObjectCategory = "JS";
							}
							else if (row["resobj_type"].ToString() == "J")
							{
								sNodecode = cFunctions.ObjectIdToString(row["res_objectid"]);
								sJSCode = sNodecode;
								sNodetype = "WORKORDER";
								sObjectCategory = "J";
							}
							else if (row["resobj_type"].ToString() == "TILTAK")
							{
								sNodecode = cFunctions.ObjectIdToString(row["res_objectid"]);
								sNodetype = "TILTAK";
								sObjectCategory = "TILTAK";
							}
							else if (row["resobj_type"].ToString() == "BEST")
							{
								sNodecode = row["kode"].ToString();
								// Assume anmodning for now 
								if (row["koststatus"].ToString() == "Planlagt")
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
								b_isobject = false;
							}
							else if (row["resobj_type"].ToString() == "FAKT")
							{
								sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
								sNodetype = "BILAG";
								sObjectCategory = "BILAG";
								if (row["restype"].ToString() == "KOSTNAD" || row["restype"].ToString() == "KOSTNAD_V")
								{
									sNodetype = "KOSTNAD";
									sObjectCategory = "KOSTNAD";
								}
								sObjectCatType = "STD";
								sObjectCatType2 = "";
								sNodeicon = getnodeicon(sObjectCategory, 1, sObjectCatType2);
							}
						}
					}

					// Viser ressurser som et objekt har..
					else if (rowtype.ToUpper() == "RESSURSER")
					{
						if (row.Table.Columns.Contains("opphav"))
						{
                            // opphav is compared with localized application texts, so the match
                            // depends on the current language's messages.
                            if (row["opphav"].ToString() == cJTApplicationText.GetUserMessage("MWorkOrder"))
							{
								sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
								sJSCode = sNodecode;
								sNodetype = "WORKORDER";
                                sObjectCategory = "J";
							}
                            else if (row["opphav"].ToString() == cJTApplicationText.GetUserMessage("MJobSpec"))
							{
								sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
								sJSCode = sNodecode;
								sNodetype = "JOBBSPES";
                                sObjectCategory = "JS";
							}
						}
					}

					// Viser T264PROTRANSHODE objekter
					// Viser T264PROTRANSHODE objekter
					else if (rowtype.ToUpper() == "PROTRANSK" || rowtype.ToUpper() == "PROTRANSS" || rowtype.ToUpper() == "PROTRANS")
					{
						// All three columns must exist. Otherwise the node keeps only the
						// constructor defaults.
						if (row.Table.Columns.Contains("protrans_id") && row.Table.Columns.Contains("beskrivelse") && row.Table.Columns.Contains("kjop_salg"))
						{
							sNodecode = row["protrans_id"].ToString();
							sNodename = row["beskrivelse"].ToString();
							sNodetype = rowtype;
							sNodeicon = "ShoppingCartSmall";
                            sObjectCategory = (row["kjop_salg"].ToString() == "K" ? "PROTRANSK" : "PROTRANSS");
						}
					}
		
					// Get data from config tabe isy-objektklassedefinisjon
					// Will generate nodes for cUTSTYR1,2,3 etc...
					else 
					{
						#region Standardkonfig i SQM
						// Parent category precedence: the explicit s_parentcat argument, then the
						// parent node's category, then the row type itself. A CHILD_ prefix is
						// removed afterwards.
						sparentcat = rowtype;

						// overskriver parentcat med det som kommer fra listen (feltet i databasen, brukt av bla t260profilavdeling)
						string s_combi_cat = sparentcat;
						if (s_parentcat != null)
						{
							sparentcat = s_parentcat;
						}
						else if (parentnode != null)
						{
							sparentcat = parentnode.ObjectCategory;
						}

						// Forhindrer dobbeltkonfigurering...
						if (sparentcat.StartsWith("CHILD_"))
						{
							sparentcat = sparentcat.Replace("CHILD_", "");
						}

						// The RowType assignments below write the same rowtype field this
						// constructor reads. They therefore change the child category used in the
						// cache key, in the configuration queries and as the node type. For
						// LEASEPRO, the first non-empty code column wins, and only PROBLDROM also
						// changes the parent category.
						if (rowtype.ToUpper() == "LEASEPRO")
						{
							// foreldrenoden er i proobjekter.. for å finne hvilken type pro --> sjekk felt i tabell
							if (row["probldrom_code"].ToString() != "")
							{
								sparentcat = "PROBLDROM";
								RowType = "PROBLDROM";
							}
									
							else if (row["probldflat_code"].ToString() != "")
							{
								RowType = "PROBLDFLAT";
							}

							else if (row["probldzone_code"].ToString() != "")
							{
								RowType = "PROBLDZONE";
							}

							else if (row["probldfloor_code"].ToString() != "")
							{
								RowType = "PROBLDFLOOR";
							}

							else if (row["probld_code"].ToString() != "")
							{
								RowType = "PROBLD";
							}

							else if (row["pro_code"].ToString() != "")
							{
								RowType = "PRO";
							}
						}

						// Viser utleier og leietakere under leieavtale
						else if (rowtype.ToUpper() == "LEAOUTDET")
						{
							sparentcat = "leaout";
						}

						else if (rowtype.ToUpper() == "PROROMZONE")
						{
							// PROROMZONE depends on the list type: no list type or PROROMZONE
							// gives PROBLDROM, and PROZONEROM gives PROBLDZONE.
							if (s_listtype == null)
							{
								RowType = "PROBLDROM";
							}
							else if (s_listtype.ToUpper() == "PROROMZONE")
							{
								RowType = "PROBLDROM";
							}
							else if (s_listtype.ToUpper() == "PROZONEROM")
							{
								RowType = "PROBLDZONE";
							}
						}

						// problems with ECOORG, should be made unique syste, now both
						// used in toplevel + lease agreement map...
						else if (rowtype.ToUpper() == "PROORG")
						{
							RowType = "ECOORG";
						}

						// LEAVARSEL igjen fra gamle dager
						else if (rowtype.ToUpper() == "LEAVARSEL" || rowtype.ToUpper() == "LEALEASE_MS")
						{
							RowType = "LEALEASE";
							sparentcat = "LEALEASE";
						}

						// PROTRANSREL settes til riktig type av intega
						// aktive utleieobjekter (pro)
						else if (rowtype.ToUpper() == "PROTRANSREL_PRO")
						{
							RowType = "PRO";
						}

						// aktive utleieobjekter (probld)
						else if (rowtype.ToUpper() == "PROTRANSREL_BLD")
						{
							RowType = "PROBLD";
						}

						// aktive utleieobjekter (proland)
						else if (rowtype.ToUpper() == "PROTRANSREL_LAND")
						{
							RowType = "PROLAND";
						}

						// aktive utleieobjekter (ble ferdigstillt feil - vises ikke pga id, som vises i stedet)
						else if (rowtype.ToUpper() == "PROTRANSREL_FLOOR")
						{
							RowType = "PROBLDFLOOR";
						}

						// aktive utleieobjekter (ble ferdigstillt feil - vises ikke pga id, som vises i stedet)
						else if (rowtype.ToUpper() == "PROTRANSREL_FLAT")
						{
							RowType = "PROBLDFLAT";
						}

						// PROTRANSREL brukes også for bruksrettigheter knyttet til tomt/terreng
						// bruksrett for tomt/terreng
						// E_PROLAND ger at denne er i T276BRUKSRETT_E som igjen gjør at denne tolkes som tomt/terreng
						else if (rowtype.ToUpper() == "T276BRUKSRETT_E" || rowtype.ToUpper() == "T282BRUKSRETT_REL" || rowtype.ToUpper() == "PROTRANSREL")
						{
							RowType = "PROGROUND";
						}
						
						// spesiell konfigurasjon for bruksrettigheter
						// spesiell konfigurasjon for bruksrettigheter
						else if (rowtype.ToUpper() == "T276BRUKSRETT_K")
						{
							RowType = "ECOREP";				// finnes kun på organisasjonsnoder
						}

						// tom <-> probldrom har kategori og sql lagret sammen med rowtype
						else if (rowtype.ToUpper() == "CCROMSERVICE")
						{
							RowType = "PROBLDROM";
							sparentcat = "PROBLDROM";
						}

						// sammenslåing av de to, fungerer i 99 pga gjøres rett det samme, interessant fra
						// prokontrakt / pro-terminal - bruksrettighet...
						else if (rowtype.ToUpper() == "PROTRANSREL_E")
						{
							RowType = "PROTRANS";
						}

						// Skulle sikkert burde ha t264 istedenfor t265, men dette er logga på den kategoriseringen
						// så....skifter den i programmet istedenfor...
						else if (rowtype.ToUpper() == "PROBLDREP" || rowtype.ToUpper() == "PROTRANSREP" || rowtype.ToUpper() == "T285UTVIKLINGREP")
						{
							RowType = "ECOREP";
						}

						// varierende bruksrettigheter
						else if (rowtype.ToUpper() == "T282BRUKSRETT_REL_PROGROUND" || rowtype.ToUpper() == "T276BRUKSRETT_PROGROUND")
						{
							RowType = "PRORETTIGHET";
						}

						// The cache key is parent category, "->" and the final row type,
						// lower-cased. For example, "PROBLD" and "PROBLDFLOOR" give
						// "probld->probldfloor".
						s_combi_cat = sparentcat + "->" + rowtype;
						
						// Oppdateres kun om de ikke finnes..
						if (!ht_nodetypes.ContainsKey(s_combi_cat.ToLower()))
						{
							string s_error_text = "OK"; 
							try 
							{
								// First query: an exact parent and child category pair. Quotes in
								// the values are doubled inside the literals.
								string s_sql = "select kategori, child_kategori, variant, parent_felt, pk_felt, navn_felter, ikon, kode from objektklassedefinisjon where upper(kategori) = '" + sparentcat.ToUpper().Replace("'", "''") + "' and upper(child_kategori) = '" + rowtype.ToUpper().Replace("'", "''") + "'";
								DataSet ds_isyobj;
								ds_isyobj = new DataSet();
								// These queries use the global active database handler, not the
								// handler passed to this constructor.
								s_error_text = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_isyobj, "objektklassedefinisjon",s_sql);
								if (s_error_text != "OK")
								{
									throw new CommonLibraries.DatabaseManager.DatabaseException(s_error_text);
								}
								// Hvis riktig konfigurasjon er funnet..
								if (ds_isyobj.Tables[0].Rows.Count > 0)
								{
									ISYNodeType it = new ISYNodeType();
									it.s_table = rowtype;
									it.s_isyecat = ds_isyobj.Tables[0].Rows[0]["child_kategori"].ToString().ToLower();
									it.s_parentcat = ds_isyobj.Tables[0].Rows[0]["kategori"].ToString().ToLower();
									it.s_variant = ds_isyobj.Tables[0].Rows[0]["variant"].ToString().ToLower();
									it.s_parentfield = ds_isyobj.Tables[0].Rows[0]["parent_felt"].ToString().ToLower();
									it.s_pkfield = ds_isyobj.Tables[0].Rows[0]["pk_felt"].ToString().ToLower();
									it.s_namefields = ds_isyobj.Tables[0].Rows[0]["navn_felter"].ToString();
									it.s_ikon = ds_isyobj.Tables[0].Rows[0]["ikon"].ToString();
									it.s_code = ds_isyobj.Tables[0].Rows[0]["kode"].ToString().ToUpper();
									ht_nodetypes.Add(s_combi_cat.ToLower(), it);
								}

									// Hvis riktig konfigurasjon ikke er funnet, man fjerner child_cat og bruker cat + drop
								else 
								{
									// Second query: the row type as a main table name, leaving out
									// rows whose kode is J. isyNvl treats a missing kode as N.
									s_sql = "select kategori, child_kategori, variant, parent_felt, pk_felt, navn_felter, ikon, kode from objektklassedefinisjon where upper(db_tabellnavn) = '" + rowtype.ToUpper().Replace("'", "''") + "' and hovedtabell = 'J' and " + FDVLib.isyDBC.isyNvl("kode", "'N'") + " <> 'J'";
									s_error_text = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_isyobj, "objektklassedefinisjon",s_sql);
									if (s_error_text != "OK")
									{
										throw new CommonLibraries.DatabaseManager.DatabaseException(s_error_text);
									}
									// Hvis konfigurasjon er funnet 
									if (ds_isyobj.Tables[0].Rows.Count > 0)
									{
										ISYNodeType it = new ISYNodeType();
										it.s_table = rowtype;
										it.s_isyecat = ds_isyobj.Tables[0].Rows[0]["child_kategori"].ToString().ToLower();
										it.s_parentcat = ds_isyobj.Tables[0].Rows[0]["kategori"].ToString().ToLower();
										it.s_variant = ds_isyobj.Tables[0].Rows[0]["variant"].ToString().ToLower();
										it.s_parentfield = ds_isyobj.Tables[0].Rows[0]["parent_felt"].ToString().ToLower();
										it.s_pkfield = ds_isyobj.Tables[0].Rows[0]["pk_felt"].ToString().ToLower();
										it.s_namefields = ds_isyobj.Tables[0].Rows[0]["navn_felter"].ToString();
										it.s_ikon = ds_isyobj.Tables[0].Rows[0]["ikon"].ToString();
										it.s_code = ds_isyobj.Tables[0].Rows[0]["kode"].ToString().ToUpper();
										ht_nodetypes.Add(s_combi_cat.ToLower(), it);
									}

									// Hvis heller ikke denne er funnet, ta den uten drop
									else 
									{
										// Third query: the same table match without the code
										// exclusion.
										s_sql = "select kategori, child_kategori, variant, parent_felt, pk_felt, navn_felter, ikon, kode from objektklassedefinisjon where upper(db_tabellnavn) = '" + rowtype.ToUpper().Replace("'", "''") + "' and hovedtabell = 'J'";
										s_error_text = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_isyobj, "objektklassedefinisjon",s_sql);
										if (s_error_text != "OK")
										{
											throw new CommonLibraries.DatabaseManager.DatabaseException(s_error_text);
										}
										// Hvis konfigurasjon er funnet 
										if (ds_isyobj.Tables[0].Rows.Count > 0)
										{
											ISYNodeType it = new ISYNodeType();
											it.s_table = rowtype;
											it.s_isyecat = ds_isyobj.Tables[0].Rows[0]["child_kategori"].ToString().ToLower();
											it.s_parentcat = ds_isyobj.Tables[0].Rows[0]["kategori"].ToString().ToLower();
											it.s_variant = ds_isyobj.Tables[0].Rows[0]["variant"].ToString().ToLower();
											it.s_parentfield = ds_isyobj.Tables[0].Rows[0]["parent_felt"].ToString().ToLower();
											it.s_pkfield = ds_isyobj.Tables[0].Rows[0]["pk_felt"].ToString().ToLower();
											it.s_namefields = ds_isyobj.Tables[0].Rows[0]["navn_felter"].ToString();
											it.s_ikon = ds_isyobj.Tables[0].Rows[0]["ikon"].ToString();
											it.s_code = ds_isyobj.Tables[0].Rows[0]["kode"].ToString().ToUpper();
											ht_nodetypes.Add(s_combi_cat.ToLower(), it);
										}
									}
								}
								}
							catch (CommonLibraries.DatabaseManager.DatabaseException e)
							{
								// A database or other error is shown to the user. No entry is
								// cached, so the node then falls through to the generic mapping
								// below.
								cUserMessage.ShowMessage(e.DatabaseMessage);
							}
							catch (Exception e)
							{
								cUserMessage.ShowMessage(e.Message);
							}
						}

						if (ht_nodetypes.ContainsKey(s_combi_cat.ToLower()))
						{
							// Hvis denne stykten er kjørt vet vi at ting vil ligge utenfor JT.
							// Variabelen kan settes til true som følge av at man starter med 
							// Inspeksjoner i sqlen til MD-grafikken (ISYE) for eksempel
							// -----------------------------------------------
							b_isobject = false;

							ISYNodeType it = (ISYNodeType)ht_nodetypes[s_combi_cat.ToLower()];
							
							if (it.s_pkfield.Length > 0)
							{
								// GetNodeCode supports comma-separated key lists, so composite
								// keys produce joined codes.
								sNodecode = GetNodeCode(row, it.s_pkfield);
							}
							if (it.s_parentfield.Length > 0)
							{
								sParentNodecode = GetNodeCode(row, it.s_parentfield);
							}
							// A child category equal to "child_" plus the parent category means
							// the node is of the parent's own category. For example, child_u under
							// u gives U.
							if (it.s_isyecat.ToUpper() == "CHILD_" + it.s_parentcat.ToUpper())
							{
								sObjectCategory = it.s_parentcat.ToUpper();
							}
							else 
							{
								sObjectCategory = it.s_isyecat.ToUpper();
							}


							// Variantene som kan settes er følgende:
							// variant ; variant  (både kategori og variant settes som den er)
							// variant ; variant ; kategori2  (alle tre settes som de er)
							// variant (settes som den er og kategori og variant settes lik)
							// STD overstyrer ikke kategori

							sObjectCatType2 = "";
							// Variant examples: "u;std" sets category U and variant STD; "u;std;x"
							// also sets variant2 X; "pro" sets category PRO with variant STD;
							// "std" or "null" leaves the category unchanged and copies itself into
							// the variant. Values are stored lower-cased, hence the ToUpper calls.
							if (it.s_variant.Contains(";"))
							{
								int i_semi = it.s_variant.IndexOf(";");
								sObjectCategory = it.s_variant.Substring(0, i_semi).ToUpper();
								sObjectCatType = it.s_variant.Substring(i_semi + 1).ToUpper();
								if (sObjectCatType.Contains(";"))
								{
									i_semi = sObjectCatType.IndexOf(";");
									sObjectCatType2 = sObjectCatType.Substring(i_semi + 1).ToUpper();
									sObjectCatType = sObjectCatType.Substring(0, i_semi).ToUpper();
								}
							}
							else if (it.s_variant.ToUpper() != "NULL"  &&  it.s_variant.ToUpper() != "STD")
							{
								sObjectCategory = it.s_variant.ToUpper();
								sObjectCatType = "STD";
							}
							else 
							{
								sObjectCatType = it.s_variant.ToUpper();
							}
							sNodetype = rowtype;
							sNodeicon = it.s_ikon;
							if (it.s_code == "J")
							{
								b_coderow = true;
							}

							// The level is read from the first column present among level,
							// codelevel and nivaa. Without any of them, it stays at 1.
							if (row.Table.Columns.Contains("level"))
							{
								iNodeLevel = cFunctions.ObjectIdToInt(row["level"]);
							}
							else if (row.Table.Columns.Contains("codelevel"))
							{
								iNodeLevel = cFunctions.ObjectIdToInt(row["codelevel"]);
							}
							else if (row.Table.Columns.Contains("nivaa"))
							{
								iNodeLevel = cFunctions.ObjectIdToInt(row["nivaa"]);
							}

							// Sett nodenavn (unike egenskaper som ikke går så bra å konfigurere..)
							string s_topbarcode = it.s_namefields;
							// A FORMAT: template is stored as the name itself and resolved later
							// by the name getters. Any other value is treated as a {field}
							// template.
							if (s_topbarcode.ToUpper().StartsWith("FORMAT:"))
							{
								snameformat = s_topbarcode;
							}
							else 
							{
								// Each pass fills the first placeholder using the lower-cased
								// field name. A field ending in _lang reads the current language's
								// column. For example, "{kode} - {navn}" with kode 10 and navn
								// Pump becomes "10 - {navn}" and then "10 - Pump". Unknown fields
								// are dropped.
								while (s_topbarcode.IndexOf("{") > -1 && s_topbarcode.IndexOf("}") > -1)
								{
									int i_start = s_topbarcode.IndexOf("{");
									int i_end = s_topbarcode.IndexOf("}");
									string s_field= s_topbarcode.Substring(i_start + 1, i_end - i_start - 1).ToLower();
									string s_value = "";
									if (i_start > 0)
									{
										s_value = s_topbarcode.Substring(0, i_start);
									}
									string s_end = s_topbarcode.Substring(i_end + 1);
									if (s_field.EndsWith("_lang"))
									{
										s_field = s_field.Replace("_lang", "_" + cStartData.LangSuffix);
									}
									if (row.Table.Columns.Contains(s_field))
									{
										s_topbarcode = s_value + row[s_field].ToString() + s_end;
									}
									else 
									{
										s_topbarcode = s_value + s_end;
									}
								}
							}
							sNodename = s_topbarcode;
							sDspname = sNodename;
						}
							// Alle andre..
						else 
						{
							// The generic fallback reads standard column names when they exist:
							// objectid, type, navn, kategori, variant and kategori2. A missing
							// kategori yields the text NULL.
							if (row.Table.Columns.Contains("objectid"))
							{
								sNodecode = cFunctions.ObjectIdToString(row["objectid"]);
							}
							else 
							{
								sNodecode = "0";
							}
		
							if (row.Table.Columns.Contains("type"))
							{
								sNodetype = row["type"].ToString();
							}
							else
							{
								sNodetype = "";
							}

							if (row.Table.Columns.Contains("navn"))
							{
								sNodename = row["navn"].ToString();
								sDspname = row["navn"].ToString();
								sDspcode = row["navn"].ToString();
							}
							else 
							{
								sNodename = "";
								sDspname = "";
								sDspcode = "";
							}

							if (row.Table.Columns.Contains("kategori"))
							{
								sObjectCategory = row["kategori"].ToString();
							}
							else 
							{
								sObjectCategory = "NULL";
							}

							if (row.Table.Columns.Contains("variant"))
							{
								sObjectCatType = row["variant"].ToString();
							}
							else
							{
								sObjectCatType = "";
							}

							if (row.Table.Columns.Contains("kategori2"))
							{
								sObjectCatType2 = row["kategori2"].ToString();
							}
							else
							{
								sObjectCatType2 = "";
							}

							// Job rows recompute the variant from variant and kategori2 and take
							// the job specification code from js_objectid.
							if (sObjectCategory == "J")
							{
								if (row.Table.Columns.Contains("variant")  &&  row.Table.Columns.Contains("kategori2"))
								{
									sObjectCatType = cFunctions.GetJobVariant(row["variant"].ToString(),row["variant"].ToString(), row["kategori2"].ToString(), "");
									sObjectCatType2 = row["kategori2"].ToString();
								}
								if (row.Table.Columns.Contains("js_objectid"))
								{
									sJSCode = cFunctions.ObjectIdToString(row["js_objectid"]);
								}
								sJSCounter = "0";
							}
									
							// The default icon is looked up only when both variant columns exist.
							// Otherwise the node shows YellowF.
							if (row.Table.Columns.Contains("variant")  &&  row.Table.Columns.Contains("kategori2"))
							{
								sNodeicon = getnodeicon(sObjectCategory, 1, sObjectCatType2);
							}
							else
							{
								sNodeicon = "YellowF";
							}
						}
					}
					#endregion
				}
			}
			else 
			{
				sNodecode = null;			// Making it unable to reuse the node..
			}

		}

		/// <summary>
		/// Joins the values of a comma-separated key list with "-&gt;". For example, "a, b" with
		/// a=1 and b=2 gives "1-&gt;2". Columns missing from the row are skipped, and a single
		/// missing key column yields "".
		/// </summary>
		private string GetNodeCode(DataRow dr, string s_pk)
		{
			string s_res = "";
			if (s_pk.IndexOf(",") > -1)
			{
				// Complex PK, using a semi separated tuple
				bool b_ok = false;
				string s_work = s_pk;
				bool b_first = true;
				while (!b_ok)
				{
					string s_field = "";
					int i_pos = s_work.IndexOf(",");
					if (i_pos > -1)
					{
						s_field = s_work.Substring(0, i_pos);
						s_work = s_work.Substring(i_pos + 1).Trim();
					}
					else 
					{
						s_field = s_work;
						s_work = "";
					}
					if (dr.Table.Columns.Contains(s_field))
					{
						if (b_first)
						{
							s_res = dr[s_field].ToString();
							b_first = false;
						}
						else 
						{
							s_res = s_res + "->" + dr[s_field].ToString();
						}
					}
					if (s_work.Length == 0)
					{
						b_ok = true;
					}
				}
			}
			else if (dr.Table.Columns.Contains(s_pk))
			{
				s_res = dr[s_pk].ToString();
			}
			return s_res;
		}

		/// <summary>
		/// Antall detaljkolonner
		/// </summary>
		public int NoDet 
		{ 
			get
			{
				return iNoDet;
			}
			set
			{
				iNoDet = value;
			}
		}

		/// <summary>
		/// Indikerer om noden kan vises som liste eller ei.
		/// </summary>
		public bool ShowList 
		{ 
			get
			{
				return b_showlist;
			}
			set
			{
				b_showlist = value;
			}
		}

		/// <summary>
		/// Indikerer om noden kan vises eller ei.
		/// </summary>
		public bool AllowShow 
		{ 
			get
			{
				return b_allowshow;
			}
			set
			{
				b_allowshow = value;
			}
		}

		/// <summary>
		/// Brukeren som eier objektet
		/// </summary>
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
		/// Navnet til noden, håndterer node med både navn og beskrivelse
		/// </summary>
		public string NodeName 
		{
			get
			{ 
				// Resolves a FORMAT: template on first read. Substring(7) strips the "FORMAT:"
				// prefix, and the rest is passed upper-cased. Once resolved, sNodename no longer
				// equals the template, so later reads return the stored result without another
				// lookup.
				if (snameformat != null && snameformat.Length > 0 && sNodename == snameformat)
				{
					sNodename = cCommonSQL.Format(activeconn, snameformat.Substring(7).ToUpper(), sNodecode, null, null);
					return sNodename;
				}
				else 
				{
					return sNodename;
				}
			}
			set{ sNodename = value; }
		}

		/// <summary>
		/// helt komplett navn
		/// </summary>
		public string NodeFullName 
		{ 
			get
				{ 
					// Without a handler, this returns the stored name. Otherwise equipment, job
					// specification and job categories query the database on every read and
					// overwrite sNodename, so NodeName and ToString return the full name
					// afterwards.
					if (activeconn != null)
					{
						if (snameformat != null && snameformat.Length > 0 && sNodename == snameformat)
						{
							sNodename = cCommonSQL.Format(activeconn, snameformat.Substring(7).ToUpper(), sNodecode, null, null);
						}
						else if (sObjectCategory == "U" || sObjectCategory == "RCM"  || sObjectCategory == "ADM")
						{
							sNodename = cCommonSQL.ObjectNameFullTag(activeconn, sNodecode);
						}
						else if (sObjectCategory == "JS")
						{
							sNodename = cCommonSQL.JobSpecName(activeconn, sNodecode);
						}
						else if (sObjectCategory == "J")
						{
							if (activeconn != null)
							{
								sNodename = cCommonSQL.JobName(activeconn, sNodecode, true);
							}
						}
					}
					return sNodename;
				}
			set{ sNodename = value; 
			}
		}

		/// <summary>
		/// Typen til noden, settes til den som skal vises (OBJEKTER brukes også for å vise underkategori)
		/// </summary>
		public string NodeTypeText
		{
			get
			{
				// Equipment shows "display code - display name", and jobs query the job name when
				// a handler is held. Everything else returns the node name.
				if (sObjectCategory == "U")
				{
					return sDspcode + " - " + sDspname;
				}
				else if (sObjectCategory == "J")
				{
					if (activeconn != null)
					{
						return cCommonSQL.JobName(activeconn, sNodecode, true);
					}
				}
				return sNodename;
			}
			// The setter writes the node name, not the node type.
			set{ sNodename = value; }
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

		/// <summary>
		/// Viser en variant av navnet som settes i dspname
		/// </summary>
		public string DspName 
		{
			get
			{ 
				// Resolves the FORMAT: template separately from NodeName, because sDspname holds
				// its own copy of the template.
				if (snameformat != null && snameformat.Length > 0 && sDspname == snameformat)
				{
					sDspname = cCommonSQL.Format(activeconn, snameformat.Substring(7).ToUpper(), sNodecode, null, null);
					return sDspname;
				}
				else 
				{
					return sDspname;
				}
			}
			set{ sDspname = value; }
		}

		/// <summary>
		/// Interne typer til treet som brukes til å forskjellige etter hvilket type objekt som skal vises
		/// </summary>
		public string NodeType 
		{
			get{ return sNodetype; }
			set{ sNodetype = value; }
		}

		/// <summary>
		/// Typenavnet (som i det skal vises i nodens underpunkt)
		/// </summary>
		public string NodeTypeName 
		{
			get
			{ 
				// The checks run in order: a non-empty isyobjecttypename, then fixed texts for
				// jobs, job specifications, templates, pictures and documents. Defects return
				// their variant2.
				if (isyobjecttypename.Length > 0)
				{
					return isyobjecttypename;
				}
				else if (sObjectCategory == "J")
				{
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
					return cJTApplicationText.GetUserMessage("MJobSpec");
				}
                else if (sObjectCategory == "M_A")
				{
					return cJTApplicationText.GetUserMessage("MJobTemplet");
				}
				else if (sObjectCategory == "PTASK")
				{
					return "Periodisk oppgave";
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
					return sObjectCatType2;
				}
				else
				{
					// Equipment rows return an empty text whether or not a handler is held,
					// because the path without a handler reaches the final return "".
					if (rowtype != null && rowtype.ToUpper() == "UTSTYR")
                    {
						if (activeconn != null)
						{
							return "";
						}
					}
					else if (sNodetype == "OBJFOLDERS")
					{
						return "";
					}
					else if (sObjectCategory == "ANMODN")
					{
						return cJTApplicationText.GetUserMessage("Get" + sObjectCategory);
					}
					else if (sObjectCategory == "BESTORDER") 
					{
						return cJTApplicationText.GetUserMessage("Get" + sObjectCategory) + " - " + cOrder.GetOrderStatus(activeconn, sNodecode, sObjectCategory);
					}
					else if (sObjectCategory == "BEHOV") 
					{
						return cJTApplicationText.GetUserMessage("Get" + sObjectCategory);
					}
					else if (sObjectCategory.StartsWith("PROTRANS"))
					{
						return cJTApplicationText.GetUserMessage("Get" + sObjectCategory);
					}
					else 
					{
						// Other categories look up a "Get" + category message, and return the node
						// type when no message exists.
						string s_return = cJTApplicationText.GetUserMessage("Get" + sObjectCategory);
						if (s_return.Length > 0)
						{
							return s_return;
						}
						else 
						{
							return sNodetype;
						}
					}
				}
				return ""; 
			}
			// The setter writes the node type, not a separate type name.
			set{ sNodetype = value; }
		}

		/// <summary>
		/// Hver type har sin kategori, vises hvis JOBPLAN for eksempel..
		/// </summary>
		public string ObjectCategory 
		{
			get{ return sObjectCategory; }
			set{ sObjectCategory = value; }
		}

		/// <summary>
		/// variant allmed bruk, men er primært knyttet til ikon
		/// </summary>
		public string ObjectCatType 
		{
			get{ return sObjectCatType; }
			set{ sObjectCatType = value; }
		}

		/// <summary>
		/// Subvariant til objekt, settes i mange tilfeller ikke eller til status til jobb
		/// </summary>
		public string ObjectCatType2 
		{
			get{ return sObjectCatType2; }
			set{ sObjectCatType2 = value; }
		}

		/// <summary>
		/// Systemstatus til jobben
		/// </summary>
		public string SystemStatus 
		{
			get{ return ssysstatus; }
			set{ ssysstatus = value; }
		}

		/// <summary>
		/// objekt id som preger noden
		/// </summary>
		public string NodeCode 
		{
			get{ return sNodecode; }
			set{ sNodecode = value; }
		}

		/// <summary>
		/// code for the parent object of the node..
		/// </summary>
		public string ParentNodeCode 
		{
			get{ return sParentNodecode; }
			set{ sParentNodecode = value; }
		}

		/// <summary>
		/// jobspecid for el jobb js_objectif
		/// </summary>
		public string JSCode 
		{
			get{ return sJSCode; }
			set{ sJSCode = value; }
		}

		/// <summary>
		/// Teller for et jobb, settes til -1 hvis telleren ikke skal vises
		/// </summary>
		public string JSCounter 
		{
			get{ return sJSCounter; }
			set{ sJSCounter = value; }
		}

		/// <summary>
		/// Inneholder koden som skal stå først i nodenavnet
		/// </summary>
		public string DspCode 
		{
			get{ return sDspcode; }
			set{ sDspcode = value; }
		}

		public string LevelCode 
		{
			get{ return sLevelcode; }
			set{ sLevelcode = value; }
		}

		/// <summary>
		/// dato for nodens tilstand (ikke helt i bruk lenger etter merge med t8)
		/// </summary>
		public DateTime NodeDate 
		{
			get{ return d_date; }
			set{ d_date = value; }
		}

		/// <summary>
		/// Indeksverdi
		/// </summary>
		public int NodeIcon 
		{
			get{ return iNodeicon; }
			set{ iNodeicon = value; }
		}
   
		/// <summary>
		/// Indeksverdi for selektert node
		/// </summary>
		public int NodeSelectedIcon 
		{
			get{ return iNodeSelectedicon; }
			set{ iNodeSelectedicon = value; }
		}

		/// <summary>
		/// Filnavn til ikon som tilhørende kategorien
		/// </summary>
		public string NodeIconName 
		{
			get{ return sNodeicon; }
			set{ sNodeicon = value; }
		}

		/// <summary>
		/// Områdenivå
		/// </summary>
		public int NodeLevel 
		{
			get{ return iNodeLevel; }
			set{ iNodeLevel = value; }
		}

		/// <summary>
		/// Returnerer listen objektet vises i
		/// </summary>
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

		/// <summary>
		/// Bildereferanse for objekt i treet
		/// </summary>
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
		/// Hent ut detaljkolonne n og returner den (spesifikk verdi)
		/// </summary>
		/// <param name="n">kolonnenr</param>
		/// <returns>kolonneverdi</returns>
		public string DetColumn(int n)
		{
			// An index past the end returns "". Items are cast to string, so Det must hold only
			// strings.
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
		/// Settes til true hvis detaljkolonnenes verdi skal vises
		/// </summary>
		public bool ShowDetailForm 
		{ 
			get
			{
				// With UseDetailViewInExplorer set, PRO, LEALEASE and LEASTATUS nodes always show
				// the detail view unless the node is a USERQUERY. In every other case, the stored
				// flag decides.
				if (cStartData.GetJTParameterBool("UseDetailViewInExplorer"))
                {
					if (NodeType != "USERQUERY")
					{
						// Summary for Pro items should by default not show..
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
						
						return bshowdetailform;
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

		/// <summary>
		/// Settes til true hvis noden skal kunne expanderes og false hvis den ikke skal kunne det (ikke store ingen noder)
		/// </summary>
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

		/// <summary>
		/// Sendes som event ved klikk i treet (komprimert løsning sånn går kildekoden)
		/// </summary>
		public string NodeEvent 
		{
			get{ return snodeevent; }
			set{ snodeevent = value; }
		}

		/// <summary>
		/// Internt bare i JT satt follow-up true/false
		/// </summary>
		public string IndividualFollowUp 
		{ 
			get
			{
				return sIndividialFollowUp;
			}
		}

		/// <summary>
		/// Internt bare i JT satt physical true/false, hvis den er true får man ekstra rettigheter i MD grafikk separate targets...
		/// </summary>
		public string IsPhysicalEquipment 
		{ 
			get
			{
				// A value never set reads as "N". EquipmentRow sets it explicitly to "N" or "J".
				if (sIsPhysicalEquipment == null)
				{
					return "N";
				}
				return sIsPhysicalEquipment;
			}
			set{ sIsPhysicalEquipment = value; }
		}

		#region general code
		// -------------------------------------------------------------
		// general code
		// -------------------------------------------------------------

		/// <summary>
		/// toString method for the Component
		/// </summary>
		/// <returns>The string</returns>

		public override string ToString() 
		{
			// Priority: resolve a pending FORMAT: template, then "code - name" when the full-name
			// flag is J, then, for tree display of job history or job plan rows, the date in short
			// format before the name, and otherwise the plain name.
			if (snameformat != null && snameformat.Length > 0 && sNodename == snameformat)
			{
				sNodename = cCommonSQL.Format(activeconn, snameformat.Substring(7).ToUpper(), sNodecode, null, null);
				return sNodename;
			}
			else if (s_fullname == "J" && sDspcode != null && sDspcode.Length > 0)
			{
				return sDspcode + " - " + sDspname;
			}
			else if (s_shown_in != null && s_shown_in == "Tree" && rowtype != null)
			{
				if (rowtype.ToUpper() == "T24JOBB_HISTORIKK" || rowtype.ToUpper() == "T100JOBBPLAN")
				{
					return d_date.ToShortDateString() + " - " + sNodename;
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

		// Variable to keep track of Isy-object type and table data...
		private struct ISYNodeType 
		{
			/// <summary>
			/// Holds the values of one objektklassedefinisjon row. The table, category, variant and
			/// field names are stored lower-cased, the code upper-cased, and the name template and
			/// icon as read.
			/// </summary>
			public string s_table;
			public string s_isyecat;
			public string s_parentfield;
			public string s_parentcat;
			public string s_pkfield;
			public string s_namefields;
			public string s_variant;
			public string s_ikon;
			public string s_code;
		}

		// Datasett til knytningen mellom objektklassedefinisjonstabellen og innholdet i treet. Settes opp hvis sql kontrolles med
		// konfigurasjon her..
		public static Hashtable ht_nodetypes = new Hashtable();

		/// <summary>
		/// Disposer av objektet...
		/// </summary>
		public void Dispose()
		{
			// The detail list is cleared before its reference is dropped. Because CopyNode shares
			// the same ArrayList, a copy also sees the list emptied.
			activeconn = null;
			if (alDet != null)
			{
				alDet.Clear();
				alDet = null;
			}
			if (noderow != null)
			{
				noderow = null;
			}
		}
		#endregion
	}
}
