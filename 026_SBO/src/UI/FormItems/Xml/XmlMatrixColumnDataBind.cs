using System.Runtime.CompilerServices;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Serves as object representation of matrix column databind on form item on xml
    /// </summary>
    public class XmlMatrixColumnDataBind
    {
        #region Properties

        /// <summary>
        /// Is column databind
        /// </summary>
        public bool DataBound { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        /// <summary>
        /// Column database table name
        /// </summary>
        public string TableName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        /// <summary>
        /// Column database table field
        /// </summary>
        public string Field { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Each value is stored exactly as passed, with no checks. The properties have private
        /// setters, so an instance cannot be changed after it is constructed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumnDataBind(bool dataBound, string tableName, string field)
        {
            DataBound = dataBound;
            TableName = tableName;
            Field = field;
        }

        #endregion
    }
}
