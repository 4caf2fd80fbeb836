/*
 * Holds one parsed index row, with Year and Month derived from TimeCode on each read.
 */
namespace KpiIntegration
{
    internal class KpiEntity
    {
        public string GroupName { get; internal set; }

        public double IndexValue { get; internal set; }

        public string StatisticName { get; internal set; }

        public string TimeCode { get; internal set; }

        /// <summary>
        /// Parses the first four characters of a seven-character TimeCode, giving 2014 for 2014-07.
        /// A null or differently sized code gives 0.
        /// </summary>
        public int Year
        {
            get
            {
                var year = 0;

                // 2014-07
                if (TimeCode != null && TimeCode.Length == 7)
                {
                    year = int.Parse(TimeCode.Substring(0, 4));
                }

                return year;
            }
        }

        /// <summary>
        /// Parses the two characters after the separator, so 2014-07 gives 7. A null or
        /// non-seven-character code gives 0.
        /// </summary>
        public int Month
        {
            get
            {
                var month = 0;

                // 2014-07
                if (TimeCode != null && TimeCode.Length == 7)
                {
                    month = int.Parse(TimeCode.Substring(5, 2));
                }

                return month;
            }
        }
    }
}
