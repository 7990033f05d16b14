/*
 * Holds the details of one validation failure. These are its type, a ready-made message, the
 * object and property tested, the value and lengths involved, and the mapped .NET property name.
 * ToString returns only the message.
 */
using System;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Encapsulates information about a business object validation error
    /// </summary>
    public class BusinessObjectValidationError
    {

        /// <summary>
        /// Every argument is stored as given, with no checks. The validators pass a null exception,
        /// and existence checks pass -1 for both lengths.
        /// </summary>
        public BusinessObjectValidationError(
            ValidationErrorType type,
            string message,
            Exception exception,
            object source,
            string sourceLocationDetails,
            string sourceProperty,
            B1BusinessObjectPropertyValueType sourcePropertyValueType,
            object sourceValueTested,
            int testedLenght,
            int maxLenght,
            string targetProperty)
        {
            Type = type;
            Message = message;
            Exception = exception;
            Source = source;

            SourceLocationDetails = sourceLocationDetails;
            SourceProperty = sourceProperty;
            SourcePropertyValueType = sourcePropertyValueType;
            SourceValueTested = sourceValueTested;
            TestedLenght = testedLenght;
            MaxLenght = maxLenght;
            TargetProperty = targetProperty;

        }



        public ValidationErrorType Type { get; set; }

        /// <summary>
        /// Message and Source can only be set through the constructor. The other properties stay
        /// writable after creation.
        /// </summary>
        public string Message { get; private set; }

        public Exception Exception { get; set; }


        /// <summary>
        /// Source holds the business object that failed, as passed by the validators.
        /// </summary>
        public object Source { get; private set; }

        public string SourceLocationDetails { get; set; }

        public string SourceProperty { get; set; }


        public B1BusinessObjectPropertyValueType SourcePropertyValueType { get; set; }

        public object SourceValueTested { get; set; }

        /// <summary>
        /// TestedLenght is the measured char count for length errors and -1 otherwise.
        /// </summary>
        public int TestedLenght { get; set; }

        public int MaxLenght { get; set; }

        /// <summary>
        /// TargetProperty receives map.PropertyInfo.Name in the validators, while SourceProperty
        /// holds the B1 property name.
        /// </summary>
        public string TargetProperty { get; set; }

        public override string ToString()
        {
            // Message already holds a formatted text, so it is returned as it is and braces in it,
            // for example from the tested value, are shown literally.
            return Message;
        }
    }
}
