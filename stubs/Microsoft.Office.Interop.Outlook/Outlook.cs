// Stand-in for the Outlook COM interop (Microsoft.Office.Interop.Outlook), with the types that
// 011_FDVLib's Outlook.cs embeds (Attachments, OlItemType, _MailItem) and the rest that the
// project's files use. A plain stand-in: no Outlook runs here; items keep what they are handed,
// the explorer has no selection and the session no accounts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0,
        olAppointmentItem = 1,
        olContactItem = 2,
        olTaskItem = 3,
        olJournalItem = 4,
        olNoteItem = 5,
        olPostItem = 6,
        olDistributionListItem = 7,
        olMobileItemSMS = 11,
        olMobileItemMMS = 12
    }

    public enum OlSaveAsType { olMSG }

    public enum OlMailRecipientType { olTo = 1, olCC = 2 }

    public enum OlAccountType { }

    public class Application
    {
        private readonly Explorer explorer = new Explorer();

        public NameSpace Session { get; } = new NameSpace();

        public Explorer ActiveExplorer() { return explorer; }

        /// <summary>Makes a new, unsaved item of the type: a mail item or an appointment.</summary>
        public object CreateItem(OlItemType itemType)
        {
            if (itemType == OlItemType.olAppointmentItem) { return new AppointmentItem(); }
            return new MailItem();
        }
    }

    public class NameSpace
    {
        public Accounts Accounts { get; } = new Accounts();
    }

    public class Accounts : IEnumerable
    {
        internal readonly List<Account> Items = new List<Account>();
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class Account
    {
        public Store DeliveryStore { get; set; }
        public Recipient CurrentUser { get; set; }
        public OlAccountType AccountType { get; set; }
    }

    public class Store
    {
        public string StoreID { get; set; } = "";
    }

    public class MAPIFolder
    {
        public Store Store { get; set; } = new Store();
    }

    public class Explorer
    {
        public Selection Selection { get; } = new Selection();
        public MAPIFolder CurrentFolder { get; set; } = new MAPIFolder();
    }

    public class Selection : IEnumerable
    {
        internal readonly List<object> Items = new List<object>();
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class AddressEntry
    {
        public string Address { get; set; }
    }

    public class Recipient
    {
        public string Address { get; set; }
        public int Type { get; set; }
        public AddressEntry AddressEntry { get; set; }
        public bool Resolved { get; internal set; }
    }

    public class Recipients : IEnumerable
    {
        private readonly List<Recipient> items = new List<Recipient>();

        public Recipient Add(string name)
        {
            Recipient recipient = new Recipient { Address = name, AddressEntry = new AddressEntry { Address = name } };
            items.Add(recipient);
            return recipient;
        }

        /// <summary>Resolves every recipient that has an address; true when all could be resolved.</summary>
        public bool ResolveAll()
        {
            bool all = true;
            foreach (Recipient r in items)
            {
                r.Resolved = !string.IsNullOrEmpty(r.Address);
                all &= r.Resolved;
            }
            return all;
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class Attachment
    {
        public Attachment(object source) { Source = source; }
        public object Source { get; private set; }
    }

    public interface Attachments : IEnumerable
    {
        Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null);
    }

    internal class AttachmentList : List<Attachment>, Attachments
    {
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            Attachment attachment = new Attachment(Source);
            Add(attachment);
            return attachment;
        }
    }

    public interface _MailItem
    {
        Attachments Attachments { get; }
        string Subject { get; set; }
        void Display(object Modal = null);
    }

    /// <summary>A mail item: Display and SaveAs keep what they are handed; nothing is shown or written.</summary>
    public class MailItem : _MailItem
    {
        private readonly AttachmentList attachments = new AttachmentList();
        public Attachments Attachments { get { return attachments; } }
        public string Subject { get; set; } = "";
        public bool Displayed { get; private set; }
        public string SavedAs { get; private set; }
        public void Display(object Modal = null) { Displayed = true; }
        public void SaveAs(string Path, object Type = null) { SavedAs = Path; }
    }

    public interface _AppointmentItem
    {
        void Display(object Modal = null);
    }

    /// <summary>An appointment: it keeps its fields; Save, Send and Display only mark it.</summary>
    public class AppointmentItem : _AppointmentItem
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Location { get; set; }
        public string Body { get; set; }
        public string Subject { get; set; }
        public bool AllDayEvent { get; set; }
        public Recipients Recipients { get; } = new Recipients();
        public Account SendUsingAccount { get; set; }
        public bool Saved { get; private set; }
        public bool Sent { get; private set; }
        public bool Displayed { get; private set; }
        public void Save() { Saved = true; }
        public void Send() { Sent = true; }
        public void Display(object Modal = null) { Displayed = true; }
    }
}
