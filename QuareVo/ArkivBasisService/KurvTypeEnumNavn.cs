namespace QuareVo.ArkivBasisService {
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// Websak categories for the lists shown to the user in Websak.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="KurvTypeEnumNavn", Namespace="http://zalvario.no/websak/appservices/contracts/entities/kurv/2011/05")]
    public enum KurvTypeEnumNavn : int {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BrukerensStandardListe = -1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Noark = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Admin = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VerifiserFordel = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Saksbehandler = 99,
    }
}
