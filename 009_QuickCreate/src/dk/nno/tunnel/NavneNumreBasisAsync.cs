// The asynchronous-call types of the client proxy (NavneNumreBasis.cs), written as the proxy generator
// writes them: one delegate per operation and, for operations that return a value, its event
// arguments with the Result.
namespace QuickCreate.dk.nno.tunnel {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.81.0")]
    public delegate void lookupSubscribersCompletedEventHandler(object sender, lookupSubscribersCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.81.0")]
    public delegate void lookupSubscribersByIDCompletedEventHandler(object sender, lookupSubscribersByIDCompletedEventArgs e);
}
