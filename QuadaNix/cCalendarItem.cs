/*
 * Writes a one-event vCalendar file for the chosen node's date into the temp folder, with the node
 * name as the summary and a fixed time window in UTC.
 */
using System.IO;
using FDVSQL;
using FDVLib;

namespace QuadaNix
{
    public class cCalendarItem
    {
        public void CreateCalendarFile(cNodeType chosennode)
        {
            string sTempFile = cStartData.JTTempPath + "\\NewCalendar.vcs";
            // The delete is needed because the writer opens in append mode; without it a new event
            // would follow the old content in the same file.
            if (File.Exists(sTempFile))
            {
                File.Delete(sTempFile);
            }
            StreamWriter sqlfil = new StreamWriter(sTempFile, true);
            // Month and day pad to two digits, so month 3 and day 5 give 0305 after the year; the
            // suffix fixes the start at 08:00:34 UTC, and the next line ends it at 15:00:34 UTC.
            string sDateStart = chosennode.NodeDate.Year.ToString() + chosennode.NodeDate.Month.ToString("00") + chosennode.NodeDate.Day.ToString("00") + "T080034Z";
            string sDateEnd = chosennode.NodeDate.Year.ToString() + chosennode.NodeDate.Month.ToString("00") + chosennode.NodeDate.Day.ToString("00") + "T150034Z";


            sqlfil.WriteLine("BEGIN:VCALENDAR");
            sqlfil.WriteLine("BEGIN:VEVENT");
            sqlfil.WriteLine("SUMMARY:" + chosennode.NodeName );
            sqlfil.WriteLine("DESCRIPTION:For tilgang til jobben - klikk på følgende link");
            sqlfil.WriteLine("DTSTART:" + sDateStart);
            sqlfil.WriteLine("DTEND:" + sDateEnd);
            sqlfil.WriteLine("END:VEVENT");
            sqlfil.WriteLine("END:VCALENDAR");
            sqlfil.Close();



        }
    }
}
