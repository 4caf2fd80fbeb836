/*
 * Holds one risk matrix row as strings, copied from the risikopar, kons, sanns, karakter and
 * redfaktor columns of a DataRow. AnalysisCategory is not read from the row and stays null until
 * set.
 */
using System.Data;

namespace FDVLib
{
    public class cRiskMatrixElement
    {
        private string s_riskparam;
        private string s_riskkons;
        private string s_risksanns;
        private string s_riskkarakter;
        private string s_riskreduksjon;
        private string s_analysekat;

        public string AnalysisCategory
        {
            get { return s_analysekat; }
            set { s_analysekat = value; }
        }

        public string RiskRedParam
        {
            get { return s_riskreduksjon; }
            set { s_riskreduksjon = value; }
        }

        public string RiskGrade
        {
            get { return s_riskkarakter; }
            set { s_riskkarakter = value; }
        }

        public string RiskProbability
        {
            get { return s_risksanns; }
            set { s_risksanns = value; }
        }

        public string RiskConsequence
        {
            get { return s_riskkons; }
            set { s_riskkons = value; }
        }

        public string RiskParameter
        {
            get { return s_riskparam; }
            set { s_riskparam = value; }
        }

        /// <summary>
        /// Columns are read in order inside a try whose catch is empty. A missing column therefore
        /// leaves that field and the ones after it null without raising an error, and DBNull values
        /// become empty strings.
        /// </summary>
        public cRiskMatrixElement(DataRow row)
        {
            try
            {
                s_riskparam = row["risikopar"].ToString();
                s_riskkons = row["kons"].ToString();
                s_risksanns = row["sanns"].ToString();
                s_riskkarakter = row["karakter"].ToString();
                s_riskreduksjon = row["redfaktor"].ToString();
            }
            catch
            {

            }
        }
    }
}
