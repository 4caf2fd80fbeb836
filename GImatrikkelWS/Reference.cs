namespace GImatrikkelWS {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <summary>
    /// Beskriver strukturen til AdresseIdent objektet, en datastruktur som identifiserer en forekomst av en adresse.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MatrikkeladresseIdent", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.schema/2012.01." +
        "31")]
    public class MatrikkeladresseIdent : AdresseIdent {
        
        private Matrikkelnummer matrikkelNummerField;
        
        private long undernummerField;
        
        /// <summary>
        /// Matrikkelnummeret som identifiserer matrikkeladressen
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public Matrikkelnummer matrikkelNummer {
            get {
                return this.matrikkelNummerField;
            }
            set {
                this.matrikkelNummerField = value;
            }
        }
        
        /// <summary>
        /// Hådles som tom string som 0
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long undernummer {
            get {
                return this.undernummerField;
            }
            set {
                this.undernummerField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="VegadresseIdent", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.schema/2012.01.31")]
    public class VegadresseIdent : AdresseIdent {
        
        private string kommunenummerField;
        
        private string adressenavnField;
        
        private long nummerField;
        
        private string bokstavField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public string kommunenummer {
            get {
                return this.kommunenummerField;
            }
            set {
                this.kommunenummerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1, EmitDefaultValue=false)]
        public string adressenavn {
            get {
                return this.adressenavnField;
            }
            set {
                this.adressenavnField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public long nummer {
            get {
                return this.nummerField;
            }
            set {
                this.nummerField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3, EmitDefaultValue=false)]
        public string bokstav {
            get {
                return this.bokstavField;
            }
            set {
                this.bokstavField = value;
            }
        }
    }
    
    /// <summary>
    /// Beskriver strukturen til Matrikkelnummer.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Matrikkelnummer", Namespace="http://rep.geointegrasjon.no/Matrikkel/Felles/xml.schema/2012.01.31")]
    public class Matrikkelnummer : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string kommunenummerField;
        
        private long gaardsnummerField;
        
        private long bruksnummerField;
        
        private long festenummerField;
        
        private long seksjonsnummerField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Kommunenummeret som matrikkelnummeret hører til.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public string kommunenummer {
            get {
                return this.kommunenummerField;
            }
            set {
                this.kommunenummerField = value;
            }
        }
        
        /// <summary>
        /// Gårdsnummeret i matrikkelnummeret.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public long gaardsnummer {
            get {
                return this.gaardsnummerField;
            }
            set {
                this.gaardsnummerField = value;
            }
        }
        
        /// <summary>
        /// Bruksnummeret i matrikkelnummeret.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public long bruksnummer {
            get {
                return this.bruksnummerField;
            }
            set {
                this.bruksnummerField = value;
            }
        }
        
        /// <summary>
        /// Festenummeret i matrikkelnummeret.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public long festenummer {
            get {
                return this.festenummerField;
            }
            set {
                this.festenummerField = value;
            }
        }
        
        /// <summary>
        /// Seksjonsnummeret i matrikkelnummeret.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public long seksjonsnummer {
            get {
                return this.seksjonsnummerField;
            }
            set {
                this.seksjonsnummerField = value;
            }
        }
    }
    
    /// <summary>
    /// Beskriver strukturen til kontekst objektet, en datastruktur som beskriver informasjon som er felles for alle forespørslar og datautvekslingsoperasjonar.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Kontekst", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ArkivKontekst))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MatrikkelKontekst))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PlanKontekst))]
    public class Kontekst : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string spraakField;
        
        private string klientnavnField;
        
        private string klientversjonField;
        
        private string systemversjonField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Språkkode som klienten ønsker resultater på.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string spraak {
            get {
                return this.spraakField;
            }
            set {
                this.spraakField = value;
            }
        }
        
        /// <summary>
        /// Navnet til systemet som lagar forespørsel.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string klientnavn {
            get {
                return this.klientnavnField;
            }
            set {
                this.klientnavnField = value;
            }
        }
        
        /// <summary>
        /// Strengrepresentasjon av versjonsnummeret til systemet som lagar forespørsel.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=2, EmitDefaultValue=false)]
        public string klientversjon {
            get {
                return this.klientversjonField;
            }
            set {
                this.klientversjonField = value;
            }
        }
        
        /// <summary>
        /// Strengrepresentasjon av versjonsnummeret til tjenesten som betjenar forespørselen.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=3, EmitDefaultValue=false)]
        public string systemversjon {
            get {
                return this.systemversjonField;
            }
            set {
                this.systemversjonField = value;
            }
        }
    }
    
    /// <summary>
    /// Beskriver strukturen til ArkivKontekst objektet, en datastruktur som inkluderer Kontekst og i tillegg definerer tilleggs informasjon som er spesifikk for Arkiv data.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ArkivKontekst", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
    public class ArkivKontekst : Kontekst {
        
        private KoordinatsystemKode koordinatsystemField;
        
        private string referanseoppsettField;
        
        /// <summary>
        /// Koordinatsystemkode som klienten ønsker for koordinatlisteverdier, som representations-punkt, avgrensingsflate og legerom.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public KoordinatsystemKode koordinatsystem {
            get {
                return this.koordinatsystemField;
            }
            set {
                this.koordinatsystemField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string referanseoppsett {
            get {
                return this.referanseoppsettField;
            }
            set {
                this.referanseoppsettField = value;
            }
        }
    }
    
    /// <summary>
    /// Beskriver strukturen til Kode objektet, en datastruktur som alle kodetabeller arver fra. Struktren burde ikkje initieras eller beskrivast i Schema. Den er eit infrastruktur-element som heiter strukturen som alle koder arver frå.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Kode", Namespace="http://rep.geointegrasjon.no/Felles/Kodeliste/xml.schema/2012.01.31")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(KommuneKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PersonidentifikatorType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ArealmerknadKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BygningsendringsKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BygningsstatusKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BygningstypeKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EierforholdKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EiendomstypeKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NaeringsgruppeKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EnkelAdressetype))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Landkode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AnleggstypeKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BruksenhetstypeKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EtasjeplanKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MediumKode))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(KoordinatsystemKode))]
    public class Kode : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string kodeverdiField;
        
        private string kodebeskrivelseField;
        
        private bool erGyldigField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Innholder verdien som kodalistaren representerar (én verdi vert alltid representert av det same navnet uavhengig av språk), ei unik verdi.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public string kodeverdi {
            get {
                return this.kodeverdiField;
            }
            set {
                this.kodeverdiField = value;
            }
        }
        
        /// <summary>
        /// Verdien som kodeverdia representerer i det aktuelle språket, er nødvendig, og er ikkje eit unikt aksesspunkt (innhaldet varierer avhengig av språk).
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=1, EmitDefaultValue=false)]
        public string kodebeskrivelse {
            get {
                return this.kodebeskrivelseField;
            }
            set {
                this.kodebeskrivelseField = value;
            }
        }
        
        /// <summary>
        /// Tar stilling til når eventuelt tidspunktet fell utanfor koden sin datoperiode for gyldighet.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public bool erGyldig {
            get {
                return this.erGyldigField;
            }
            set {
                this.erGyldigField = value;
            }
        }
    }
    
    /// <summary>
    /// Beskriver strukturen til Matrikkelenhet objektet, en datastruktur som inneholder informasjon om matrikkelenheten.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Matrikkelenhet", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.schema/2012.01.31")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Anleggseiendom))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AnnenMatrikkelenhet))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Jordsameie))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Grunneiendom))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Festegrunn))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Seksjon))]
    public class Matrikkelenhet : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private Matrikkelnummer matrikkelNummerField;
        
        private EiendomstypeKode matrikkelenhetstypeField;
        
        private bool tinglystField;
        
        private bool utgaattField;
        
        private bool erSeksjonertField;
        
        private string bruksnavnField;
        
        private double arealField;
        
        private bool harArealmerknadField;
        
        private bool harAktiveFestegrunnerField;
        
        private Representasjonspunkt representasjonspunktField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Matrikkelnummeret som identifiserer matrikkelenheten. Kommunenummer er med i klassen.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public Matrikkelnummer matrikkelNummer {
            get {
                return this.matrikkelNummerField;
            }
            set {
                this.matrikkelNummerField = value;
            }
        }
        
        /// <summary>
        /// Type matrikkelenhet som parameteren er retursert for.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public EiendomstypeKode matrikkelenhetstype {
            get {
                return this.matrikkelenhetstypeField;
            }
            set {
                this.matrikkelenhetstypeField = value;
            }
        }
        
        /// <summary>
        /// Da true er matrikkelenheten tinglyst.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool tinglyst {
            get {
                return this.tinglystField;
            }
            set {
                this.tinglystField = value;
            }
        }
        
        /// <summary>
        /// Da true er matrikkelenheten historisk.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool utgaatt {
            get {
                return this.utgaattField;
            }
            set {
                this.utgaattField = value;
            }
        }
        
        /// <summary>
        /// Da true er matrikkelenheten seksjonert.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public bool erSeksjonert {
            get {
                return this.erSeksjonertField;
            }
            set {
                this.erSeksjonertField = value;
            }
        }
        
        /// <summary>
        /// Bruksnavn på matrikkelenheten
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=5, EmitDefaultValue=false)]
        public string bruksnavn {
            get {
                return this.bruksnavnField;
            }
            set {
                this.bruksnavnField = value;
            }
        }
        
        /// <summary>
        /// Representerer arealet til matrikkelenheten. Hvis arealet ikke er absolutt riktig, kan det være en estimert verdi eller verdi som ble mottatt fra eksternt system. Hvis det har annen verdi enn 0 (tom) kan genererte arealer finnes ved å referere til arealidentifikator. Arealvedlikehold i GAB kan da utføres.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public double areal {
            get {
                return this.arealField;
            }
            set {
                this.arealField = value;
            }
        }
        
        /// <summary>
        /// Denne proprieteen er på dette stadiet heller ikkje beskrevet grundig, den inneholder true når det er registrert ein arealmerknad til gårdsnummeret (arealet eller delar av arealet er av uviss karakter, og er presentert på ein annan måte i datavariabelen enn det reelle).
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
        public bool harArealmerknad {
            get {
                return this.harArealmerknadField;
            }
            set {
                this.harArealmerknadField = value;
            }
        }
        
        /// <summary>
        /// Da true har matrikkelenheten aktive festegrunner.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=8)]
        public bool harAktiveFestegrunner {
            get {
                return this.harAktiveFestegrunnerField;
            }
            set {
                this.harAktiveFestegrunnerField = value;
            }
        }
        
        /// <summary>
        /// Representasjonspunkt som matrikkelenheten er knyttet til (innebærer også ein representasjons-punkt referanse til ein transportuavhengig beskrivelse av geometri og plassering).
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=9, EmitDefaultValue=false)]
        public Representasjonspunkt representasjonspunkt {
            get {
                return this.representasjonspunktField;
            }
            set {
                this.representasjonspunktField = value;
            }
        }
    }
}
