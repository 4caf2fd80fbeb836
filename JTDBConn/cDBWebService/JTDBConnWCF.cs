namespace JTDBConn.cDBWebService {
    using System.Web.Services;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void BeginTransactionCompletedEventHandler(object sender, BeginTransactionCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void CancelCompletedEventHandler(object sender, CancelCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void CommitCompletedEventHandler(object sender, CommitCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void DBStatusCompletedEventHandler(object sender, DBStatusCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void DeleteFromTableCompletedEventHandler(object sender, DeleteFromTableCompletedEventArgs e);
}
