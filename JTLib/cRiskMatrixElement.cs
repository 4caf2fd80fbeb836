/*
 * Holds one row of risk matrix data as strings, copied from a DataRow by the constructor and
 * exposed through read-write properties.
 */
namespace JTLib
{
    using System.Data;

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
            get => this.s_analysekat;
            set => this.s_analysekat = value;
        }

        public string RiskRedParam
        {
            get => this.s_riskreduksjon;
            set => this.s_riskreduksjon = value;
        }

        public string RiskGrade
        {
            get => this.s_riskkarakter;
            set => this.s_riskkarakter = value;
        }

        public string RiskProbability
        {
            get => this.s_risksanns;
            set => this.s_risksanns = value;
        }

        public string RiskConsequence
        {
            get => this.s_riskkons;
            set => this.s_riskkons = value;
        }

        public string RiskParameter
        {
            get => this.s_riskparam;
            set => this.s_riskparam = value;
        }

        /// <summary>
        /// Reads five columns in order. If one is missing, the exception is caught and that field
        /// and all later ones stay null. DBNull values become "". AnalysisCategory is not read from
        /// the row and can only be filled through its setter.
        /// </summary>
        public cRiskMatrixElement(DataRow row)
        {
            try
            {
                this.s_riskparam = row["risikopar"].ToString();
                this.s_riskkons = row["kons"].ToString();
                this.s_risksanns = row["sanns"].ToString();
                this.s_riskkarakter = row["karakter"].ToString();
                this.s_riskreduksjon = row["redfaktor"].ToString();
            }
            catch { }
        }

    }
}
