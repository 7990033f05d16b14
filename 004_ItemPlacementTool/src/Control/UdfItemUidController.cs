using ItemPlacementTool.Model;

namespace ItemPlacementTool.Control
{
    public static class UdfItemUidController
    {
        /// <summary>
        /// Derives a companion item UID from itemUid. Example: "ab_c" with Label gives "abLc",
        /// "Item1" gives "Item1L", and the ten-character "LabcdefghX" gives "_abcdefghX".
        /// </summary>
        public static string GenerateSecondaryItemUid(string itemUid, SecondaryItemUidType type)
        {
            var typeString = GetConstantForId(type);

            string result;
            // Every underscore is replaced, not only the first.
            if (itemUid.Contains("_"))
            {
                // If it contains underscore - just reuse this
                result = itemUid.Replace("_", typeString);
            }
            else if (itemUid.Length < 10)
            {
                // It this is 9 chars, then just append another char in the end, to differenciate it from the rest
                result = itemUid + typeString;
            }
            else if (!itemUid.StartsWith(typeString))
            {
                // We are at the maximum lenght (10) so just change the first character to allow the rest of the object to be used in the results
                result = typeString + itemUid.Substring(1);
            }
            else
            {
                // Ok this is very seldom - so just replace the first char with an underscore
                result = "_" + itemUid.Substring(1);
            }

            return result;
        }

        private static string GetConstantForId(SecondaryItemUidType type)
        {
            switch (type)
            {
                case SecondaryItemUidType.UserDataSource:
                    return "U";

                case SecondaryItemUidType.Label:
                    return "L";

                case SecondaryItemUidType.Proxy:
                    return "P";

                case SecondaryItemUidType.ChooseFromList:
                    return "C";

                case SecondaryItemUidType.LinkedButton:
                    return "G";

                default:
                    return "_";
            }
        }
    }
}
