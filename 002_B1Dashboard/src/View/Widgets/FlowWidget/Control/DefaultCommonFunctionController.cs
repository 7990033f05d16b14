/*
 * Builds and stores a default "Sales" flow for the current user.
 * CreateDefaultCommonFunctionsIfNeededforUser asks a CommonFunctionController for the user's
 * stored flows and calls Save only when that list is empty. GetDefaultSalesFlow builds the flow in
 * memory: a chain of six cells joined by arrows, a second set of unlinked cells, and one border.
 * Each cell has a menu target and optional sub-functions that all point at menu UIDs. The username
 * is read twice: once for the lookup and again when the flow is built.
 */
using System.Collections.Generic;
using B1Dashboard.View.Widgets.FlowWidget.Model;
using Shared.Control;

namespace B1Dashboard.View.Widgets.FlowWidget.Control
{
    public class DefaultCommonFunctionController
    {
        /// <summary>
        /// The default is saved only when the count is exactly zero, so a user with any stored
        /// flow, including an unrelated one, keeps it untouched.
        /// </summary>
        public void CreateDefaultCommonFunctionsIfNeededforUser()
        {
            // A user without a stored flow gets the default sales flow.
            var controller = new CommonFunctionController();
            if (controller.GetCommonFunctions(UsernameController.GetUsername()).Count == 0)
            {
                controller.Save(GetDefaultSalesFlow());
            }
        }

        /// <summary>
        /// Nothing is persisted here; each call returns a new CommonFunction with fresh cell and
        /// border lists, titled "Sales" and owned by whatever username is current at call time.
        /// </summary>
        public CommonFunction GetDefaultSalesFlow()
        {
            List<CommonFunctionCell> cells = new List<CommonFunctionCell>();
            
            // Cells whose second coordinate is 1 take first coordinates 0 through 5 in order.
            // Every one except the last passes ArrowRight as its final relation argument, so the
            // arrows form a single left-to-right chain.
            CommonFunctionCell cf1 = new CommonFunctionCell(0, 1, "Opportunity", "icon32_customerNew", CommonFunctionType.MenuUid, "2566", CommonFunctionCellRelationIcon.None, CommonFunctionCellRelationIcon.ArrowRight);

            cf1.SubFunctions.Add(
                new CommonFunctionSubFunction("My Open Opportunities", CommonFunctionType.MenuUid, "2575"));

            cf1.SubFunctions.Add(
                new CommonFunctionSubFunction("Pipeline", CommonFunctionType.MenuUid, "2570"));

            cells.Add(cf1);



            CommonFunctionCell cf2 = new CommonFunctionCell(1, 1, "Quotation", "icon32_sale", CommonFunctionType.MenuUid, "2049", CommonFunctionCellRelationIcon.None, CommonFunctionCellRelationIcon.ArrowRight);

            cells.Add(cf2);


            CommonFunctionCell cf3 = new CommonFunctionCell(2, 1, "Sales Order", "icon32_order", CommonFunctionType.MenuUid, "2050", CommonFunctionCellRelationIcon.None, CommonFunctionCellRelationIcon.ArrowRight);

            cf3.SubFunctions.Add(
                new CommonFunctionSubFunction("Backorder", CommonFunctionType.MenuUid, "1562"));

            cf3.SubFunctions.Add(
                new CommonFunctionSubFunction("Pick and Pack Manager", CommonFunctionType.MenuUid, SBO.ID.Mainmenu.Inventory.PickAndPack.PickAndPackManager));

            cells.Add(cf3);



            CommonFunctionCell cf4 = new CommonFunctionCell(3, 1, "Delivery", "icon32_delivery", CommonFunctionType.MenuUid, "2051", CommonFunctionCellRelationIcon.None, CommonFunctionCellRelationIcon.ArrowRight);

            cells.Add(cf4);

            CommonFunctionCell cf5 = new CommonFunctionCell(4, 1, "A/R Invoice", "icon32_docPlus", CommonFunctionType.MenuUid, "2053", CommonFunctionCellRelationIcon.None, CommonFunctionCellRelationIcon.ArrowRight);

            cf5.SubFunctions.Add(
                new CommonFunctionSubFunction("Invoice + Payment", CommonFunctionType.MenuUid, "2054"));

            cf5.SubFunctions.Add(
                new CommonFunctionSubFunction("Reserve invoice", CommonFunctionType.MenuUid, "2056"));

            cf5.SubFunctions.Add(
                new CommonFunctionSubFunction("Down Payment", CommonFunctionType.MenuUid, "2071"));

            cf5.SubFunctions.Add(
                new CommonFunctionSubFunction("Dunning Wizard", CommonFunctionType.MenuUid, "2063"));

            cells.Add(cf5);


            // This is the end of the chain, so both relation arguments are None and no arrow
            // points past it.
            CommonFunctionCell cf6 = new CommonFunctionCell(5, 1, "A/R Credit Note", "icon32_docMinus", CommonFunctionType.MenuUid, "2055", CommonFunctionCellRelationIcon.None, CommonFunctionCellRelationIcon.None);

            cells.Add(cf6);



            // Cells whose second coordinate is 0 use first coordinates 0, 1, 2 and 5, which leaves
            // 3 and 4 empty. None of these cells carries an arrow.
            CommonFunctionCell cf7 = new CommonFunctionCell(0, 0, "Activity", "icon32_note", CommonFunctionType.MenuUid, "2563", CommonFunctionCellRelationIcon.None, CommonFunctionCellRelationIcon.None);

            cf7.SubFunctions.Add(
                new CommonFunctionSubFunction("My Activities", CommonFunctionType.MenuUid, "10771"));

            cf7.SubFunctions.Add(
                new CommonFunctionSubFunction("Activities Overview", CommonFunctionType.MenuUid, "2565"));


            cells.Add(cf7);

            CommonFunctionCell cf8 = new CommonFunctionCell(1, 0, "Business Partner", "icon32_contact", CommonFunctionType.MenuUid, "2561", CommonFunctionCellRelationIcon.None, CommonFunctionCellRelationIcon.None);
            cf8.SubFunctions.Add(new CommonFunctionSubFunction("Inactive Customers", CommonFunctionType.MenuUid, "14338"));
            cf8.SubFunctions.Add(new CommonFunctionSubFunction("Customer Receivables Aging", CommonFunctionType.MenuUid, "4112"));
            cells.Add(cf8);

            CommonFunctionCell cf9 = new CommonFunctionCell(2, 0, "Item Master Data", "icon32_product", CommonFunctionType.MenuUid, "3073", CommonFunctionCellRelationIcon.None, CommonFunctionCellRelationIcon.None);
            cf9.SubFunctions.Add(new CommonFunctionSubFunction("Pricelists", CommonFunctionType.MenuUid, "3076"));
            cf9.SubFunctions.Add(new CommonFunctionSubFunction("Special Prices", CommonFunctionType.MenuUid, "11777"));
            cells.Add(cf9);

          
            // The variable is named cf12 even though it is only the ninth cell. Its first
            // coordinate of 5 places it alongside cf6.
            CommonFunctionCell cf12 = new CommonFunctionCell(5, 0, "Sales analysis", "icon32_sparkline", CommonFunctionType.MenuUid, "12801", CommonFunctionCellRelationIcon.None, CommonFunctionCellRelationIcon.None);
            cf12.SubFunctions.Add(new CommonFunctionSubFunction("Open Item List", CommonFunctionType.MenuUid, "4097"));
            cf12.SubFunctions.Add(new CommonFunctionSubFunction("Document Drafts Report", CommonFunctionType.MenuUid, "2061"));
            cells.Add(cf12);

            
            // The one border starts at 0,0, and its third argument, 6, equals the number of
            // first-coordinate positions used (0 through 5).
            List<CommonFunctionBorder> borders = new List<CommonFunctionBorder>()
            {
                new CommonFunctionBorder(0,0,6,CommonFunctionRelationSpaceType.Below)
            };

            // The owner is resolved at build time; if the username changed between the check and
            // this call, the flow would belong to the new name.
            return new CommonFunction(UsernameController.GetUsername(), "Sales", cells, borders);
        }

    }
}
