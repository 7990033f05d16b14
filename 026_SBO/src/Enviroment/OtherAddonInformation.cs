/*
 * Checks whether any process named "CTX_IC_InterCompany" is running. The answer is computed on the
 * first call and cached for the process lifetime, so later starts or stops go unnoticed.
 */
namespace SBO.Enviroment
{
    public static class OtherAddonInformation
    {
        private static bool? _isSapInterCompanyAddonRunning;

        public static bool IsSapInterCompanyAddonRunning()
        {
            if (!_isSapInterCompanyAddonRunning.HasValue)
            {
                _isSapInterCompanyAddonRunning = QuariFen.Control.ProcessController.GetNumberofProcessesRunning("CTX_IC_InterCompany") == 0 ? false : true;
            }
            return _isSapInterCompanyAddonRunning.Value;
        }
    }
}
