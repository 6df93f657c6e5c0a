namespace LanveTec.CynoVel.ConditionScreeningAddins {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    public delegate void GetNamesCompletedEventHandler(object sender, GetNamesCompletedEventArgs e);
}
