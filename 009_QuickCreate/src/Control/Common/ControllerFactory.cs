/*
 * Maps a provider id string to a newly created search controller, so callers choose a data source
 * by its record code and then work only through ISearchController.
 */
namespace QuickCreate.Control.Common
{
    using GraydonNl;

    using NNM;

    public class ControllerFactory
    {
        /// <summary>
        /// Provider ids match the configuration record codes; an unknown id is refused with an
        /// ArgumentException.
        /// </summary>
        public static ISearchController GetController(string providerId)
        {
            // Matching is exact on the whole string, and null also falls to the default branch, so
            // " 5" with a space throws instead of selecting a provider.
            switch (providerId)
            {
                case "3":
                    return new NnmSearchController();
                case "2":
                    return new Brønnøy.BrønnøySearchController();
                case "4":
                    return new CompanyHouseUk.CompanyHousesSearchController();
                case "5":
                    return new GraydonSearchController();
                default:
                    throw new System.ArgumentException("Unknown provider code: '" + providerId + "'", "providerId");
            }
        }
    }
}
