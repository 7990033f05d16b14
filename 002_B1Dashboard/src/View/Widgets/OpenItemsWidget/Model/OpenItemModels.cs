/*
 * Holds the row objects that the open-items controller fills from query results, one class each
 * for opportunities, production orders and service calls. Every property has a private setter
 * assigned once in the constructor, so callers outside the class cannot change a value after
 * construction.
 */
using System;

namespace B1Dashboard.View.Widgets.OpenItemsWidget.Model {
	/// <summary>
	/// One open opportunity. Step arrives as preformatted text combining stage and percentage, and
	/// WeightedSum holds the WtSumLoc value.
	/// </summary>
	public class OpenItemOpportunity {
		public int Number { get; private set; }
		public string CardName { get; private set; }
		public string Name { get; private set; }
		public DateTime DueDate { get; private set; }
		public string Step { get; private set; }
		public decimal WeightedSum { get; private set; }

		public OpenItemOpportunity(int number, string cardName, string name, DateTime dueDate, string step, decimal weightedSum) {
			Number = number;
			CardName = cardName;
			Name = name;
			DueDate = dueDate;
			Step = step;
			WeightedSum = weightedSum;
		}
	}

	/// <summary>
	/// One open production order. Status holds the translated label, not the raw P or R code, and
	/// OpenQty is already net of completed and rejected quantities.
	/// </summary>
	public class OpenItemProduction {
		public int DocEntry { get; private set; }
		public int DocNum { get; private set; }
		public string Status { get; private set; }
		public string ItemCode { get; private set; }
		public string ItemName { get; private set; }
		public DateTime DueDate { get; private set; }
		public decimal OpenQty { get; private set; }

		public OpenItemProduction(int docEntry, int docNum, string status, string itemCode, string itemName, DateTime dueDate, decimal openQty) {
			DocEntry = docEntry;
			DocNum = docNum;
			Status = status;
			ItemCode = itemCode;
			ItemName = itemName;
			DueDate = dueDate;
			OpenQty = openQty;
		}
	}

	/// <summary>
	/// One open service call, with its callID in Number and the customer name in CardName.
	/// </summary>
	public class OpenItemServiceCall {
		public int Number { get; private set; }
		public string CardName { get; private set; }
		public string Subject { get; private set; }

		public OpenItemServiceCall(int number, string cardName, string subject) {
			Number = number;
			CardName = cardName;
			Subject = subject;
		}
	}
}
