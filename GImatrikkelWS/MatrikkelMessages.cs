// Message contracts of the three matrikkel ports (request and response wrappers with their bodies)
// and the basis port's client, written as the generated service reference writes them: the pieces
// of the reference that the shipped files lack. Only the operations that callers use get a typed
// wrapper on MatrikkelBasisPortClient.
namespace GImatrikkelWS {
    using System.ServiceModel;
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class SjekkVegAdresse {
        [MessageBodyMemberAttribute(Name="SjekkVegAdresse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public SjekkVegAdresseBody Body;
        public SjekkVegAdresse() {
        }
        public SjekkVegAdresse(SjekkVegAdresseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class SjekkVegAdresseResponse {
        [MessageBodyMemberAttribute(Name="SjekkVegAdresseResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public SjekkVegAdresseResponseBody Body;
        public SjekkVegAdresseResponse() {
        }
        public SjekkVegAdresseResponse(SjekkVegAdresseResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class SjekkVegAdresseResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class SjekkMatrikkelenhet {
        [MessageBodyMemberAttribute(Name="SjekkMatrikkelenhet", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public SjekkMatrikkelenhetBody Body;
        public SjekkMatrikkelenhet() {
        }
        public SjekkMatrikkelenhet(SjekkMatrikkelenhetBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class SjekkMatrikkelenhetResponse {
        [MessageBodyMemberAttribute(Name="SjekkMatrikkelenhetResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public SjekkMatrikkelenhetResponseBody Body;
        public SjekkMatrikkelenhetResponse() {
        }
        public SjekkMatrikkelenhetResponse(SjekkMatrikkelenhetResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class SjekkMatrikkelenhetResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class SjekkMatrikkelAdresse {
        [MessageBodyMemberAttribute(Name="SjekkMatrikkelAdresse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public SjekkMatrikkelAdresseBody Body;
        public SjekkMatrikkelAdresse() {
        }
        public SjekkMatrikkelAdresse(SjekkMatrikkelAdresseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class SjekkMatrikkelAdresseResponse {
        [MessageBodyMemberAttribute(Name="SjekkMatrikkelAdresseResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public SjekkMatrikkelAdresseResponseBody Body;
        public SjekkMatrikkelAdresseResponse() {
        }
        public SjekkMatrikkelAdresseResponse(SjekkMatrikkelAdresseResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class SjekkMatrikkelAdresseResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class SjekkBygning {
        [MessageBodyMemberAttribute(Name="SjekkBygning", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public SjekkBygningBody Body;
        public SjekkBygning() {
        }
        public SjekkBygning(SjekkBygningBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class SjekkBygningResponse {
        [MessageBodyMemberAttribute(Name="SjekkBygningResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public SjekkBygningResponseBody Body;
        public SjekkBygningResponse() {
        }
        public SjekkBygningResponse(SjekkBygningResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class SjekkBygningResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentRettigheter {
        [MessageBodyMemberAttribute(Name="HentRettigheter", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentRettigheterBody Body;
        public HentRettigheter() {
        }
        public HentRettigheter(HentRettigheterBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentRettigheterBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentRettigheterResponse {
        [MessageBodyMemberAttribute(Name="HentRettigheterResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentRettigheterResponseBody Body;
        public HentRettigheterResponse() {
        }
        public HentRettigheterResponse(HentRettigheterResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentRettigheterResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentMatrikkelenhet {
        [MessageBodyMemberAttribute(Name="HentMatrikkelenhet", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentMatrikkelenhetBody Body;
        public HentMatrikkelenhet() {
        }
        public HentMatrikkelenhet(HentMatrikkelenhetBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentMatrikkelenhetResponse {
        [MessageBodyMemberAttribute(Name="HentMatrikkelenhetResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentMatrikkelenhetResponseBody Body;
        public HentMatrikkelenhetResponse() {
        }
        public HentMatrikkelenhetResponse(HentMatrikkelenhetResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentMatrikkelenhetResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Matrikkelenhet @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentKodeliste {
        [MessageBodyMemberAttribute(Name="HentKodeliste", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentKodelisteBody Body;
        public HentKodeliste() {
        }
        public HentKodeliste(HentKodelisteBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentKodelisteResponse {
        [MessageBodyMemberAttribute(Name="HentKodelisteResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentKodelisteResponseBody Body;
        public HentKodelisteResponse() {
        }
        public HentKodelisteResponse(HentKodelisteResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentKodelisteResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentEiere {
        [MessageBodyMemberAttribute(Name="HentEiere", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentEiereBody Body;
        public HentEiere() {
        }
        public HentEiere(HentEiereBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentEiereResponse {
        [MessageBodyMemberAttribute(Name="HentEiereResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentEiereResponseBody Body;
        public HentEiereResponse() {
        }
        public HentEiereResponse(HentEiereResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentEiereResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentBygg {
        [MessageBodyMemberAttribute(Name="HentBygg", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentByggBody Body;
        public HentBygg() {
        }
        public HentBygg(HentByggBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentByggBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentByggResponse {
        [MessageBodyMemberAttribute(Name="HentByggResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentByggResponseBody Body;
        public HentByggResponse() {
        }
        public HentByggResponse(HentByggResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentByggResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentAlleKodelister {
        [MessageBodyMemberAttribute(Name="HentAlleKodelister", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentAlleKodelisterBody Body;
        public HentAlleKodelister() {
        }
        public HentAlleKodelister(HentAlleKodelisterBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentAlleKodelisterBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public MatrikkelKontekst matrikkelKontekst;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentAlleKodelisterResponse {
        [MessageBodyMemberAttribute(Name="HentAlleKodelisterResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentAlleKodelisterResponseBody Body;
        public HentAlleKodelisterResponse() {
        }
        public HentAlleKodelisterResponse(HentAlleKodelisterResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentAlleKodelisterResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public KodeListe @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentAdresse {
        [MessageBodyMemberAttribute(Name="HentAdresse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentAdresseBody Body;
        public HentAdresse() {
        }
        public HentAdresse(HentAdresseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentAdresseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentAdresseResponse {
        [MessageBodyMemberAttribute(Name="HentAdresseResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public HentAdresseResponseBody Body;
        public HentAdresseResponse() {
        }
        public HentAdresseResponse(HentAdresseResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class HentAdresseResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnVeger {
        [MessageBodyMemberAttribute(Name="FinnVeger", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnVegerBody Body;
        public FinnVeger() {
        }
        public FinnVeger(FinnVegerBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnVegerBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnVegerResponse {
        [MessageBodyMemberAttribute(Name="FinnVegerResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnVegerResponseBody Body;
        public FinnVegerResponse() {
        }
        public FinnVegerResponse(FinnVegerResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnVegerResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnMatrikkelenhetForAdresse {
        [MessageBodyMemberAttribute(Name="FinnMatrikkelenhetForAdresse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnMatrikkelenhetForAdresseBody Body;
        public FinnMatrikkelenhetForAdresse() {
        }
        public FinnMatrikkelenhetForAdresse(FinnMatrikkelenhetForAdresseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnMatrikkelenhetForAdresseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnMatrikkelenhetForAdresseResponse {
        [MessageBodyMemberAttribute(Name="FinnMatrikkelenhetForAdresseResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnMatrikkelenhetForAdresseResponseBody Body;
        public FinnMatrikkelenhetForAdresseResponse() {
        }
        public FinnMatrikkelenhetForAdresseResponse(FinnMatrikkelenhetForAdresseResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnMatrikkelenhetForAdresseResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnMatrikkelenheterForBygg {
        [MessageBodyMemberAttribute(Name="FinnMatrikkelenheterForBygg", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnMatrikkelenheterForByggBody Body;
        public FinnMatrikkelenheterForBygg() {
        }
        public FinnMatrikkelenheterForBygg(FinnMatrikkelenheterForByggBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnMatrikkelenheterForByggBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnMatrikkelenheterForByggResponse {
        [MessageBodyMemberAttribute(Name="FinnMatrikkelenheterForByggResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnMatrikkelenheterForByggResponseBody Body;
        public FinnMatrikkelenheterForByggResponse() {
        }
        public FinnMatrikkelenheterForByggResponse(FinnMatrikkelenheterForByggResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnMatrikkelenheterForByggResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnMatrikkelenheter {
        [MessageBodyMemberAttribute(Name="FinnMatrikkelenheter", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnMatrikkelenheterBody Body;
        public FinnMatrikkelenheter() {
        }
        public FinnMatrikkelenheter(FinnMatrikkelenheterBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnMatrikkelenheterBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnMatrikkelenheterResponse {
        [MessageBodyMemberAttribute(Name="FinnMatrikkelenheterResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnMatrikkelenheterResponseBody Body;
        public FinnMatrikkelenheterResponse() {
        }
        public FinnMatrikkelenheterResponse(FinnMatrikkelenheterResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnMatrikkelenheterResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnByggForMatrikkelenhet {
        [MessageBodyMemberAttribute(Name="FinnByggForMatrikkelenhet", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnByggForMatrikkelenhetBody Body;
        public FinnByggForMatrikkelenhet() {
        }
        public FinnByggForMatrikkelenhet(FinnByggForMatrikkelenhetBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnByggForMatrikkelenhetBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnByggForMatrikkelenhetResponse {
        [MessageBodyMemberAttribute(Name="FinnByggForMatrikkelenhetResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnByggForMatrikkelenhetResponseBody Body;
        public FinnByggForMatrikkelenhetResponse() {
        }
        public FinnByggForMatrikkelenhetResponse(FinnByggForMatrikkelenhetResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnByggForMatrikkelenhetResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnByggForAdresse {
        [MessageBodyMemberAttribute(Name="FinnByggForAdresse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnByggForAdresseBody Body;
        public FinnByggForAdresse() {
        }
        public FinnByggForAdresse(FinnByggForAdresseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnByggForAdresseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnByggForAdresseResponse {
        [MessageBodyMemberAttribute(Name="FinnByggForAdresseResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnByggForAdresseResponseBody Body;
        public FinnByggForAdresseResponse() {
        }
        public FinnByggForAdresseResponse(FinnByggForAdresseResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnByggForAdresseResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnAdresserForVeg {
        [MessageBodyMemberAttribute(Name="FinnAdresserForVeg", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnAdresserForVegBody Body;
        public FinnAdresserForVeg() {
        }
        public FinnAdresserForVeg(FinnAdresserForVegBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnAdresserForVegBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnAdresserForVegResponse {
        [MessageBodyMemberAttribute(Name="FinnAdresserForVegResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnAdresserForVegResponseBody Body;
        public FinnAdresserForVegResponse() {
        }
        public FinnAdresserForVegResponse(FinnAdresserForVegResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnAdresserForVegResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnAdresserForMatrikkelenhet {
        [MessageBodyMemberAttribute(Name="FinnAdresserForMatrikkelenhet", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnAdresserForMatrikkelenhetBody Body;
        public FinnAdresserForMatrikkelenhet() {
        }
        public FinnAdresserForMatrikkelenhet(FinnAdresserForMatrikkelenhetBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnAdresserForMatrikkelenhetBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Matrikkelnummer matrikkelNummer;
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public MatrikkelKontekst matrikkelKontekst;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnAdresserForMatrikkelenhetResponse {
        [MessageBodyMemberAttribute(Name="FinnAdresserForMatrikkelenhetResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnAdresserForMatrikkelenhetResponseBody Body;
        public FinnAdresserForMatrikkelenhetResponse() {
        }
        public FinnAdresserForMatrikkelenhetResponse(FinnAdresserForMatrikkelenhetResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnAdresserForMatrikkelenhetResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public AdresseIdentListe @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnAdresserForBygg {
        [MessageBodyMemberAttribute(Name="FinnAdresserForBygg", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnAdresserForByggBody Body;
        public FinnAdresserForBygg() {
        }
        public FinnAdresserForBygg(FinnAdresserForByggBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnAdresserForByggBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnAdresserForByggResponse {
        [MessageBodyMemberAttribute(Name="FinnAdresserForByggResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", Order=0)]
        public FinnAdresserForByggResponseBody Body;
        public FinnAdresserForByggResponse() {
        }
        public FinnAdresserForByggResponse(FinnAdresserForByggResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31")]
    public class FinnAdresserForByggResponseBody {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnMatrikkelenheterForOmraade {
        [MessageBodyMemberAttribute(Name="FinnMatrikkelenheterForOmraade", Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31", Order=0)]
        public FinnMatrikkelenheterForOmraadeBody Body;
        public FinnMatrikkelenheterForOmraade() {
        }
        public FinnMatrikkelenheterForOmraade(FinnMatrikkelenheterForOmraadeBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnMatrikkelenheterForOmraadeResponse {
        [MessageBodyMemberAttribute(Name="FinnMatrikkelenheterForOmraadeResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31", Order=0)]
        public FinnMatrikkelenheterForOmraadeResponseBody Body;
        public FinnMatrikkelenheterForOmraadeResponse() {
        }
        public FinnMatrikkelenheterForOmraadeResponse(FinnMatrikkelenheterForOmraadeResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31")]
    public class FinnMatrikkelenheterForOmraadeResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public MatrikkelnummerListe @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentOmraadeForMatrikkelenhet {
        [MessageBodyMemberAttribute(Name="HentOmraadeForMatrikkelenhet", Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31", Order=0)]
        public HentOmraadeForMatrikkelenhetBody Body;
        public HentOmraadeForMatrikkelenhet() {
        }
        public HentOmraadeForMatrikkelenhet(HentOmraadeForMatrikkelenhetBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentOmraadeForMatrikkelenhetResponse {
        [MessageBodyMemberAttribute(Name="HentOmraadeForMatrikkelenhetResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31", Order=0)]
        public HentOmraadeForMatrikkelenhetResponseBody Body;
        public HentOmraadeForMatrikkelenhetResponse() {
        }
        public HentOmraadeForMatrikkelenhetResponse(HentOmraadeForMatrikkelenhetResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31")]
    public class HentOmraadeForMatrikkelenhetResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public OmraadeListe @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentBboxForMatrikkelenhet {
        [MessageBodyMemberAttribute(Name="HentBboxForMatrikkelenhet", Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31", Order=0)]
        public HentBboxForMatrikkelenhetBody Body;
        public HentBboxForMatrikkelenhet() {
        }
        public HentBboxForMatrikkelenhet(HentBboxForMatrikkelenhetBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentBboxForMatrikkelenhetResponse {
        [MessageBodyMemberAttribute(Name="HentBboxForMatrikkelenhetResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31", Order=0)]
        public HentBboxForMatrikkelenhetResponseBody Body;
        public HentBboxForMatrikkelenhetResponse() {
        }
        public HentBboxForMatrikkelenhetResponse(HentBboxForMatrikkelenhetResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31")]
    public class HentBboxForMatrikkelenhetResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Bbox @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentUtvidetMatrikkelenhet {
        [MessageBodyMemberAttribute(Name="HentUtvidetMatrikkelenhet", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public HentUtvidetMatrikkelenhetBody Body;
        public HentUtvidetMatrikkelenhet() {
        }
        public HentUtvidetMatrikkelenhet(HentUtvidetMatrikkelenhetBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class HentUtvidetMatrikkelenhetBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Matrikkelnummer matrikkelNummer;
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public MatrikkelKontekst matrikkelKontekst;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentUtvidetMatrikkelenhetResponse {
        [MessageBodyMemberAttribute(Name="HentUtvidetMatrikkelenhetResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public HentUtvidetMatrikkelenhetResponseBody Body;
        public HentUtvidetMatrikkelenhetResponse() {
        }
        public HentUtvidetMatrikkelenhetResponse(HentUtvidetMatrikkelenhetResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class HentUtvidetMatrikkelenhetResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Matrikkelenhet @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentTeigerForMatrikkelenhet {
        [MessageBodyMemberAttribute(Name="HentTeigerForMatrikkelenhet", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public HentTeigerForMatrikkelenhetBody Body;
        public HentTeigerForMatrikkelenhet() {
        }
        public HentTeigerForMatrikkelenhet(HentTeigerForMatrikkelenhetBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentTeigerForMatrikkelenhetResponse {
        [MessageBodyMemberAttribute(Name="HentTeigerForMatrikkelenhetResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public HentTeigerForMatrikkelenhetResponseBody Body;
        public HentTeigerForMatrikkelenhetResponse() {
        }
        public HentTeigerForMatrikkelenhetResponse(HentTeigerForMatrikkelenhetResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class HentTeigerForMatrikkelenhetResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public TeigListe @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentEtasjerForBygg {
        [MessageBodyMemberAttribute(Name="HentEtasjerForBygg", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public HentEtasjerForByggBody Body;
        public HentEtasjerForBygg() {
        }
        public HentEtasjerForBygg(HentEtasjerForByggBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentEtasjerForByggResponse {
        [MessageBodyMemberAttribute(Name="HentEtasjerForByggResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public HentEtasjerForByggResponseBody Body;
        public HentEtasjerForByggResponse() {
        }
        public HentEtasjerForByggResponse(HentEtasjerForByggResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class HentEtasjerForByggResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public EtasjeListe @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentBruksenheterForBygg {
        [MessageBodyMemberAttribute(Name="HentBruksenheterForBygg", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public HentBruksenheterForByggBody Body;
        public HentBruksenheterForBygg() {
        }
        public HentBruksenheterForBygg(HentBruksenheterForByggBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentBruksenheterForByggResponse {
        [MessageBodyMemberAttribute(Name="HentBruksenheterForByggResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public HentBruksenheterForByggResponseBody Body;
        public HentBruksenheterForByggResponse() {
        }
        public HentBruksenheterForByggResponse(HentBruksenheterForByggResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class HentBruksenheterForByggResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public BruksenhetListe @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentAnleggsflaterForMatrikkelenhet {
        [MessageBodyMemberAttribute(Name="HentAnleggsflaterForMatrikkelenhet", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public HentAnleggsflaterForMatrikkelenhetBody Body;
        public HentAnleggsflaterForMatrikkelenhet() {
        }
        public HentAnleggsflaterForMatrikkelenhet(HentAnleggsflaterForMatrikkelenhetBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class HentAnleggsflaterForMatrikkelenhetResponse {
        [MessageBodyMemberAttribute(Name="HentAnleggsflaterForMatrikkelenhetResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public HentAnleggsflaterForMatrikkelenhetResponseBody Body;
        public HentAnleggsflaterForMatrikkelenhetResponse() {
        }
        public HentAnleggsflaterForMatrikkelenhetResponse(HentAnleggsflaterForMatrikkelenhetResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class HentAnleggsflaterForMatrikkelenhetResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public AnleggsprojeksjonsflateListe @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnNaboer {
        [MessageBodyMemberAttribute(Name="FinnNaboer", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public FinnNaboerBody Body;
        public FinnNaboer() {
        }
        public FinnNaboer(FinnNaboerBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped=false)]
    public class FinnNaboerResponse {
        [MessageBodyMemberAttribute(Name="FinnNaboerResponse", Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", Order=0)]
        public FinnNaboerResponseBody Body;
        public FinnNaboerResponse() {
        }
        public FinnNaboerResponse(FinnNaboerResponseBody Body) {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31")]
    public class FinnNaboerResponseBody {
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public MatrikkelnummerListe @return;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MatrikkelBasisPortClient : System.ServiceModel.ClientBase<MatrikkelBasisPort>, MatrikkelBasisPort {
        public MatrikkelBasisPortClient() {
        }
        public MatrikkelBasisPortClient(string endpointConfigurationName) : base(endpointConfigurationName) {
        }
        public MatrikkelBasisPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(binding, remoteAddress) {
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SjekkVegAdresseResponse MatrikkelBasisPort.SjekkVegAdresse(SjekkVegAdresse request) {
            return base.Channel.SjekkVegAdresse(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SjekkMatrikkelenhetResponse MatrikkelBasisPort.SjekkMatrikkelenhet(SjekkMatrikkelenhet request) {
            return base.Channel.SjekkMatrikkelenhet(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SjekkMatrikkelAdresseResponse MatrikkelBasisPort.SjekkMatrikkelAdresse(SjekkMatrikkelAdresse request) {
            return base.Channel.SjekkMatrikkelAdresse(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SjekkBygningResponse MatrikkelBasisPort.SjekkBygning(SjekkBygning request) {
            return base.Channel.SjekkBygning(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        HentRettigheterResponse MatrikkelBasisPort.HentRettigheter(HentRettigheter request) {
            return base.Channel.HentRettigheter(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        HentMatrikkelenhetResponse MatrikkelBasisPort.HentMatrikkelenhet(HentMatrikkelenhet request) {
            return base.Channel.HentMatrikkelenhet(request);
        }
        public Matrikkelenhet HentMatrikkelenhet(Matrikkelnummer matrikkelNummer, MatrikkelKontekst matrikkelKontekst) {
            HentMatrikkelenhet inValue = new HentMatrikkelenhet();
            inValue.Body = new HentMatrikkelenhetBody();
            inValue.Body.matrikkelNummer = matrikkelNummer;
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            HentMatrikkelenhetResponse retVal = ((MatrikkelBasisPort)(this)).HentMatrikkelenhet(inValue);
            return retVal.Body.@return;
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        HentKodelisteResponse MatrikkelBasisPort.HentKodeliste(HentKodeliste request) {
            return base.Channel.HentKodeliste(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        HentEiereResponse MatrikkelBasisPort.HentEiere(HentEiere request) {
            return base.Channel.HentEiere(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        HentByggResponse MatrikkelBasisPort.HentBygg(HentBygg request) {
            return base.Channel.HentBygg(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        HentAlleKodelisterResponse MatrikkelBasisPort.HentAlleKodelister(HentAlleKodelister request) {
            return base.Channel.HentAlleKodelister(request);
        }
        public KodeListe HentAlleKodelister(MatrikkelKontekst matrikkelKontekst) {
            HentAlleKodelister inValue = new HentAlleKodelister();
            inValue.Body = new HentAlleKodelisterBody();
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            HentAlleKodelisterResponse retVal = ((MatrikkelBasisPort)(this)).HentAlleKodelister(inValue);
            return retVal.Body.@return;
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        HentAdresseResponse MatrikkelBasisPort.HentAdresse(HentAdresse request) {
            return base.Channel.HentAdresse(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FinnVegerResponse MatrikkelBasisPort.FinnVeger(FinnVeger request) {
            return base.Channel.FinnVeger(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FinnMatrikkelenhetForAdresseResponse MatrikkelBasisPort.FinnMatrikkelenhetForAdresse(FinnMatrikkelenhetForAdresse request) {
            return base.Channel.FinnMatrikkelenhetForAdresse(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FinnMatrikkelenheterForByggResponse MatrikkelBasisPort.FinnMatrikkelenheterForBygg(FinnMatrikkelenheterForBygg request) {
            return base.Channel.FinnMatrikkelenheterForBygg(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FinnMatrikkelenheterResponse MatrikkelBasisPort.FinnMatrikkelenheter(FinnMatrikkelenheter request) {
            return base.Channel.FinnMatrikkelenheter(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FinnByggForMatrikkelenhetResponse MatrikkelBasisPort.FinnByggForMatrikkelenhet(FinnByggForMatrikkelenhet request) {
            return base.Channel.FinnByggForMatrikkelenhet(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FinnByggForAdresseResponse MatrikkelBasisPort.FinnByggForAdresse(FinnByggForAdresse request) {
            return base.Channel.FinnByggForAdresse(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FinnAdresserForVegResponse MatrikkelBasisPort.FinnAdresserForVeg(FinnAdresserForVeg request) {
            return base.Channel.FinnAdresserForVeg(request);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FinnAdresserForMatrikkelenhetResponse MatrikkelBasisPort.FinnAdresserForMatrikkelenhet(FinnAdresserForMatrikkelenhet request) {
            return base.Channel.FinnAdresserForMatrikkelenhet(request);
        }
        public AdresseIdentListe FinnAdresserForMatrikkelenhet(Matrikkelnummer matrikkelNummer, MatrikkelKontekst matrikkelKontekst) {
            FinnAdresserForMatrikkelenhet inValue = new FinnAdresserForMatrikkelenhet();
            inValue.Body = new FinnAdresserForMatrikkelenhetBody();
            inValue.Body.matrikkelNummer = matrikkelNummer;
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            FinnAdresserForMatrikkelenhetResponse retVal = ((MatrikkelBasisPort)(this)).FinnAdresserForMatrikkelenhet(inValue);
            return retVal.Body.@return;
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        FinnAdresserForByggResponse MatrikkelBasisPort.FinnAdresserForBygg(FinnAdresserForBygg request) {
            return base.Channel.FinnAdresserForBygg(request);
        }
    }
}
