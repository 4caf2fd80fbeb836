/*
 * Supplies the cleaning module's navigation tree and a few data helpers. RootNodes builds the
 * top-level node definitions as cNodeType objects, and one of them carries two child definitions
 * in its Det list. select_ccromservice is shared query text over ccromservice with room details
 * joined in. DeleteTeam removes a cleaning team after clearing the references to it. All members
 * are static and keep no state between calls.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;

namespace FDVSQL.Renhold
{
	public class Renholdsoppgave
	{
        /// <summary>
        /// Returns five root definitions in this order: overview, needs/buildings/rooms/tasks,
        /// teams and personnel, agreements, and plans. Each is a cNodeType whose codes, categories
        /// and icon names are plain strings read by the tree.
        /// </summary>
        public static ArrayList RootNodes()
        {
            ArrayList nodes = new ArrayList();

            cNodeType FO1 = new cNodeType();

            FO1.NodeName = "Oversikt";
            FO1.ObjectCategory = "CCOVERVIEW";
            FO1.ObjectCatType = "Node";
            FO1.NodeType = "CCOVERVIEW";
            FO1.NodeLevel = 1;
            FO1.NodeCode = "70010";
            FO1.ShowList = true;
            FO1.DspName = "Oversikt";
            FO1.NodeIconName = "MarketPlaceLevelSmall";
            FO1.UseSQLInTree = true;
            FO1.IsRoot = true;
            FO1.CanExpand = false;

            nodes.Add(FO1);
            FO1 = null;

            FO1 = new cNodeType();
            FO1.NodeName = "Behov, bygninger, rom, oppgave";
            FO1.ObjectCategory = "PROGRPROOT";
            FO1.ObjectCatType = "Node";
            FO1.NodeType = "PROGRPROOT";
            FO1.NodeLevel = 1;
            FO1.ShowList = true;
            FO1.DspName = "Behov, bygninger, rom, oppgave";
            FO1.NodeIconName = "MarketPlaceSmall";
            // This root gives an ObjTable but no SQLText or NodeCode.
            FO1.ObjTable = "progroup";
            FO1.IsRoot = true;
            FO1.CanExpand = true;
            nodes.Add(FO1);
            FO1 = null;

            FO1 = new cNodeType();
            FO1.NodeName = "Renholdsteam og personell";
            FO1.ObjectCategory = "RENHPERS";
            FO1.ObjectCatType = "Node";
            FO1.NodeType = "RENHPERS";
            FO1.NodeLevel = 1;
            FO1.NodeCode = "0";
            FO1.ShowList = false;
            FO1.DspName = "Renholdsteam og personell";
            FO1.NodeIconName = "isye27";
            FO1.UseSQLInTree = true;
            FO1.IsRoot = true;
            FO1.CanExpand = true;
            // FO1 is not cleared after this Add, because the child list built below is attached to
            // this same node through FO1.
            nodes.Add(FO1);

            ArrayList ar_det = null;

            ar_det = new ArrayList();

            // Both children get IsRoot false and go into ar_det, not into nodes.
            cNodeType FO5 = new cNodeType();

            FO5.NodeName = "Renholdsteam";
            FO5.ObjectCategory = "MWORKSHOPROOT";
            FO5.ObjectCatType = "Node";
            FO5.NodeType = "MWORKSHOP";
            FO5.NodeLevel = 1;
            FO5.NodeCode = "70012";
            FO5.ShowList = true;
            FO5.DspName = "Renholdsteam";
            FO5.NodeIconName = "isye27";
            FO5.UseSQLInTree = true;
            // Teams are listed in description order.
            FO5.SQLText = "select * from mworkshop order by description";
            FO5.ObjTable = "mworkshop";
            FO5.IsRoot = false;
            FO5.CanExpand = true;
            ar_det.Add(FO5);
            FO5 = null;

            FO5 = new cNodeType();
            FO5.NodeName = "Renholdspersonell";
            // The personnel child names a code category in ObjectCatType instead of giving its own
            // SQLText.
            FO5.ObjectCategory = "KODER";
            FO5.ObjectCatType = "ISYKODE_RENHOLDERKODE";
            FO5.NodeType = "KODER";
            FO5.NodeLevel = 1;
            FO5.NodeCode = "0";
            FO5.ShowList = true;
            FO5.DspName = "Renholdspersonell";
            FO5.NodeIconName = "isye27";
            FO5.UseSQLInTree = true;
            FO5.IsRoot = false;
            FO5.CanExpand = false;
            ar_det.Add(FO5);
            // FO1 still refers to the teams-and-personnel root, so the two children become that
            // node's Det list. The node is already in nodes, so the list entry sees the children
            // as well.
            FO1.Det = ar_det;
            FO1 = null;

            //  Renhold for avtaler
            FO1 = new cNodeType();
            FO1.NodeName = "Renholdsavtaler";
            FO1.ObjectCategory = "MVNDCONCPROROOT";
            FO1.ObjectCatType = "Node";
            // NodeType is MWORKSHOP, like the team child, while ObjectCategory and ObjTable point
            // at mvndcon.
            FO1.NodeType = "MWORKSHOP";
            FO1.NodeLevel = 1;
            FO1.NodeCode = "70013";
            FO1.ShowList = true;
            FO1.DspName = "Renholdsavtaler";
            FO1.NodeIconName = "isye212";
            FO1.UseSQLInTree = true;
            // Only agreements whose fsmodule is 'CPRO' are listed.
            FO1.SQLText = "select * from mvndcon where fsmodule = 'CPRO' order by description";
            FO1.ObjTable = "mvndcon";
            FO1.IsRoot = true;
            FO1.CanExpand = false;
            nodes.Add(FO1);
            FO1 = null;

            FO1 = new cNodeType();
            FO1.NodeName = "Renholdsplaner";
            FO1.ObjectCategory = "CPROCAD";
            FO1.ObjectCatType = "Node";
            FO1.NodeType = "CPROCAD";
            FO1.NodeLevel = 1;
            FO1.NodeCode = "70014";
            FO1.ShowList = true;
            FO1.DspName = "Renholdsplaner";
            FO1.NodeIconName = "isye214";
            FO1.UseSQLInTree = true;
            // Lists buildings that have at least one probldfloor row with fm_fsdraw_id set and at
            // least one ccromservice row. It adds ka as bta minus nta and bra as p_rom plus s_rom,
            // with accumulated values from database functions.
            FO1.SQLText = "select probld.*, bta - nta as ka, " +
                    "p_rom + s_rom as bra, " +
                    "get_acc_bta_for_building(probld_code) as acc_bta, " +
                    "get_acc_nta_for_building(probld_code) as acc_nta, " +
                    "get_acc_p_rom_for_building(probld_code) as acc_p_rom, " +
                    "get_acc_s_rom_for_building(probld_code) as acc_s_rom, " +
                    "get_acc_ka_for_building(probld_code) as acc_ka, " +
                    "get_acc_bra_for_building(probld_code) as acc_bra " +
                    "from probld " +
                    "where probld_code in (select probld_code from probldfloor where fm_fsdraw_id is not null) " +
                    "and probld_code in (select probld_code from ccromservice) " +
                    "order by probld_code";
            FO1.ObjTable = "CPROPROBLD";
            FO1.IsRoot = true;
            FO1.CanExpand = true;
            nodes.Add(FO1);

            return nodes;
        }

		/// <summary>
		/// Returns every ccromservice column plus five room details looked up per row by building
		/// and room code. It has no where clause, so a caller wanting a subset must append one.
		/// </summary>
		public static string select_ccromservice = "select cc.*,"
			+ " (select description from astcls where astcls_code in "
			+ "(select r.astcls_code from probldrom r where r.probld_code = cc.probld_code and r.probldrom_code = cc.probldrom_code)) as astcls_name, "
			+ "(select astclstype.description from astclstype inner join probldrom on astclstype.astclstype_code = probldrom.astclstype_code "
			+ "and astclstype.astcls_code = probldrom.astcls_code where probldrom.probld_code = cc.probld_code and probldrom.probldrom_code = cc.probldrom_code) as astclstype_name, "
			+ "(select fc.description from probldromfctype fc, probldrom r "
			+ "where fc.probldromfc_type = r.probldromfc_type and r.probld_code = cc.probld_code and r.probldrom_code = cc.probldrom_code) as probldromfc_name, "
			+ "(select r.ccmod_factor_pct from probldrom r where r.probld_code = cc.probld_code and r.probldrom_code = cc.probldrom_code) as ccmod_factor_pct, "
			+ "(select r.description from probldrom r where r.probld_code = cc.probld_code and r.probldrom_code = cc.probldrom_code) as room_name "
			+ "from ccromservice cc";

        /// <summary>
        /// Clears the team code in ccromservice, mvndcon and ccparuser, then deletes the team's
        /// fsempshop rows, and deletes the mworkshop row last. The first step not returning "OK"
        /// stops the sequence, and its message is returned; steps already run are not undone here.
        /// Returns "OK" when every step succeeds.
        /// </summary>
        public static string DeleteTeam(string teamCode)
        {
            try
            {
                // A null code becomes empty, and each single quote is doubled for the quoted
                // literal, so A'B becomes A''B.
                string s_code = (teamCode ?? "").Replace("'", "''");
                string s_err = HelpClasses.RunUpdateCommand(string.Format("update ccromservice set mworkshop_code = null where mworkshop_code = '{0}'", s_code));
                if (s_err != "OK")
                {
                    throw new DatabaseException(s_err);
                }
                s_err = HelpClasses.RunUpdateCommand(string.Format("update mvndcon set mworkshop_code = null where mworkshop_code = '{0}'", s_code));
                if (s_err != "OK")
                {
                    throw new DatabaseException(s_err);
                }
                s_err = HelpClasses.RunUpdateCommand(string.Format("update ccparuser set mworkshop_code = null where mworkshop_code = '{0}'", s_code));
                if (s_err != "OK")
                {
                    throw new DatabaseException(s_err);
                }
                s_err = HelpClasses.RunDeleteCommand(string.Format("delete from fsempshop where mworkshop_code = '{0}'", s_code));
                if (s_err != "OK")
                {
                    throw new DatabaseException(s_err);
                }
                s_err = HelpClasses.RunDeleteCommand(string.Format("delete from mworkshop where mworkshop_code = '{0}'", s_code));
                if (s_err != "OK")
                {
                    throw new DatabaseException(s_err);
                }
            }
            catch (DatabaseException exp)
            {
                // The failing step's DatabaseMessage is returned. Other exception types are not
                // caught here and reach the caller.
                return exp.DatabaseMessage;
            }
            return "OK";
        }
	}
}
