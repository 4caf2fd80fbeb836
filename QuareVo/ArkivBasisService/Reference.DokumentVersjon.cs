namespace QuareVo.ArkivBasisService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DokumentVersjon", Namespace="http://vendor.example/websak/appservices/contracts/entities/arkiv/2011/06")]
    [System.SerializableAttribute()]
    public class DokumentVersjon : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DokumentVersjonIdField;
        
        private int ReferanseDokumentIdField;
        
        private int VersjonField;
        
        private QuareVo.ArkivBasisService.KodeBeskrivelse VariantKodeField;
        
        private bool ErAktivField;
        
        private QuareVo.ArkivBasisService.EnkelWebsakBruker RegistrertAvField;
        
        private System.DateTime OpprettetField;
        
        private System.DateTime SistEndretField;
        
        private bool ErGradertField;
        
        private bool ErPolitiskField;
        
        private bool ErTilknyttetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ArkivMerknadField;
        
        private bool HarTilknyttetElektroniskFilField;
        
        private QuareVo.ArkivBasisService.TilgangerDokumentVersjon BrukertilgangField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.ElektroniskFilReferanse ElektroniskFilReferanseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.ElektroniskFilObjekt ElektroniskFilObjektField;
        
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
        public int DokumentVersjonId {
            get {
                return this.DokumentVersjonIdField;
            }
            set {
                if ((this.DokumentVersjonIdField.Equals(value) != true)) {
                    this.DokumentVersjonIdField = value;
                    this.RaisePropertyChanged("DokumentVersjonId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int ReferanseDokumentId {
            get {
                return this.ReferanseDokumentIdField;
            }
            set {
                if ((this.ReferanseDokumentIdField.Equals(value) != true)) {
                    this.ReferanseDokumentIdField = value;
                    this.RaisePropertyChanged("ReferanseDokumentId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int Versjon {
            get {
                return this.VersjonField;
            }
            set {
                if ((this.VersjonField.Equals(value) != true)) {
                    this.VersjonField = value;
                    this.RaisePropertyChanged("Versjon");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public QuareVo.ArkivBasisService.KodeBeskrivelse VariantKode {
            get {
                return this.VariantKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.VariantKodeField, value) != true)) {
                    this.VariantKodeField = value;
                    this.RaisePropertyChanged("VariantKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public QuareVo.ArkivBasisService.EnkelWebsakBruker RegistrertAv {
            get {
                return this.RegistrertAvField;
            }
            set {
                if ((object.ReferenceEquals(this.RegistrertAvField, value) != true)) {
                    this.RegistrertAvField = value;
                    this.RaisePropertyChanged("RegistrertAv");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public System.DateTime Opprettet {
            get {
                return this.OpprettetField;
            }
            set {
                if ((this.OpprettetField.Equals(value) != true)) {
                    this.OpprettetField = value;
                    this.RaisePropertyChanged("Opprettet");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
        public System.DateTime SistEndret {
            get {
                return this.SistEndretField;
            }
            set {
                if ((this.SistEndretField.Equals(value) != true)) {
                    this.SistEndretField = value;
                    this.RaisePropertyChanged("SistEndret");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=8)]
        public bool ErGradert {
            get {
                return this.ErGradertField;
            }
            set {
                if ((this.ErGradertField.Equals(value) != true)) {
                    this.ErGradertField = value;
                    this.RaisePropertyChanged("ErGradert");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=9)]
        public bool ErPolitisk {
            get {
                return this.ErPolitiskField;
            }
            set {
                if ((this.ErPolitiskField.Equals(value) != true)) {
                    this.ErPolitiskField = value;
                    this.RaisePropertyChanged("ErPolitisk");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=10)]
        public bool ErTilknyttet {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public string ArkivMerknad {
            get {
                return this.ArkivMerknadField;
            }
            set {
                if ((object.ReferenceEquals(this.ArkivMerknadField, value) != true)) {
                    this.ArkivMerknadField = value;
                    this.RaisePropertyChanged("ArkivMerknad");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=12)]
        public bool HarTilknyttetElektroniskFil {
            get {
                return this.HarTilknyttetElektroniskFilField;
            }
            set {
                if ((this.HarTilknyttetElektroniskFilField.Equals(value) != true)) {
                    this.HarTilknyttetElektroniskFilField = value;
                    this.RaisePropertyChanged("HarTilknyttetElektroniskFil");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=13)]
        public QuareVo.ArkivBasisService.TilgangerDokumentVersjon Brukertilgang {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public QuareVo.ArkivBasisService.ElektroniskFilReferanse ElektroniskFilReferanse {
            get {
                return this.ElektroniskFilReferanseField;
            }
            set {
                if ((object.ReferenceEquals(this.ElektroniskFilReferanseField, value) != true)) {
                    this.ElektroniskFilReferanseField = value;
                    this.RaisePropertyChanged("ElektroniskFilReferanse");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        public QuareVo.ArkivBasisService.ElektroniskFilObjekt ElektroniskFilObjekt {
            get {
                return this.ElektroniskFilObjektField;
            }
            set {
                if ((object.ReferenceEquals(this.ElektroniskFilObjektField, value) != true)) {
                    this.ElektroniskFilObjektField = value;
                    this.RaisePropertyChanged("ElektroniskFilObjekt");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="TilgangerDokumentVersjon", Namespace="http://vendor.example/websak/appservices/contracts/entities/tilgang/2011/10")]
    [System.SerializableAttribute()]
    public class TilgangerDokumentVersjon : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private QuareVo.ArkivBasisService.EnkelWebsakBruker GjelderForWebsakBrukerField;
        
        private bool HarLesetilgangField;
        
        private bool HarSkrivetilgangField;
        
        private bool KanRedigereFilField;
        
        private bool KanRedigereMetadataField;
        
        private bool KanLeseFilField;
        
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
        public bool KanRedigereFil {
            get {
                return this.KanRedigereFilField;
            }
            set {
                if ((this.KanRedigereFilField.Equals(value) != true)) {
                    this.KanRedigereFilField = value;
                    this.RaisePropertyChanged("KanRedigereFil");
                }
            }
        }
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public bool KanLeseFil {
            get {
                return this.KanLeseFilField;
            }
            set {
                if ((this.KanLeseFilField.Equals(value) != true)) {
                    this.KanLeseFilField = value;
                    this.RaisePropertyChanged("KanLeseFil");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ElektroniskFilReferanse", Namespace="http://vendor.example/websak/appservices/contracts/entities/arkiv/2011/05")]
    [System.SerializableAttribute()]
    public class ElektroniskFilReferanse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ElektroniskFilIdField;
        
        private string FilnavnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Filformat FormatField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ChecksumField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ChecksumAlgoritmeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WindowsUncStiField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ReferanseDokumentVersjonIdField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ElektroniskFilId {
            get {
                return this.ElektroniskFilIdField;
            }
            set {
                if ((this.ElektroniskFilIdField.Equals(value) != true)) {
                    this.ElektroniskFilIdField = value;
                    this.RaisePropertyChanged("ElektroniskFilId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Filnavn {
            get {
                return this.FilnavnField;
            }
            set {
                if ((object.ReferenceEquals(this.FilnavnField, value) != true)) {
                    this.FilnavnField = value;
                    this.RaisePropertyChanged("Filnavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public QuareVo.ArkivBasisService.Filformat Format {
            get {
                return this.FormatField;
            }
            set {
                if ((object.ReferenceEquals(this.FormatField, value) != true)) {
                    this.FormatField = value;
                    this.RaisePropertyChanged("Format");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string Checksum {
            get {
                return this.ChecksumField;
            }
            set {
                if ((object.ReferenceEquals(this.ChecksumField, value) != true)) {
                    this.ChecksumField = value;
                    this.RaisePropertyChanged("Checksum");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public string ChecksumAlgoritme {
            get {
                return this.ChecksumAlgoritmeField;
            }
            set {
                if ((object.ReferenceEquals(this.ChecksumAlgoritmeField, value) != true)) {
                    this.ChecksumAlgoritmeField = value;
                    this.RaisePropertyChanged("ChecksumAlgoritme");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string WindowsUncSti {
            get {
                return this.WindowsUncStiField;
            }
            set {
                if ((object.ReferenceEquals(this.WindowsUncStiField, value) != true)) {
                    this.WindowsUncStiField = value;
                    this.RaisePropertyChanged("WindowsUncSti");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int ReferanseDokumentVersjonId {
            get {
                return this.ReferanseDokumentVersjonIdField;
            }
            set {
                if ((this.ReferanseDokumentVersjonIdField.Equals(value) != true)) {
                    this.ReferanseDokumentVersjonIdField = value;
                    this.RaisePropertyChanged("ReferanseDokumentVersjonId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ElektroniskFilObjekt", Namespace="http://vendor.example/websak/appservices/contracts/entities/arkiv/2011/03")]
    [System.SerializableAttribute()]
    public class ElektroniskFilObjekt : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string FilnavnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.Filformat FormatField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ChecksumField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ChecksumAlgoritmeField;
        
        private string InnholdField;
        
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
        public string Filnavn {
            get {
                return this.FilnavnField;
            }
            set {
                if ((object.ReferenceEquals(this.FilnavnField, value) != true)) {
                    this.FilnavnField = value;
                    this.RaisePropertyChanged("Filnavn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public QuareVo.ArkivBasisService.Filformat Format {
            get {
                return this.FormatField;
            }
            set {
                if ((object.ReferenceEquals(this.FormatField, value) != true)) {
                    this.FormatField = value;
                    this.RaisePropertyChanged("Format");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string Checksum {
            get {
                return this.ChecksumField;
            }
            set {
                if ((object.ReferenceEquals(this.ChecksumField, value) != true)) {
                    this.ChecksumField = value;
                    this.RaisePropertyChanged("Checksum");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string ChecksumAlgoritme {
            get {
                return this.ChecksumAlgoritmeField;
            }
            set {
                if ((object.ReferenceEquals(this.ChecksumAlgoritmeField, value) != true)) {
                    this.ChecksumAlgoritmeField = value;
                    this.RaisePropertyChanged("ChecksumAlgoritme");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public string Innhold {
            get {
                return this.InnholdField;
            }
            set {
                if ((object.ReferenceEquals(this.InnholdField, value) != true)) {
                    this.InnholdField = value;
                    this.RaisePropertyChanged("Innhold");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Filformat", Namespace="http://vendor.example/websak/appservices/contracts/entities/arkiv/2011/03")]
    [System.SerializableAttribute()]
    public class Filformat : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string KodeField;
        
        private string BeskrivelseField;
        
        private bool ErArkivverdigField;
        
        private string FiltypeField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public bool ErArkivverdig {
            get {
                return this.ErArkivverdigField;
            }
            set {
                if ((this.ErArkivverdigField.Equals(value) != true)) {
                    this.ErArkivverdigField = value;
                    this.RaisePropertyChanged("ErArkivverdig");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Oppgavetype", Namespace="http://vendor.example/websak/appservices/contracts/entities/arkiv/2011/05")]
    [System.SerializableAttribute()]
    public class Oppgavetype : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int OppgaveTypeIdField;
        
        private string KodeField;
        
        private string TittelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BeskrivelseField;
        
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
        public int OppgaveTypeId {
            get {
                return this.OppgaveTypeIdField;
            }
            set {
                if ((this.OppgaveTypeIdField.Equals(value) != true)) {
                    this.OppgaveTypeIdField = value;
                    this.RaisePropertyChanged("OppgaveTypeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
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
    [System.Runtime.Serialization.DataContractAttribute(Name="TilgangsgruppeMedlem", Namespace="http://vendor.example/websak/appservices/contracts/entities/tilgang/2011/04")]
    [System.SerializableAttribute()]
    public class TilgangsgruppeMedlem : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MedlemIdField;
        
        private QuareVo.ArkivBasisService.EnkelWebsakBruker MedlemField;
        
        private QuareVo.ArkivBasisService.EnkelWebsakBruker InnmeldtAvField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuareVo.ArkivBasisService.EnkelWebsakBruker UtmeldtAvField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime FraDatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime TilDatoField;
        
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
        public int MedlemId {
            get {
                return this.MedlemIdField;
            }
            set {
                if ((this.MedlemIdField.Equals(value) != true)) {
                    this.MedlemIdField = value;
                    this.RaisePropertyChanged("MedlemId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public QuareVo.ArkivBasisService.EnkelWebsakBruker Medlem {
            get {
                return this.MedlemField;
            }
            set {
                if ((object.ReferenceEquals(this.MedlemField, value) != true)) {
                    this.MedlemField = value;
                    this.RaisePropertyChanged("Medlem");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public QuareVo.ArkivBasisService.EnkelWebsakBruker InnmeldtAv {
            get {
                return this.InnmeldtAvField;
            }
            set {
                if ((object.ReferenceEquals(this.InnmeldtAvField, value) != true)) {
                    this.InnmeldtAvField = value;
                    this.RaisePropertyChanged("InnmeldtAv");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public QuareVo.ArkivBasisService.EnkelWebsakBruker UtmeldtAv {
            get {
                return this.UtmeldtAvField;
            }
            set {
                if ((object.ReferenceEquals(this.UtmeldtAvField, value) != true)) {
                    this.UtmeldtAvField = value;
                    this.RaisePropertyChanged("UtmeldtAv");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
