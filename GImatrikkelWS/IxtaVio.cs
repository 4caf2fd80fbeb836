namespace GImatrikkelWS {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Jordsameie", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.schema/2012.01.31")]
    public partial class Jordsameie : GImatrikkelWS.Matrikkelenhet {
        
        private bool avklartEiereField;
        
        private bool avklartAndelerField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool avklartEiere {
            get {
                return this.avklartEiereField;
            }
            set {
                this.avklartEiereField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public bool avklartAndeler {
            get {
                return this.avklartAndelerField;
            }
            set {
                this.avklartAndelerField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Eier", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.schema/2012.01.31")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.KontaktEier))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.MatrikkelEier))]
    public partial class Eier : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private GImatrikkelWS.EierforholdKode eierforholdField;
        
        private GImatrikkelWS.Andel andelField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public GImatrikkelWS.EierforholdKode eierforhold {
            get {
                return this.eierforholdField;
            }
            set {
                this.eierforholdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public GImatrikkelWS.Andel andel {
            get {
                return this.andelField;
            }
            set {
                this.andelField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Kontakt", Namespace="http://rep.geointegrasjon.no/Felles/Kontakt/xml.schema/2012.01.31")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.Organisasjon))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.Person))]
    public partial class Kontakt : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string navnField;
        
        private GImatrikkelWS.EnkelAdresseListe adresserField;
        
        private GImatrikkelWS.ElektroniskAdresseListe elektroniskeAdresserField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public string navn {
            get {
                return this.navnField;
            }
            set {
                this.navnField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public GImatrikkelWS.EnkelAdresseListe adresser {
            get {
                return this.adresserField;
            }
            set {
                this.adresserField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public GImatrikkelWS.ElektroniskAdresseListe elektroniskeAdresser {
            get {
                return this.elektroniskeAdresserField;
            }
            set {
                this.elektroniskeAdresserField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Person", Namespace="http://rep.geointegrasjon.no/Felles/Kontakt/xml.schema/2012.01.31")]
    public partial class Person : GImatrikkelWS.Kontakt {
        
        private GImatrikkelWS.Personidentifikator personidField;
        
        private string etternavnField;
        
        private string fornavnField;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public GImatrikkelWS.Personidentifikator personid {
            get {
                return this.personidField;
            }
            set {
                this.personidField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string etternavn {
            get {
                return this.etternavnField;
            }
            set {
                this.etternavnField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string fornavn {
            get {
                return this.fornavnField;
            }
            set {
                this.fornavnField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EnkelAdresse", Namespace="http://rep.geointegrasjon.no/Felles/Adresse/xml.schema/2012.01.31")]
    public partial class EnkelAdresse : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private GImatrikkelWS.EnkelAdressetype adressetypeField;
        
        private string adresselinje1Field;
        
        private string adresselinje2Field;
        
        private GImatrikkelWS.PostadministrativeOmraader postadresseField;
        
        private GImatrikkelWS.Landkode landkodeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.EnkelAdressetype adressetype {
            get {
                return this.adressetypeField;
            }
            set {
                this.adressetypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string adresselinje1 {
            get {
                return this.adresselinje1Field;
            }
            set {
                this.adresselinje1Field = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string adresselinje2 {
            get {
                return this.adresselinje2Field;
            }
            set {
                this.adresselinje2Field = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public GImatrikkelWS.PostadministrativeOmraader postadresse {
            get {
                return this.postadresseField;
            }
            set {
                this.postadresseField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public GImatrikkelWS.Landkode landkode {
            get {
                return this.landkodeField;
            }
            set {
                this.landkodeField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Meldingsboks", Namespace="http://rep.geointegrasjon.no/Felles/Adresse/xml.schema/2012.01.31")]
    public partial class Meldingsboks : GImatrikkelWS.ElektroniskAdresse {
        
        private string tilbyderField;
        
        private string meldingsboksadresseField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public string tilbyder {
            get {
                return this.tilbyderField;
            }
            set {
                this.tilbyderField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false, Order=1)]
        public string meldingsboksadresse {
            get {
                return this.meldingsboksadresseField;
            }
            set {
                this.meldingsboksadresseField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Bygg", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.schema/2012.01.31")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.Bygning))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GImatrikkelWS.Bygningsendring))]
    public partial class Bygg : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private double bebygdArealField;
        
        private GImatrikkelWS.ByggIdent byggIdentField;
        
        private GImatrikkelWS.BygningsstatusKode bygningsStatusField;
        
        private GImatrikkelWS.Etasjedata etasjeDataField;
        
        private string kommunenummerField;
        
        private GImatrikkelWS.NaeringsgruppeKode naeringsgruppeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public double bebygdAreal {
            get {
                return this.bebygdArealField;
            }
            set {
                this.bebygdArealField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.ByggIdent byggIdent {
            get {
                return this.byggIdentField;
            }
            set {
                this.byggIdentField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.BygningsstatusKode bygningsStatus {
            get {
                return this.bygningsStatusField;
            }
            set {
                this.bygningsStatusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.Etasjedata etasjeData {
            get {
                return this.etasjeDataField;
            }
            set {
                this.etasjeDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public string kommunenummer {
            get {
                return this.kommunenummerField;
            }
            set {
                this.kommunenummerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.NaeringsgruppeKode naeringsgruppe {
            get {
                return this.naeringsgruppeField;
            }
            set {
                this.naeringsgruppeField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Etasjedata", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.schema/2012.01.31")]
    public partial class Etasjedata : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private long sumAntallBoenheterField;
        
        private double sumBruksarealTilBoligField;
        
        private double sumBruksarealTilAnnetField;
        
        private double sumBruksarealTotaltField;
        
        private double sumAlternativtArealField;
        
        private double sumAlternativtAreal2Field;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long sumAntallBoenheter {
            get {
                return this.sumAntallBoenheterField;
            }
            set {
                this.sumAntallBoenheterField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double sumBruksarealTilBolig {
            get {
                return this.sumBruksarealTilBoligField;
            }
            set {
                this.sumBruksarealTilBoligField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public double sumBruksarealTilAnnet {
            get {
                return this.sumBruksarealTilAnnetField;
            }
            set {
                this.sumBruksarealTilAnnetField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public double sumBruksarealTotalt {
            get {
                return this.sumBruksarealTotaltField;
            }
            set {
                this.sumBruksarealTotaltField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public double sumAlternativtAreal {
            get {
                return this.sumAlternativtArealField;
            }
            set {
                this.sumAlternativtArealField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public double sumAlternativtAreal2 {
            get {
                return this.sumAlternativtAreal2Field;
            }
            set {
                this.sumAlternativtAreal2Field = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Bygning", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.schema/2012.01.31")]
    public partial class Bygning : GImatrikkelWS.Bygg {
        
        private GImatrikkelWS.BygningstypeKode bygningsTypeField;
        
        private GImatrikkelWS.Representasjonspunkt representasjonspunktField;

        private GImatrikkelWS.BygningsendringListe BygningsendringField;

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public GImatrikkelWS.BygningstypeKode bygningsType {
            get {
                return this.bygningsTypeField;
            }
            set {
                this.bygningsTypeField = value;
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
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public GImatrikkelWS.BygningsendringListe Bygningsendring {
            get {
                return this.BygningsendringField;
            }
            set {
                this.BygningsendringField = value;
            }
        }
    }
}
