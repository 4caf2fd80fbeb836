/*
 * Writes a minimal vCalendar file holding one event for the chosen node into the temp folder. The
 * event uses the node's name as summary and spans 08:00:34 to 15:00:34 UTC on the node's date.
 */
using System.IO;
using JTDBConn;
using WELDEBEX;
using JTLib;

namespace SeldaNex
{
    public class cCalendarItem
    {
        public void CreateCalendarFile(cNodeType chosennode)
        {
            string s_tempfile = cStartData.JTTempPath + "\\NewCalendar.vcs";

            // The writer opens in append mode, so the old file is deleted first to keep a single
            // event in it.
            if (System.IO.File.Exists(s_tempfile))
            {
                System.IO.File.Delete(s_tempfile);
            }

            System.IO.StreamWriter dataFile = new System.IO.StreamWriter(s_tempfile, true);
            // Month and day are padded to two digits, so month 3 and day 7 become 03 and 07.
            string stName = chosennode.NodeDate.Year.ToString() + chosennode.NodeDate.Month.ToString("00") + chosennode.NodeDate.Day.ToString("00") + "T080034Z";
            string endtName = chosennode.NodeDate.Year.ToString() + chosennode.NodeDate.Month.ToString("00") + chosennode.NodeDate.Day.ToString("00") + "T150034Z";

            dataFile.WriteLine("BEGIN:VCALENDAR");
            dataFile.WriteLine("BEGIN:VEVENT");
            dataFile.WriteLine("SUMMARY:" + chosennode.NodeName);
            dataFile.WriteLine("DESCRIPTION:For tilgang til jobben - klikk på følgende link");
            dataFile.WriteLine("DTSTART:" + stName);
            dataFile.WriteLine("DTEND:" + endtName);
            dataFile.WriteLine("END:VEVENT");
            dataFile.WriteLine("END:VCALENDAR");

            dataFile.Close();

        }//CreateCalendarFile
    }//class cCalendarItem
}//namespace
