/*
 * Plain mutable data holder with three string fields and two double fields, no behavior.
 */
namespace FDVSQL
{
    public class PersRes
    {
        public string firma_k;
        public string person_k;
        public string pers_kat;
        public double timer_est;
        public double timer;
    }
}
