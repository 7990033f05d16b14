namespace SBO.QuariFen.Model
{
    /// <summary>
    /// What a report error form tells the user besides the error: the runtime the report needs
    /// and the part of the add-on that ran it.
    /// </summary>
    public class AdditionalInformation
    {
        public AdditionalInformation(string requiredRuntime, string addonComponent)
        {
            RequiredRuntime = requiredRuntime;
            AddonComponent = addonComponent;
        }

        public string RequiredRuntime { get; private set; }

        public string AddonComponent { get; private set; }
    }
}
