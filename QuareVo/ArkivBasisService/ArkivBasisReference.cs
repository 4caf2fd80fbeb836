namespace QuareVo.ArkivBasisService {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TilgangerJournalpost", Namespace="http://zalvario.no/websak/appservices/contracts/entities/tilgang/2011/04")]
    public partial class TilgangerJournalpost : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private EnkelWebsakBruker GjelderForWebsakBrukerField;
        
        private bool HarLesetilgangField;
        
        private bool HarSkrivetilgangField;
        
        private bool KanAvskriveField;
        
        private bool KanEkspedereField;
        
        private bool KanFeilregistrereField;
        
        private bool KanFordeleField;
        
        private bool KanLeggeTilKorrespondansepartField;

        private bool KanLeggeTilDokumentField;

        private bool KanLeggeTilMedknadField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public EnkelWebsakBruker GjelderForWebsakBruker {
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool KanAvskrive {
            get {
                return this.KanAvskriveField;
            }
            set {
                if ((this.KanAvskriveField.Equals(value) != true)) {
                    this.KanAvskriveField = value;
                    this.RaisePropertyChanged("KanAvskrive");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool KanEkspedere {
            get {
                return this.KanEkspedereField;
            }
            set {
                if ((this.KanEkspedereField.Equals(value) != true)) {
                    this.KanEkspedereField = value;
                    this.RaisePropertyChanged("KanEkspedere");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool KanFeilregistrere {
            get {
                return this.KanFeilregistrereField;
            }
            set {
                if ((this.KanFeilregistrereField.Equals(value) != true)) {
                    this.KanFeilregistrereField = value;
                    this.RaisePropertyChanged("KanFeilregistrere");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool KanFordele {
            get {
                return this.KanFordeleField;
            }
            set {
                if ((this.KanFordeleField.Equals(value) != true)) {
                    this.KanFordeleField = value;
                    this.RaisePropertyChanged("KanFordele");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool KanLeggeTilKorrespondansepart {
            get {
                return this.KanLeggeTilKorrespondansepartField;
            }
            set {
                if ((this.KanLeggeTilKorrespondansepartField.Equals(value) != true)) {
                    this.KanLeggeTilKorrespondansepartField = value;
                    this.RaisePropertyChanged("KanLeggeTilKorrespondansepart");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=8)]
        public bool KanLeggeTilDokument {
            get {
                return this.KanLeggeTilDokumentField;
            }
            set {
                if ((this.KanLeggeTilDokumentField.Equals(value) != true)) {
                    this.KanLeggeTilDokumentField = value;
                    this.RaisePropertyChanged("KanLeggeTilDokument");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=9)]
        public bool KanLeggeTilMedknad {
            get {
                return this.KanLeggeTilMedknadField;
            }
            set {
                if ((this.KanLeggeTilMedknadField.Equals(value) != true)) {
                    this.KanLeggeTilMedknadField = value;
                    this.RaisePropertyChanged("KanLeggeTilMedknad");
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
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Korrespondansepart", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/06")]
    public partial class Korrespondansepart : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int KorrespondansepartIdField;

        private KontaktInformasjon KontaktInformasjonP1Field;

        [System.Runtime.Serialization.OptionalField()]
        private EnkelWebsakBruker IdentitetField;

        [System.Runtime.Serialization.OptionalField()]
        private string ReferanseField;

        private bool ErKopiMottakerField;

        private bool ErAvsenderField;

        private bool ErMottakerField;

        private bool ErGruppemottakerField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Collections.Generic.Dictionary<string, string> TilleggsinformasjonField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int KorrespondansepartId {
            get {
                return this.KorrespondansepartIdField;
            }
            set {
                if ((this.KorrespondansepartIdField.Equals(value) != true)) {
                    this.KorrespondansepartIdField = value;
                    this.RaisePropertyChanged("KorrespondansepartId");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public KontaktInformasjon KontaktInformasjonP1 {
            get {
                return this.KontaktInformasjonP1Field;
            }
            set {
                if ((object.ReferenceEquals(this.KontaktInformasjonP1Field, value) != true)) {
                    this.KontaktInformasjonP1Field = value;
                    this.RaisePropertyChanged("KontaktInformasjonP1");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public EnkelWebsakBruker Identitet {
            get {
                return this.IdentitetField;
            }
            set {
                if ((object.ReferenceEquals(this.IdentitetField, value) != true)) {
                    this.IdentitetField = value;
                    this.RaisePropertyChanged("Identitet");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string Referanse {
            get {
                return this.ReferanseField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferanseField, value) != true)) {
                    this.ReferanseField = value;
                    this.RaisePropertyChanged("Referanse");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public bool ErKopiMottaker {
            get {
                return this.ErKopiMottakerField;
            }
            set {
                if ((this.ErKopiMottakerField.Equals(value) != true)) {
                    this.ErKopiMottakerField = value;
                    this.RaisePropertyChanged("ErKopiMottaker");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public bool ErAvsender {
            get {
                return this.ErAvsenderField;
            }
            set {
                if ((this.ErAvsenderField.Equals(value) != true)) {
                    this.ErAvsenderField = value;
                    this.RaisePropertyChanged("ErAvsender");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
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
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Dokument", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/06")]
    public partial class Dokument : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int DokumentIdField;

        private string TittelField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> ErHoveddokumentField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> ErTilknyttetField;

        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> ErPersonSensitivtField;
        
        [System.Runtime.Serialization.OptionalField()]
        private System.Nullable<bool> ErPapirbasertField;

        private TilgangsInformasjon TilgangDokumentField;

        private KodeBeskrivelse DokumentStatusField;

        [System.Runtime.Serialization.OptionalField()]
        private EnkelWebsakBruker UtarbeidetAvBrukerField;

        [System.Runtime.Serialization.OptionalField()]
        private KodeBeskrivelse DokumentKategoriField;

        private DokumentVersjon[] VersjonerField;

        private Merknad[] MerknaderField;

        private System.Collections.Generic.Dictionary<string, string> TilleggsinformasjonField;

        private KodeBeskrivelse TilknytningField;
        
        private TilgangerDokument BrukertilgangField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DokumentId {
            get {
                return this.DokumentIdField;
            }
            set {
                if ((this.DokumentIdField.Equals(value) != true)) {
                    this.DokumentIdField = value;
                    this.RaisePropertyChanged("DokumentId");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public System.Nullable<bool> ErHoveddokument {
            get {
                return this.ErHoveddokumentField;
            }
            set {
                if ((this.ErHoveddokumentField.Equals(value) != true)) {
                    this.ErHoveddokumentField = value;
                    this.RaisePropertyChanged("ErHoveddokument");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public System.Nullable<bool> ErTilknyttet {
            get {
                return this.ErTilknyttetField;
            }
            set {
                if ((this.ErTilknyttetField.Equals(value) != true)) {
                    this.ErTilknyttetField = value;
                    this.RaisePropertyChanged("ErTilknyttet");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public System.Nullable<bool> ErPersonSensitivt {
            get {
                return this.ErPersonSensitivtField;
            }
            set {
                if ((this.ErPersonSensitivtField.Equals(value) != true)) {
                    this.ErPersonSensitivtField = value;
                    this.RaisePropertyChanged("ErPersonSensitivt");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public System.Nullable<bool> ErPapirbasert {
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public TilgangsInformasjon TilgangDokument {
            get {
                return this.TilgangDokumentField;
            }
            set {
                if ((object.ReferenceEquals(this.TilgangDokumentField, value) != true)) {
                    this.TilgangDokumentField = value;
                    this.RaisePropertyChanged("TilgangDokument");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
        public KodeBeskrivelse DokumentStatus {
            get {
                return this.DokumentStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumentStatusField, value) != true)) {
                    this.DokumentStatusField = value;
                    this.RaisePropertyChanged("DokumentStatus");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public EnkelWebsakBruker UtarbeidetAvBruker {
            get {
                return this.UtarbeidetAvBrukerField;
            }
            set {
                if ((object.ReferenceEquals(this.UtarbeidetAvBrukerField, value) != true)) {
                    this.UtarbeidetAvBrukerField = value;
                    this.RaisePropertyChanged("UtarbeidetAvBruker");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public KodeBeskrivelse DokumentKategori {
            get {
                return this.DokumentKategoriField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumentKategoriField, value) != true)) {
                    this.DokumentKategoriField = value;
                    this.RaisePropertyChanged("DokumentKategori");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=10)]
        public DokumentVersjon[] Versjoner {
            get {
                return this.VersjonerField;
            }
            set {
                if ((object.ReferenceEquals(this.VersjonerField, value) != true)) {
                    this.VersjonerField = value;
                    this.RaisePropertyChanged("Versjoner");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=11)]
        public Merknad[] Merknader {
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=12)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=13)]
        public KodeBeskrivelse Tilknytning {
            get {
                return this.TilknytningField;
            }
            set {
                if ((object.ReferenceEquals(this.TilknytningField, value) != true)) {
                    this.TilknytningField = value;
                    this.RaisePropertyChanged("Tilknytning");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=14)]
        public TilgangerDokument Brukertilgang {
            get {
                return this.BrukertilgangField;
            }
            set {
                if ((object.ReferenceEquals(this.BrukertilgangField, value) != true)) {
                    this.BrukertilgangField = value;
                    this.RaisePropertyChanged("Brukertilgang");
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
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Oppgave", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/04")]
    public partial class Oppgave : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int OppgaveIdField;

        private string TekstField;

        [System.Runtime.Serialization.OptionalField()]
        private string TekstRtfField;

        [System.Runtime.Serialization.OptionalField()]
        private string GulMerknadField;

        private Oppgavetype OppgavetypeField;

        private EnkelWebsakBruker AvsenderField;

        private EnkelWebsakBruker MottakerField;

        [System.Runtime.Serialization.OptionalField()]
        private EnkelWebsakBruker[] KopiMottakereField;

        [System.Runtime.Serialization.OptionalField()]
        private System.DateTime FristField;
        
        [System.Runtime.Serialization.OptionalField()]
        private Oppgave[] OppgaverField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int OppgaveId {
            get {
                return this.OppgaveIdField;
            }
            set {
                if ((this.OppgaveIdField.Equals(value) != true)) {
                    this.OppgaveIdField = value;
                    this.RaisePropertyChanged("OppgaveId");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Tekst {
            get {
                return this.TekstField;
            }
            set {
                if ((object.ReferenceEquals(this.TekstField, value) != true)) {
                    this.TekstField = value;
                    this.RaisePropertyChanged("Tekst");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TekstRtf {
            get {
                return this.TekstRtfField;
            }
            set {
                if ((object.ReferenceEquals(this.TekstRtfField, value) != true)) {
                    this.TekstRtfField = value;
                    this.RaisePropertyChanged("TekstRtf");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string GulMerknad {
            get {
                return this.GulMerknadField;
            }
            set {
                if ((object.ReferenceEquals(this.GulMerknadField, value) != true)) {
                    this.GulMerknadField = value;
                    this.RaisePropertyChanged("GulMerknad");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public Oppgavetype Oppgavetype {
            get {
                return this.OppgavetypeField;
            }
            set {
                if ((object.ReferenceEquals(this.OppgavetypeField, value) != true)) {
                    this.OppgavetypeField = value;
                    this.RaisePropertyChanged("Oppgavetype");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public EnkelWebsakBruker Avsender {
            get {
                return this.AvsenderField;
            }
            set {
                if ((object.ReferenceEquals(this.AvsenderField, value) != true)) {
                    this.AvsenderField = value;
                    this.RaisePropertyChanged("Avsender");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public EnkelWebsakBruker Mottaker {
            get {
                return this.MottakerField;
            }
            set {
                if ((object.ReferenceEquals(this.MottakerField, value) != true)) {
                    this.MottakerField = value;
                    this.RaisePropertyChanged("Mottaker");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public EnkelWebsakBruker[] KopiMottakere {
            get {
                return this.KopiMottakereField;
            }
            set {
                if ((object.ReferenceEquals(this.KopiMottakereField, value) != true)) {
                    this.KopiMottakereField = value;
                    this.RaisePropertyChanged("KopiMottakere");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public System.DateTime Frist {
            get {
                return this.FristField;
            }
            set {
                if ((this.FristField.Equals(value) != true)) {
                    this.FristField = value;
                    this.RaisePropertyChanged("Frist");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public Oppgave[] Oppgaver {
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
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EnkelJournalpost", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    public partial class EnkelJournalpost : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int JournalpostIdField;
        
        [System.Runtime.Serialization.OptionalField()]
        private int ReferanseArkivsakIdField;

        private string VisningsIdField;

        private string TittelField;

        [System.Runtime.Serialization.OptionalField()]
        private string Tittel2Field;

        private KodeBeskrivelse JournalpostTypeEnkelField;

        [System.Runtime.Serialization.OptionalField()]
        private TilgangerJournalpost TilgangerField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public KodeBeskrivelse JournalpostTypeEnkel {
            get {
                return this.JournalpostTypeEnkelField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalpostTypeEnkelField, value) != true)) {
                    this.JournalpostTypeEnkelField = value;
                    this.RaisePropertyChanged("JournalpostTypeEnkel");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public TilgangerJournalpost Tilganger {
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
}

namespace QuareVo.ArkivBasisService {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TilgangerDokument", Namespace="http://zalvario.no/websak/appservices/contracts/entities/tilgang/2011/10")]
    public partial class TilgangerDokument : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private EnkelWebsakBruker GjelderForWebsakBrukerField;

        private bool KanLeggeTilVersjonField;

        private bool KanRedigereMetadataField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public EnkelWebsakBruker GjelderForWebsakBruker {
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
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool KanLeggeTilVersjon {
            get {
                return this.KanLeggeTilVersjonField;
            }
            set {
                if ((this.KanLeggeTilVersjonField.Equals(value) != true)) {
                    this.KanLeggeTilVersjonField = value;
                    this.RaisePropertyChanged("KanLeggeTilVersjon");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool KanRedigereMetadata {
            get {
                return this.KanRedigereMetadataField;
            }
            set {
                if ((this.KanRedigereMetadataField.Equals(value) != true)) {
                    this.KanRedigereMetadataField = value;
                    this.RaisePropertyChanged("KanRedigereMetadata");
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
