/*
 * Property form for cleaning teams, built on the base object form. Saving goes through the base
 * save and, only when that succeeds and the form's category table has at least one row, reloads
 * the form through GetData with that row's mworkshop_code, so the displayed values match what was
 * stored.
 */
using System;
using FDVUserMessage;
using FDVLib;
using CommonLibraries.DatabaseManager;
using FDVSQL;


namespace QuadaNix.Egenskapsbilder
{
    /// <summary>
    /// Formen for Egenskapsbilde for renholdslag
    /// </summary>
    public class CleaningTeamUI : cObjectForm
    {
        private cNodeType nodeType;
        public CleaningTeamUI(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            nodeType = jtnode;
        }

        public override bool Save()
        {
            bool success = false;
            try
            {
                success = base.Save();

                if (success)
                {
                    // kall opp GetData igjen for å få oppdatert data.
                    if (FormDataSet.Tables[FormCategory]?.Rows.Count > 0)
                    {
                        this.GetData(FormDataSet.Tables[FormCategory].Rows[0]["mworkshop_code"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from saving or reloading is shown to the user instead of
                // propagating, and the save is then reported as failed.
                cUserMessage.ShowMessage(ex.Message);
                success = false;
            }
            return success;
        }

        public override bool GetData(string s_nodecode)
        {
            return base.GetData(s_nodecode);
        }
    }
}
