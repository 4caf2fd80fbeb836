namespace FDVSQL
{
    /// <summary>
    /// The names under which the objects keep cRelTables' data tables in their data sets: each is
    /// the name of the table or view it is read from (or, for objekt_rel_tekst, of the image or
    /// document half of it, as cOrder names them).
    /// </summary>
    public partial class cRelTables
    {
        public static string Table_t45reserve_del { get { return "t45reserve_del"; } }
        public static string Table_t45reserve_del_pa_lager { get { return "t45reserve_del_pa_lager"; } }
        public static string Table_t10bestillings_linje { get { return "t10bestillings_linje"; } }
        public static string Table_t135ressurser_used_resdel { get { return "t135ressurser_used_resdel"; } }
        public static string Table_t135ressurser_planned { get { return "t135ressurser_planned"; } }
        public static string Table_t135ressurser_used { get { return "t135ressurser_used"; } }
        public static string Table_t186ant_js_ressurser_r { get { return "t186ant_js_ressurser_r"; } }
        public static string Table_resdelbruk_planlagt { get { return "resdelbruk_planlagt"; } }
        public static string Table_resdelbruk_brukt { get { return "resdelbruk_brukt"; } }
        public static string Table_objekt_rel_tekst_i { get { return "objekt_rel_tekst_i"; } }
        public static string Table_objekt_rel_tekst_d { get { return "objekt_rel_tekst_d"; } }
    }
}
