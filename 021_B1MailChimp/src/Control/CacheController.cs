/*
 * Refreshes the cached data of the group, member and merge-variable controllers in turn.
 */
namespace B1MailChimp.Control
{
    public class CacheController
    {
        public static void ClearAllCache()
        {
            GroupController.Instance.RefreshCache();
            MemberController.Instance.RefreshCache();
            MailChimpMergeVarsController.Instance.RefreshCache();
        }
    }
}
