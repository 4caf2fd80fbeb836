namespace DBscripts {
    /// <summary>
    ///   En sterkt skrevet ressurssklass, for å se etter lokaliserte strenger osv.
    /// </summary>
    // Denne klassen ble automatisk generert av StronglyTypedResourceBuilder.
    // klasse via et verktøy som ResGen eller Visual Studio.
    // For å legge til eller fjerne et medlem, redigerer du .ResX-filen og kjører så ResGen
    // med /str-alternativet, eller gjenoppretter VS-prosjektet.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DBScript {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DBScript() {
        }
        
        /// <summary>
        ///   Returnerer den bufrede ResourceManager-forekomsten som brukes av denne klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DBscripts.DBScript", typeof(DBScript).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overstyrer gjeldende tråds CurrentUICulture-egenskap for alle
        ///   ressurs-søk som bruker denne sterkt skrevne ressursklassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Betadata {
            get {
                return ResourceManager.GetString("Betadata", resourceCulture);
            }
        }
        
        internal static string NORLALIXNettSetup {
            get {
                return ResourceManager.GetString("NORLALIXNettSetup", resourceCulture);
            }
        }
        
        internal static string BKKNIS_Tabeller {
            get {
                return ResourceManager.GetString("BKKNIS_Tabeller", resourceCulture);
            }
        }
        
        internal static string NORLALIXProdSetup {
            get {
                return ResourceManager.GetString("NORLALIXProdSetup", resourceCulture);
            }
        }
        
        internal static string IxbeVanSetup {
            get {
                return ResourceManager.GetString("IxbeVanSetup", resourceCulture);
            }
        }
        
        internal static string ObdazaSetup {
            get {
                return ResourceManager.GetString("ObdazaSetup", resourceCulture);
            }
        }
        
        internal static string CAD_ILLTXT_VIEW {
            get {
                return ResourceManager.GetString("CAD_ILLTXT_VIEW", resourceCulture);
            }
        }
        
        internal static string createisyetabcolumns {
            get {
                return ResourceManager.GetString("createisyetabcolumns", resourceCulture);
            }
        }
        
        internal static string db_jobber {
            get {
                return ResourceManager.GetString("db_jobber", resourceCulture);
            }
        }
        
        internal static string BelteRelSetup {
            get {
                return ResourceManager.GetString("BelteRelSetup", resourceCulture);
            }
        }
        
        internal static string ZaltaRoSetup {
            get {
                return ResourceManager.GetString("ZaltaRoSetup", resourceCulture);
            }
        }
        
        internal static string TorreVexSetup {
            get {
                return ResourceManager.GetString("TorreVexSetup", resourceCulture);
            }
        }
        
        internal static string hazopledeord {
            get {
                return ResourceManager.GetString("hazopledeord", resourceCulture);
            }
        }
        
        internal static string isye_seq {
            get {
                return ResourceManager.GetString("isye_seq", resourceCulture);
            }
        }
        
        internal static string isye_tabeller {
            get {
                return ResourceManager.GetString("isye_tabeller", resourceCulture);
            }
        }
        
        internal static string ISYFakt_body {
            get {
                return ResourceManager.GetString("ISYFakt_body", resourceCulture);
            }
        }
        
        internal static string ISYFakt_spec {
            get {
                return ResourceManager.GetString("ISYFakt_spec", resourceCulture);
            }
        }
        
        internal static string isyfdvtabcolumns {
            get {
                return ResourceManager.GetString("isyfdvtabcolumns", resourceCulture);
            }
        }
        
        internal static string ISYHelpFunctions_body {
            get {
                return ResourceManager.GetString("ISYHelpFunctions_body", resourceCulture);
            }
        }
        
        internal static string ISYHelpFunctions_spec {
            get {
                return ResourceManager.GetString("ISYHelpFunctions_spec", resourceCulture);
            }
        }
        
        internal static string isydravoria {
            get {
                return ResourceManager.GetString("isydravoria", resourceCulture);
            }
        }
        
        internal static string isydravoriadb {
            get {
                return ResourceManager.GetString("isydravoriadb", resourceCulture);
            }
        }
        
        internal static string isydravoriadefaultdata {
            get {
                return ResourceManager.GetString("isydravoriadefaultdata", resourceCulture);
            }
        }
        
        internal static string isydravoriasetup {
            get {
                return ResourceManager.GetString("isydravoriasetup", resourceCulture);
            }
        }
        
        internal static string TORVOTORSetup {
            get {
                return ResourceManager.GetString("TORVOTORSetup", resourceCulture);
            }
        }
        
        internal static string jt_analysemodul {
            get {
                return ResourceManager.GetString("jt_analysemodul", resourceCulture);
            }
        }
        
        internal static string jt_datatabs_con {
            get {
                return ResourceManager.GetString("jt_datatabs_con", resourceCulture);
            }
        }
        
        internal static string jt_datatabs_ind {
            get {
                return ResourceManager.GetString("jt_datatabs_ind", resourceCulture);
            }
        }
        
        internal static string jt_datatabs_syn {
            get {
                return ResourceManager.GetString("jt_datatabs_syn", resourceCulture);
            }
        }
        
        internal static string jt_datatabs_tab {
            get {
                return ResourceManager.GetString("jt_datatabs_tab", resourceCulture);
            }
        }
        
        internal static string jt_datatabs_trg {
            get {
                return ResourceManager.GetString("jt_datatabs_trg", resourceCulture);
            }
        }
        
        internal static string jt_ddl_drop {
            get {
                return ResourceManager.GetString("jt_ddl_drop", resourceCulture);
            }
        }
        
        internal static string jt_ddl_upgrade {
            get {
                return ResourceManager.GetString("jt_ddl_upgrade", resourceCulture);
            }
        }
        
        internal static string jt_kodetabs_con {
            get {
                return ResourceManager.GetString("jt_kodetabs_con", resourceCulture);
            }
        }
        
        internal static string jt_kodetabs_syn {
            get {
                return ResourceManager.GetString("jt_kodetabs_syn", resourceCulture);
            }
        }
        
        internal static string jt_kodetabs_tab {
            get {
                return ResourceManager.GetString("jt_kodetabs_tab", resourceCulture);
            }
        }
        
        internal static string jt_lobtabs_con {
            get {
                return ResourceManager.GetString("jt_lobtabs_con", resourceCulture);
            }
        }
        
        internal static string jt_lobtabs_syn {
            get {
                return ResourceManager.GetString("jt_lobtabs_syn", resourceCulture);
            }
        }
        
        internal static string jt_lobtabs_tab {
            get {
                return ResourceManager.GetString("jt_lobtabs_tab", resourceCulture);
            }
        }
        
        internal static string jt_pkbd {
            get {
                return ResourceManager.GetString("jt_pkbd", resourceCulture);
            }
        }
        
        internal static string jt_pkhd {
            get {
                return ResourceManager.GetString("jt_pkhd", resourceCulture);
            }
        }
        
        internal static string jt_rle {
            get {
                return ResourceManager.GetString("jt_rle", resourceCulture);
            }
        }
        
        internal static string jt_seq {
            get {
                return ResourceManager.GetString("jt_seq", resourceCulture);
            }
        }
        
        internal static string jt_setuptabs_con {
            get {
                return ResourceManager.GetString("jt_setuptabs_con", resourceCulture);
            }
        }
        
        internal static string jt_setuptabs_syn {
            get {
                return ResourceManager.GetString("jt_setuptabs_syn", resourceCulture);
            }
        }
        
        internal static string jt_setuptabs_tab {
            get {
                return ResourceManager.GetString("jt_setuptabs_tab", resourceCulture);
            }
        }
        
        internal static string jt_views {
            get {
                return ResourceManager.GetString("jt_views", resourceCulture);
            }
        }
        
        internal static string lea_triggers {
            get {
                return ResourceManager.GetString("lea_triggers", resourceCulture);
            }
        }
        
        internal static string BraterenSetup {
            get {
                return ResourceManager.GetString("BraterenSetup", resourceCulture);
            }
        }
        
        internal static string ObreTixSetup {
            get {
                return ResourceManager.GetString("ObreTixSetup", resourceCulture);
            }
        }
        
        internal static string MaledataForDammer {
            get {
                return ResourceManager.GetString("MaledataForDammer", resourceCulture);
            }
        }
        
        internal static string Maltallsgenerering {
            get {
                return ResourceManager.GetString("Maltallsgenerering", resourceCulture);
            }
        }
        
        internal static string Maltallsgenerering2 {
            get {
                return ResourceManager.GetString("Maltallsgenerering2", resourceCulture);
            }
        }
        
        internal static string Maltallsgenerering3 {
            get {
                return ResourceManager.GetString("Maltallsgenerering3", resourceCulture);
            }
        }
        
        internal static string NAFSetup {
            get {
                return ResourceManager.GetString("NAFSetup", resourceCulture);
            }
        }
        
        internal static string TorveVexProdSetup {
            get {
                return ResourceManager.GetString("TorveVexProdSetup", resourceCulture);
            }
        }
        
        internal static string NTESetup {
            get {
                return ResourceManager.GetString("NTESetup", resourceCulture);
            }
        }
        
        internal static string OppdaterFraISYEiendom {
            get {
                return ResourceManager.GetString("OppdaterFraISYEiendom", resourceCulture);
            }
        }
        
        internal static string BranoTroSetup {
            get {
                return ResourceManager.GetString("BranoTroSetup", resourceCulture);
            }
        }
        
        internal static string Overfør_til_ISY_Park {
            get {
                return ResourceManager.GetString("Overfør_til_ISY_Park", resourceCulture);
            }
        }
        
        internal static string procontry {
            get {
                return ResourceManager.GetString("procontry", resourceCulture);
            }
        }
        
        internal static string promunic {
            get {
                return ResourceManager.GetString("promunic", resourceCulture);
            }
        }
        
        internal static string prozip {
            get {
                return ResourceManager.GetString("prozip", resourceCulture);
            }
        }
        
        internal static string RessursPlangenerering {
            get {
                return ResourceManager.GetString("RessursPlangenerering", resourceCulture);
            }
        }
        
        internal static string BriteVikSetup {
            get {
                return ResourceManager.GetString("BriteVikSetup", resourceCulture);
            }
        }
        
        internal static string ValraTiaSetup {
            get {
                return ResourceManager.GetString("ValraTiaSetup", resourceCulture);
            }
        }
        
        internal static string SK_oko_kobling {
            get {
                return ResourceManager.GetString("SK_oko_kobling", resourceCulture);
            }
        }
        
        internal static string MideroKraftSetup {
            get {
                return ResourceManager.GetString("MideroKraftSetup", resourceCulture);
            }
        }
        
        internal static string SKLProdSetup {
            get {
                return ResourceManager.GetString("SKLProdSetup", resourceCulture);
            }
        }
        
        internal static string SKSNettSetup {
            get {
                return ResourceManager.GetString("SKSNettSetup", resourceCulture);
            }
        }
        
        internal static string SKSProdSetup {
            get {
                return ResourceManager.GetString("SKSProdSetup", resourceCulture);
            }
        }
        
        internal static string SNAPSetup {
            get {
                return ResourceManager.GetString("SNAPSetup", resourceCulture);
            }
        }
        
        internal static string GALVILORSetup {
            get {
                return ResourceManager.GetString("GALVILORSetup", resourceCulture);
            }
        }
        
        internal static string PeltadorSetup {
            get {
                return ResourceManager.GetString("PeltadorSetup", resourceCulture);
            }
        }
        
        internal static string DallenoEnergiSetup {
            get {
                return ResourceManager.GetString("DallenoEnergiSetup", resourceCulture);
            }
        }
        
        internal static string t178rcm_risikokonf {
            get {
                return ResourceManager.GetString("t178rcm_risikokonf", resourceCulture);
            }
        }
        
        internal static string t179rcm_konskonf {
            get {
                return ResourceManager.GetString("t179rcm_konskonf", resourceCulture);
            }
        }
        
        internal static string t180rcm_sannskonf {
            get {
                return ResourceManager.GetString("t180rcm_sannskonf", resourceCulture);
            }
        }
        
        internal static string t181rcm_risikokar {
            get {
                return ResourceManager.GetString("t181rcm_risikokar", resourceCulture);
            }
        }
        
        internal static string t182rcm_besltre {
            get {
                return ResourceManager.GetString("t182rcm_besltre", resourceCulture);
            }
        }
        
        internal static string t233analysekategori {
            get {
                return ResourceManager.GetString("t233analysekategori", resourceCulture);
            }
        }
        
        internal static string Tabelltillegg_ISEY_FDV {
            get {
                return ResourceManager.GetString("Tabelltillegg_ISEY_FDV", resourceCulture);
            }
        }
        
        internal static string TESetup {
            get {
                return ResourceManager.GetString("TESetup", resourceCulture);
            }
        }
        
        internal static string QUAVAVELSetup {
            get {
                return ResourceManager.GetString("QUAVAVELSetup", resourceCulture);
            }
        }
        
        internal static string DorraLixSetup {
            get {
                return ResourceManager.GetString("DorraLixSetup", resourceCulture);
            }
        }
        
        internal static string BrilavikEnergiSetup {
            get {
                return ResourceManager.GetString("BrilavikEnergiSetup", resourceCulture);
            }
        }
        
        internal static string VEASgenerering {
            get {
                return ResourceManager.GetString("VEASgenerering", resourceCulture);
            }
        }
        
        internal static string MIBEDEXSetup {
            get {
                return ResourceManager.GetString("MIBEDEXSetup", resourceCulture);
            }
        }
        
        internal static string QuavonorSetup {
            get {
                return ResourceManager.GetString("QuavonorSetup", resourceCulture);
            }
        }
    }
}
