namespace EphorteClient.ServiceReference1 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SakRequest", Namespace="http://isyEiendom2Ephorte/Service")]
    [System.SerializableAttribute()]
    public partial class SakRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HovedkontraktsnummerField;
        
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
        public string Hovedkontraktsnummer {
            get {
                return this.HovedkontraktsnummerField;
            }
            set {
                if ((object.ReferenceEquals(this.HovedkontraktsnummerField, value) != true)) {
                    this.HovedkontraktsnummerField = value;
                    this.RaisePropertyChanged("Hovedkontraktsnummer");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Response", Namespace="http://isyEiendom2Ephorte/Service")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DokumentResponse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SakResponse))]
    [System.SerializableAttribute()]
    public partial class Response : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FeilmeldingField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HarFeilField;
        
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
        public string Feilmelding {
            get {
                return this.FeilmeldingField;
            }
            set {
                if ((object.ReferenceEquals(this.FeilmeldingField, value) != true)) {
                    this.FeilmeldingField = value;
                    this.RaisePropertyChanged("Feilmelding");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HarFeil {
            get {
                return this.HarFeilField;
            }
            set {
                if ((this.HarFeilField.Equals(value) != true)) {
                    this.HarFeilField = value;
                    this.RaisePropertyChanged("HarFeil");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="DokumentRequest", Namespace="http://isyEiendom2Ephorte/Service")]
    [System.SerializableAttribute()]
    public partial class DokumentRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AvsGateadresseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AvsNavnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AvsOrgnrPersnrField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AvsPostboksadresseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AvsPostnummerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AvsPoststedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DokumentIdISYField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DokumentInnholdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DokumentaarField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DokumentkategoriField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DokumenttittelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DokumenttypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EiendomsnavnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EiendomsnummerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FiltypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GodkjennerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KontraktsnavnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KontraktsnummerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LeieNavnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Leieobjekt[] LeieobjekterField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MotNavnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MotOrgnrPersnrField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool OversendtField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SaksbehandlerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SaksnrField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TilleggskontraktnavnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TilleggskontraktnummerField;
        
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
        public string AvsGateadresse {
            get {
                return this.AvsGateadresseField;
            }
            set {
                if ((object.ReferenceEquals(this.AvsGateadresseField, value) != true)) {
                    this.AvsGateadresseField = value;
                    this.RaisePropertyChanged("AvsGateadresse");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AvsNavn {
            get {
                return this.AvsNavnField;
            }
            set {
                if ((object.ReferenceEquals(this.AvsNavnField, value) != true)) {
                    this.AvsNavnField = value;
                    this.RaisePropertyChanged("AvsNavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AvsOrgnrPersnr {
            get {
                return this.AvsOrgnrPersnrField;
            }
            set {
                if ((object.ReferenceEquals(this.AvsOrgnrPersnrField, value) != true)) {
                    this.AvsOrgnrPersnrField = value;
                    this.RaisePropertyChanged("AvsOrgnrPersnr");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AvsPostboksadresse {
            get {
                return this.AvsPostboksadresseField;
            }
            set {
                if ((object.ReferenceEquals(this.AvsPostboksadresseField, value) != true)) {
                    this.AvsPostboksadresseField = value;
                    this.RaisePropertyChanged("AvsPostboksadresse");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AvsPostnummer {
            get {
                return this.AvsPostnummerField;
            }
            set {
                if ((object.ReferenceEquals(this.AvsPostnummerField, value) != true)) {
                    this.AvsPostnummerField = value;
                    this.RaisePropertyChanged("AvsPostnummer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AvsPoststed {
            get {
                return this.AvsPoststedField;
            }
            set {
                if ((object.ReferenceEquals(this.AvsPoststedField, value) != true)) {
                    this.AvsPoststedField = value;
                    this.RaisePropertyChanged("AvsPoststed");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DokumentIdISY {
            get {
                return this.DokumentIdISYField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumentIdISYField, value) != true)) {
                    this.DokumentIdISYField = value;
                    this.RaisePropertyChanged("DokumentIdISY");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DokumentInnhold {
            get {
                return this.DokumentInnholdField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumentInnholdField, value) != true)) {
                    this.DokumentInnholdField = value;
                    this.RaisePropertyChanged("DokumentInnhold");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Dokumentaar {
            get {
                return this.DokumentaarField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumentaarField, value) != true)) {
                    this.DokumentaarField = value;
                    this.RaisePropertyChanged("Dokumentaar");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Dokumentkategori {
            get {
                return this.DokumentkategoriField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumentkategoriField, value) != true)) {
                    this.DokumentkategoriField = value;
                    this.RaisePropertyChanged("Dokumentkategori");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Dokumenttittel {
            get {
                return this.DokumenttittelField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumenttittelField, value) != true)) {
                    this.DokumenttittelField = value;
                    this.RaisePropertyChanged("Dokumenttittel");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Dokumenttype {
            get {
                return this.DokumenttypeField;
            }
            set {
                if ((object.ReferenceEquals(this.DokumenttypeField, value) != true)) {
                    this.DokumenttypeField = value;
                    this.RaisePropertyChanged("Dokumenttype");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Eiendomsnavn {
            get {
                return this.EiendomsnavnField;
            }
            set {
                if ((object.ReferenceEquals(this.EiendomsnavnField, value) != true)) {
                    this.EiendomsnavnField = value;
                    this.RaisePropertyChanged("Eiendomsnavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Eiendomsnummer {
            get {
                return this.EiendomsnummerField;
            }
            set {
                if ((object.ReferenceEquals(this.EiendomsnummerField, value) != true)) {
                    this.EiendomsnummerField = value;
                    this.RaisePropertyChanged("Eiendomsnummer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Filtype {
            get {
                return this.FiltypeField;
            }
            set {
                if ((object.ReferenceEquals(this.FiltypeField, value) != true)) {
                    this.FiltypeField = value;
                    this.RaisePropertyChanged("Filtype");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Godkjenner {
            get {
                return this.GodkjennerField;
            }
            set {
                if ((object.ReferenceEquals(this.GodkjennerField, value) != true)) {
                    this.GodkjennerField = value;
                    this.RaisePropertyChanged("Godkjenner");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Kontraktsnavn {
            get {
                return this.KontraktsnavnField;
            }
            set {
                if ((object.ReferenceEquals(this.KontraktsnavnField, value) != true)) {
                    this.KontraktsnavnField = value;
                    this.RaisePropertyChanged("Kontraktsnavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Kontraktsnummer {
            get {
                return this.KontraktsnummerField;
            }
            set {
                if ((object.ReferenceEquals(this.KontraktsnummerField, value) != true)) {
                    this.KontraktsnummerField = value;
                    this.RaisePropertyChanged("Kontraktsnummer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LeieNavn {
            get {
                return this.LeieNavnField;
            }
            set {
                if ((object.ReferenceEquals(this.LeieNavnField, value) != true)) {
                    this.LeieNavnField = value;
                    this.RaisePropertyChanged("LeieNavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Leieobjekt[] Leieobjekter {
            get {
                return this.LeieobjekterField;
            }
            set {
                if ((object.ReferenceEquals(this.LeieobjekterField, value) != true)) {
                    this.LeieobjekterField = value;
                    this.RaisePropertyChanged("Leieobjekter");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MotNavn {
            get {
                return this.MotNavnField;
            }
            set {
                if ((object.ReferenceEquals(this.MotNavnField, value) != true)) {
                    this.MotNavnField = value;
                    this.RaisePropertyChanged("MotNavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MotOrgnrPersnr {
            get {
                return this.MotOrgnrPersnrField;
            }
            set {
                if ((object.ReferenceEquals(this.MotOrgnrPersnrField, value) != true)) {
                    this.MotOrgnrPersnrField = value;
                    this.RaisePropertyChanged("MotOrgnrPersnr");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Oversendt {
            get {
                return this.OversendtField;
            }
            set {
                if ((this.OversendtField.Equals(value) != true)) {
                    this.OversendtField = value;
                    this.RaisePropertyChanged("Oversendt");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Saksbehandler {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Saksnr {
            get {
                return this.SaksnrField;
            }
            set {
                if ((object.ReferenceEquals(this.SaksnrField, value) != true)) {
                    this.SaksnrField = value;
                    this.RaisePropertyChanged("Saksnr");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tilleggskontraktnavn {
            get {
                return this.TilleggskontraktnavnField;
            }
            set {
                if ((object.ReferenceEquals(this.TilleggskontraktnavnField, value) != true)) {
                    this.TilleggskontraktnavnField = value;
                    this.RaisePropertyChanged("Tilleggskontraktnavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tilleggskontraktnummer {
            get {
                return this.TilleggskontraktnummerField;
            }
            set {
                if ((object.ReferenceEquals(this.TilleggskontraktnummerField, value) != true)) {
                    this.TilleggskontraktnummerField = value;
                    this.RaisePropertyChanged("Tilleggskontraktnummer");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Leieobjekt", Namespace="http://isyEiendom2Ephorte/Service")]
    [System.SerializableAttribute()]
    public partial class Leieobjekt : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BNrField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GNrField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string KNrField;
        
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
        public string BNr {
            get {
                return this.BNrField;
            }
            set {
                if ((object.ReferenceEquals(this.BNrField, value) != true)) {
                    this.BNrField = value;
                    this.RaisePropertyChanged("BNr");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GNr {
            get {
                return this.GNrField;
            }
            set {
                if ((object.ReferenceEquals(this.GNrField, value) != true)) {
                    this.GNrField = value;
                    this.RaisePropertyChanged("GNr");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string KNr {
            get {
                return this.KNrField;
            }
            set {
                if ((object.ReferenceEquals(this.KNrField, value) != true)) {
                    this.KNrField = value;
                    this.RaisePropertyChanged("KNr");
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

namespace EphorteClient.ServiceReference1 {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class isyEiendom2EphorteServiceClient : System.ServiceModel.ClientBase<isyEiendom2EphorteService>, isyEiendom2EphorteService {
        
        public isyEiendom2EphorteServiceClient() {
        }
        
        public isyEiendom2EphorteServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public isyEiendom2EphorteServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public isyEiendom2EphorteServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public isyEiendom2EphorteServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public EphorteClient.ServiceReference1.SakResponse HentSak(EphorteClient.ServiceReference1.SakRequest request) {
            return base.Channel.HentSak(request);
        }
        
        public EphorteClient.ServiceReference1.DokumentResponse LeggInnDokument(EphorteClient.ServiceReference1.DokumentRequest request) {
            return base.Channel.LeggInnDokument(request);
        }
    }
}
