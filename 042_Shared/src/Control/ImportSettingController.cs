/*
 * Builds the import choices as pairs: each ImportSetting member's integer value as text, mapped to
 * its translated label.
 */
using System.Collections.Generic;
using Shared.LRF;
using Shared.Model;

namespace Shared.Control
{
    public class ImportSettingController
    {
        public Dictionary<string, string> GetImportOverrideOptionAsValidValues()
        {
            return new Dictionary<string, string>
            {
                {((int)ImportSetting.AddAsNewConfiguration).ToString(), Translation.AddAsNewConfiguration},
                {((int)ImportSetting.Override).ToString(), Translation.OverrideExistingConfiguration}
            };
        }
    }
}
