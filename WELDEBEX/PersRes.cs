/*
 * Plain data holder with three string and two double fields, no behavior.
 */
namespace WELDEBEX
{
    public class PersRes
    {
        /// <summary>
        /// Unassigned strings stay null; unassigned doubles stay zero.
        /// </summary>
        public string firma_k;
        public string person_k;
        public string pers_kat;

        public double timer_est;
        public double timer;
    }
}
