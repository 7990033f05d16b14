/*
 * Adds OpenForm overloads to the UI Application that open a business object's form by object type
 * and primary key. The form comes back wrapped in B1Form, or as null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using SAPbouiCOM;

namespace SBO.UI
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Object")]
    public static class ApplicationExtensions
    {
        
        public static B1Form OpenForm(this Application application, string objectType, string primaryKey)
        {
            // The object type string is converted to the UI API's form object enum through
            // ID.ObjectType.
            var formType = ID.ObjectType.GetAsBoFormObjectEnum(objectType);
            Form form = application.OpenForm(formType, String.Empty, primaryKey);
            // A null form from the UI API is returned as null rather than wrapped.
            return form == null ? null : new B1Form(form);
        }

        public static B1Form OpenForm(this Application application, string objectType, int primaryKey)
        {
            // The invariant culture keeps the key's text independent of the user's locale.
            return OpenForm(application, objectType, primaryKey.ToString(CultureInfo.InvariantCulture));
        }
    }
}
