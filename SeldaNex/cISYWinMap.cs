/*
 * Links objects and work orders to an external map through one shared static map-link connection.
 * Each public method first checks the WinMapLink parameter, then opens or reuses the shared
 * connection and its source and destination databases. It skips ids of 10000000 or less and
 * converts the remaining ids by subtracting 10000000 before calling the link. Errors are shown to
 * the user rather than thrown, and an exception in a public method drops the shared connection so
 * that the next call builds a new one.
 */
using System;
using System.Windows.Forms;
using WELDEBEX;
using JTUserMessage;
using JTLib;
using Isy.Nis.WinMapLink;

namespace SeldaNex
{
    /// <summary>
    /// All members are static and share winMapLink; null there means no connection yet, or one that
    /// was discarded after an error.
    /// </summary>
    public class cISYWinMap
    {
        /************************************
        * PRIVATE METHODS AND VARIABLES
        ************************************/

        private static Isy.Nis.WinMapLink.TekOkWinMapConnection winMapLink = null;

        /// <summary>
        /// Enabled only when the WinMapLink parameter is J, in either letter case; any other value
        /// makes every public method return at once.
        /// </summary>
        private static bool IsWinMapLinkEnabled()
        {
            string wmlString = cStartData.GetJTParameter("WinMapLink");
            bool isEnabled = (wmlString.ToUpper() == "J");
            return isEnabled;
        }

        /// <summary>
        /// Makes up to two attempts. An exception on the first attempt discards the shared
        /// connection, and the loop starts again with a new one. An exception on the second attempt
        /// shows the error together with msg, which names the step that was running. Failures that
        /// don't throw show msg and return false at once, without a second attempt.
        /// </summary>
        private static bool OpenWinMapLink()
        {
            string msg = "";

            for (int tries = 1; tries <= 2; tries++)
            {
                msg = "";
                try
                {
                    // Open TekOkWinMapConnection.

                    if (winMapLink == null)
                    {
                        msg = "Kan ikke åpne en forbindelse til TekØk/WinMap.";
                        winMapLink = new Isy.Nis.WinMapLink.TekOkWinMapConnection();
                        if (winMapLink == null)
                        {
                            cUserMessage.ShowMessage(msg);
                            return false;
                        }
                    }

                    // Open database connections.

                    if (!winMapLink.SourceOpen)
                    {
                        string sourceConn = "";
                        // A connection string held in the start data takes precedence, and the JT
                        // parameter is used only when that string is empty; the destination below
                        // follows the same rule.
                        if (cStartData.WinMapLinkSourceConnection.Length > 0)
                        {
                            sourceConn = cStartData.WinMapLinkSourceConnection;
                        }
                        else
                        {
                            sourceConn = cStartData.GetJTParameter("WinMapLinkSourceConnection");
                        }
                        
                        msg = "Kan ikke åpne en forbindelse til følgende TekØk/WinMap \"source\" database: " + sourceConn;
                        // SourceOpen is read back straight after the assignment to learn whether
                        // the connection opened.
                        winMapLink.SourceConnection = sourceConn;
                        if (!winMapLink.SourceOpen)
                        {
                            cUserMessage.ShowMessage(msg);
                            return false;
                        }
                    }

                    if (!winMapLink.DestinationOpen)
                    {
                        string destConn = "";
                        if (cStartData.WinMapLinkDestConnection.Length > 0)
                        {
                            destConn = cStartData.WinMapLinkDestConnection;
                        }
                        else
                        {
                            destConn = cStartData.GetJTParameter("WinMapLinkDestConnection");
                        }
                        
                        msg = "Kan ikke åpne en forbindelse til følgende TekØk/WinMap \"destination\" database: " + destConn;
                        winMapLink.DestinationConnection = destConn;
                        if (!winMapLink.DestinationOpen)
                        {
                            cUserMessage.ShowMessage(msg);
                            return false;
                        }
                    }

                    return true;
                }
                    
                catch (Exception exc)
                {
                    if (tries == 1)
                    {
                        // Hvis exception er kastet, må verdien av winMapLink settes til null.
                        winMapLink = null;
                    }
                    else
                    {
                        cUserMessage.ShowMessage(exc.Message + " " + msg);
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Called only by DisplayObject, after the GIS lookup; the work order methods call the link
        /// without this check.
        /// </summary>
        private static bool WinMapIsRunning()
        {
            if (winMapLink == null || !winMapLink.MapIsRunning)
            {
                cUserMessage.ShowMessage("ISY WinMap kjører ikke - vennligst start ISY WinMap.");
                return false;
            }
            return true;
        }

        private static int GetTekOkIdFromDravoRiaId(int dravoRiaId)
        {
            // Ids above 10000000 lose that offset, e.g. 10000123 becomes 123. Smaller ids pass
            // through unchanged, although every public caller has already returned for those.
            int tekOkId = (dravoRiaId <= 10000000? dravoRiaId : dravoRiaId - 10000000);
            return tekOkId;
        }

        /// <summary>
        /// gisId starts at -1 and is returned as the link left it; callers treat -1 as meaning no
        /// map object. Exceptions are shown, not thrown.
        /// </summary>
        private static int GetGisIdFromTekOkId(int tekOkId)
        {
            string msg = "";
            int gisId = -1;
            try
            {
                // Find GIS ID.
                string strMsg = null;
                msg = "Exception fra metode TekOkWinMapConnection.GetGISIDFromTekOkID(): ";
                winMapLink.GetGISIDFromTekOkID(tekOkId, ref gisId, ref strMsg);
                return gisId;
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(msg + exc.Message);
                return gisId;
            }
        }

        /************************************
        * PUBLIC METHODS
        ************************************/

        public static void DisplayObject(int objectId)
        {
            string msg = "";
            try
            {
                // Stops without a message when the link is disabled; when it can't be opened,
                // OpenWinMapLink has already shown one.
                if (!IsWinMapLinkEnabled()) return;

                if (!OpenWinMapLink()) return;             

                // Ids at or below 10000000 are reported as having nothing to show, using the
                // equipment name from external data.
                if (objectId <= 10000000)
                {
                    // Ikke et objekt.
                    string equipName = cExternalData.GetExternalEquipmentName(objectId.ToString());
                    cUserMessage.ShowMessage("Det finnes ikke noe objekt å vise i ISY WinMap for følgende node: " + equipName);
                    return;
                }

                int tekOkId = GetTekOkIdFromDravoRiaId(objectId);

                int gisId = GetGisIdFromTekOkId(tekOkId);

                if (gisId == -1)
                {
                    string equipName = cExternalData.GetExternalEquipmentName(objectId.ToString());
                    cUserMessage.ShowMessage("Det finnes ikke noe objekt å vise i ISY WinMap for følgende node: " + equipName);
                    return;
                }
                
                if (!WinMapIsRunning()) return;

                // Marker the object in ISY WinMap.
                msg = "Exception fra metode TekOkWinMapConnection.MarkObject(): ";
                // msg is set just before the call so that the catch names the call that failed.
                winMapLink.MarkObject(tekOkId, true, true);
            }

            catch (Exception exc)
            {
                cUserMessage.ShowMessage(msg + exc.Message);
                // Dropping the shared connection makes OpenWinMapLink build a new one on the next
                // call; the other public methods do the same.
                winMapLink = null;
            }
        }

        /// <summary>
        /// Unlike DisplayObject, it neither looks up a GIS id nor checks that the map is running
        /// before creating the point.
        /// </summary>
        public static void InsertWorkOrder(int objectId, int workOrderId)
        {
            string msg = "";
            try
            {
                if (!IsWinMapLinkEnabled()) return;

                if (!OpenWinMapLink()) return;             

                if (objectId <= 10000000)
                {
                    // Ikke et objekt.
                    return;
                }

                int tekOkId = GetTekOkIdFromDravoRiaId(objectId);

                // Insert arbeidsordre.
                msg = "Exception fra metode TekOkWinMapConnection.CreatePoint(): ";
                // Creates a point in layer GIS_ARBEIDSORDRE for the object, tagged with the work
                // order id in DRAVORIAID so DeleteWorkOrder can find it later.
                int id = winMapLink.CreatePoint("GIS_ARBEIDSORDRE", tekOkId, 4, "DRAVORIAID", workOrderId);
            }

            catch (Exception exc)
            {
                cUserMessage.ShowMessage(msg + exc.Message);
                winMapLink = null;
            }
        }

        /// <summary>
        /// Takes no work order id: it only asks the link to refresh the map, and only when the
        /// object has a GIS id. An id of -1 skips the refresh without any further message.
        /// </summary>
        public static void UpdateWorkOrder(int objectId)
        {
            string msg = "";
            try
            {
                if (!IsWinMapLinkEnabled()) return;

                if (!OpenWinMapLink()) return;             

                if (objectId <= 10000000)
                {
                    // Ikke et objekt.
                    return;
                }

                int tekOkId = GetTekOkIdFromDravoRiaId(objectId);

                int gisId = GetGisIdFromTekOkId(tekOkId);

                if (gisId != -1)
                {
                    msg = "Exception fra metode TekOkWinMapConnection.UpdateMap(): ";
                    winMapLink.UpdateMap();
                }
            }

            catch (Exception exc)
            {
                cUserMessage.ShowMessage(msg + exc.Message);
                winMapLink = null;
            }
        }

        public static void DeleteWorkOrder(int objectId, int workOrderId)
        {
            string msg = "";
            try
            {
                if (!IsWinMapLinkEnabled()) return;

                if (!OpenWinMapLink()) return;             

                if (objectId <= 10000000)
                {
                    // Ikke et objekt.
                    return;
                }

                // Delete arbeidsordre.
                msg = "Exception fra metode TekOkWinMapConnection.DeleteObject(): ";
                // Deletes by DRAVORIAID, the same key used in InsertWorkOrder; objectId is only
                // used to skip ids that are not objects.
                bool result = winMapLink.DeleteObject("GIS_ARBEIDSORDRE", "DRAVORIAID",  workOrderId);
            }

            catch (Exception exc)
            {
                cUserMessage.ShowMessage(msg + exc.Message);
                winMapLink = null;
            }
        }
    }
}
