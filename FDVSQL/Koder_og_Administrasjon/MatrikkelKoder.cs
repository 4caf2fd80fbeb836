/*
 * Holds two static methods: a private table lookup that returns null and a public update method
 * with an empty body.
 */
using System.Data;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using WelriLix;
using FDVLib;

namespace FDVSQL.Koder_og_Administrasjon
{
    public class MatrikkelKoder
    {
        /// <summary>
        /// Returns null in every case, so callers get no table, not an empty one.
        /// </summary>
        private static DataTable HentAlleMatrikkelKoder()
        {
            
            return null;
        }

        /// <summary>
        /// Empty body: calling it changes nothing.
        /// </summary>
        public static void OppdaterBygningsTypeKoder()
        {
        }
    }

    
}
