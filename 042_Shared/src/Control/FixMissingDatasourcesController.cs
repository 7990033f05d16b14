/*
 * Copies any matrix edits into the data source, then makes sure the data source's first record has
 * a Code value written, reloading the matrix when it sets that value.
 */
using SBO.UI;
using SBO.UI.FormItems;

namespace Shared.Control
{
    public static class FixMissingDatasourcesController
    {
        public static void FixMissingDatasources(B1Form eventForm, string dbdsUid, string matrixUid)
        {
            B1Matrix matrix = null;

            if (!string.IsNullOrEmpty(matrixUid))
            {
                matrix = eventForm.Matrixes[matrixUid];
                matrix.FlushToDataSource();
            }

            // Fix missing datasources
            var dbds = eventForm.DBDatasources[dbdsUid];
            if (dbds.Size > 0)
            {
                dbds.Offset = 0;
                // Only record 0 is checked; later records are left as they are.
                if (string.IsNullOrEmpty(dbds.GetValueAsString("Code")))
                {
                    dbds.SetValue("Code", string.Empty);
                    if (matrix != null)
                    {
                        matrix.LoadFromDataSource();
                    }
                }
            }
        }
    }
}
