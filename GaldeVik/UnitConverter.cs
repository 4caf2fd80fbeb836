using Teigha.DatabaseServices;

namespace GaldeVik
{
    /// <summary>Converts a drawing's insertion units (Insunits) to meters.</summary>
    internal static class UnitConverter
    {
        /// <summary>The length of one drawing unit in meters; undefined or unknown units count as millimeters.</summary>
        public static double ToMeters(UnitsValue units)
        {
            switch (units)
            {
                case UnitsValue.Inches: return 0.0254;
                case UnitsValue.Feet: return 0.3048;
                case UnitsValue.Miles: return 1609.344;
                case UnitsValue.Millimeters: return 0.001;
                case UnitsValue.Centimeters: return 0.01;
                case UnitsValue.Meters: return 1.0;
                case UnitsValue.Kilometers: return 1000.0;
                default: return 0.001;
            }
        }
    }
}
