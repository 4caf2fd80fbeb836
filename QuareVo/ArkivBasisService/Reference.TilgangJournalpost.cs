namespace QuareVo.ArkivBasisService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TilgangsInformasjon", Namespace="http://zalvario.no/websak/appservices/contracts/entities/tilgang/2011/06")]
    [System.SerializableAttribute()]
    public partial class TilgangsInformasjon : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse GraderingKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse AvskjermingKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse ParagrafKodeField;
        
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
        public QuareVo.ArkivBasisService.KodeBeskrivelse GraderingKode {
            get {
                return this.GraderingKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.GraderingKodeField, value) != true)) {
                    this.GraderingKodeField = value;
                    this.RaisePropertyChanged("GraderingKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse AvskjermingKode {
            get {
                return this.AvskjermingKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.AvskjermingKodeField, value) != true)) {
                    this.AvskjermingKodeField = value;
                    this.RaisePropertyChanged("AvskjermingKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse ParagrafKode {
            get {
                return this.ParagrafKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.ParagrafKodeField, value) != true)) {
                    this.ParagrafKodeField = value;
                    this.RaisePropertyChanged("ParagrafKode");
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Tilgangsgruppe", Namespace="http://zalvario.no/websak/appservices/contracts/entities/tilgang/2011/05")]
    [System.SerializableAttribute()]
    public partial class Tilgangsgruppe : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int GruppeIdField;
        
        private string GruppeNavnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.EnkelWebsakBruker OpprettetAvField;
        
        private bool ErGenerellField;
        
        private System.DateTime FraDatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime TilDatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.TilgangsgruppeMedlem[] MedlemmerField;
        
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
        public int GruppeId {
            get {
                return this.GruppeIdField;
            }
            set {
                if ((this.GruppeIdField.Equals(value) != true)) {
                    this.GruppeIdField = value;
                    this.RaisePropertyChanged("GruppeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string GruppeNavn {
            get {
                return this.GruppeNavnField;
            }
            set {
                if ((object.ReferenceEquals(this.GruppeNavnField, value) != true)) {
                    this.GruppeNavnField = value;
                    this.RaisePropertyChanged("GruppeNavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public QuareVo.ArkivBasisService.EnkelWebsakBruker OpprettetAv {
            get {
                return this.OpprettetAvField;
            }
            set {
                if ((object.ReferenceEquals(this.OpprettetAvField, value) != true)) {
                    this.OpprettetAvField = value;
                    this.RaisePropertyChanged("OpprettetAv");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public bool ErGenerell {
            get {
                return this.ErGenerellField;
            }
            set {
                if ((this.ErGenerellField.Equals(value) != true)) {
                    this.ErGenerellField = value;
                    this.RaisePropertyChanged("ErGenerell");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public System.DateTime FraDato {
            get {
                return this.FraDatoField;
            }
            set {
                if ((this.FraDatoField.Equals(value) != true)) {
                    this.FraDatoField = value;
                    this.RaisePropertyChanged("FraDato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public System.DateTime TilDato {
            get {
                return this.TilDatoField;
            }
            set {
                if ((this.TilDatoField.Equals(value) != true)) {
                    this.TilDatoField = value;
                    this.RaisePropertyChanged("TilDato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public QuareVo.ArkivBasisService.TilgangsgruppeMedlem[] Medlemmer {
            get {
                return this.MedlemmerField;
            }
            set {
                if ((object.ReferenceEquals(this.MedlemmerField, value) != true)) {
                    this.MedlemmerField = value;
                    this.RaisePropertyChanged("Medlemmer");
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TilgTilgangerSakang", Namespace="http://zalvario.no/websak/appservices/contracts/entities/tilgang/2011/04")]
    [System.SerializableAttribute()]
    public partial class TilgangerSak : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private QuareVo.ArkivBasisService.EnkelWebsakBruker GjelderForWebsakBrukerField;
        
        private bool HarLesetilgangField;
        
        private bool HarSkrivetilgangField;
        
        private bool KanLeggeTilJournalpostField;
        
        private bool KanLeggeTilKlasseringField;
        
        private bool KanLeggeTilMerknadField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public QuareVo.ArkivBasisService.EnkelWebsakBruker GjelderForWebsakBruker {
            get {
                return this.GjelderForWebsakBrukerField;
            }
            set {
                if ((object.ReferenceEquals(this.GjelderForWebsakBrukerField, value) != true)) {
                    this.GjelderForWebsakBrukerField = value;
                    this.RaisePropertyChanged("GjelderForWebsakBruker");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool HarLesetilgang {
            get {
                return this.HarLesetilgangField;
            }
            set {
                if ((this.HarLesetilgangField.Equals(value) != true)) {
                    this.HarLesetilgangField = value;
                    this.RaisePropertyChanged("HarLesetilgang");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool HarSkrivetilgang {
            get {
                return this.HarSkrivetilgangField;
            }
            set {
                if ((this.HarSkrivetilgangField.Equals(value) != true)) {
                    this.HarSkrivetilgangField = value;
                    this.RaisePropertyChanged("HarSkrivetilgang");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool KanLeggeTilJournalpost {
            get {
                return this.KanLeggeTilJournalpostField;
            }
            set {
                if ((this.KanLeggeTilJournalpostField.Equals(value) != true)) {
                    this.KanLeggeTilJournalpostField = value;
                    this.RaisePropertyChanged("KanLeggeTilJournalpost");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool KanLeggeTilKlassering {
            get {
                return this.KanLeggeTilKlasseringField;
            }
            set {
                if ((this.KanLeggeTilKlasseringField.Equals(value) != true)) {
                    this.KanLeggeTilKlasseringField = value;
                    this.RaisePropertyChanged("KanLeggeTilKlassering");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool KanLeggeTilMerknad {
            get {
                return this.KanLeggeTilMerknadField;
            }
            set {
                if ((this.KanLeggeTilMerknadField.Equals(value) != true)) {
                    this.KanLeggeTilMerknadField = value;
                    this.RaisePropertyChanged("KanLeggeTilMerknad");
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Journalpost", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/06")]
    [System.SerializableAttribute()]
    public partial class Journalpost : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int JournalpostIdField;
        
        private int ReferanseArkivsakIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VisningsIdField;
        
        private string TittelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Tittel2Field;
        
        private QuareVo.ArkivBasisService.KodeBeskrivelse JournalpostTypeJpField;
        
        private System.DateTime JournaldatoField;
        
        private System.DateTime BrevdatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EkspederingsdatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ForfallsdatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse JournalEnhetJpField;
        
        private System.DateTime ArkivertdatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.EnkelWebsakBruker SaksbehandlerField;
        
        private QuareVo.ArkivBasisService.KodeBeskrivelse JournalpostStatusField;
        
        private QuareVo.ArkivBasisService.KodeBeskrivelse JournalpostKategoriField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse PrioritetField;
        
        private QuareVo.ArkivBasisService.KodeBeskrivelse AvdelingskodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.JournalpostBehandlingsType BehandlingstypeField;
        
        private QuareVo.ArkivBasisService.TilgangsInformasjon TilgangJournalpostField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Korrespondansepart[] KorrespondanseparterField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Dokument[] DokumenterField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Oppgave[] OppgaverField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Merknad[] MerknaderField;
        
        private bool ErSensitivField;
        
        private bool ErPapirbasertField;
        
        private bool ErEkspedertField;
        
        private bool ErAvskrevetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferanseIUtvalgField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferanseSerieIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Kryssreferanse[] KryssreferanserField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.Dictionary<string, string> TilleggsinformasjonField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.EnkelJournalpost[] AvskriverJournalposterField;
        
        private bool ErLestAvPaaloggetBrukerField;
        
        private QuareVo.ArkivBasisService.Tilgangsgruppe TilgangsgruppeField;
        
        private QuareVo.ArkivBasisService.Tilgangsgruppe[] TilgangsgrupperField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.TilgangerJournalpost TilgangerField;
        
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
        public int JournalpostId {
            get {
                return this.JournalpostIdField;
            }
            set {
                if ((this.JournalpostIdField.Equals(value) != true)) {
                    this.JournalpostIdField = value;
                    this.RaisePropertyChanged("JournalpostId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int ReferanseArkivsakId {
            get {
                return this.ReferanseArkivsakIdField;
            }
            set {
                if ((this.ReferanseArkivsakIdField.Equals(value) != true)) {
                    this.ReferanseArkivsakIdField = value;
                    this.RaisePropertyChanged("ReferanseArkivsakId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VisningsId {
            get {
                return this.VisningsIdField;
            }
            set {
                if ((object.ReferenceEquals(this.VisningsIdField, value) != true)) {
                    this.VisningsIdField = value;
                    this.RaisePropertyChanged("VisningsId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse JournalpostTypeJp {
            get {
                return this.JournalpostTypeJpField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalpostTypeJpField, value) != true)) {
                    this.JournalpostTypeJpField = value;
                    this.RaisePropertyChanged("JournalpostTypeJp");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public System.DateTime Journaldato {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
        public System.DateTime Brevdato {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public System.DateTime Ekspederingsdato {
            get {
                return this.EkspederingsdatoField;
            }
            set {
                if ((this.EkspederingsdatoField.Equals(value) != true)) {
                    this.EkspederingsdatoField = value;
                    this.RaisePropertyChanged("Ekspederingsdato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public System.DateTime Forfallsdato {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse JournalEnhetJp {
            get {
                return this.JournalEnhetJpField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalEnhetJpField, value) != true)) {
                    this.JournalEnhetJpField = value;
                    this.RaisePropertyChanged("JournalEnhetJp");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=11)]
        public System.DateTime Arkivertdato {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public QuareVo.ArkivBasisService.EnkelWebsakBruker Saksbehandler {
            get {
                return this.SaksbehandlerField;
            }
            set {
                if ((object.ReferenceEquals(this.SaksbehandlerField, value) != true)) {
                    this.SaksbehandlerField = value;
                    this.RaisePropertyChanged("Saksbehandler");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=13)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse JournalpostStatus {
            get {
                return this.JournalpostStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalpostStatusField, value) != true)) {
                    this.JournalpostStatusField = value;
                    this.RaisePropertyChanged("JournalpostStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=14)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse JournalpostKategori {
            get {
                return this.JournalpostKategoriField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalpostKategoriField, value) != true)) {
                    this.JournalpostKategoriField = value;
                    this.RaisePropertyChanged("JournalpostKategori");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse Prioritet {
            get {
                return this.PrioritetField;
            }
            set {
                if ((object.ReferenceEquals(this.PrioritetField, value) != true)) {
                    this.PrioritetField = value;
                    this.RaisePropertyChanged("Prioritet");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=16)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse Avdelingskode {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public QuareVo.ArkivBasisService.JournalpostBehandlingsType Behandlingstype {
            get {
                return this.BehandlingstypeField;
            }
            set {
                if ((object.ReferenceEquals(this.BehandlingstypeField, value) != true)) {
                    this.BehandlingstypeField = value;
                    this.RaisePropertyChanged("Behandlingstype");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=18)]
        public QuareVo.ArkivBasisService.TilgangsInformasjon TilgangJournalpost {
            get {
                return this.TilgangJournalpostField;
            }
            set {
                if ((object.ReferenceEquals(this.TilgangJournalpostField, value) != true)) {
                    this.TilgangJournalpostField = value;
                    this.RaisePropertyChanged("TilgangJournalpost");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=19)]
        public QuareVo.ArkivBasisService.Korrespondansepart[] Korrespondanseparter {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=20)]
        public QuareVo.ArkivBasisService.Dokument[] Dokumenter {
            get {
                return this.DokumenterField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumenterField, value) != true)) {
                    this.DokumenterField = value;
                    this.RaisePropertyChanged("Dokumenter");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=21)]
        public QuareVo.ArkivBasisService.Oppgave[] Oppgaver {
            get {
                return this.OppgaverField;
            }
            set {
                if ((object.ReferenceEquals(this.OppgaverField, value) != true)) {
                    this.OppgaverField = value;
                    this.RaisePropertyChanged("Oppgaver");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=22)]
        public QuareVo.ArkivBasisService.Merknad[] Merknader {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=23)]
        public bool ErSensitiv {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=24)]
        public bool ErPapirbasert {
            get {
                return this.ErPapirbasertField;
            }
            set {
                if ((this.ErPapirbasertField.Equals(value) != true)) {
                    this.ErPapirbasertField = value;
                    this.RaisePropertyChanged("ErPapirbasert");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=25)]
        public bool ErEkspedert {
            get {
                return this.ErEkspedertField;
            }
            set {
                if ((this.ErEkspedertField.Equals(value) != true)) {
                    this.ErEkspedertField = value;
                    this.RaisePropertyChanged("ErEkspedert");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=26)]
        public bool ErAvskrevet {
            get {
                return this.ErAvskrevetField;
            }
            set {
                if ((this.ErAvskrevetField.Equals(value) != true)) {
                    this.ErAvskrevetField = value;
                    this.RaisePropertyChanged("ErAvskrevet");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=27)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=28)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=29)]
        public QuareVo.ArkivBasisService.Kryssreferanse[] Kryssreferanser {
            get {
                return this.KryssreferanserField;
            }
            set {
                if ((object.ReferenceEquals(this.KryssreferanserField, value) != true)) {
                    this.KryssreferanserField = value;
                    this.RaisePropertyChanged("Kryssreferanser");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=30)]
        public System.Collections.Generic.Dictionary<string, string> Tilleggsinformasjon {
            get {
                return this.TilleggsinformasjonField;
            }
            set {
                if ((object.ReferenceEquals(this.TilleggsinformasjonField, value) != true)) {
                    this.TilleggsinformasjonField = value;
                    this.RaisePropertyChanged("Tilleggsinformasjon");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=31)]
        public QuareVo.ArkivBasisService.EnkelJournalpost[] AvskriverJournalposter {
            get {
                return this.AvskriverJournalposterField;
            }
            set {
                if ((object.ReferenceEquals(this.AvskriverJournalposterField, value) != true)) {
                    this.AvskriverJournalposterField = value;
                    this.RaisePropertyChanged("AvskriverJournalposter");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=32)]
        public bool ErLestAvPaaloggetBruker {
            get {
                return this.ErLestAvPaaloggetBrukerField;
            }
            set {
                if ((this.ErLestAvPaaloggetBrukerField.Equals(value) != true)) {
                    this.ErLestAvPaaloggetBrukerField = value;
                    this.RaisePropertyChanged("ErLestAvPaaloggetBruker");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=33)]
        public QuareVo.ArkivBasisService.Tilgangsgruppe Tilgangsgruppe {
            get {
                return this.TilgangsgruppeField;
            }
            set {
                if ((object.ReferenceEquals(this.TilgangsgruppeField, value) != true)) {
                    this.TilgangsgruppeField = value;
                    this.RaisePropertyChanged("Tilgangsgruppe");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=34)]
        public QuareVo.ArkivBasisService.Tilgangsgruppe[] Tilgangsgrupper {
            get {
                return this.TilgangsgrupperField;
            }
            set {
                if ((object.ReferenceEquals(this.TilgangsgrupperField, value) != true)) {
                    this.TilgangsgrupperField = value;
                    this.RaisePropertyChanged("Tilgangsgrupper");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=35)]
        public QuareVo.ArkivBasisService.TilgangerJournalpost Tilganger {
            get {
                return this.TilgangerField;
            }
            set {
                if ((object.ReferenceEquals(this.TilgangerField, value) != true)) {
                    this.TilgangerField = value;
                    this.RaisePropertyChanged("Tilganger");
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Klassering", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/04")]
    [System.SerializableAttribute()]
    public partial class Klassering : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;
        
        private QuareVo.ArkivBasisService.KodeBeskrivelse OrdningsprinsippKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse OrdningsverdiKodeField;
        
        private string OrdningsverdiVerdiField;
        
        private int SorteringsNummerField;
        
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
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse OrdningsprinsippKode {
            get {
                return this.OrdningsprinsippKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.OrdningsprinsippKodeField, value) != true)) {
                    this.OrdningsprinsippKodeField = value;
                    this.RaisePropertyChanged("OrdningsprinsippKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public QuareVo.ArkivBasisService.KodeBeskrivelse OrdningsverdiKode {
            get {
                return this.OrdningsverdiKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.OrdningsverdiKodeField, value) != true)) {
                    this.OrdningsverdiKodeField = value;
                    this.RaisePropertyChanged("OrdningsverdiKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string OrdningsverdiVerdi {
            get {
                return this.OrdningsverdiVerdiField;
            }
            set {
                if ((object.ReferenceEquals(this.OrdningsverdiVerdiField, value) != true)) {
                    this.OrdningsverdiVerdiField = value;
                    this.RaisePropertyChanged("OrdningsverdiVerdi");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int SorteringsNummer {
            get {
                return this.SorteringsNummerField;
            }
            set {
                if ((this.SorteringsNummerField.Equals(value) != true)) {
                    this.SorteringsNummerField = value;
                    this.RaisePropertyChanged("SorteringsNummer");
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
