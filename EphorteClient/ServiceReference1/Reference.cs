using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace EphorteClient.ServiceReference1
{
    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "DokumentResponse", Namespace = "http://isyEiendom2Ephorte/Service")]
    public class DokumentResponse : Response
    {
        [OptionalField]
        private string AvviksmeldingField;

        [OptionalField]
        private int? JournalpostIdField;

        [OptionalField]
        private string JournalpostNrField;

        [OptionalField]
        private string JournalpostSharepointUrlField;

        [OptionalField]
        private string JournalpostWebUrlField;

        [DataMember]
        public string Avviksmelding
        {
            get { return AvviksmeldingField; }
            set
            {
                if (!ReferenceEquals(AvviksmeldingField, value))
                {
                    AvviksmeldingField = value;
                    RaisePropertyChanged("Avviksmelding");
                }
            }
        }

        [DataMember]
        public int? JournalpostId
        {
            get { return JournalpostIdField; }
            set
            {
                if (!JournalpostIdField.Equals(value))
                {
                    JournalpostIdField = value;
                    RaisePropertyChanged("JournalpostId");
                }
            }
        }

        [DataMember]
        public string JournalpostNr
        {
            get { return JournalpostNrField; }
            set
            {
                if (!ReferenceEquals(JournalpostNrField, value))
                {
                    JournalpostNrField = value;
                    RaisePropertyChanged("JournalpostNr");
                }
            }
        }

        [DataMember]
        public string JournalpostSharepointUrl
        {
            get { return JournalpostSharepointUrlField; }
            set
            {
                if (!ReferenceEquals(JournalpostSharepointUrlField, value))
                {
                    JournalpostSharepointUrlField = value;
                    RaisePropertyChanged("JournalpostSharepointUrl");
                }
            }
        }

        [DataMember]
        public string JournalpostWebUrl
        {
            get { return JournalpostWebUrlField; }
            set
            {
                if (!ReferenceEquals(JournalpostWebUrlField, value))
                {
                    JournalpostWebUrlField = value;
                    RaisePropertyChanged("JournalpostWebUrl");
                }
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "SakResponse", Namespace = "http://isyEiendom2Ephorte/Service")]
    public class SakResponse : Response
    {
        [OptionalField]
        private string AvviksmeldingField;

        [OptionalField]
        private int? SaksidField;

        [OptionalField]
        private string SaksnavnField;

        [OptionalField]
        private string SaksnrField;

        [OptionalField]
        private string TekstField;

        [DataMember]
        public string Avviksmelding
        {
            get { return AvviksmeldingField; }
            set
            {
                if (!ReferenceEquals(AvviksmeldingField, value))
                {
                    AvviksmeldingField = value;
                    RaisePropertyChanged("Avviksmelding");
                }
            }
        }

        [DataMember]
        public int? Saksid
        {
            get { return SaksidField; }
            set
            {
                if (!SaksidField.Equals(value))
                {
                    SaksidField = value;
                    RaisePropertyChanged("Saksid");
                }
            }
        }

        [DataMember]
        public string Saksnavn
        {
            get { return SaksnavnField; }
            set
            {
                if (!ReferenceEquals(SaksnavnField, value))
                {
                    SaksnavnField = value;
                    RaisePropertyChanged("Saksnavn");
                }
            }
        }

        [DataMember]
        public string Saksnr
        {
            get { return SaksnrField; }
            set
            {
                if (!ReferenceEquals(SaksnrField, value))
                {
                    SaksnrField = value;
                    RaisePropertyChanged("Saksnr");
                }
            }
        }

        [DataMember]
        public string Tekst
        {
            get { return TekstField; }
            set
            {
                if (!ReferenceEquals(TekstField, value))
                {
                    TekstField = value;
                    RaisePropertyChanged("Tekst");
                }
            }
        }
    }

    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://isyEiendom2Ephorte/Service", ConfigurationName = "ServiceReference1.isyEiendom2EphorteService")]
    public interface isyEiendom2EphorteService
    {
        [OperationContract(Action = "http://isyEiendom2Ephorte/Service/isyEiendom2EphorteService/HentSak", ReplyAction = "http://isyEiendom2Ephorte/Service/isyEiendom2EphorteService/HentSakResponse")]
        SakResponse HentSak(SakRequest request);

        [OperationContract(Action = "http://isyEiendom2Ephorte/Service/isyEiendom2EphorteService/LeggInnDokument", ReplyAction = "http://isyEiendom2Ephorte/Service/isyEiendom2EphorteService/LeggInnDokumentResponse")]
        DokumentResponse LeggInnDokument(DokumentRequest request);
    }
}
