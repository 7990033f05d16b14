using System;
using System.Text.RegularExpressions;
using SBO.DI.Metadata;

namespace Shared
{
    /// <summary>
    /// Valid values of a user field that stores an enum: each member's number, described by its
    /// name written as words (ConfigurationMode -> "Configuration Mode").
    /// </summary>
    public class FriendlyValidValues : UserDefinedFieldsValidValues
    {
        /// <param name="anyMember">Any member of the enum; only its type is used.</param>
        public FriendlyValidValues(Enum anyMember)
        {
            foreach (Enum value in Enum.GetValues(anyMember.GetType()))
            {
                Add(Convert.ToInt32(value).ToString(), Regex.Replace(value.ToString(), "(?<=[a-z])(?=[A-Z])", " "));
            }
        }
    }
}
