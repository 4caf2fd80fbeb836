namespace GImatrikkelWS
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Anleggsprojeksjonsflate", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.schema/2012.01.31")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(HovedAnleggsflate))]
    public class Anleggsprojeksjonsflate : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private double anleggsprojeksjonsarealField;
        
        private bool hovedflateField;
        
        private string kommentarField;

        private MediumKode mediumField;
        
        private Flate omraadeField;
        
        private Representasjonspunkt representasjonspunktField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double anleggsprojeksjonsareal {
            get {
                return this.anleggsprojeksjonsarealField;
            }
            set {
                this.anleggsprojeksjonsarealField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool hovedflate {
            get {
                return this.hovedflateField;
            }
            set {
                this.hovedflateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string kommentar {
            get {
                return this.kommentarField;
            }
            set {
                this.kommentarField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public MediumKode medium {
            get {
                return this.mediumField;
            }
            set {
                this.mediumField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public Flate omraade {
            get {
                return this.omraadeField;
            }
            set {
                this.omraadeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
        public Representasjonspunkt representasjonspunkt {
            get {
                return this.representasjonspunktField;
            }
            set {
                this.representasjonspunktField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class SjekkVegAdresseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public GImatrikkelWS.VegadresseIdent vegadresseIdent;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public GImatrikkelWS.MatrikkelKontekst matrikkelKontekst;

        public SjekkVegAdresseBody() {
        }
        
        public SjekkVegAdresseBody(GImatrikkelWS.VegadresseIdent vegadresseIdent, GImatrikkelWS.MatrikkelKontekst matrikkelKontekst) {
            this.vegadresseIdent = vegadresseIdent;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class SjekkMatrikkelenhetBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public GImatrikkelWS.Matrikkelnummer matrikkelNummer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public GImatrikkelWS.MatrikkelKontekst matrikkelKontekst;

        public SjekkMatrikkelenhetBody() {
        }
        
        public SjekkMatrikkelenhetBody(GImatrikkelWS.Matrikkelnummer matrikkelNummer, GImatrikkelWS.MatrikkelKontekst matrikkelKontekst) {
            this.matrikkelNummer = matrikkelNummer;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class SjekkMatrikkelAdresseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public GImatrikkelWS.MatrikkeladresseIdent matrikkelAdresseIdent;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public GImatrikkelWS.MatrikkelKontekst matrikkelKontekst;

        public SjekkMatrikkelAdresseBody() {
        }
        
        public SjekkMatrikkelAdresseBody(GImatrikkelWS.MatrikkeladresseIdent matrikkelAdresseIdent, GImatrikkelWS.MatrikkelKontekst matrikkelKontekst) {
            this.matrikkelAdresseIdent = matrikkelAdresseIdent;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class SjekkBygningBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public GImatrikkelWS.ByggIdent byggIdent;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public GImatrikkelWS.MatrikkelKontekst matrikkelKontekst;

        public SjekkBygningBody() {
        }
        
        public SjekkBygningBody(GImatrikkelWS.ByggIdent byggIdent, GImatrikkelWS.MatrikkelKontekst matrikkelKontekst) {
            this.byggIdent = byggIdent;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentMatrikkelenhetBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public GImatrikkelWS.Matrikkelnummer matrikkelNummer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public GImatrikkelWS.MatrikkelKontekst matrikkelKontekst;

        public HentMatrikkelenhetBody() {
        }
        
        public HentMatrikkelenhetBody(GImatrikkelWS.Matrikkelnummer matrikkelNummer, GImatrikkelWS.MatrikkelKontekst matrikkelKontekst) {
            this.matrikkelNummer = matrikkelNummer;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentKodelisteBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string kodelistenavn;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public GImatrikkelWS.MatrikkelKontekst matrikkelKontekst;

        public HentKodelisteBody() {
        }
        
        public HentKodelisteBody(string kodelistenavn, GImatrikkelWS.MatrikkelKontekst matrikkelKontekst) {
            this.kodelistenavn = kodelistenavn;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentEiereBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public GImatrikkelWS.Matrikkelnummer matrikkelNummer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public GImatrikkelWS.MatrikkelKontekst matrikkelKontekst;

        public HentEiereBody() {
        }
        
        public HentEiereBody(GImatrikkelWS.Matrikkelnummer matrikkelNummer, GImatrikkelWS.MatrikkelKontekst matrikkelKontekst) {
            this.matrikkelNummer = matrikkelNummer;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }
}
