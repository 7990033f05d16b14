namespace ValidationSystem.Model
{
    /// <summary>
    /// The numeric values may be stored or compared elsewhere, so existing numbers should stay as
    /// they are.
    /// </summary>
    public enum SqlStructures
    {
        None = 0,
        If = 1,
        IfElse = 2,
        CaseSimple = 3,
        CaseAdvanced = 4
    }

    /// <summary>
    /// Stored as integers in the BeforeAction, ActionSuccess, ItemChanged, InnerEvent and
    /// BubbleEvent fields. 0 means the flag is not checked.
    /// </summary>
    public enum Validation3State
    {
        Ignore = 0,
        True = 1,
        False = 2
    }

    /// <summary>
    /// Stored as an integer in the simple condition comparer field. Changing the numbers would
    /// change the meaning of rules already saved.
    /// </summary>
    public enum ValidationComparer
    {
        LessThan = 0,
        Equal = 1,
        NotEqual = 2,
        GreaterThan = 3,
        LessThanOrEqual = 4,
        GreaterThanOrEqual = 5,
        Contains = 6,
        NotContains = 7,
        StartsWith = 8,
        EndsWith = 9, 
        NotStartWith = 10,
        NotEndsWith = 11,
        // Names of the comparer combo (ValidationConfigForm), which lists each comparer once and
        // stores the value ConditionController's switch reads as NotEqual and NotStartWith.
        NotEquals = NotEqual,
        NotStartsWith = NotStartWith
    }

    /// <summary>
    /// Stored as an integer in the condition type field. The TriggerController throws for any other
    /// value.
    /// </summary>
    public enum ValidationConditionType
    {
        Simple = 0,
        Advanced = 1,
        NoCondition = 2
    }

    /// <summary>
    /// Values from 5 up are combinations of single modes. TriggerController resolves each
    /// combination to the form modes it names.
    /// </summary>
    public enum ValidationFormMode
    {
        All = 0,

        //
        //	Add mode (1)
        //
        Add = 1,

        //
        //	Find mode (2)
        //
        Find = 2,

        //
        //	OK mode (3)
        //
        Ok = 3,

        //
        //	Update mode (4)
        //
        Update = 4,

        AddAndUpdate = 5,

        AddAndOkAndUpdate = 6,
        OkAndUpdate = 7,

        //
        //	View mode (7)
        //
        History = 8,

        ReadOnly = 9,

        OkAndHistory = 10,
        OkAndReadOnly = 11,
        OkAndHistoryAndReadOnly = 12
    }
}
