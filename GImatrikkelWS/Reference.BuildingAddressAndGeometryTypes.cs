namespace GImatrikkelWS {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Bygningsendring", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.schema/2012.01.31")]
    public class Bygningsendring : GImatrikkelWS.Bygg {
        
        private GImatrikkelWS.BygningsendringsKode bygningsendringsTypeField;
        
        private GImatrikkelWS.Representasjonspunkt representasjonspunktField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.BygningsendringsKode bygningsendringsType {
            get {
                return this.bygningsendringsTypeField;
            }
            set {
                this.bygningsendringsTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public GImatrikkelWS.Representasjonspunkt representasjonspunkt {
            get {
                return this.representasjonspunktField;
            }
            set {
                this.representasjonspunktField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Adresse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.schema/2012.01.31")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.Matrikkeladresse))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.Vegadresse))]
    public class Adresse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string postnrField;
        
        private string poststedField;
        
        private GImatrikkelWS.Representasjonspunkt representasjonspunktField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string postnr {
            get {
                return this.postnrField;
            }
            set {
                this.postnrField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string poststed {
            get {
                return this.poststedField;
            }
            set {
                this.poststedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public GImatrikkelWS.Representasjonspunkt representasjonspunkt {
            get {
                return this.representasjonspunktField;
            }
            set {
                this.representasjonspunktField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GeointegrasjonFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.ApplicationFault))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.FinderFault))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.ValidationFault))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.SystemFault))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.ImplementationFault))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.OperationalFault))]
    public class GeointegrasjonFault : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string feilKodeField;
        
        private string feilBeskrivelseField;
        
        private GImatrikkelWS.StringListe feilDetaljerField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public string feilKode {
            get {
                return this.feilKodeField;
            }
            set {
                this.feilKodeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string feilBeskrivelse {
            get {
                return this.feilBeskrivelseField;
            }
            set {
                this.feilBeskrivelseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public GImatrikkelWS.StringListe feilDetaljer {
            get {
                return this.feilDetaljerField;
            }
            set {
                this.feilDetaljerField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Teig", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.schema/2012.01.31")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.Hovedteig))]
    public class Teig : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool avklartEiereField;
        
        private bool hovedteigField;
        
        private GImatrikkelWS.Flate omraadeField;
        
        private GImatrikkelWS.Representasjonspunkt representasjonspunktField;
        
        private double teigarealField;
        
        private GImatrikkelWS.ArealmerknadKodeListe teigarealmerknadField;
        
        private bool teigMedFlereMatrikkelenheterField;
        
        private bool tvistField;
        
        private bool uregistrertJordsameieField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool avklartEiere {
            get {
                return this.avklartEiereField;
            }
            set {
                this.avklartEiereField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool hovedteig {
            get {
                return this.hovedteigField;
            }
            set {
                this.hovedteigField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.Flate omraade {
            get {
                return this.omraadeField;
            }
            set {
                this.omraadeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.Representasjonspunkt representasjonspunkt {
            get {
                return this.representasjonspunktField;
            }
            set {
                this.representasjonspunktField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double teigareal {
            get {
                return this.teigarealField;
            }
            set {
                this.teigarealField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public GImatrikkelWS.ArealmerknadKodeListe teigarealmerknad {
            get {
                return this.teigarealmerknadField;
            }
            set {
                this.teigarealmerknadField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public bool teigMedFlereMatrikkelenheter {
            get {
                return this.teigMedFlereMatrikkelenheterField;
            }
            set {
                this.teigMedFlereMatrikkelenheterField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
        public bool tvist {
            get {
                return this.tvistField;
            }
            set {
                this.tvistField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=8)]
        public bool uregistrertJordsameie {
            get {
                return this.uregistrertJordsameieField;
            }
            set {
                this.uregistrertJordsameieField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Flate", Namespace="http://rep.geointegrasjon.no/Felles/Geometri/xml.schema/2012.01.31")]
    public class Flate : GImatrikkelWS.Geometri {
        
        private GImatrikkelWS.RingListe indreAvgrensningField;
        
        private GImatrikkelWS.Ring ytreAvgrensningField;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public GImatrikkelWS.RingListe indreAvgrensning {
            get {
                return this.indreAvgrensningField;
            }
            set {
                this.indreAvgrensningField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.Ring ytreAvgrensning {
            get {
                return this.ytreAvgrensningField;
            }
            set {
                this.ytreAvgrensningField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Bbox", Namespace="http://rep.geointegrasjon.no/Felles/Geometri/xml.schema/2012.01.31")]
    public class Bbox : GImatrikkelWS.Geometri {
        
        private GImatrikkelWS.Koordinat nedreVenstreField;
        
        private GImatrikkelWS.Koordinat oevreHoeyreField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.Koordinat nedreVenstre {
            get {
                return this.nedreVenstreField;
            }
            set {
                this.nedreVenstreField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.Koordinat oevreHoeyre {
            get {
                return this.oevreHoeyreField;
            }
            set {
                this.oevreHoeyreField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Etasje", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.schema/2012.01.31")]
    public class Etasje : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private GImatrikkelWS.EtasjeplanKode etasjeplanField;
        
        private long etasjeNummerField;
        
        private double bruksarealTilBoligField;
        
        private double bruksarealTilAnnetField;
        
        private double bruksarealTotaltField;
        
        private double bruttoarealTilBoligField;
        
        private double bruttoarealTilAnnetField;
        
        private double bruttoarealTotaltField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.EtasjeplanKode etasjeplan {
            get {
                return this.etasjeplanField;
            }
            set {
                this.etasjeplanField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public long etasjeNummer {
            get {
                return this.etasjeNummerField;
            }
            set {
                this.etasjeNummerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public double bruksarealTilBolig {
            get {
                return this.bruksarealTilBoligField;
            }
            set {
                this.bruksarealTilBoligField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public double bruksarealTilAnnet {
            get {
                return this.bruksarealTilAnnetField;
            }
            set {
                this.bruksarealTilAnnetField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public double bruksarealTotalt {
            get {
                return this.bruksarealTotaltField;
            }
            set {
                this.bruksarealTotaltField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public double bruttoarealTilBolig {
            get {
                return this.bruttoarealTilBoligField;
            }
            set {
                this.bruttoarealTilBoligField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public double bruttoarealTilAnnet {
            get {
                return this.bruttoarealTilAnnetField;
            }
            set {
                this.bruttoarealTilAnnetField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
        public double bruttoarealTotalt {
            get {
                return this.bruttoarealTotaltField;
            }
            set {
                this.bruttoarealTotaltField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Bruksenhet", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.schema/2012.01.31")]
    public class Bruksenhet : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private GImatrikkelWS.AdresseIdent adresseIdentField;
        
        private double bruksarealField;
        
        private GImatrikkelWS.BruksenhetstypeKode bruksenhetstypeField;
        
        private long etasjeNummerField;
        
        private GImatrikkelWS.EtasjeplanKode etasjeplanField;
        
        private long loepenummerField;
        
        private GImatrikkelWS.Matrikkelnummer matrikkelNummerField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public GImatrikkelWS.AdresseIdent adresseIdent {
            get {
                return this.adresseIdentField;
            }
            set {
                this.adresseIdentField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public double bruksareal {
            get {
                return this.bruksarealField;
            }
            set {
                this.bruksarealField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.BruksenhetstypeKode bruksenhetstype {
            get {
                return this.bruksenhetstypeField;
            }
            set {
                this.bruksenhetstypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long etasjeNummer {
            get {
                return this.etasjeNummerField;
            }
            set {
                this.etasjeNummerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.EtasjeplanKode etasjeplan {
            get {
                return this.etasjeplanField;
            }
            set {
                this.etasjeplanField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public long loepenummer {
            get {
                return this.loepenummerField;
            }
            set {
                this.loepenummerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public GImatrikkelWS.Matrikkelnummer matrikkelNummer {
            get {
                return this.matrikkelNummerField;
            }
            set {
                this.matrikkelNummerField = value;
            }
        }
    }
}
