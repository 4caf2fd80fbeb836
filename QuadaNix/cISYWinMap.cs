using System;

using FDVSQL;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using Isy.Nis.WinMapLink;

namespace QuadaNix
{

    /// <summary>
    /// This class is intended to provide a number of methods that will support the interface between IDAFDVGen and WinMap/TekØk available from ISY.
    /// These methods are called during application start up (class IDAFDVGenForm), when displaying node (class FormWindow) and when performing various operations against the archive idavalg server (class IDAFDVGenUserControl).
    /// The methods ensure, for example, that WinMap is on and the database it is running with is actually open in IDAFDVGen, that TekØk/WinMap objects are displayed when a node (asset) is opened, etc.
    /// This class uses an unmanaged C++ Windows DLL class library named IsyWinMapLink.dll which is prepared by and available from ISY. 
    /// The DLL relies on the Active Template Library (ATL) for COM code in C++ and it must be installed as a prerequisite: VC2008ATLx86, search results for ATL60.DLL in this document: http://www.microsoft.com/en-us/download/confirmation.aspx?id=3387.
    /// This solution could have been accomplished using the Microsoft.VisualBasic.Interaction.GetObject and CreateObject methods, but according to ISY we will be better off with this solution in the long run.
    /// </summary>
    public class cISYWinMap
    {
        /// <summary>
        /// One link is shared by the whole process. Every failure path sets it to null, so the next
        /// call to OpenWinMapLink builds a new one.
        /// </summary>
        private static TekOkWinMapConnection winMapLink = null;

        /// <summary>
        /// This method determines if the TekØk/WinMap interface is enabled in the IDAFDVGen configuration file.
        /// </summary>
        /// <returns>Boolean true or false.</returns>
        private static bool IsWinMapLinkEnabled()
        {
            bool b_IsWinMapLinkEnabled;
            // Only "J" enables the link, in either case. Every other value disables it.
            string s_WinMapLink = cStartData.GetJTParameter("WinMapLink").ToUpper();

            if (s_WinMapLink == "J")
            {
                b_IsWinMapLinkEnabled = true;
            }
            else
            {
                b_IsWinMapLinkEnabled = false;
            }

            return b_IsWinMapLinkEnabled;

        }

        /// <summary>
        /// This method will open a connection between IDAFDVGen and WinMap/TekØk if the connection isn't already open. It will check if the source database in WinMap/TekØk is open, and connect to that source database if it is not open. Likewise, it will then check if the destination database in WinMap/TekØk is open, and it will also connect to that destination database if the connection isn't open.
        /// </summary>
        /// <returns>
        /// Boolean true if the WinMap link is (or becomes) open or false if an error occurs.
        /// This method is called from DisplayObject, InsertWorkOrder, UpdateWorkOrder, and DeleteWorkOrder.
        /// </returns>
        private static bool OpenWinMapLink()
        {
            // Attempt a number of times in case the first attempt isn't successful.
            for (int i = 1; i <= 2; i++)
            {
                string errorMessage = "";

                // At most two attempts are made. An exception on the first attempt drops the link
                // so the second attempt starts from a new connection. An exception on the second
                // attempt is shown to the user and the method returns false.
                try
                {
                    // If a WinMap link hasn't been established, allocate memory for one - these lines should only be executed once per IDAFDVGen session .
                    if (cISYWinMap.winMapLink == null)
                    {
                        errorMessage = "Kan ikke åpne en forbindelse til TekØk/WinMap.";
                        cISYWinMap.winMapLink = new TekOkWinMapConnection();
                        if (cISYWinMap.winMapLink == null)
                        {
                            cUserMessage.ShowMessage(errorMessage);
                            return false;
                        }
                    }

                    // The source is opened before the destination. Each is opened only when it is
                    // not already open, so repeated calls reuse open databases.
                    if (!winMapLink.SourceOpen)
                    {
                        string winMapLinkSourceConnection;
                        
                        // The following case is intended to be returned for testing reasons.
                        if ((cStartData.WinMapLinkSourceConnection).Length > 0)
                        {
                            // A non-empty cStartData value takes precedence over the configuration
                            // parameter.
                            winMapLinkSourceConnection = cStartData.WinMapLinkSourceConnection;
                        }
                        else
                        {
                            winMapLinkSourceConnection = cStartData.GetJTParameter("WinMapLinkSourceConnection");
                        }

                        errorMessage = "Kan ikke åpne en forbindelse til følgende TekØk/WinMap \"source\" database: " + winMapLinkSourceConnection;
                        
                        // Attempt to open a TekØk/WinMap "source" database based on the "SourceConnection" value in the IDAFDVGen run configuration file.
                        winMapLink.SourceConnection = winMapLinkSourceConnection;
                        // Assigning SourceConnection is the open attempt. SourceOpen is read again
                        // to see whether it succeeded.
                        if (!winMapLink.SourceOpen)
                        {
                            cUserMessage.ShowMessage(errorMessage);
                            return false;
                        }
                    }

                    if (!winMapLink.DestinationOpen)
                    {
                        string winMapLinkDestConnection;

                        // The following case is intended to be returned for testing reasons.
                        if ((cStartData.WinMapLinkDestConnection).Length > 0)
                        {
                            winMapLinkDestConnection = cStartData.WinMapLinkDestConnection;
                        }
                        else
                        {
                            winMapLinkDestConnection = cStartData.GetJTParameter("WinMapLinkDestConnection");
                        }

                        errorMessage = "Kan ikke åpne en forbindelse til følgende TekØk/WinMap \"destination\" database: " + winMapLinkDestConnection;
                        
                        // Attempt to open a TekØk/WinMap "destination" database based on the "DestinationConnection" value in the IDAFDVGen run configuration file.
                        winMapLink.DestinationConnection = winMapLinkDestConnection;
                        if (!winMapLink.DestinationOpen)
                        {
                            cUserMessage.ShowMessage(errorMessage);
                            return false;
                        }
                    }

                    // Reached only when both source and destination are open.
                    return true;
                }
                catch (Exception ex)
                {
                    // If an exception occurs on the 1st attempt, this sets the WinMap link to null so that the 2nd attempt will reinitialize the link and hopefully be successful.
                    if (i == 1)
                    {
                        cISYWinMap.winMapLink = null;
                    }
                    else
                    {
                        cUserMessage.ShowMessage(ex.Message + " " + errorMessage);
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This method is called before executing any of the other methods that require a TekØk/WinMap connection. Those other methods will typically return null and the WinMap link will be closed (i.e., winMapLink will be assigned the value of null) if they discover that the map is not running.
        /// </summary>
        /// <returns>Boolean true if WinMap is still running, false if it is not.</returns>
        private static bool WinMapIsRunning()
        {
            // A link that was never created counts as not running.
            if ((cISYWinMap.winMapLink == null) || (!cISYWinMap.winMapLink.MapIsRunning))
            {
                cUserMessage.ShowMessage("ISY WinMap kjører ikke - vennligst start ISY WinMap.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The DRAVORIAID and the TEKOKID generally refer to the same object, but the value of the first usually equals the value of the latter plus 10,000,000.
        /// </summary>
        /// <param name="dravoRiaId">ID of a WorkOrder or Equipment object in IDAFDVGen that is also available in ISY WinMap.</param>
        /// <returns>The TekØk ID number of the point based on DRAVORIAID and 10,000,000.</returns>
        private static int GetTekOkIdFromDravoRiaId(int dravoRiaId)
        {
            // For example, 10000123 gives 123. Values at or below 10,000,000 are returned
            // unchanged.
            if (dravoRiaId > 10000000)
            {
                return dravoRiaId - 10000000;
            }
            
            return dravoRiaId;
        }

        /// <summary>
        /// This method attempts to identify the WinMap GIS ID number of a WorkOrder or Equipment object in IDAFDVGen based on its corresponding TEKOKID. Both IDs should refer to the same object in WinMap. 
        /// </summary>
        /// <param name="tekOkId">ID of a WorkOrder or Equipment object in IDAFDVGen that is also available in ISY WinMap.</param>
        /// <returns>The GIS ID number from WinMap based on TekØk ID or -1 if WinMap does not contain a corresponding GIS ID.</returns>
        private static int GetGisIdFromTekOkId(int tekOkId)
        {
            string errorMessage = "";
            int gisId = -1;

            // The WinMap method invoked in the following line returns value -1 if it doesn't find a corresponding GIS-ID for the specified TekØk ID.
            try
            {
                // Passed by ref because the call requires it. The value it receives is not used.
                string s_Null = null;
                errorMessage = "Exception fra metode TekOkWinMapConnection.GetGISIDFromTekOkID(): ";
                winMapLink.GetGISIDFromTekOkID(tekOkId, ref gisId, ref s_Null);
                return gisId;
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(errorMessage + ex.Message);
                // gisId still holds -1 unless the call set it before throwing, so callers treat
                // the failure as "not found".
                return gisId;
            }
        }

        /// <summary>
        /// This method is called when the button "Vis i WinMap" is pressed when a node object is displayed (e.g. from clicking on the plus sign next to a node).
        /// </summary>
        /// <param name="objectId">ID value of an Equipment or WorkOrder object in IDAFDVGen.</param>
        public static void DisplayObject(int objectId)
        {
            string errorMessage = "";
            
            try
            {
                if (!IsWinMapLinkEnabled())
                {
                    return;
                }

                if (!OpenWinMapLink())
                {
                    return;
                }

                // The run-time value of the objectId parameter may not refer to an Equipment or to a WorkOrder object (utilisation points etc.) in WinMap. If it is not found, the method will just return and not abort.
                if (objectId <= 10000000)
                {
                    // Ids at or below 10,000,000 have no map counterpart. The user is told and
                    // nothing is marked.
                    string equipmentName = cExternalData.GetExternalEquipmentName(objectId.ToString());
                    cUserMessage.ShowMessage("Det finnes ikke noe objekt å vise i ISY WinMap for følgende node: " + equipmentName);
                    return;
                }

                int tekOkId = cISYWinMap.GetTekOkIdFromDravoRiaId(objectId);

                // Only objects the map knows are marked. -1 means the map has no GIS id for them.
                if (GetGisIdFromTekOkId(tekOkId) == -1)
                {
                    string equipmentName = cExternalData.GetExternalEquipmentName(objectId.ToString());
                    cUserMessage.ShowMessage("Det finnes ikke noe objekt å vise i ISY WinMap for følgende node: " + equipmentName);
                    return;
                }
                
                // The map is checked only after the id lookup, just before MarkObject needs it.
                if (!WinMapIsRunning())
                {
                    return;
                }
                
                errorMessage = "Exception fra metode TekOkWinMapConnection.MarkObject(): ";
                winMapLink.MarkObject(tekOkId, true, true);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(errorMessage + ex.Message);
                // Dropping the link makes the next call reconnect instead of reusing a broken
                // connection.
                cISYWinMap.winMapLink = null;
            }
        }

        /// <summary>
        /// This method is called when a new WorkOrder object is created in IDAFDVGen. The appropriate TekØk ID is derived from the ID of the associated Equipment object before the work order point is created in TekØk/WinMap.
        /// </summary>
        /// <param name="objectId">ID value of the Equipment (parent) object.</param>
        /// <param name="workOrderId">ID value of the WorkOrder object.</param>
        public static void InsertWorkOrder(int objectId, int workOrderId)
        {
            string errorMessage = "";

            try
            {
                if (!IsWinMapLinkEnabled())
                {
                    return;
                }

                if (!OpenWinMapLink())
                {
                    return;
                }

                // Equipment with no map counterpart is skipped silently here, unlike in
                // DisplayObject.
                if (objectId <= 10000000)
                {
                    return;
                }

                int tekOkId = GetTekOkIdFromDravoRiaId(objectId);
                errorMessage = "Exception fra metode TekOkWinMapConnection.CreatePoint(): ";
                // The work-order point is placed at the parent equipment's TekØk id in layer
                // "GIS_ARBEIDSORDRE", with DRAVORIAID set to the work order id.
                winMapLink.CreatePoint("GIS_ARBEIDSORDRE", tekOkId, 4, "DRAVORIAID", workOrderId);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(errorMessage + ex.Message);
                cISYWinMap.winMapLink = null;
            }
        }

        /// <summary>
        /// This method is called when a WorkOrder object is updated in IDAFDVGen.
        /// </summary>
        /// <param name="objectId">ID value of Equipment (parent) object.</param>
        public static void UpdateWorkOrder(int objectId)
        {
            string errorMessage = "";

            try
            {
                if (!IsWinMapLinkEnabled())
                {
                    return;
                }

                if (!OpenWinMapLink())
                {
                    return;
                }

                if (objectId <= 10000000)
                {
                    return;
                }

                // The map is refreshed only when the parent equipment exists there.
                if (GetGisIdFromTekOkId(GetTekOkIdFromDravoRiaId(objectId)) != -1)
                {
                    errorMessage = "Exception fra metode TekOkWinMapConnection.UpdateMap(): ";                    
                    winMapLink.UpdateMap();                    
                }
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(errorMessage + ex.Message);
                cISYWinMap.winMapLink = null;
            }
        }

        /// <summary>
        /// This method is called when a WorkOrder object is deleted in IDAFDVGen.
        /// </summary>
        /// <param name="objectId">ID value of Equipment (parent) object.</param>
        /// <param name="workOrderId">ID value of WorkOrder object.</param>
        public static void DeleteWorkOrder(int objectId, int workOrderId)
        {
            string errorMessage = "";

            try
            {
                if (!IsWinMapLinkEnabled())
                {
                    return;
                }

                if (!OpenWinMapLink())
                {
                    return;
                }

                if (objectId <= 10000000)
                {
                    return;
                }

                errorMessage = "Exception fra metode TekOkWinMapConnection.DeleteObject(): ";
                // The point is found by the work order id alone. objectId only decides whether to
                // try.
                winMapLink.DeleteObject("GIS_ARBEIDSORDRE", "DRAVORIAID", workOrderId);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(errorMessage + ex.Message);
                cISYWinMap.winMapLink = null;
            }
        }
    }
}
