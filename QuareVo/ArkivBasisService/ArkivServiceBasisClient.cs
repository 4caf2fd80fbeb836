namespace QuareVo.ArkivBasisService {
    using System.Runtime.Serialization;
    using System;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JournalpostInformasjon", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public class JournalpostInformasjon : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TittelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Tittel2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JournalpostTypeKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> JournaldatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> BrevdatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ForfallsdatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ArkivertdatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SaksbehandlerKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JournalpostStatusKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JournalpostKategoriKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PrioritetKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AvdelingskodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BehandlingstypeKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ErSensitivField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferanseIUtvalgField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferanseSerieIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> TilgangsgruppeIdJpField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private NyKorrespondansepart[] KorrespondanseparterField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JournalEnhetKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MerknadsInformasjon[] MerknaderField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tittel {
            get {
                return this.TittelField;
            }
            set {
                if ((object.ReferenceEquals(this.TittelField, value) != true)) {
                    this.TittelField = value;
                    this.RaisePropertyChanged("Tittel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tittel2 {
            get {
                return this.Tittel2Field;
            }
            set {
                if ((object.ReferenceEquals(this.Tittel2Field, value) != true)) {
                    this.Tittel2Field = value;
                    this.RaisePropertyChanged("Tittel2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string JournalpostTypeKode {
            get {
                return this.JournalpostTypeKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalpostTypeKodeField, value) != true)) {
                    this.JournalpostTypeKodeField = value;
                    this.RaisePropertyChanged("JournalpostTypeKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public System.Nullable<System.DateTime> Journaldato {
            get {
                return this.JournaldatoField;
            }
            set {
                if ((this.JournaldatoField.Equals(value) != true)) {
                    this.JournaldatoField = value;
                    this.RaisePropertyChanged("Journaldato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public System.Nullable<System.DateTime> Brevdato {
            get {
                return this.BrevdatoField;
            }
            set {
                if ((this.BrevdatoField.Equals(value) != true)) {
                    this.BrevdatoField = value;
                    this.RaisePropertyChanged("Brevdato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public System.Nullable<System.DateTime> Forfallsdato {
            get {
                return this.ForfallsdatoField;
            }
            set {
                if ((this.ForfallsdatoField.Equals(value) != true)) {
                    this.ForfallsdatoField = value;
                    this.RaisePropertyChanged("Forfallsdato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public System.Nullable<System.DateTime> Arkivertdato {
            get {
                return this.ArkivertdatoField;
            }
            set {
                if ((this.ArkivertdatoField.Equals(value) != true)) {
                    this.ArkivertdatoField = value;
                    this.RaisePropertyChanged("Arkivertdato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string SaksbehandlerKode {
            get {
                return this.SaksbehandlerKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.SaksbehandlerKodeField, value) != true)) {
                    this.SaksbehandlerKodeField = value;
                    this.RaisePropertyChanged("SaksbehandlerKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public string JournalpostStatusKode {
            get {
                return this.JournalpostStatusKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalpostStatusKodeField, value) != true)) {
                    this.JournalpostStatusKodeField = value;
                    this.RaisePropertyChanged("JournalpostStatusKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public string JournalpostKategoriKode {
            get {
                return this.JournalpostKategoriKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalpostKategoriKodeField, value) != true)) {
                    this.JournalpostKategoriKodeField = value;
                    this.RaisePropertyChanged("JournalpostKategoriKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public string PrioritetKode {
            get {
                return this.PrioritetKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.PrioritetKodeField, value) != true)) {
                    this.PrioritetKodeField = value;
                    this.RaisePropertyChanged("PrioritetKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public string Avdelingskode {
            get {
                return this.AvdelingskodeField;
            }
            set {
                if ((object.ReferenceEquals(this.AvdelingskodeField, value) != true)) {
                    this.AvdelingskodeField = value;
                    this.RaisePropertyChanged("Avdelingskode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public string BehandlingstypeKode {
            get {
                return this.BehandlingstypeKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.BehandlingstypeKodeField, value) != true)) {
                    this.BehandlingstypeKodeField = value;
                    this.RaisePropertyChanged("BehandlingstypeKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=13)]
        public System.Nullable<bool> ErSensitiv {
            get {
                return this.ErSensitivField;
            }
            set {
                if ((this.ErSensitivField.Equals(value) != true)) {
                    this.ErSensitivField = value;
                    this.RaisePropertyChanged("ErSensitiv");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public string ReferanseIUtvalg {
            get {
                return this.ReferanseIUtvalgField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferanseIUtvalgField, value) != true)) {
                    this.ReferanseIUtvalgField = value;
                    this.RaisePropertyChanged("ReferanseIUtvalg");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        public string ReferanseSerieId {
            get {
                return this.ReferanseSerieIdField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferanseSerieIdField, value) != true)) {
                    this.ReferanseSerieIdField = value;
                    this.RaisePropertyChanged("ReferanseSerieId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public System.Nullable<int> TilgangsgruppeIdJp {
            get {
                return this.TilgangsgruppeIdJpField;
            }
            set {
                if ((this.TilgangsgruppeIdJpField.Equals(value) != true)) {
                    this.TilgangsgruppeIdJpField = value;
                    this.RaisePropertyChanged("TilgangsgruppeIdJp");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public NyKorrespondansepart[] Korrespondanseparter {
            get {
                return this.KorrespondanseparterField;
            }
            set {
                if ((object.ReferenceEquals(this.KorrespondanseparterField, value) != true)) {
                    this.KorrespondanseparterField = value;
                    this.RaisePropertyChanged("Korrespondanseparter");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
        public string JournalEnhetKode {
            get {
                return this.JournalEnhetKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalEnhetKodeField, value) != true)) {
                    this.JournalEnhetKodeField = value;
                    this.RaisePropertyChanged("JournalEnhetKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=19)]
        public MerknadsInformasjon[] Merknader {
            get {
                return this.MerknaderField;
            }
            set {
                if ((object.ReferenceEquals(this.MerknaderField, value) != true)) {
                    this.MerknaderField = value;
                    this.RaisePropertyChanged("Merknader");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="NyKorrespondansepart", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public class NyKorrespondansepart : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private KontaktInformasjon NyKontaktInformasjonField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> NyWebsakBrukerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NyReferanseField;
        
        private bool ErKopimottakerField;
        
        private bool ErMottakerField;
        
        private bool ErGruppemottakerField;
        
        private bool ErPersonnavnField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KontaktInformasjon NyKontaktInformasjon {
            get {
                return this.NyKontaktInformasjonField;
            }
            set {
                if ((object.ReferenceEquals(this.NyKontaktInformasjonField, value) != true)) {
                    this.NyKontaktInformasjonField = value;
                    this.RaisePropertyChanged("NyKontaktInformasjon");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> NyWebsakBrukerId {
            get {
                return this.NyWebsakBrukerIdField;
            }
            set {
                if ((this.NyWebsakBrukerIdField.Equals(value) != true)) {
                    this.NyWebsakBrukerIdField = value;
                    this.RaisePropertyChanged("NyWebsakBrukerId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string NyReferanse {
            get {
                return this.NyReferanseField;
            }
            set {
                if ((object.ReferenceEquals(this.NyReferanseField, value) != true)) {
                    this.NyReferanseField = value;
                    this.RaisePropertyChanged("NyReferanse");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public bool ErKopimottaker {
            get {
                return this.ErKopimottakerField;
            }
            set {
                if ((this.ErKopimottakerField.Equals(value) != true)) {
                    this.ErKopimottakerField = value;
                    this.RaisePropertyChanged("ErKopimottaker");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public bool ErMottaker {
            get {
                return this.ErMottakerField;
            }
            set {
                if ((this.ErMottakerField.Equals(value) != true)) {
                    this.ErMottakerField = value;
                    this.RaisePropertyChanged("ErMottaker");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public bool ErGruppemottaker {
            get {
                return this.ErGruppemottakerField;
            }
            set {
                if ((this.ErGruppemottakerField.Equals(value) != true)) {
                    this.ErGruppemottakerField = value;
                    this.RaisePropertyChanged("ErGruppemottaker");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public bool ErPersonnavn {
            get {
                return this.ErPersonnavnField;
            }
            set {
                if ((this.ErPersonnavnField.Equals(value) != true)) {
                    this.ErPersonnavnField = value;
                    this.RaisePropertyChanged("ErPersonnavn");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OppdaterTilgangsInformasjon", Namespace="http://zalvario.no/websak/appservices/contracts/entities/tilgang/2011/08")]
    [System.SerializableAttribute()]
    public class OppdaterTilgangsInformasjon : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NyGraderingKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NyAvskjermingKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NyParagrafKodeField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NyGraderingKode {
            get {
                return this.NyGraderingKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.NyGraderingKodeField, value) != true)) {
                    this.NyGraderingKodeField = value;
                    this.RaisePropertyChanged("NyGraderingKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string NyAvskjermingKode {
            get {
                return this.NyAvskjermingKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.NyAvskjermingKodeField, value) != true)) {
                    this.NyAvskjermingKodeField = value;
                    this.RaisePropertyChanged("NyAvskjermingKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string NyParagrafKode {
            get {
                return this.NyParagrafKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.NyParagrafKodeField, value) != true)) {
                    this.NyParagrafKodeField = value;
                    this.RaisePropertyChanged("NyParagrafKode");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DokumentInformasjon", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public class DokumentInformasjon : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DokumentKategoriKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DokumentStatusKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DokumentTittelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private OppdaterTilgangsInformasjon JournalpostTilgangField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UtarbeidetAvBrukerKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MerknadsInformasjon[] MerknaderField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DokumentKategoriKode {
            get {
                return this.DokumentKategoriKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumentKategoriKodeField, value) != true)) {
                    this.DokumentKategoriKodeField = value;
                    this.RaisePropertyChanged("DokumentKategoriKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DokumentStatusKode {
            get {
                return this.DokumentStatusKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumentStatusKodeField, value) != true)) {
                    this.DokumentStatusKodeField = value;
                    this.RaisePropertyChanged("DokumentStatusKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DokumentTittel {
            get {
                return this.DokumentTittelField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumentTittelField, value) != true)) {
                    this.DokumentTittelField = value;
                    this.RaisePropertyChanged("DokumentTittel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OppdaterTilgangsInformasjon JournalpostTilgang {
            get {
                return this.JournalpostTilgangField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalpostTilgangField, value) != true)) {
                    this.JournalpostTilgangField = value;
                    this.RaisePropertyChanged("JournalpostTilgang");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UtarbeidetAvBrukerKode {
            get {
                return this.UtarbeidetAvBrukerKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.UtarbeidetAvBrukerKodeField, value) != true)) {
                    this.UtarbeidetAvBrukerKodeField = value;
                    this.RaisePropertyChanged("UtarbeidetAvBrukerKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public MerknadsInformasjon[] Merknader {
            get {
                return this.MerknaderField;
            }
            set {
                if ((object.ReferenceEquals(this.MerknaderField, value) != true)) {
                    this.MerknaderField = value;
                    this.RaisePropertyChanged("Merknader");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

namespace QuareVo.ArkivBasisService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ArkivServiceBasisClient : System.ServiceModel.ClientBase<IArkivServiceBasis>, IArkivServiceBasis {
        
        public ArkivServiceBasisClient() {
        }
        
        public ArkivServiceBasisClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ArkivServiceBasisClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ArkivServiceBasisClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ArkivServiceBasisClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }        
        
        public string Ping(string message) {
            return base.Channel.Ping(message);
        }
        
        public Sak HentSakGittSaksId(int arkivsakid, bool recursive) {
            return base.Channel.HentSakGittSaksId(arkivsakid, recursive);
        }
        
        public EnkelSak HentEnkelSakGittSaksId(int arkivsakid) {
            return base.Channel.HentEnkelSakGittSaksId(arkivsakid);
        }
        
        public Journalpost HentJournalpostGittJournalpostId(int journalpostid, bool recursive) {
            return base.Channel.HentJournalpostGittJournalpostId(journalpostid, recursive);
        }
        
        public EnkelJournalpost HentEnkelJournalpostGittJournalpostId(int journalpostId) {
            return base.Channel.HentEnkelJournalpostGittJournalpostId(journalpostId);
        }
        
        public Journalpost[] HentJournalposterGittSaksId(int arkivsakid, bool recursive) {
            return base.Channel.HentJournalposterGittSaksId(arkivsakid, recursive);
        }
        
        public DokumentVersjon HentAktivHoveddokumentVersjonGittJournalpostId(int journalpostid) {
            return base.Channel.HentAktivHoveddokumentVersjonGittJournalpostId(journalpostid);
        }
        
        public Dokument[] HentDokumenterGittJournalpostId(int journalpostid) {
            return base.Channel.HentDokumenterGittJournalpostId(journalpostid);
        }
        
        public Dokument[] HentDokumenterGittSaksIdOgDokumentkategorier(int saksid, KodeBeskrivelse[] dokumentKategorier, bool returnerFil) {
            return base.Channel.HentDokumenterGittSaksIdOgDokumentkategorier(saksid, dokumentKategorier, returnerFil);
        }
        
        public Dokument[] HentDokumenterGittKlasseringerOgDokumentkategorier(KlasseringsPar[] klasseringer, KodeBeskrivelse[] dokumentKategorier, bool returnerFil) {
            return base.Channel.HentDokumenterGittKlasseringerOgDokumentkategorier(klasseringer, dokumentKategorier, returnerFil);
        }
        
        public Kurv[] HentKurver(KurvTypeEnumNavn kurvType, bool hentInnhold, bool hentTellere) {
            return base.Channel.HentKurver(kurvType, hentInnhold, hentTellere);
        }
        
        public Oppgave HentOppgaveGittOppgaveId(int journalpostId, int oppgaveid) {
            return base.Channel.HentOppgaveGittOppgaveId(journalpostId, oppgaveid);
        }
        
        public Malsak[] HentMalsaker(bool hentSaker) {
            return base.Channel.HentMalsaker(hentSaker);
        }
        
        public MalJournalpost[] HentMaljournalposterGittArkivsakId(int arkivsakid, bool hentJournalposter) {
            return base.Channel.HentMaljournalposterGittArkivsakId(arkivsakid, hentJournalposter);
        }

        public Tekstmal[] HentTekstmalerGittJournalpostId(int journalpostId)
        {
            return base.Channel.HentTekstmalerGittJournalpostId(journalpostId);
        }

        public ElektroniskFilReferanse SjekkUtElektroniskFilGittDokumentVersjonId(int dokversjonUniqueId) {
            return base.Channel.SjekkUtElektroniskFilGittDokumentVersjonId(dokversjonUniqueId);
        }
        
        public ElektroniskFilReferanse SjekkUtElektroniskFilForApplikasjonGittDokumentVersjonId(int dokversjonUniqueId, string kommentar, string applikasjon) {
            return base.Channel.SjekkUtElektroniskFilForApplikasjonGittDokumentVersjonId(dokversjonUniqueId, kommentar, applikasjon);
        }
        
        public ElektroniskFilObjekt HentElektroniskFilGittDokumentVersjonId(int dokumentVersjonId) {
            return base.Channel.HentElektroniskFilGittDokumentVersjonId(dokumentVersjonId);
        }
        
        public void SjekkInnElektroniskFilGittDokumentVersjonId(int dokumentVersjonId, string kommentar) {
            base.Channel.SjekkInnElektroniskFilGittDokumentVersjonId(dokumentVersjonId, kommentar);
        }
        
        public void SjekkInnElektroniskFilGittJournalPostOgFilId(int jpid, int elFilId, string kommentar) {
            base.Channel.SjekkInnElektroniskFilGittJournalPostOgFilId(jpid, elFilId, kommentar);
        }
        
        public Sak NySakGittMalsakId(int malsakid, string tittel, string tittel2) {
            return base.Channel.NySakGittMalsakId(malsakid, tittel, tittel2);
        }
        
        public Sak NySakGittSaksinformasjon(int malsakid, SaksInformasjon saksInformasjon) {
            return base.Channel.NySakGittSaksinformasjon(malsakid, saksInformasjon);
        }
        
        public Journalpost NyJournalpostGittMaljournalpostId(int maljournalpostid, int arkivsakid, string tittel, string tittel2) {
            return base.Channel.NyJournalpostGittMaljournalpostId(maljournalpostid, arkivsakid, tittel, tittel2);
        }
        
        public Journalpost NyJournalpostGittJournalpostInformasjon(int maljournalpostid, int arkivsakid, JournalpostInformasjon journalpostInformasjon, OppdaterTilgangsInformasjon oppdaterTilgangsInformasjon) {
            return base.Channel.NyJournalpostGittJournalpostInformasjon(maljournalpostid, arkivsakid, journalpostInformasjon, oppdaterTilgangsInformasjon);
        }
        
        public DokumentVersjon NyDokumentGittJournalpostIdOgFilreferanse(int journalpostid, ElektroniskFilReferanse elektroniskFilReferanse) {
            return base.Channel.NyDokumentGittJournalpostIdOgFilreferanse(journalpostid, elektroniskFilReferanse);
        }
        
        public DokumentVersjon NyDokumentGittJournalpostIdOgFilobjekt(int journalpostid, ElektroniskFilObjekt elektroniskFilObjekt) {
            return base.Channel.NyDokumentGittJournalpostIdOgFilobjekt(journalpostid, elektroniskFilObjekt);
        }
        
        public DokumentVersjon NyDokumentGittJournalpostIdOgFilobjektOgDokumentInformasjon(int journalpostid, ElektroniskFilObjekt elektroniskFilObjekt, DokumentInformasjon dokumentInformasjon) {
            return base.Channel.NyDokumentGittJournalpostIdOgFilobjektOgDokumentInformasjon(journalpostid, elektroniskFilObjekt, dokumentInformasjon);
        }
        
        public DokumentVersjon NyDokumentGittJournalpostIdOgTekstmalId(int journalpostid, int tekstmalId) {
            return base.Channel.NyDokumentGittJournalpostIdOgTekstmalId(journalpostid, tekstmalId);
        }
        
        public DokumentVersjon OppdaterElektroniskFilGittDokumentVersjonIdOgFilreferanse(int dokversjonUniqueId, ElektroniskFilReferanse elektroniskFilReferanse) {
            return base.Channel.OppdaterElektroniskFilGittDokumentVersjonIdOgFilreferanse(dokversjonUniqueId, elektroniskFilReferanse);
        }
        
        public DokumentVersjon NyVersjonElektroniskFilGittDokumentVersjonId(int dokversjonUniqueId, ElektroniskFilObjekt elektroniskFilObjekt) {
            return base.Channel.NyVersjonElektroniskFilGittDokumentVersjonId(dokversjonUniqueId, elektroniskFilObjekt);
        }
        
        public DokumentVersjon OppdaterElektroniskFilGittDokumentVersjonIdOgFilobjekt(int dokversjonUniqueId, ElektroniskFilObjekt elektroniskFilObjekt) {
            return base.Channel.OppdaterElektroniskFilGittDokumentVersjonIdOgFilobjekt(dokversjonUniqueId, elektroniskFilObjekt);
        }
        
        public WebsakBruker HentInnloggetWebsakBruker() {
            return base.Channel.HentInnloggetWebsakBruker();
        }
    }
}
