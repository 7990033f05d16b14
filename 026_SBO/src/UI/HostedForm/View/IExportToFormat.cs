namespace SBO.UI.HostedForm.View
{
    /// <summary>
    /// A hosted control that can write its contents out when the client's export command
    /// (menu 7169, Excel) is chosen on its window.
    /// </summary>
    public interface IExportToFormat
    {
        void ExportToExcel();
    }
}
