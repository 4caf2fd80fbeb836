namespace QuareVo.ArkivBasisService {
    // 
    // Dette kildekodet er automatisk generert av System.ServiceModel.
    // Versjon: 4.0.0.0
    // 
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08", ConfigurationName="ArkivBasisService.IArkivServiceBasis")]
    public interface IArkivServiceBasis {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/Ping", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/PingResponse")]
        string Ping(string message);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentSakGittSaksId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentSakGittSaksIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.SakIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentSakGittSaksIdSakIkkeFunnetFault", Name="SakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentSakGittSaksIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentSakGittSaksIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentSakGittSaksIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentSakGittSaksIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Sak HentSakGittSaksId(int arkivsakid, bool recursive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentEnkelSakGittSaksId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelSakGittSaksIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.SakIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelSakGittSaksIdSakIkkeFunnetFault", Name="SakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelSakGittSaksIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelSakGittSaksIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelSakGittSaksIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelSakGittSaksIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.EnkelSak HentEnkelSakGittSaksId(int arkivsakid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentJournalpostGittJournalpostId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalpostGittJournalpostIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalpostGittJournalpostIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalpostGittJournalpostIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalpostGittJournalpostIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalpostGittJournalpostIdJournalpostIkkeFunnetFault", Name="JournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalpostGittJournalpostIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Journalpost HentJournalpostGittJournalpostId(int journalpostid, bool recursive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentEnkelJournalpostGittJournalpostId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelJournalpostGittJournalpostIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelJournalpostGittJournalpostIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelJournalpostGittJournalpostIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelJournalpostGittJournalpostIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelJournalpostGittJournalpostIdJournalpostIkkeFunnetFault", Name="JournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentEnkelJournalpostGittJournalpostIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.EnkelJournalpost HentEnkelJournalpostGittJournalpostId(int journalpostId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentJournalposterGittSaksId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalposterGittSaksIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.SakIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalposterGittSaksIdSakIkkeFunnetFault", Name="SakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalposterGittSaksIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalposterGittSaksIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalposterGittSaksIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentJournalposterGittSaksIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Journalpost[] HentJournalposterGittSaksId(int arkivsakid, bool recursive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentAktivHoveddokumentVersjonGittJournalpostId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentAktivHoveddokumentVersjonGittJournalpostIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentAktivHoveddokumentVersjonGittJournalpostIdJournalpostIkkeFunnetFault", Name="JournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.HoveddokumentIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentAktivHoveddokumentVersjonGittJournalpostIdHoveddokumentIkkeFunnetFaultFau" +
            "lt", Name="HoveddokumentIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentAktivHoveddokumentVersjonGittJournalpostIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentAktivHoveddokumentVersjonGittJournalpostIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentAktivHoveddokumentVersjonGittJournalpostIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentAktivHoveddokumentVersjonGittJournalpostIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.DokumentVersjon HentAktivHoveddokumentVersjonGittJournalpostId(int journalpostid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentDokumenterGittJournalpostId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittJournalpostIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittJournalpostIdJournalpostIkkeFunnetFault", Name="JournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittJournalpostIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittJournalpostIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittJournalpostIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittJournalpostIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Dokument[] HentDokumenterGittJournalpostId(int journalpostid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentDokumenterGittSaksIdOgDokumentkategorier", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittSaksIdOgDokumentkategorierResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.SakIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittSaksIdOgDokumentkategorierSakIkkeFunnetFault", Name="SakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittSaksIdOgDokumentkategorierTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittSaksIdOgDokumentkategorierMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittSaksIdOgDokumentkategorierTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittSaksIdOgDokumentkategorierZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Dokument[] HentDokumenterGittSaksIdOgDokumentkategorier(int saksid, QuareVo.ArkivBasisService.KodeBeskrivelse[] dokumentKategorier, bool returnerFil);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentDokumenterGittKlasseringerOgDokumentkategorier", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittKlasseringerOgDokumentkategorierResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.SakIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittKlasseringerOgDokumentkategorierSakIkkeFunnetFault", Name="SakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittKlasseringerOgDokumentkategorierTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittKlasseringerOgDokumentkategorierMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittKlasseringerOgDokumentkategorierTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentDokumenterGittKlasseringerOgDokumentkategorierZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Dokument[] HentDokumenterGittKlasseringerOgDokumentkategorier(QuareVo.ArkivBasisService.KlasseringsPar[] klasseringer, QuareVo.ArkivBasisService.KodeBeskrivelse[] dokumentKategorier, bool returnerFil);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentKurver", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentKurverResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentKurverMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentKurverTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentKurverZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Kurv[] HentKurver(QuareVo.ArkivBasisService.KurvTypeEnumNavn kurvType, bool hentInnhold, bool hentTellere);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentOppgaveGittOppgaveId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentOppgaveGittOppgaveIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentOppgaveGittOppgaveIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentOppgaveGittOppgaveIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.OppgaveIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentOppgaveGittOppgaveIdOppgaveIkkeFunnetFault", Name="OppgaveIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentOppgaveGittOppgaveIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Oppgave HentOppgaveGittOppgaveId(int journalpostId, int oppgaveid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentMalsaker", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentMalsakerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentMalsakerTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentMalsakerMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentMalsakerZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Malsak[] HentMalsaker(bool hentSaker);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentMaljournalposterGittArkivsakId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentMaljournalposterGittArkivsakIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentMaljournalposterGittArkivsakIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentMaljournalposterGittArkivsakIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.SakIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentMaljournalposterGittArkivsakIdSakIkkeFunnetFault", Name="SakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentMaljournalposterGittArkivsakIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.MalJournalpost[] HentMaljournalposterGittArkivsakId(int arkivsakid, bool hentJournalposter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentTekstmalerGittJournalpostId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentTekstmalerGittJournalpostIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentTekstmalerGittJournalpostIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentTekstmalerGittJournalpostIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalEnhetIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentTekstmalerGittJournalpostIdJournalEnhetIkkeFunnetFault", Name="JournalEnhetIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentTekstmalerGittJournalpostIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Tekstmal[] HentTekstmalerGittJournalpostId(int journalpostId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/SjekkUtElektroniskFilGittDokumentVersjonId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilGittDokumentVersjonIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilGittDokumentVersjonIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilGittDokumentVersjonIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilGittDokumentVersjonIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.DokumentVersjonIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilGittDokumentVersjonIdDokumentVersjonIkkeFunnetFault", Name="DokumentVersjonIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilGittDokumentVersjonIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.ElektroniskFilReferanse SjekkUtElektroniskFilGittDokumentVersjonId(int dokversjonUniqueId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/SjekkUtElektroniskFilForApplikasjonGittDokumentVersjonId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilForApplikasjonGittDokumentVersjonIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilForApplikasjonGittDokumentVersjonIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilForApplikasjonGittDokumentVersjonIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilForApplikasjonGittDokumentVersjonIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.DokumentVersjonIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilForApplikasjonGittDokumentVersjonIdDokumentVersjonIkkeFu" +
            "nnetFault", Name="DokumentVersjonIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkUtElektroniskFilForApplikasjonGittDokumentVersjonIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.ElektroniskFilReferanse SjekkUtElektroniskFilForApplikasjonGittDokumentVersjonId(int dokversjonUniqueId, string kommentar, string applikasjon);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentElektroniskFilGittDokumentVersjonId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentElektroniskFilGittDokumentVersjonIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.DokumentVersjonIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentElektroniskFilGittDokumentVersjonIdDokumentVersjonIkkeFunnetFault", Name="DokumentVersjonIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilknyttetElektroniskFilIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentElektroniskFilGittDokumentVersjonIdTilknyttetElektroniskFilIkkeFunnetFault", Name="TilknyttetElektroniskFilIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentElektroniskFilGittDokumentVersjonIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentElektroniskFilGittDokumentVersjonIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentElektroniskFilGittDokumentVersjonIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentElektroniskFilGittDokumentVersjonIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.ElektroniskFilObjekt HentElektroniskFilGittDokumentVersjonId(int dokumentVersjonId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/SjekkInnElektroniskFilGittDokumentVersjonId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittDokumentVersjonIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittDokumentVersjonIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittDokumentVersjonIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.DokumentVersjonIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittDokumentVersjonIdDokumentVersjonIkkeFunnetFault", Name="DokumentVersjonIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.InnsjekkingFeiletFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittDokumentVersjonIdInnsjekkingFeiletFault", Name="InnsjekkingFeiletFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittDokumentVersjonIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        void SjekkInnElektroniskFilGittDokumentVersjonId(int dokumentVersjonId, string kommentar);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/SjekkInnElektroniskFilGittJournalPostOgFilId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittJournalPostOgFilIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittJournalPostOgFilIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittJournalPostOgFilIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.DokumentVersjonIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittJournalPostOgFilIdDokumentVersjonIkkeFunnetFault", Name="DokumentVersjonIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.InnsjekkingFeiletFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittJournalPostOgFilIdInnsjekkingFeiletFault", Name="InnsjekkingFeiletFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/SjekkInnElektroniskFilGittJournalPostOgFilIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        void SjekkInnElektroniskFilGittJournalPostOgFilId(int jpid, int elFilId, string kommentar);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/NySakGittMalsakId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittMalsakIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittMalsakIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittMalsakIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittMalsakIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MalsakIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittMalsakIdMalsakIkkeFunnetFault", Name="MalsakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittMalsakIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Sak NySakGittMalsakId(int malsakid, string tittel, string tittel2);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/NySakGittSaksinformasjon", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MalsakIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonMalsakIkkeFunnetFault", Name="MalsakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalEnhetIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonJournalEnhetIkkeFunnetFault", Name="JournalEnhetIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ArkivdelIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonArkivdelIkkeFunnetFault", Name="ArkivdelIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.AvdelingIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonAvdelingIkkeFunnetFault", Name="AvdelingIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.WebsakBrukerIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonWebsakBrukerIkkeFunnetFault", Name="WebsakBrukerIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.SakstypeIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonSakstypeIkkeFunnetFault", Name="SakstypeIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.OrdningsprinsippIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonOrdningsprinsippIkkeFunnetFault", Name="OrdningsprinsippIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NySakGittSaksinformasjonZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Sak NySakGittSaksinformasjon(int malsakid, QuareVo.ArkivBasisService.SaksInformasjon saksInformasjon);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/NyJournalpostGittMaljournalpostId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittMaljournalpostIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittMaljournalpostIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittMaljournalpostIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittMaljournalpostIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MaljournalpostIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittMaljournalpostIdMaljournalpostIkkeFunnetFault", Name="MaljournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.SakIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittMaljournalpostIdSakIkkeFunnetFault", Name="SakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittMaljournalpostIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Journalpost NyJournalpostGittMaljournalpostId(int maljournalpostid, int arkivsakid, string tittel, string tittel2);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/NyJournalpostGittJournalpostInformasjon", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MaljournalpostIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonMaljournalpostIkkeFunnetFault", Name="MaljournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.SakIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonSakIkkeFunnetFault", Name="SakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.GraderingIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonGraderingIkkeFunnetFault", Name="GraderingIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.AvskjermingIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonAvskjermingIkkeFunnetFault", Name="AvskjermingIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ParagrafIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonParagrafIkkeFunnetFault", Name="ParagrafIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostTypeIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonJournalpostTypeIkkeFunnetFault", Name="JournalpostTypeIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.AvdelingIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonAvdelingIkkeFunnetFault", Name="AvdelingIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostBehandlingstypeIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonJournalpostBehandlingstypeIkkeFunnetFa" +
            "ult", Name="JournalpostBehandlingstypeIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostAliasIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonJournalpostAliasIkkeFunnetFault", Name="JournalpostAliasIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostPrioritetIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonJournalpostPrioritetIkkeFunnetFault", Name="JournalpostPrioritetIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.WebsakBrukerIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonWebsakBrukerIkkeFunnetFault", Name="WebsakBrukerIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostStatusIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonJournalpostStatusIkkeFunnetFault", Name="JournalpostStatusIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyJournalpostGittJournalpostInformasjonZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.Journalpost NyJournalpostGittJournalpostInformasjon(int maljournalpostid, int arkivsakid, QuareVo.ArkivBasisService.JournalpostInformasjon journalpostInformasjon, QuareVo.ArkivBasisService.OppdaterTilgangsInformasjon oppdaterTilgangsInformasjon);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/NyDokumentGittJournalpostIdOgFilreferanse", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilreferanseResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilreferanseTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilreferanseTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilreferanseMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilreferanseJournalpostIkkeFunnetFault", Name="JournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilreferanseZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.DokumentVersjon NyDokumentGittJournalpostIdOgFilreferanse(int journalpostid, QuareVo.ArkivBasisService.ElektroniskFilReferanse elektroniskFilReferanse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/NyDokumentGittJournalpostIdOgFilobjekt", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektJournalpostIkkeFunnetFault", Name="JournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.DokumentVersjon NyDokumentGittJournalpostIdOgFilobjekt(int journalpostid, QuareVo.ArkivBasisService.ElektroniskFilObjekt elektroniskFilObjekt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/NyDokumentGittJournalpostIdOgFilobjektOgDokumentInformasjon", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektOgDokumentInformasjonResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektOgDokumentInformasjonTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektOgDokumentInformasjonTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektOgDokumentInformasjonMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektOgDokumentInformasjonJournalpostIkkeFun" +
            "netFault", Name="JournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.RegisterVerdiIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektOgDokumentInformasjonRegisterVerdiIkkeFu" +
            "nnetFault", Name="RegisterVerdiIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgFilobjektOgDokumentInformasjonZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.DokumentVersjon NyDokumentGittJournalpostIdOgFilobjektOgDokumentInformasjon(int journalpostid, QuareVo.ArkivBasisService.ElektroniskFilObjekt elektroniskFilObjekt, QuareVo.ArkivBasisService.DokumentInformasjon dokumentInformasjon);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/NyDokumentGittJournalpostIdOgTekstmalId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgTekstmalIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgTekstmalIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgTekstmalIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgTekstmalIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.JournalpostIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgTekstmalIdJournalpostIkkeFunnetFault", Name="JournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TekstmalIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgTekstmalIdTekstmalIkkeFunnetFault", Name="TekstmalIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyDokumentGittJournalpostIdOgTekstmalIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.DokumentVersjon NyDokumentGittJournalpostIdOgTekstmalId(int journalpostid, int tekstmalId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilreferanse", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilreferanseResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilreferanseTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilreferanseTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilreferanseMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.DokumentVersjonIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilreferanseDokumentVersjonIkkeF" +
            "unnetFault", Name="DokumentVersjonIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilreferanseZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.DokumentVersjon OppdaterElektroniskFilGittDokumentVersjonIdOgFilreferanse(int dokversjonUniqueId, QuareVo.ArkivBasisService.ElektroniskFilReferanse elektroniskFilReferanse);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/NyVersjonElektroniskFilGittDokumentVersjonId", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyVersjonElektroniskFilGittDokumentVersjonIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyVersjonElektroniskFilGittDokumentVersjonIdTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyVersjonElektroniskFilGittDokumentVersjonIdTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyVersjonElektroniskFilGittDokumentVersjonIdMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.DokumentVersjonIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyVersjonElektroniskFilGittDokumentVersjonIdDokumentVersjonIkkeFunnetFault", Name="DokumentVersjonIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/NyVersjonElektroniskFilGittDokumentVersjonIdZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.DokumentVersjon NyVersjonElektroniskFilGittDokumentVersjonId(int dokversjonUniqueId, QuareVo.ArkivBasisService.ElektroniskFilObjekt elektroniskFilObjekt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilobjekt", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilobjektResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilobjektTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilgangFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilobjektTilgangFault", Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilobjektMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.DokumentVersjonIkkeFunnetFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilobjektDokumentVersjonIkkeFunn" +
            "etFault", Name="DokumentVersjonIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/OppdaterElektroniskFilGittDokumentVersjonIdOgFilobjektZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.DokumentVersjon OppdaterElektroniskFilGittDokumentVersjonIdOgFilobjekt(int dokversjonUniqueId, QuareVo.ArkivBasisService.ElektroniskFilObjekt elektroniskFilObjekt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08" +
            "/IArkivServiceBasis/HentInnloggetWebsakBruker", ReplyAction="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentInnloggetWebsakBrukerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.TilkoblingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentInnloggetWebsakBrukerTilkoblingFault", Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.MappingFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentInnloggetWebsakBrukerMappingFault", Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        [System.ServiceModel.FaultContractAttribute(typeof(QuareVo.ArkivBasisService.ZalvarioFault), Action="http://zalvario.no/websak/appservices/contracts/interface/arkivservicebasis/2011/08/IArkivService" +
            "Basis/HentInnloggetWebsakBrukerZalvarioFault", Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
        QuareVo.ArkivBasisService.WebsakBruker HentInnloggetWebsakBruker();
    }
}
