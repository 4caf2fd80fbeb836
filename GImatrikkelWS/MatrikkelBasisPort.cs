namespace GImatrikkelWS {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31", ConfigurationName="GImatrikkelWS.MatrikkelBasisPort")]
    public interface MatrikkelBasisPort {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkVegAdresse", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkVegAdresse", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkVegAdresse", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkVegAdresse", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkVegAdresse", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkVegAdresse", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkVegAdresse", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        SjekkVegAdresseResponse SjekkVegAdresse(SjekkVegAdresse request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelenhet", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelenhet", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelenhet", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelenhet", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelenhet", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelenhet", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelenhet", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        SjekkMatrikkelenhetResponse SjekkMatrikkelenhet(SjekkMatrikkelenhet request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelAdresse", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelAdresse", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelAdresse", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelAdresse", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelAdresse", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelAdresse", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkMatrikkelAdresse", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        SjekkMatrikkelAdresseResponse SjekkMatrikkelAdresse(SjekkMatrikkelAdresse request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkBygning", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkBygning", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkBygning", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkBygning", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkBygning", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkBygning", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#SjekkBygning", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        SjekkBygningResponse SjekkBygning(SjekkBygning request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentRettigheter", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentRettigheter", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentRettigheter", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentRettigheter", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentRettigheter", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentRettigheter", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentRettigheter", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        HentRettigheterResponse HentRettigheter(HentRettigheter request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentMatrikkelenhet", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentMatrikkelenhet", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentMatrikkelenhet", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentMatrikkelenhet", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentMatrikkelenhet", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentMatrikkelenhet", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentMatrikkelenhet", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        HentMatrikkelenhetResponse HentMatrikkelenhet(HentMatrikkelenhet request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentKodeliste", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentKodeliste", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentKodeliste", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentKodeliste", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentKodeliste", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentKodeliste", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentKodeliste", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        HentKodelisteResponse HentKodeliste(HentKodeliste request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentEiere", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentEiere", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentEiere", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentEiere", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentEiere", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentEiere", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentEiere", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        HentEiereResponse HentEiere(HentEiere request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentBygg", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentBygg", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentBygg", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentBygg", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentBygg", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentBygg", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentBygg", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        HentByggResponse HentBygg(HentBygg request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAlleKodelister", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAlleKodelister", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAlleKodelister", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAlleKodelister", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAlleKodelister", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAlleKodelister", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAlleKodelister", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        HentAlleKodelisterResponse HentAlleKodelister(HentAlleKodelister request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAdresse", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAdresse", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAdresse", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAdresse", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAdresse", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAdresse", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#HentAdresse", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        HentAdresseResponse HentAdresse(HentAdresse request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnVeger", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnVeger", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnVeger", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnVeger", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnVeger", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnVeger", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnVeger", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        FinnVegerResponse FinnVeger(FinnVeger request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenhetForAdresse", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenhetForAdresse", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenhetForAdresse", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenhetForAdresse", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenhetForAdresse", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenhetForAdresse", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenhetForAdresse", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        FinnMatrikkelenhetForAdresseResponse FinnMatrikkelenhetForAdresse(FinnMatrikkelenhetForAdresse request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheterForBygg", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheterForBygg", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheterForBygg", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheterForBygg", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheterForBygg", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheterForBygg", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheterForBygg", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        FinnMatrikkelenheterForByggResponse FinnMatrikkelenheterForBygg(FinnMatrikkelenheterForBygg request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheter", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheter", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheter", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheter", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheter", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheter", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnMatrikkelenheter", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        FinnMatrikkelenheterResponse FinnMatrikkelenheter(FinnMatrikkelenheter request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForMatrikkelenhet", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForMatrikkelenhet", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForMatrikkelenhet", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForMatrikkelenhet", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForMatrikkelenhet", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForMatrikkelenhet", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForMatrikkelenhet", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        FinnByggForMatrikkelenhetResponse FinnByggForMatrikkelenhet(FinnByggForMatrikkelenhet request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForAdresse", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForAdresse", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForAdresse", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForAdresse", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForAdresse", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForAdresse", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnByggForAdresse", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        FinnByggForAdresseResponse FinnByggForAdresse(FinnByggForAdresse request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForVeg", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForVeg", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForVeg", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForVeg", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForVeg", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForVeg", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForVeg", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        FinnAdresserForVegResponse FinnAdresserForVeg(FinnAdresserForVeg request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForMatrikkelenhet", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForMatrikkelenhet", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForMatrikkelenhet", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForMatrikkelenhet", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForMatrikkelenhet", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForMatrikkelenhet", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForMatrikkelenhet", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        FinnAdresserForMatrikkelenhetResponse FinnAdresserForMatrikkelenhet(FinnAdresserForMatrikkelenhet request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForBygg", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(SystemFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForBygg", Name="SystemFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ImplementationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForBygg", Name="ImplementationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(OperationalFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForBygg", Name="OperationalFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ApplicationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForBygg", Name="ApplicationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(FinderFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForBygg", Name="FinderFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault), Action="http://rep.geointegrasjon.no/Matrikkel/Basis/xml.wsdl/2012.01.31/#FinnAdresserForBygg", Name="ValidationFault", Namespace="http://rep.geointegrasjon.no/Felles/Teknisk/xml.schema/2012.01.31")]
        FinnAdresserForByggResponse FinnAdresserForBygg(FinnAdresserForBygg request);
    }
}
