using System;
using System.Globalization;

namespace SBO.Businesslogic.DocumentsHandler.Model
{
  /// <summary>
  /// DocumentUdf
  /// </summary>
  public class Udf
  {
    /// <summary>
    /// The id
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// The value
    /// </summary>
    public UdfValue Value { get; set; }

  }

  /// <summary>
  /// DocumentUdfValue
  /// </summary>
  public class UdfValue
  {
    /// <summary>
    /// Private, so after construction the value can only be read, never replaced.
    /// </summary>
    private object Value{ get; set; }

    /// <summary>
    /// Initializes a new instance of the UdfValue class.
    /// </summary>
    public UdfValue() { }

    /// <summary>
    /// Initializes a new instance of the UdfValue class.
    /// </summary>
    public UdfValue(object value)
    {
      Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the UdfValue class.
    /// </summary>
    public UdfValue(DateTime value)
    {
      Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the UdfValue class.
    /// </summary>
    public UdfValue(string value)
    {
      Value = value;
    }


    /// <summary>
    /// Initializes a new instance of the UdfValue class.
    /// </summary>
    public UdfValue(bool value)
    {
      // Booleans are stored as "Y" or "N", not as bool, so GetValueAsBoolean and GetValueAsString
      // read them back as those letters.
      Value = value == true ? "Y" : "N";
    }

    /// <summary>
    /// Initializes a new instance of the UdfValue class.
    /// </summary>
    public UdfValue(double value)
    {
      Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the UdfValue class.
    /// </summary>
    public UdfValue(int value)
    {
      Value = value;
    }

    /// <summary>
    /// Get the value in its managed type
    /// </summary>
    public object GetValueAsObject()
    {
      return Value;
    }

    /// <summary>
    /// Get the value as a string
    /// </summary>
    public string GetValueAsString()
    {
      // Throws when the parameterless constructor was used and no value was ever set.
      return Value.ToString();
    }

    /// <summary>
    /// Get the value as a boolean ('Y' or 'N') to bool (true or false).
    /// </summary>
    public bool GetValueAsBoolean()
    {
      // Only "Y" in either case gives true; "N", any other text or a number gives false. A null
      // value throws.
      return Value.ToString().ToUpperInvariant() == "Y";
    }

    /// <summary>
    /// Get the value as a datetime
    /// </summary>
    public DateTime GetValueAsDateTime()
    {
      // A stored "Y"/"N" or number cannot become a date and throws.
      return Convert.ToDateTime(Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Get the value as integer
    /// </summary>
    public int GetValueAsInteger()
    {
      return Convert.ToInt32(Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Get the value as double
    /// </summary>
    public double GetValueAsDouble()
    {
      return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Get the value as decimal
    /// </summary>
    public decimal GetValueAsDecimal()
    {
      // Goes through double, so a value with more digits than a double keeps is rounded first.
      return Convert.ToDecimal(GetValueAsDouble(), CultureInfo.InvariantCulture);
    }

    public override string ToString()
    {
      return Value.ToString();
    }
  }
}
