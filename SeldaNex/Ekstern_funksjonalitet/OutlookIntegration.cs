/*
 * Creates an Outlook appointment for a job history record and sends it as a meeting request. The
 * record is read from t24jobb_historikk by node code. Its first row supplies the all-day start and
 * end, location, subject and body, and two person codes in it are looked up in t146person for
 * e-mail addresses. The item is saved, then sent from the account whose delivery store matches the
 * store of the folder open in Outlook; if sending throws, the item is opened for the user instead.
 * Any other failure, including an empty query result, ends in a message box.
 */
using System;
using System.Windows.Forms;
using JTDBConn;
using WELDEBEX;
using Microsoft.Office.Interop.Outlook;
using System.Data;
using JTLib;

namespace SeldaNex.Ekstern_funksjonalitet
{
    public class OutlookIntegration
    {
        /// <summary>
        /// Only the first row of the query result is used; with no row, the Rows[0] access throws
        /// and the outer catch reports it.
        /// </summary>
        public static void AddAppointment(cNodeType jtnode)
        {
            try
            {
                 // Single quotes in the node code are doubled so the value stays inside the SQL
                 // string literal, e.g. AB'1 becomes AB''1.
                 DataTable jtData = HelpClasses.GetDataTable("select * from t24jobb_historikk where objectid = '"
                    + Convert.ToString(jtnode.NodeCode).Replace("'", "''") + "'");
                 Microsoft.Office.Interop.Outlook.Application appOutlook =
                     (Microsoft.Office.Interop.Outlook.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                AppointmentItem apptItem = (AppointmentItem)appOutlook.CreateItem(OlItemType.olAppointmentItem);
                //This sets the start and end time
                apptItem.Start = Convert.ToDateTime(jtData.Rows[0]["plan_dato"]);
                apptItem.End = Convert.ToDateTime(jtData.Rows[0]["ferdig_dato"]);

                //Optional common Appointment features
                apptItem.Location = JTLib.cFunctions.EquipmentName(JTDBConn.cActiveConn.ActiveConn, jtData.Rows[0]["objid"].ToString(), false);

                apptItem.Body = jtData.Rows[0]["navn"].ToString();

                //Use this to mark the appointment as an all day event
                apptItem.AllDayEvent = true;
                //Use this to set the title bar text for the appointment
                apptItem.Subject = jtData.Rows[0]["navn"].ToString();
                // The responsible person's address becomes the CC recipient and the executor's
                // address the To recipient below.
                var epostAnsvarlig = HelpClasses.GetDBText("select epost from t146person where person_t = '" + jtData.Rows[0]["ansv_utf"].ToString().Replace("'", "''") + "'").ToString();
                var epostUtforer = HelpClasses.GetDBText("select epost from t146person where person_t = '" + jtData.Rows[0]["ansv_utforelse"].ToString().Replace("'", "''") + "'").ToString();

                //These values set the recipient's name, type, and send the appointment
                Recipients recipients = apptItem.Recipients;
                Recipient recipRequired = null;
                recipRequired = recipients.Add(epostUtforer);
                recipRequired.Type = (int)OlMailRecipientType.olTo;

                recipRequired = recipients.Add(epostAnsvarlig);
                recipRequired.Type = (int)OlMailRecipientType.olCC;

                // Resolving runs before the save, so recipients are matched against the address
                // book when the item is stored.
                recipients.ResolveAll();
                
                apptItem.Save();
                MAPIFolder appointments = appOutlook.ActiveExplorer().CurrentFolder;
                Store cCalender = appointments.Store;

                Account sendAccount = null;
                AddressEntry currentUserEntry = null;
                string currentUserAddress = "";
                // When more than one account matches the store, the last match wins; when none
                // matches, sendAccount stays null.
                foreach (Account account in appOutlook.Session.Accounts)
                {

                    if (account.DeliveryStore.StoreID == cCalender.StoreID)
                    {
                        sendAccount = account;
                        currentUserEntry = sendAccount.CurrentUser.AddressEntry;
                        currentUserAddress = sendAccount.CurrentUser.Address;
                    }
                    string t = account.AccountType.ToString();
                    string addr = account.CurrentUser.Address;
                    
                }
                // A failed send falls back to displaying the already saved appointment window,
                // leaving the user to finish it by hand.
                try
                {
                    apptItem.SendUsingAccount = sendAccount;
                    apptItem.Send();
                }
                catch (System.Exception) {
                    ((_AppointmentItem)apptItem).Display(Type.Missing);
                }              

            }

            catch (System.Exception e1)
            {
                System.Windows.Forms.MessageBox.Show("The following error occurred: " + e1.Message);
            }
        }
    }
}
