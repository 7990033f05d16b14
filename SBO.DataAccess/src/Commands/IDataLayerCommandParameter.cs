namespace SBO.DataAccess
{
    public interface IDataLayerCommandParameter
    {
        /// <summary>The name as used in the command text, starting with "@".</summary>
        string Name { get; }

        object Value { get; }

        DataLayerCommandParameterType ParameterType { get; }

        /// <summary>Only used when ParameterType is DateTime.</summary>
        DateTimeParameterOptions DateTimeOptions { get; }
    }
}
