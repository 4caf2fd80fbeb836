namespace QuareVo.ArkivBasisService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Merknad", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/04")]
    public class Merknad : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MerknadIdField;
        
        private string TekstField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TekstRtfField;
        
        private bool ErLaastField;
        
        private bool ErUformellField;
        
        private KodeBeskrivelse MerknadsTypeField;
        
        private System.DateTime RegistrertDatoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TekstGulMerknadField;
        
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
        public int MerknadId {
            get {
                return this.MerknadIdField;
            }
            set {
                if ((this.MerknadIdField.Equals(value) != true)) {
                    this.MerknadIdField = value;
                    this.RaisePropertyChanged("MerknadId");
                }
            }
        }
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public bool ErLaast {
            get {
                return this.ErLaastField;
            }
            set {
                if ((this.ErLaastField.Equals(value) != true)) {
                    this.ErLaastField = value;
                    this.RaisePropertyChanged("ErLaast");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public bool ErUformell {
            get {
                return this.ErUformellField;
            }
            set {
                if ((this.ErUformellField.Equals(value) != true)) {
                    this.ErUformellField = value;
                    this.RaisePropertyChanged("ErUformell");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public KodeBeskrivelse MerknadsType {
            get {
                return this.MerknadsTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.MerknadsTypeField, value) != true)) {
                    this.MerknadsTypeField = value;
                    this.RaisePropertyChanged("MerknadsType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public System.DateTime RegistrertDato {
            get {
                return this.RegistrertDatoField;
            }
            set {
                if ((this.RegistrertDatoField.Equals(value) != true)) {
                    this.RegistrertDatoField = value;
                    this.RaisePropertyChanged("RegistrertDato");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string TekstGulMerknad {
            get {
                return this.TekstGulMerknadField;
            }
            set {
                if ((object.ReferenceEquals(this.TekstGulMerknadField, value) != true)) {
                    this.TekstGulMerknadField = value;
                    this.RaisePropertyChanged("TekstGulMerknad");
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
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Kryssreferanse", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/04")]
    public class Kryssreferanse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;
        
        private string MerknadField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ReferanseFraArkivsakIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ReferanseTilArkivsakIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ReferanseFraJournalpostIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ReferanseTilJournalpostIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReferanseTilPresedensIdField;
        
        private string ReferanseTypeField;
        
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
        public string Merknad {
            get {
                return this.MerknadField;
            }
            set {
                if ((object.ReferenceEquals(this.MerknadField, value) != true)) {
                    this.MerknadField = value;
                    this.RaisePropertyChanged("Merknad");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ReferanseFraArkivsakId {
            get {
                return this.ReferanseFraArkivsakIdField;
            }
            set {
                if ((this.ReferanseFraArkivsakIdField.Equals(value) != true)) {
                    this.ReferanseFraArkivsakIdField = value;
                    this.RaisePropertyChanged("ReferanseFraArkivsakId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ReferanseTilArkivsakId {
            get {
                return this.ReferanseTilArkivsakIdField;
            }
            set {
                if ((this.ReferanseTilArkivsakIdField.Equals(value) != true)) {
                    this.ReferanseTilArkivsakIdField = value;
                    this.RaisePropertyChanged("ReferanseTilArkivsakId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int ReferanseFraJournalpostId {
            get {
                return this.ReferanseFraJournalpostIdField;
            }
            set {
                if ((this.ReferanseFraJournalpostIdField.Equals(value) != true)) {
                    this.ReferanseFraJournalpostIdField = value;
                    this.RaisePropertyChanged("ReferanseFraJournalpostId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int ReferanseTilJournalpostId {
            get {
                return this.ReferanseTilJournalpostIdField;
            }
            set {
                if ((this.ReferanseTilJournalpostIdField.Equals(value) != true)) {
                    this.ReferanseTilJournalpostIdField = value;
                    this.RaisePropertyChanged("ReferanseTilJournalpostId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string ReferanseTilPresedensId {
            get {
                return this.ReferanseTilPresedensIdField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferanseTilPresedensIdField, value) != true)) {
                    this.ReferanseTilPresedensIdField = value;
                    this.RaisePropertyChanged("ReferanseTilPresedensId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
        public string ReferanseType {
            get {
                return this.ReferanseTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.ReferanseTypeField, value) != true)) {
                    this.ReferanseTypeField = value;
                    this.RaisePropertyChanged("ReferanseType");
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
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Sakspart", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/03")]
    public class Sakspart : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SakspartIdField;
        
        private KontaktInformasjon KontaktInformasjonP2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private WebsakBruker IdentitetField;
        
        private bool ErSkjermetSakspartField;
        
        private KodeBeskrivelse NavnSakspartRolleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MerknadField;
        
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
        public int SakspartId {
            get {
                return this.SakspartIdField;
            }
            set {
                if ((this.SakspartIdField.Equals(value) != true)) {
                    this.SakspartIdField = value;
                    this.RaisePropertyChanged("SakspartId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public KontaktInformasjon KontaktInformasjonP2 {
            get {
                return this.KontaktInformasjonP2Field;
            }
            set {
                if ((object.ReferenceEquals(this.KontaktInformasjonP2Field, value) != true)) {
                    this.KontaktInformasjonP2Field = value;
                    this.RaisePropertyChanged("KontaktInformasjonP2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public WebsakBruker Identitet {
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public bool ErSkjermetSakspart {
            get {
                return this.ErSkjermetSakspartField;
            }
            set {
                if ((this.ErSkjermetSakspartField.Equals(value) != true)) {
                    this.ErSkjermetSakspartField = value;
                    this.RaisePropertyChanged("ErSkjermetSakspart");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public KodeBeskrivelse NavnSakspartRolle {
            get {
                return this.NavnSakspartRolleField;
            }
            set {
                if ((object.ReferenceEquals(this.NavnSakspartRolleField, value) != true)) {
                    this.NavnSakspartRolleField = value;
                    this.RaisePropertyChanged("NavnSakspartRolle");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string Merknad {
            get {
                return this.MerknadField;
            }
            set {
                if ((object.ReferenceEquals(this.MerknadField, value) != true)) {
                    this.MerknadField = value;
                    this.RaisePropertyChanged("Merknad");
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
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="KontaktInformasjon", Namespace="http://zalvario.no/websak/appservices/contracts/entities/felles/2011/06")]
    public class KontaktInformasjon : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NavnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TittelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OffentligNummerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private KodeBeskrivelse LandField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private KodeBeskrivelse PostadresseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EpostadresseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TelefonField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MobilField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FaxField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Adresse1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Adresse2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Adresse3Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Adresse4Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Diverse1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Diverse2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Diverse3Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Diverse4Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Diverse5Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HusbokstavField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HusNummerField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.Dictionary<string, string> TilleggsinformasjonField;

        private bool ErPersonnavnField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Epostadresse2Field;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Telefon2Field;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PostnummerField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PoststedField;
        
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
        public string Navn {
            get {
                return this.NavnField;
            }
            set {
                if ((object.ReferenceEquals(this.NavnField, value) != true)) {
                    this.NavnField = value;
                    this.RaisePropertyChanged("Navn");
                }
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string OffentligNummer {
            get {
                return this.OffentligNummerField;
            }
            set {
                if ((object.ReferenceEquals(this.OffentligNummerField, value) != true)) {
                    this.OffentligNummerField = value;
                    this.RaisePropertyChanged("OffentligNummer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public KodeBeskrivelse Land {
            get {
                return this.LandField;
            }
            set {
                if ((object.ReferenceEquals(this.LandField, value) != true)) {
                    this.LandField = value;
                    this.RaisePropertyChanged("Land");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public KodeBeskrivelse Postadresse {
            get {
                return this.PostadresseField;
            }
            set {
                if ((object.ReferenceEquals(this.PostadresseField, value) != true)) {
                    this.PostadresseField = value;
                    this.RaisePropertyChanged("Postadresse");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public string Epostadresse {
            get {
                return this.EpostadresseField;
            }
            set {
                if ((object.ReferenceEquals(this.EpostadresseField, value) != true)) {
                    this.EpostadresseField = value;
                    this.RaisePropertyChanged("Epostadresse");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public string Telefon {
            get {
                return this.TelefonField;
            }
            set {
                if ((object.ReferenceEquals(this.TelefonField, value) != true)) {
                    this.TelefonField = value;
                    this.RaisePropertyChanged("Telefon");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string Mobil {
            get {
                return this.MobilField;
            }
            set {
                if ((object.ReferenceEquals(this.MobilField, value) != true)) {
                    this.MobilField = value;
                    this.RaisePropertyChanged("Mobil");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public string Fax {
            get {
                return this.FaxField;
            }
            set {
                if ((object.ReferenceEquals(this.FaxField, value) != true)) {
                    this.FaxField = value;
                    this.RaisePropertyChanged("Fax");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public string Adresse1 {
            get {
                return this.Adresse1Field;
            }
            set {
                if ((object.ReferenceEquals(this.Adresse1Field, value) != true)) {
                    this.Adresse1Field = value;
                    this.RaisePropertyChanged("Adresse1");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        public string Adresse2 {
            get {
                return this.Adresse2Field;
            }
            set {
                if ((object.ReferenceEquals(this.Adresse2Field, value) != true)) {
                    this.Adresse2Field = value;
                    this.RaisePropertyChanged("Adresse2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public string Adresse3 {
            get {
                return this.Adresse3Field;
            }
            set {
                if ((object.ReferenceEquals(this.Adresse3Field, value) != true)) {
                    this.Adresse3Field = value;
                    this.RaisePropertyChanged("Adresse3");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public string Adresse4 {
            get {
                return this.Adresse4Field;
            }
            set {
                if ((object.ReferenceEquals(this.Adresse4Field, value) != true)) {
                    this.Adresse4Field = value;
                    this.RaisePropertyChanged("Adresse4");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=13)]
        public string Diverse1 {
            get {
                return this.Diverse1Field;
            }
            set {
                if ((object.ReferenceEquals(this.Diverse1Field, value) != true)) {
                    this.Diverse1Field = value;
                    this.RaisePropertyChanged("Diverse1");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public string Diverse2 {
            get {
                return this.Diverse2Field;
            }
            set {
                if ((object.ReferenceEquals(this.Diverse2Field, value) != true)) {
                    this.Diverse2Field = value;
                    this.RaisePropertyChanged("Diverse2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        public string Diverse3 {
            get {
                return this.Diverse3Field;
            }
            set {
                if ((object.ReferenceEquals(this.Diverse3Field, value) != true)) {
                    this.Diverse3Field = value;
                    this.RaisePropertyChanged("Diverse3");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public string Diverse4 {
            get {
                return this.Diverse4Field;
            }
            set {
                if ((object.ReferenceEquals(this.Diverse4Field, value) != true)) {
                    this.Diverse4Field = value;
                    this.RaisePropertyChanged("Diverse4");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        public string Diverse5 {
            get {
                return this.Diverse5Field;
            }
            set {
                if ((object.ReferenceEquals(this.Diverse5Field, value) != true)) {
                    this.Diverse5Field = value;
                    this.RaisePropertyChanged("Diverse5");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
        public string Husbokstav {
            get {
                return this.HusbokstavField;
            }
            set {
                if ((object.ReferenceEquals(this.HusbokstavField, value) != true)) {
                    this.HusbokstavField = value;
                    this.RaisePropertyChanged("Husbokstav");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=19)]
        public string HusNummer {
            get {
                return this.HusNummerField;
            }
            set {
                if ((object.ReferenceEquals(this.HusNummerField, value) != true)) {
                    this.HusNummerField = value;
                    this.RaisePropertyChanged("HusNummer");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=20)]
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

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=21)]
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

        [System.Runtime.Serialization.DataMemberAttribute(Order=22)]
        public string Epostadresse2 {
            get {
                return this.Epostadresse2Field;
            }
            set {
                if ((object.ReferenceEquals(this.Epostadresse2Field, value) != true)) {
                    this.Epostadresse2Field = value;
                    this.RaisePropertyChanged("Epostadresse2");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=23)]
        public string Telefon2 {
            get {
                return this.Telefon2Field;
            }
            set {
                if ((object.ReferenceEquals(this.Telefon2Field, value) != true)) {
                    this.Telefon2Field = value;
                    this.RaisePropertyChanged("Telefon2");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=24)]
        public string Postnummer {
            get {
                return this.PostnummerField;
            }
            set {
                if ((object.ReferenceEquals(this.PostnummerField, value) != true)) {
                    this.PostnummerField = value;
                    this.RaisePropertyChanged("Postnummer");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=25)]
        public string Poststed {
            get {
                return this.PoststedField;
            }
            set {
                if ((object.ReferenceEquals(this.PoststedField, value) != true)) {
                    this.PoststedField = value;
                    this.RaisePropertyChanged("Poststed");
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
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EnkelWebsakBruker", Namespace="http://zalvario.no/websak/appservices/contracts/entities/bruker/2011/04")]
    public class EnkelWebsakBruker : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int WebsakBrukerIdField;
        
        private string WebsakBrukerKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WindowsBrukernavnField;
        
        private string NavnField;
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public string Navn {
            get {
                return this.NavnField;
            }
            set {
                if ((object.ReferenceEquals(this.NavnField, value) != true)) {
                    this.NavnField = value;
                    this.RaisePropertyChanged("Navn");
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
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JournalpostBehandlingsType", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/03")]
    public class JournalpostBehandlingsType : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int BehandlingstypeIdField;
        
        private string KodeField;
        
        private string BeskrivelseField;
        
        private string AvskrivingsMaateKodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AntallDagerTilForfallField;
        
        private bool HarRestanteField;
        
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
        public int BehandlingstypeId {
            get {
                return this.BehandlingstypeIdField;
            }
            set {
                if ((this.BehandlingstypeIdField.Equals(value) != true)) {
                    this.BehandlingstypeIdField = value;
                    this.RaisePropertyChanged("BehandlingstypeId");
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
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public string AvskrivingsMaateKode {
            get {
                return this.AvskrivingsMaateKodeField;
            }
            set {
                if ((object.ReferenceEquals(this.AvskrivingsMaateKodeField, value) != true)) {
                    this.AvskrivingsMaateKodeField = value;
                    this.RaisePropertyChanged("AvskrivingsMaateKode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int AntallDagerTilForfall {
            get {
                return this.AntallDagerTilForfallField;
            }
            set {
                if ((this.AntallDagerTilForfallField.Equals(value) != true)) {
                    this.AntallDagerTilForfallField = value;
                    this.RaisePropertyChanged("AntallDagerTilForfall");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public bool HarRestante {
            get {
                return this.HarRestanteField;
            }
            set {
                if ((this.HarRestanteField.Equals(value) != true)) {
                    this.HarRestanteField = value;
                    this.RaisePropertyChanged("HarRestante");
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
