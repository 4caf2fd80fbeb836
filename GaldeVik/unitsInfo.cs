/*
 * Holds a scale factor and two unit names, and getTextByValue chooses which name to show for a
 * value.
 */
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.Geometry;
using System;

namespace GaldeVik
{
    internal struct unitsInfo
    {
        public double m_dScale;

        public string m_sName1;

        public string m_sName2;

        public static string getTextByValue(double dValue, unitsInfo pInfo)
        {
            // Magnitudes up to and including one take the first name, so 1.0 and -0.5 give
            // m_sName1 and 1.5 gives m_sName2.
            if (Math.Abs(dValue) <= 1.0)
            {
                return pInfo.m_sName1;
            }
            return pInfo.m_sName2;
        }

        /// <summary>
        /// Constructor to create this specific structure
        /// </summary>
        public unitsInfo(double dScale, string sName1, string sName2)
        {
            m_dScale = dScale;
            m_sName1 = sName1;
            m_sName2 = sName2;
        }
    }
}
