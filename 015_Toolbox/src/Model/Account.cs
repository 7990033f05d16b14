namespace Toolbox.Model
{
    /// <summary>
    /// One chart-of-accounts row (OACT) as the chart of accounts print lays it out.
    /// </summary>
    public class Account
    {
        public string Code { get; private set; }
        public string Name { get; private set; }
        /// <summary>A title (not postable) account, which holds other accounts.</summary>
        public bool IsTitle { get; private set; }
        /// <summary>The father account's code; empty for a main account.</summary>
        public string Parent { get; private set; }
        public string Currency { get; private set; }
        /// <summary>The distribution rule (OverCode).</summary>
        public string ProfitCenter { get; private set; }
        public string Project { get; private set; }
        public string DefaultVat { get; private set; }
        public bool CashAccount { get; private set; }
        /// <summary>Locked for manual transactions (LocManTran).</summary>
        public bool ControlAccount { get; private set; }
        /// <summary>I(ncome), E(xpense) or N(one).</summary>
        public string Type { get; private set; }

        public Account(string code, string name, bool isTitle, string parent, string currency, string profitCenter,
            string project, string defaultVat, bool cashAccount, bool controlAccount, string type)
        {
            Code = code;
            Name = name;
            IsTitle = isTitle;
            Parent = parent ?? string.Empty;
            Currency = currency;
            ProfitCenter = profitCenter;
            Project = project;
            DefaultVat = defaultVat;
            CashAccount = cashAccount;
            ControlAccount = controlAccount;
            Type = type;
        }
    }
}
