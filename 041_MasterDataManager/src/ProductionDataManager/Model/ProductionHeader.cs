/*
 * Holds, immutably, the header values that ProductionUpdater writes to each selected production
 * order; every property is set once in the constructor.
 */
using System;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.View;

namespace MasterDataManager.ProductionDataManager.Model
{
    public class ProductionHeader
    {
        /// <summary>
        /// Status, Warehouse and Dimension1 to Dimension5 use the value "X" to mean "do not
        /// change", as checked in ProductionUpdater.SetHeader.
        /// </summary>
        public String Status { get; private set; }
        public decimal PlannedQuantity { get; private set; }
        public String Warehouse { get; private set; }
        /// <summary>
        /// Ignored unless DueDateChange is true, because a DateTime has no "X" marker.
        /// </summary>
        public DateTime DueDate { get; private set; }
        public String Dimension1 { get; private set; }
        public String Dimension2 { get; private set; }
        public String Dimension3 { get; private set; }
        public String Dimension4 { get; private set; }
        public String Dimension5 { get; private set; }
        /// <summary>
        /// Project, like DueDate and PlannedQuantity, is written only when its matching Change flag
        /// is true.
        /// </summary>
        public String Project { get; private set; }
        public Boolean ProjectChange { get; private set; }

        public Boolean DueDateChange { get; private set; }

        public Boolean PlannedQuantityChange { get; private set; }


        public ProductionHeader(string dimension1, string dimension2, string dimension3, string dimension4, string dimension5, DateTime dueDate, bool dueDateChange, decimal plannedQuantity, bool plannedQuantityChange, string project, bool projectChange, string status, string warehouse)
        {
            Dimension1 = dimension1;
            Dimension2 = dimension2;
            Dimension3 = dimension3;
            Dimension4 = dimension4;
            Dimension5 = dimension5;
            DueDate = dueDate;
            DueDateChange = dueDateChange;
            PlannedQuantity = plannedQuantity;
            PlannedQuantityChange = plannedQuantityChange;
            Project = project;
            ProjectChange = projectChange;
            Status = status;
            Warehouse = warehouse;
        }
    }
}
