using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using Toolbox.Model;

namespace Toolbox.Control
{
    /// <summary>
    /// The client's users (OUSR) for the licence administration window, all or only the locked or
    /// unlocked ones.
    /// </summary>
    public class LicenceAdministrationController
    {
        public List<LicenceUser> GetAllUsers(FilterKey filter)
        {
            var users = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<LicenceUser>().GetRecords();
            switch (filter)
            {
                case FilterKey.OnlyLocked:
                    return users.Where(x => x.Locked).ToList();
                case FilterKey.OnlyUnlocked:
                    return users.Where(x => !x.Locked).ToList();
                default:
                    return users.ToList();
            }
        }
    }
}
