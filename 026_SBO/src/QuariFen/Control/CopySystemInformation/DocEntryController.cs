/*
 * Reads the DocEntry key of the document shown in a form. It returns null when the form type is
 * neither a sales or purchase document nor one of the listed extra type codes, when no table maps
 * to the form type, or when the read throws. A static last-pressed DocEntry is kept here as well
 * and ResetLastPressed clears it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SBO.ID;
using SBO.UI;

namespace SBO.QuariFen.Control.CopySystemInformation
{
    internal class DocEntryController
    {
	    /// <summary>
	    /// Static, so one value is shared across all instances and forms, and null means nothing is
	    /// recorded.
	    /// </summary>
	    internal static int? LastPressedDocEntry { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

	    [MethodImpl(MethodImplOptions.NoInlining)]
        internal int? GetDocEntryFromForm(B1Form eventForm)
        {
            List<string> formTypeExtendedDocumentForms = new List<string>() { "65211", "65213", "65214", "170", "426", "720", "721", "940", "1250000940", "60110" };
            if (FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx) || formTypeExtendedDocumentForms.Contains(eventForm.TypeEx))
            {
                string tableName = Table.GetFromFormType(eventForm.TypeEx);
                if (!string.IsNullOrEmpty(tableName))
                {
                    try
                    {
                        // Any failure here, such as a missing data source or a non-integer value,
                        // is swallowed and returns null, so callers cannot tell it apart from an
                        // unsupported form.
                        return eventForm.DBDatasources[tableName].GetValueAsInteger("DocEntry");
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetLastPressed()
        {
            LastPressedDocEntry = null;
        }
    }
}
