using B1TimeTask.Model;
using SBO.Businesslogic;
using SBO.DI;

namespace B1TimeTask.Control
{
    /// <summary>
    /// Controller with logic for getting a price from SAP B1
    /// </summary>
    public static class PriceController
    {
        /// <summary>
        /// Gets the price.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="date">The date</param>
        /// <param name="quantity">The quantity</param>
        /// <returns>B1Price with price and currency</returns>
        public static B1Price GetPriceFromTask(Task task, System.DateTime date, double quantity)
        {
            // The price comes from the item price for the task's business partner and item at the
            // given quantity and date, and is returned together with its currency.
            var itemPrice = new B1BOB().GetItemPrice(task.ConnectedObject.CardCode, task.ItemCode, quantity, date);
            return new B1Price(new B1Currency(itemPrice.Currency), itemPrice.Price);
        }
    }
}
