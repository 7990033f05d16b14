namespace SBO.UI.FormItems
{
    /// <summary>
    /// Why a matrix renumbers its row header column (B1Matrix.UpdateRowHeaderNumbers): one row added
    /// at the end numbers only that row; every other reason renumbers all rows. The spellings used
    /// by the parts share the value of the reason they mean.
    /// </summary>
    public enum UpdateRowHeaderNumbersReasonForUpdate
    {
        SingleRowAdded,
        MultipleRowsAdded,
        Remove,
        Load,

        NewRow = SingleRowAdded,

        DataImport = MultipleRowsAdded, NewSet = MultipleRowsAdded, OnTheFlyAddition = MultipleRowsAdded,
        RowsChanged = MultipleRowsAdded, DataSourceChanged = MultipleRowsAdded, rh_ItemManipulation = MultipleRowsAdded,

        Delete = Remove, AfterDelete = Remove, RemoveAll = Remove, AddOrRemoveOrMoveRow = Remove,
        UpdateRowHeaderNumbersReasonForUpdate_AddOrDeleteRow = Remove, _BOYRN_ClosePaste = Remove,

        DataLoad = Load, AfterLoad = Load, After_LoadFromDataSource = Load, Default = Load, NumberReOrder = Load,
        ReasonRowNumbersRearranged = Load, VisOrderChanged = Load, ExpandLocationImage = Load, UrhnNoTable = Load,
    }
}
