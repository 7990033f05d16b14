namespace B1Dashboard.Model
{
    /// <summary>What the server component passes for one scheduled run: the schedule and the mail server.</summary>
    public class ServerComponentExecutorModel
    {
        public string SchedulerConfigurationId { get; set; }
        public string EmailFrom { get; set; }
        public string EmailServer { get; set; }
        public int EmailPort { get; set; }
        public bool EmailUseSsl { get; set; }
        public string EmailDomain { get; set; }
        public string EmailUserName { get; set; }
        public string EmailPassword { get; set; }
    }
}
