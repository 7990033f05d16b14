namespace Elderix.ExchangeRates.guatemala.banguat.www
{
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.6.81.0")]
    public delegate void VariablesCompletedEventHandler(object sender, VariablesCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.6.81.0")]
    public delegate void VariablesDisponiblesCompletedEventHandler(object sender, VariablesDisponiblesCompletedEventArgs e);
}
