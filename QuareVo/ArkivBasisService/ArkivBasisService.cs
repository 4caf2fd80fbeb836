namespace QuareVo.ArkivBasisService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Sak", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public partial class Sak : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ArkivsakIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string VisningsIdField;
        
        private string TittelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Tittel2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime SaksdatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ObsDatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ObsKommentarField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ErPersonSensitivField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse JournalEnhetSakField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse ArkivdelSakField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse AvdelingSakField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.WebsakBruker SaksbehandlerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse AvgjorelsesKodeField;
        
        private QuareVo.ArkivBasisService.KodeBeskrivelse StatusForSakField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse SakstypeField;
        
        private QuareVo.ArkivBasisService.TilgangsInformasjon TilgangSakField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Journalpost[] JournalposterField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Klassering[] KlasseringerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Merknad[] MerknaderField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> AvsluttetDatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KryssreferanseKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KryssreferanseSerieIdField;
        
        private bool ErPapirbasertField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Kryssreferanse[] KryssreferanserField;
        
        private System.Collections.Generic.Dictionary<string, string> TilleggsinformasjonField;
        
        private bool ErAvsluttetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Sakspart[] SaksparterField;
        
        private QuareVo.ArkivBasisService.Tilgangsgruppe TilgangsgruppeField;
        
        private QuareVo.ArkivBasisService.Tilgangsgruppe[] TilgangsgrupperField;
        
        private QuareVo.ArkivBasisService.TilgangerSak TilgangField;
        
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
        public int ArkivsakId {
            get {
                return this.ArkivsakIdField;
            }
            set {
                if ((this.ArkivsakIdField.Equals(value) != true)) {
                    this.ArkivsakIdField = value;
                    this.RaisePropertyChanged("ArkivsakId");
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public System.DateTime Saksdato {
            get {
                return this.SaksdatoField;
            }
            set {
                if ((this.SaksdatoField.Equals(value) != true)) {
                    this.SaksdatoField = value;
                    this.RaisePropertyChanged("Saksdato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public System.DateTime ObsDato {
            get {
                return this.ObsDatoField;
            }
            set {
                if ((this.ObsDatoField.Equals(value) != true)) {
                    this.ObsDatoField = value;
                    this.RaisePropertyChanged("ObsDato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string ObsKommentar {
            get {
                return this.ObsKommentarField;
            }
            set {
                if ((object.ReferenceEquals(this.ObsKommentarField, value) != true)) {
                    this.ObsKommentarField = value;
                    this.RaisePropertyChanged("ObsKommentar");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public System.Nullable<bool> ErPersonSensitiv {
            get {
                return this.ErPersonSensitivField;
            }
            set {
                if ((this.ErPersonSensitivField.Equals(value) != true)) {
                    this.ErPersonSensitivField = value;
                    this.RaisePropertyChanged("ErPersonSensitiv");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse JournalEnhetSak {
            get {
                return this.JournalEnhetSakField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalEnhetSakField, value) != true)) {
                    this.JournalEnhetSakField = value;
                    this.RaisePropertyChanged("JournalEnhetSak");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse ArkivdelSak {
            get {
                return this.ArkivdelSakField;
            }
            set {
                if ((object.ReferenceEquals(this.ArkivdelSakField, value) != true)) {
                    this.ArkivdelSakField = value;
                    this.RaisePropertyChanged("ArkivdelSak");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse AvdelingSak {
            get {
                return this.AvdelingSakField;
            }
            set {
                if ((object.ReferenceEquals(this.AvdelingSakField, value) != true)) {
                    this.AvdelingSakField = value;
                    this.RaisePropertyChanged("AvdelingSak");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public QuareVo.ArkivBasisService.WebsakBruker Saksbehandler {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse AvgjorelsesKode {
            get {
                return this.AvgjorelsesKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.AvgjorelsesKodeField, value) != true)) {
                    this.AvgjorelsesKodeField = value;
                    this.RaisePropertyChanged("AvgjorelsesKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=13)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse StatusForSak {
            get {
                return this.StatusForSakField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusForSakField, value) != true)) {
                    this.StatusForSakField = value;
                    this.RaisePropertyChanged("StatusForSak");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse Sakstype {
            get {
                return this.SakstypeField;
            }
            set {
                if ((object.ReferenceEquals(this.SakstypeField, value) != true)) {
                    this.SakstypeField = value;
                    this.RaisePropertyChanged("Sakstype");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=15)]
        public QuareVo.ArkivBasisService.TilgangsInformasjon TilgangSak {
            get {
                return this.TilgangSakField;
            }
            set {
                if ((object.ReferenceEquals(this.TilgangSakField, value) != true)) {
                    this.TilgangSakField = value;
                    this.RaisePropertyChanged("TilgangSak");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public QuareVo.ArkivBasisService.Journalpost[] Journalposter {
            get {
                return this.JournalposterField;
            }
            set {
                if ((object.ReferenceEquals(this.JournalposterField, value) != true)) {
                    this.JournalposterField = value;
                    this.RaisePropertyChanged("Journalposter");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public QuareVo.ArkivBasisService.Klassering[] Klasseringer {
            get {
                return this.KlasseringerField;
            }
            set {
                if ((object.ReferenceEquals(this.KlasseringerField, value) != true)) {
                    this.KlasseringerField = value;
                    this.RaisePropertyChanged("Klasseringer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=19)]
        public System.Nullable<System.DateTime> AvsluttetDato {
            get {
                return this.AvsluttetDatoField;
            }
            set {
                if ((this.AvsluttetDatoField.Equals(value) != true)) {
                    this.AvsluttetDatoField = value;
                    this.RaisePropertyChanged("AvsluttetDato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=20)]
        public string KryssreferanseKode {
            get {
                return this.KryssreferanseKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.KryssreferanseKodeField, value) != true)) {
                    this.KryssreferanseKodeField = value;
                    this.RaisePropertyChanged("KryssreferanseKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=21)]
        public string KryssreferanseSerieId {
            get {
                return this.KryssreferanseSerieIdField;
            }
            set {
                if ((object.ReferenceEquals(this.KryssreferanseSerieIdField, value) != true)) {
                    this.KryssreferanseSerieIdField = value;
                    this.RaisePropertyChanged("KryssreferanseSerieId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=22)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=23)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=24)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=25)]
        public bool ErAvsluttet {
            get {
                return this.ErAvsluttetField;
            }
            set {
                if ((this.ErAvsluttetField.Equals(value) != true)) {
                    this.ErAvsluttetField = value;
                    this.RaisePropertyChanged("ErAvsluttet");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=26)]
        public QuareVo.ArkivBasisService.Sakspart[] Saksparter {
            get {
                return this.SaksparterField;
            }
            set {
                if ((object.ReferenceEquals(this.SaksparterField, value) != true)) {
                    this.SaksparterField = value;
                    this.RaisePropertyChanged("Saksparter");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=27)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=28)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=29)]
        public QuareVo.ArkivBasisService.TilgangerSak Tilgang {
            get {
                return this.TilgangField;
            }
            set {
                if ((object.ReferenceEquals(this.TilgangField, value) != true)) {
                    this.TilgangField = value;
                    this.RaisePropertyChanged("Tilgang");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="KodeBeskrivelse", Namespace="http://zalvario.no/websak/appservices/contracts/entities/felles/2011/06")]
    [System.SerializableAttribute()]
    public partial class KodeBeskrivelse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;
        
        private string KodeField;
        
        private string BeskrivelseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LangBeskrivelseField;
        
        private bool ErGyldigField;
        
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
        public string Kode {
            get {
                return this.KodeField;
            }
            set {
                if ((object.ReferenceEquals(this.KodeField, value) != true)) {
                    this.KodeField = value;
                    this.RaisePropertyChanged("Kode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public string Beskrivelse {
            get {
                return this.BeskrivelseField;
            }
            set {
                if ((object.ReferenceEquals(this.BeskrivelseField, value) != true)) {
                    this.BeskrivelseField = value;
                    this.RaisePropertyChanged("Beskrivelse");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string LangBeskrivelse {
            get {
                return this.LangBeskrivelseField;
            }
            set {
                if ((object.ReferenceEquals(this.LangBeskrivelseField, value) != true)) {
                    this.LangBeskrivelseField = value;
                    this.RaisePropertyChanged("LangBeskrivelse");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public bool ErGyldig {
            get {
                return this.ErGyldigField;
            }
            set {
                if ((this.ErGyldigField.Equals(value) != true)) {
                    this.ErGyldigField = value;
                    this.RaisePropertyChanged("ErGyldig");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="WebsakBruker", Namespace="http://zalvario.no/websak/appservices/contracts/entities/bruker/2011/04")]
    [System.SerializableAttribute()]
    public partial class WebsakBruker : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int WebsakBrukerIdField;
        
        private string WebsakBrukerKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WindowsBrukernavnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WindowsDomeneField;
        
        private string UtsjekkingsstiField;
        
        private QuareVo.ArkivBasisService.KontaktInformasjon KontaktInformasjonP3Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse AvdelingskodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TilgangsfunksjonerField;
        
        private bool ErAktivField;
        
        private bool ErPolitikerField;
        
        private bool ErEpostVarslingAktivertField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse DefaultArkivdelKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse DefaultAvdelingKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.KodeBeskrivelse DefaultJournalEnhetKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.WebsakBruker ErStedfortrederForBrukerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int WebsakBrukerId {
            get {
                return this.WebsakBrukerIdField;
            }
            set {
                if ((this.WebsakBrukerIdField.Equals(value) != true)) {
                    this.WebsakBrukerIdField = value;
                    this.RaisePropertyChanged("WebsakBrukerId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string WebsakBrukerKode {
            get {
                return this.WebsakBrukerKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.WebsakBrukerKodeField, value) != true)) {
                    this.WebsakBrukerKodeField = value;
                    this.RaisePropertyChanged("WebsakBrukerKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WindowsBrukernavn {
            get {
                return this.WindowsBrukernavnField;
            }
            set {
                if ((object.ReferenceEquals(this.WindowsBrukernavnField, value) != true)) {
                    this.WindowsBrukernavnField = value;
                    this.RaisePropertyChanged("WindowsBrukernavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WindowsDomene {
            get {
                return this.WindowsDomeneField;
            }
            set {
                if ((object.ReferenceEquals(this.WindowsDomeneField, value) != true)) {
                    this.WindowsDomeneField = value;
                    this.RaisePropertyChanged("WindowsDomene");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public string Utsjekkingssti {
            get {
                return this.UtsjekkingsstiField;
            }
            set {
                if ((object.ReferenceEquals(this.UtsjekkingsstiField, value) != true)) {
                    this.UtsjekkingsstiField = value;
                    this.RaisePropertyChanged("Utsjekkingssti");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public QuareVo.ArkivBasisService.KontaktInformasjon KontaktInformasjonP3 {
            get {
                return this.KontaktInformasjonP3Field;
            }
            set {
                if ((object.ReferenceEquals(this.KontaktInformasjonP3Field, value) != true)) {
                    this.KontaktInformasjonP3Field = value;
                    this.RaisePropertyChanged("KontaktInformasjonP3");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string Tilgangsfunksjoner {
            get {
                return this.TilgangsfunksjonerField;
            }
            set {
                if ((object.ReferenceEquals(this.TilgangsfunksjonerField, value) != true)) {
                    this.TilgangsfunksjonerField = value;
                    this.RaisePropertyChanged("Tilgangsfunksjoner");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=8)]
        public bool ErAktiv {
            get {
                return this.ErAktivField;
            }
            set {
                if ((this.ErAktivField.Equals(value) != true)) {
                    this.ErAktivField = value;
                    this.RaisePropertyChanged("ErAktiv");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=9)]
        public bool ErPolitiker {
            get {
                return this.ErPolitikerField;
            }
            set {
                if ((this.ErPolitikerField.Equals(value) != true)) {
                    this.ErPolitikerField = value;
                    this.RaisePropertyChanged("ErPolitiker");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=10)]
        public bool ErEpostVarslingAktivert {
            get {
                return this.ErEpostVarslingAktivertField;
            }
            set {
                if ((this.ErEpostVarslingAktivertField.Equals(value) != true)) {
                    this.ErEpostVarslingAktivertField = value;
                    this.RaisePropertyChanged("ErEpostVarslingAktivert");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse DefaultArkivdelKode {
            get {
                return this.DefaultArkivdelKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DefaultArkivdelKodeField, value) != true)) {
                    this.DefaultArkivdelKodeField = value;
                    this.RaisePropertyChanged("DefaultArkivdelKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse DefaultAvdelingKode {
            get {
                return this.DefaultAvdelingKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DefaultAvdelingKodeField, value) != true)) {
                    this.DefaultAvdelingKodeField = value;
                    this.RaisePropertyChanged("DefaultAvdelingKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=13)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse DefaultJournalEnhetKode {
            get {
                return this.DefaultJournalEnhetKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.DefaultJournalEnhetKodeField, value) != true)) {
                    this.DefaultJournalEnhetKodeField = value;
                    this.RaisePropertyChanged("DefaultJournalEnhetKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public QuareVo.ArkivBasisService.WebsakBruker ErStedfortrederForBruker {
            get {
                return this.ErStedfortrederForBrukerField;
            }
            set {
                if ((object.ReferenceEquals(this.ErStedfortrederForBrukerField, value) != true)) {
                    this.ErStedfortrederForBrukerField = value;
                    this.RaisePropertyChanged("ErStedfortrederForBruker");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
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
