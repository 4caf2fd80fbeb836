/*
 * Gives code a client for a map-related cadastral web service, together with the request body that
 * carries a unit number and a context for the bounding-box lookup. The public convenience methods
 * each build a request wrapper, fill its Body with their arguments, and pass it to an explicit
 * interface member. That member forwards the request over the channel held by ClientBase, and the
 * method then returns the value in the response Body. The client keeps no state of its own apart
 * from what ClientBase manages.
 */
namespace GImatrikkelWS {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31")]
    public class HentBboxForMatrikkelenhetBody {
        
        /// <summary>
        /// Order=0 serializes this element first in the body. EmitDefaultValue=false leaves a null
        /// value out of the message entirely instead of sending an empty element.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public Matrikkelnummer matrikkelNummer;
        
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public MatrikkelKontekst matrikkelKontekst;
        
        /// <summary>
        /// Leaves both fields null, so an instance made this way serializes an empty body until the
        /// fields are set.
        /// </summary>
        public HentBboxForMatrikkelenhetBody() {
        }
        
        /// <summary>
        /// Stores both references exactly as given, with no checks, so null arguments are accepted
        /// and then omitted when serialized.
        /// </summary>
        public HentBboxForMatrikkelenhetBody(Matrikkelnummer matrikkelNummer, MatrikkelKontekst matrikkelKontekst) {
            this.matrikkelNummer = matrikkelNummer;
            this.matrikkelKontekst = matrikkelKontekst;
        }
    }
    
    /// <summary>
    /// Client for the MatrikkelkartPort contract; its constructors only pass their arguments to
    /// ClientBase, which builds the binding, address and channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MatrikkelkartPortClient : System.ServiceModel.ClientBase<GImatrikkelWS.MatrikkelkartPort>, GImatrikkelWS.MatrikkelkartPort {
        
        /// <summary>
        /// With no arguments, ClientBase looks up the endpoint for this contract in the application
        /// configuration.
        /// </summary>
        public MatrikkelkartPortClient() {
        }
        
        public MatrikkelkartPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MatrikkelkartPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MatrikkelkartPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MatrikkelkartPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Explicit implementation that sends the already wrapped request over the channel
        /// unchanged; it is hidden from editor listings so callers use the flattened overload.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GImatrikkelWS.FinnMatrikkelenheterForOmraadeResponse GImatrikkelWS.MatrikkelkartPort.FinnMatrikkelenheterForOmraade(GImatrikkelWS.FinnMatrikkelenheterForOmraade request) {
            return base.Channel.FinnMatrikkelenheterForOmraade(request);
        }
        
        /// <summary>
        /// Flattened form: the caller passes plain arguments and gets back only the result list,
        /// with the request and response wrappers handled here.
        /// </summary>
        public GImatrikkelWS.MatrikkelnummerListe FinnMatrikkelenheterForOmraade(GImatrikkelWS.Kurve selectionPolygon, GImatrikkelWS.MatrikkelKontekst matrikkelKontekst) {
            GImatrikkelWS.FinnMatrikkelenheterForOmraade inValue = new GImatrikkelWS.FinnMatrikkelenheterForOmraade();
            inValue.Body = new GImatrikkelWS.FinnMatrikkelenheterForOmraadeBody();
            inValue.Body.selectionPolygon = selectionPolygon;
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            // Casting to the interface is required to reach the explicit member, since it is not
            // callable through the class type.
            GImatrikkelWS.FinnMatrikkelenheterForOmraadeResponse retVal = ((GImatrikkelWS.MatrikkelkartPort)(this)).FinnMatrikkelenheterForOmraade(inValue);
            // A response whose Body is null makes this line throw a NullReferenceException instead
            // of returning null.
            return retVal.Body.@return;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GImatrikkelWS.HentOmraadeForMatrikkelenhetResponse GImatrikkelWS.MatrikkelkartPort.HentOmraadeForMatrikkelenhet(GImatrikkelWS.HentOmraadeForMatrikkelenhet request) {
            return base.Channel.HentOmraadeForMatrikkelenhet(request);
        }
        
        /// <summary>
        /// Same pattern as the area search, but keyed by a single unit number and returning its
        /// areas.
        /// </summary>
        public GImatrikkelWS.OmraadeListe HentOmraadeForMatrikkelenhet(GImatrikkelWS.Matrikkelnummer matrikkelNummer, GImatrikkelWS.MatrikkelKontekst matrikkelKontekst) {
            GImatrikkelWS.HentOmraadeForMatrikkelenhet inValue = new GImatrikkelWS.HentOmraadeForMatrikkelenhet();
            inValue.Body = new GImatrikkelWS.HentOmraadeForMatrikkelenhetBody();
            inValue.Body.matrikkelNummer = matrikkelNummer;
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            GImatrikkelWS.HentOmraadeForMatrikkelenhetResponse retVal = ((GImatrikkelWS.MatrikkelkartPort)(this)).HentOmraadeForMatrikkelenhet(inValue);
            return retVal.Body.@return;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GImatrikkelWS.HentBboxForMatrikkelenhetResponse GImatrikkelWS.MatrikkelkartPort.HentBboxForMatrikkelenhet(GImatrikkelWS.HentBboxForMatrikkelenhet request) {
            return base.Channel.HentBboxForMatrikkelenhet(request);
        }
        
        /// <summary>
        /// Same pattern again, and it is the only call here that uses
        /// HentBboxForMatrikkelenhetBody; it returns the unit's bounding box.
        /// </summary>
        public GImatrikkelWS.Bbox HentBboxForMatrikkelenhet(GImatrikkelWS.Matrikkelnummer matrikkelNummer, GImatrikkelWS.MatrikkelKontekst matrikkelKontekst) {
            GImatrikkelWS.HentBboxForMatrikkelenhet inValue = new GImatrikkelWS.HentBboxForMatrikkelenhet();
            inValue.Body = new GImatrikkelWS.HentBboxForMatrikkelenhetBody();
            inValue.Body.matrikkelNummer = matrikkelNummer;
            inValue.Body.matrikkelKontekst = matrikkelKontekst;
            GImatrikkelWS.HentBboxForMatrikkelenhetResponse retVal = ((GImatrikkelWS.MatrikkelkartPort)(this)).HentBboxForMatrikkelenhet(inValue);
            // @return escapes the C# keyword so the field can keep the element name return.
            return retVal.Body.@return;
        }
    }
}
