/*
 * When a new cadrule object is created, reads the template file and rule id from the first cadrule
 * row. It then runs three template scans over this object, passed by reference: blocks, then
 * layers, then block attributes.
 */
using CommonLibraries.DatabaseManager ;

namespace FDVSQL.Objektklasser
{
    public class Cadrule : cISYObject
    {

        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            base.NewObject(sParent, scat, call_node);

            // Scan a template and populate new row with results
            string tempFile = ds_object.Tables["cadrule"].Rows[0]["fsdraw_id_template"].ToString();
            string rule_id = ds_object.Tables["cadrule"].Rows[0]["cadrule_id"].ToString();

            // this cannot be passed by ref, so a local holding the same reference is passed
            // instead.
            cObject o_object = this;

            cCadObject.GenerateFromScan(activeconn, ref o_object, tempFile, rule_id, "GenerateFromScan_Blocks");

            cCadObject.GenerateFromScan(activeconn, ref o_object, tempFile, rule_id, "GenerateFromScan_Layers");

            cCadObject.GenerateFromScan(activeconn, ref o_object, tempFile, rule_id, "GenerateFromScan_BlockAttrib");
        }

        public Cadrule(DatabaseHandler conn, string s_cat_in, cNodeType jtnode)
            : base(conn, s_cat_in, jtnode)
        {
        }
    }
}
