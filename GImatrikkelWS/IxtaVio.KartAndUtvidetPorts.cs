namespace GImatrikkelWS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31", ConfigurationName="GImatrikkelWS.MatrikkelkartPort")]
    public interface MatrikkelkartPort {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#FinnMatrikkelen" +
            "heterForOmraade", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#FinnMatrikkelen" +
            "heterForOmraade", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#FinnMatrikkelen" +
            "heterForOmraade", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#FinnMatrikkelen" +
            "heterForOmraade", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#FinnMatrikkelen" +
            "heterForOmraade", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#FinnMatrikkelen" +
            "heterForOmraade", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#FinnMatrikkelen" +
            "heterForOmraade", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        GImatrikkelWS.FinnMatrikkelenheterForOmraadeResponse FinnMatrikkelenheterForOmraade(GImatrikkelWS.FinnMatrikkelenheterForOmraade request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentOmraadeForMa" +
            "trikkelenhet", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentOmraadeForMa" +
            "trikkelenhet", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentOmraadeForMa" +
            "trikkelenhet", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentOmraadeForMa" +
            "trikkelenhet", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentOmraadeForMa" +
            "trikkelenhet", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentOmraadeForMa" +
            "trikkelenhet", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentOmraadeForMa" +
            "trikkelenhet", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        GImatrikkelWS.HentOmraadeForMatrikkelenhetResponse HentOmraadeForMatrikkelenhet(GImatrikkelWS.HentOmraadeForMatrikkelenhet request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentBboxForMat" +
            "rikkelenhet", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentBboxForMat" +
            "rikkelenhet", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentBboxForMat" +
            "rikkelenhet", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentBboxForMat" +
            "rikkelenhet", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentBboxForMat" +
            "rikkelenhet", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentBboxForMat" +
            "rikkelenhet", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Kart/xml.wsdl/2012.01.31/#HentBboxForMat" +
            "rikkelenhet", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        GImatrikkelWS.HentBboxForMatrikkelenhetResponse HentBboxForMatrikkelenhet(GImatrikkelWS.HentBboxForMatrikkelenhet request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31", ConfigurationName="GImatrikkelWS.MatrikkelutvidetPort")]
    public interface MatrikkelutvidetPort {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentUtvide" +
            "tMatrikkelenhet", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentUtvide" +
            "tMatrikkelenhet", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentUtvide" +
            "tMatrikkelenhet", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentUtvide" +
            "tMatrikkelenhet", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentUtvide" +
            "tMatrikkelenhet", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentUtvide" +
            "tMatrikkelenhet", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentUtvide" +
            "tMatrikkelenhet", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        GImatrikkelWS.HentUtvidetMatrikkelenhetResponse HentUtvidetMatrikkelenhet(GImatrikkelWS.HentUtvidetMatrikkelenhet request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentTeigerFor" +
            "Matrikkelenhet", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentTeigerFor" +
            "Matrikkelenhet", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentTeigerFor" +
            "Matrikkelenhet", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentTeigerFor" +
            "Matrikkelenhet", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentTeigerFor" +
            "Matrikkelenhet", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentTeigerFor" +
            "Matrikkelenhet", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentTeigerFor" +
            "Matrikkelenhet", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        GImatrikkelWS.HentTeigerForMatrikkelenhetResponse HentTeigerForMatrikkelenhet(GImatrikkelWS.HentTeigerForMatrikkelenhet request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentEtasjer" +
            "ForBygg", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentEtasjer" +
            "ForBygg", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentEtasjer" +
            "ForBygg", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentEtasjer" +
            "ForBygg", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentEtasjer" +
            "ForBygg", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentEtasjer" +
            "ForBygg", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentEtasjer" +
            "ForBygg", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        GImatrikkelWS.HentEtasjerForByggResponse HentEtasjerForBygg(GImatrikkelWS.HentEtasjerForBygg request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentBruksenh" +
            "eterForBygg", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentBruksenh" +
            "eterForBygg", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentBruksenh" +
            "eterForBygg", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentBruksenh" +
            "eterForBygg", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentBruksenh" +
            "eterForBygg", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentBruksenh" +
            "eterForBygg", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentBruksenh" +
            "eterForBygg", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        GImatrikkelWS.HentBruksenheterForByggResponse HentBruksenheterForBygg(GImatrikkelWS.HentBruksenheterForBygg request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentAnleggs" +
            "flaterForMatrikkelenhet", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentAnleggs" +
            "flaterForMatrikkelenhet", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentAnleggs" +
            "flaterForMatrikkelenhet", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentAnleggs" +
            "flaterForMatrikkelenhet", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentAnleggs" +
            "flaterForMatrikkelenhet", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentAnleggs" +
            "flaterForMatrikkelenhet", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#HentAnleggs" +
            "flaterForMatrikkelenhet", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        GImatrikkelWS.HentAnleggsflaterForMatrikkelenhetResponse HentAnleggsflaterForMatrikkelenhet(GImatrikkelWS.HentAnleggsflaterForMatrikkelenhet request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#FinnNaboer", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#FinnNaboer", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#FinnNaboer", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#FinnNaboer", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#FinnNaboer", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#FinnNaboer", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(GImatrikkelWS.ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Utvidet/xml.wsdl/2012.01.31/#FinnNaboer", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        GImatrikkelWS.FinnNaboerResponse FinnNaboer(GImatrikkelWS.FinnNaboer request);
    }
}
