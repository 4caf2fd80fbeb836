// Stand-in for bkk.ida.client, the client of the outside IDA document archive: a plain client that
// keeps the server address and user it is handed. There is no archive here, so the support data
// holds no document types or staff and searches find no documents.
using System;
using System.Collections.Generic;

namespace bkk.ida.client
{
    public interface IClient
    {
        void SettServerURL(string url);
        supportData HentSupportData();
        string LoggInn(string userName);
        List<dokumenter> FinnDokumenter(string[] criteria);
    }

    public class ClientImpl : IClient
    {
        private static readonly ClientImpl instance = new ClientImpl();
        public static IClient Instance { get { return instance; } }

        public string UserName { get; private set; }

        public void SettServerURL(string url) { }
        public supportData HentSupportData() { return new supportData(); }

        /// <summary>Logs the user on and answers the user's id.</summary>
        public string LoggInn(string userName) { UserName = userName; return userName; }

        public List<dokumenter> FinnDokumenter(string[] criteria) { return new List<dokumenter>(); }
    }

    public class supportData
    {
        public List<dokumenttype> dokumenttyper { get; set; } = new List<dokumenttype>();
        public List<person> personell { get; set; } = new List<person>();
    }

    public class dokumenttype
    {
        public int dokumenttypeId { get; set; }
        public string beskrivelse { get; set; }
    }

    public class person
    {
        public int ansattnr { get; set; }
        public string navn { get; set; }
    }

    public class dokumenter
    {
        public int dokumentId { get; set; }
        public string tittel { get; set; }
        public string tegningSubtittel { get; set; }
        public int dokumentType { get; set; }
        public DateTime dokumentDato { get; set; }
        public int ansvarlig { get; set; }
    }
}

namespace bkk.ida.client.parameters
{
    // cISYEObject (WELDEBEX) names this namespace in a using and uses nothing in it; the marker makes the
    // namespace exist in this assembly.
    internal static class NamespaceMarker { }
}
