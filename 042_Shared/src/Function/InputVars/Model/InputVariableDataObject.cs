/*
 * Describes one input variable: its SAP Business One UI data type and length, a description, an
 * object type with its field name, a source string and a map of valid values. The constructor sets
 * every value once, and the private setters keep code outside the class from replacing them later.
 */
using System.Collections.Generic;
using SAPbouiCOM;

namespace Shared.Function.InputVars.Model
{
    public class InputVariableDataObject
    {
        #region Constructors

        public InputVariableDataObject(BoDataType dataType, int dataTypeLenght, string description,
                                       string objectType, string objectTypeFieldName,
                                       Dictionary<string, string> validValues, string source)
        {
            DataType = dataType;
            DataTypeLenght = dataTypeLenght;
            Description = description;
            ObjectType = objectType;
            ObjectTypeFieldName = objectTypeFieldName;
            ValidValues = validValues;
            Source = source;
        }

        #endregion

        #region Public Properties

        public BoDataType DataType { get; private set; }
        public int DataTypeLenght { get; private set; }
        public string Description { get; private set; }
        public string ObjectType { get; private set; }
        public string ObjectTypeFieldName { get; private set; }
        public string Source { get; private set; }
        /// <summary>
        /// The dictionary is kept by reference, so later changes the caller makes to its entries
        /// show up here; the private setter only blocks swapping in another map.
        /// </summary>
        public Dictionary<string, string> ValidValues { get; private set; }

        #endregion
    }
}
