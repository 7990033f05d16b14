using System;
using System.Windows.Forms;
using SAPbouiCOM;

namespace SBO.DI
{
    /// <summary>
    /// Immutable once built: all three values are set only by the constructor.
    /// </summary>
    public class B1RecordsetCommandParameter
    {
        #region Properties
        public string ParameterName { get; private set; }
        public object ParameterValue { get; private set; }
        public B1RecordsetCommandParameterType ParameterType { get; private set; }
        #endregion

        /// <summary>
        /// Sets a parameter in the parameterCollection added to the query from recordBoundComponent.DoQuery()
        /// </summary>
        /// <param name="parameterName">Name of the recordBoundComponent that is 
        /// referenced by the query. If the parameterName does not begin with a @, it will be inserted automatically.</param>
        /// <param name="parameterValue">The parameterValue.</param>
        public B1RecordsetCommandParameter(string parameterName, object parameterValue, B1RecordsetCommandParameterType parameterType)
        {
            // A name already starting with "@" is kept as is, so "@Code" and "Code" both end up as
            // "@Code". A null name throws here.
            if (!parameterName.StartsWith("@"))
                parameterName = String.Format("@{0}", parameterName);

            ParameterName = parameterName;
            ParameterValue = parameterValue;
            ParameterType = parameterType;
        }
    }
}
