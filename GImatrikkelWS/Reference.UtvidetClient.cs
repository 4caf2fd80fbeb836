namespace GImatrikkelWS
{
    using System.Diagnostics;
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class HentTeigerForMatrikkelenhetBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Matrikkelnummer matrikkelNummer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public MatrikkelKontekst matrikkelKontekst;
        
        public HentTeigerForMatrikkelenhetBody() {
        }
        
        public HentTeigerForMatrikkelenhetBody(Matrikkelnummer matrikkelNummer, MatrikkelKontekst matrikkelKontekst) {
            this.matrikkelNummer = matrikkelNummer;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class HentEtasjerForByggBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ByggIdent byggIdent;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public MatrikkelKontekst matrikkelKontekst;
        
        public HentEtasjerForByggBody() {
        }
        
        public HentEtasjerForByggBody(ByggIdent byggIdent, MatrikkelKontekst matrikkelKontekst) {
            this.byggIdent = byggIdent;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class HentBruksenheterForByggBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ByggIdent byggIdent;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public MatrikkelKontekst matrikkelKontekst;
        
        public HentBruksenheterForByggBody() {
        }
        
        public HentBruksenheterForByggBody(ByggIdent byggIdent, MatrikkelKontekst matrikkelKontekst) {
            this.byggIdent = byggIdent;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class HentAnleggsflaterForMatrikkelenhetBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Matrikkelnummer matrikkelNummer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public MatrikkelKontekst matrikkelKontekst;
        
        public HentAnleggsflaterForMatrikkelenhetBody() {
        }
        
        public HentAnleggsflaterForMatrikkelenhetBody(Matrikkelnummer matrikkelNummer, MatrikkelKontekst matrikkelKontekst) {
            this.matrikkelNummer = matrikkelNummer;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class FinnNaboerBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Matrikkelnummer matrikkelNummer;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public long maxAvstand;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public bool medFester;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public bool medSeksjoner;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public MatrikkelKontekst matrikkelKontekst;
        
        public FinnNaboerBody() {
        }
        
        public FinnNaboerBody(Matrikkelnummer matrikkelNummer, long maxAvstand, bool medFester, bool medSeksjoner, MatrikkelKontekst matrikkelKontekst) {
            this.matrikkelNummer = matrikkelNummer;
            this.maxAvstand = maxAvstand;
            this.medFester = medFester;
            this.medSeksjoner = medSeksjoner;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MatrikkelutvidetPortClient : System.ServiceModel.ClientBase<MatrikkelutvidetPort>, MatrikkelutvidetPort {
        
        public MatrikkelutvidetPortClient() {
        }
        
        public MatrikkelutvidetPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MatrikkelutvidetPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MatrikkelutvidetPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MatrikkelutvidetPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        HentUtvidetMatrikkelenhetResponse MatrikkelutvidetPort.HentUtvidetMatrikkelenhet(HentUtvidetMatrikkelenhet request) {
            return base.Channel.HentUtvidetMatrikkelenhet(request);
        }
        
        public Matrikkelenhet HentUtvidetMatrikkelenhet(Matrikkelnummer matrikkelNummer, MatrikkelKontekst matrikkelKontekst) {
            HentUtvidetMatrikkelenhet inValue = new HentUtvidetMatrikkelenhet();
            inValue.Body = new HentUtvidetMatrikkelenhetBody();
            inValue.Body.matrikkelNummer = matrikkelNummer;
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            HentUtvidetMatrikkelenhetResponse retVal = ((MatrikkelutvidetPort)(this)).HentUtvidetMatrikkelenhet(inValue);
            return retVal.Body.@return;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        HentTeigerForMatrikkelenhetResponse MatrikkelutvidetPort.HentTeigerForMatrikkelenhet(HentTeigerForMatrikkelenhet request) {
            return base.Channel.HentTeigerForMatrikkelenhet(request);
        }
        
        public TeigListe HentTeigerForMatrikkelenhet(Matrikkelnummer matrikkelNummer, MatrikkelKontekst matrikkelKontekst) {
            HentTeigerForMatrikkelenhet inValue = new HentTeigerForMatrikkelenhet();
            inValue.Body = new HentTeigerForMatrikkelenhetBody();
            inValue.Body.matrikkelNummer = matrikkelNummer;
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            HentTeigerForMatrikkelenhetResponse retVal = ((MatrikkelutvidetPort)(this)).HentTeigerForMatrikkelenhet(inValue);
            return retVal.Body.@return;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        HentEtasjerForByggResponse MatrikkelutvidetPort.HentEtasjerForBygg(HentEtasjerForBygg request) {
            return base.Channel.HentEtasjerForBygg(request);
        }
        
        public EtasjeListe HentEtasjerForBygg(ByggIdent byggIdent, MatrikkelKontekst matrikkelKontekst) {
            HentEtasjerForBygg inValue = new HentEtasjerForBygg();
            inValue.Body = new HentEtasjerForByggBody();
            inValue.Body.byggIdent = byggIdent;
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            HentEtasjerForByggResponse retVal = ((MatrikkelutvidetPort)(this)).HentEtasjerForBygg(inValue);
            return retVal.Body.@return;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        HentBruksenheterForByggResponse MatrikkelutvidetPort.HentBruksenheterForBygg(HentBruksenheterForBygg request) {
            return base.Channel.HentBruksenheterForBygg(request);
        }
        
        public BruksenhetListe HentBruksenheterForBygg(ByggIdent byggIdent, MatrikkelKontekst matrikkelKontekst) {
            HentBruksenheterForBygg inValue = new HentBruksenheterForBygg();
            inValue.Body = new HentBruksenheterForByggBody();
            inValue.Body.byggIdent = byggIdent;
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            HentBruksenheterForByggResponse retVal = ((MatrikkelutvidetPort)(this)).HentBruksenheterForBygg(inValue);
            return retVal.Body.@return;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        HentAnleggsflaterForMatrikkelenhetResponse MatrikkelutvidetPort.HentAnleggsflaterForMatrikkelenhet(HentAnleggsflaterForMatrikkelenhet request) {
            return base.Channel.HentAnleggsflaterForMatrikkelenhet(request);
        }
        
        public AnleggsprojeksjonsflateListe HentAnleggsflaterForMatrikkelenhet(Matrikkelnummer matrikkelNummer, MatrikkelKontekst matrikkelKontekst) {
            HentAnleggsflaterForMatrikkelenhet inValue = new HentAnleggsflaterForMatrikkelenhet();
            inValue.Body = new HentAnleggsflaterForMatrikkelenhetBody();
            inValue.Body.matrikkelNummer = matrikkelNummer;
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            HentAnleggsflaterForMatrikkelenhetResponse retVal = ((MatrikkelutvidetPort)(this)).HentAnleggsflaterForMatrikkelenhet(inValue);
            return retVal.Body.@return;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        FinnNaboerResponse MatrikkelutvidetPort.FinnNaboer(FinnNaboer request) {
            return base.Channel.FinnNaboer(request);
        }
        
        public MatrikkelnummerListe FinnNaboer(Matrikkelnummer matrikkelNummer, long maxAvstand, bool medFester, bool medSeksjoner, MatrikkelKontekst matrikkelKontekst) {
            FinnNaboer inValue = new FinnNaboer();
            inValue.Body = new FinnNaboerBody();
            inValue.Body.matrikkelNummer = matrikkelNummer;
            inValue.Body.maxAvstand = maxAvstand;
            inValue.Body.medFester = medFester;
            inValue.Body.medSeksjoner = medSeksjoner;
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            FinnNaboerResponse retVal = ((MatrikkelutvidetPort)(this)).FinnNaboer(inValue);
            return retVal.Body.@return;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31")]
    public class FinnMatrikkelenheterForOmraadeBody {

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Kurve selectionPolygon;

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public MatrikkelKontekst matrikkelKontekst;
        
        public FinnMatrikkelenheterForOmraadeBody() {
        }
        
        public FinnMatrikkelenheterForOmraadeBody(Kurve selectionPolygon, MatrikkelKontekst matrikkelKontekst) {
            this.selectionPolygon = selectionPolygon;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31")]
    public class HentOmraadeForMatrikkelenhetBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Matrikkelnummer matrikkelNummer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public MatrikkelKontekst matrikkelKontekst;
        
        public HentOmraadeForMatrikkelenhetBody() {
        }
        
        public HentOmraadeForMatrikkelenhetBody(Matrikkelnummer matrikkelNummer, MatrikkelKontekst matrikkelKontekst) {
            this.matrikkelNummer = matrikkelNummer;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }
}
