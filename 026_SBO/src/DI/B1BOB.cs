using System;
using System.Globalization;
using System.Runtime.InteropServices;
using SAPbobsCOM;

namespace SBO.DI
{
    /// <summary>
    /// B1 BOB Object
    /// </summary>
    public class B1BOB
    {
        private SBObob _innerSboBob;
        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the <see cref="B1BOB"/> class.
        /// </summary>
        public B1BOB()
        {
            // Every instance gets its own bridge object from the shared company connection. The
            // connection must already be open when this runs.
            InnerSboBob = (SBObob)Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoBridge);
        }
        #endregion

        /// <summary>
        /// Only drops the reference to the bridge object. Calling GC.Collect from a finalizer
        /// starts a full collection each time an instance is finalized.
        /// </summary>
        ~B1BOB()
        {
            InnerSboBob = null;
            GC.Collect();
        }

        #region INTERNAL
        /// <summary>
        /// Gets the inner sbo bob.
        /// </summary>
        /// <value>The inner sbo bob.</value>
        public SBObob InnerSboBob
        {
            get { return _innerSboBob; }
            private set { _innerSboBob = value; }
        }
        #endregion

        #region EVENTS METHODS

        /// <summary>
        /// Formats the date to string.
        /// </summary>
        /// <param name="date">The date.</param>
        public string FormatDateToString(DateTime date)
        {
            // Every member locks this instance, so calls on one B1BOB run one at a time. Separate
            // instances each have their own bridge object and do not block each other.
            lock (this)
            {
                return InnerSboBob.Format_DateToString(date).Fields.Item(0).Value.ToString();
            }
        }

        /// <summary>
        /// Formats the string to date.
        /// </summary>
        /// <param name="dateAsString">The date as string.</param>
        public DateTime FormatStringToDate(string dateAsString)
        {
            lock (this)
            {
                // Convert.ToDateTime uses the current thread culture when the field value is a
                // string.
                return Convert.ToDateTime(InnerSboBob.Format_StringToDate(dateAsString).Fields.Item(0).Value);
            }
        }


        /// <summary>
        /// Gets the local currency.
        /// Obsolete use B1CompanyInfo.GetCompanyInfo().LocalCurrency; instead
        /// </summary>
        [Obsolete("Use B1CompanyInfo.GetCompanyInfo().LocalCurrency; instead")]
        public string GetLocalCurrency()
        {
            lock (this)
            {
                return InnerSboBob.GetLocalCurrency().Fields.Item(0).Value.ToString();
            }
        }

        /// <summary>
        /// Gets the user list.
        /// </summary>
        public B1Recordset GetUserList()
        {
            lock (this)
            {
                // Wraps the raw recordset in a B1Recordset. Reading rows from it takes place after
                // this lock is released.
                return new B1Recordset(InnerSboBob.GetUserList());
            }
        }

        /// <summary>
        /// Gets the bp list.
        /// </summary>
        /// <param name="cardType">Type of the card.</param>
        public B1Recordset GetBpList(BoCardTypes cardType)
        {
            lock (this)
            {
                return new B1Recordset((InnerSboBob.GetBPList(cardType)));
            }
        }

        /// <summary>
        /// Sets the currency rate.
        /// </summary>
        /// <param name="currency">The currency.</param>
        /// <param name="date">The date.</param>
        /// <param name="value">The value.</param>
        /// <param name="update">if set to <c>true</c> [update].</param>
        public void SetCurrencyRate(string currency, DateTime date, double value, bool update)
        {
            // Tries the same call up to three times in all. Each attempt takes the lock on its
            // own, so another thread can act on the bridge between attempts. A failure on the
            // third attempt goes to the caller, and earlier failures are dropped.
            try
            {
                lock (this)
                {
                    InnerSboBob.SetCurrencyRate(currency, date, value, update);
                }
            }
            catch
            {
                try
                {
                    lock (this)
                    {
                        InnerSboBob.SetCurrencyRate(currency, date, value, update);
                    }
                }
                catch
                {
                    lock (this)
                    {
                        InnerSboBob.SetCurrencyRate(currency, date, value, update);
                    }
                }
            }
        }


        /// <summary>
        /// Gets the field valid values.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldName">Name of the field.</param>
        public B1Recordset GetFieldValidValues(string tableName, string fieldName)
        {
            lock (this)
            {
                return new B1Recordset(InnerSboBob.GetFieldValidValues(tableName, fieldName));
            }
        }

        /// <summary>
        /// For a given account code the segments are retrieved.
        /// </summary>
        /// <param name="accountCode">The account code.</param>
        /// <param name="addSeperator">if set to <c>true</c> [add seperator].</param>
        [Obsolete("20131206: Use SBO.BusinessLogic.AccountSegmentationController.GetAccountSegmentsByCode [Better implementation]")]
        public string GetAccountSegmentsByCode(string accountCode, bool addSeperator)
        {
            lock (this)
            {
                return InnerSboBob.GetAccountSegmentsByCode(accountCode, addSeperator).Fields.Item(0).Value.ToString();
            }
        }

        /// <summary>
        /// Gets the index rate.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="date">The date.</param>
        public double GetIndexRate(string index, DateTime date)
        {
            lock (this)
            {
                // The invariant culture makes the conversion the same whatever the thread's
                // current culture is. It matters only when the field value comes back as a string.
                return Convert.ToDouble(InnerSboBob.GetIndexRate(index, date).Fields.Item(0).Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the table list.
        /// </summary>
        public B1Recordset GetTableList()
        {
            lock (this)
            {
                return new B1Recordset(InnerSboBob.GetTableList());
            }
        }

        /// <summary>
        /// Gets the item price.
        /// </summary>
        /// <param name="cardCode">The card code.</param>
        /// <param name="itemCode">The item code.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="date">The date.</param>
        public ItemPriceObject GetItemPrice(string cardCode, string itemCode, double amount, DateTime date)
        {
            lock (this)
            {
                return new ItemPriceObject(InnerSboBob.GetItemPrice(cardCode, itemCode, amount, date));
            }
        }



        /// <summary>
        /// Holds the price and currency read from one GetItemPrice result. Both values are
        /// read-only, so the object does not depend on the recordset after it is built.
        /// </summary>
        public class ItemPriceObject
        {
            private readonly double _price;
            private readonly string _currency;
            /// <summary>
            /// Initializes a new instance of the <see cref="ItemPriceObject" /> class.
            /// </summary>
            /// <param name="recordset">The recordset.</param>
            public ItemPriceObject(IRecordset recordset)
            {
                // Locking a new instance inside its own constructor cannot block, because no other
                // thread holds a reference to the object yet.
                lock (this)
                {
                    // Reads the "Price" and "Currency" fields by name from the current row of the
                    // recordset. A field missing under either name makes the constructor throw.
                    _price = Convert.ToDouble(recordset.Fields.Item("Price").Value, CultureInfo.InvariantCulture);
                }
                lock (this)
                {
                    _currency = recordset.Fields.Item("Currency").Value.ToString();
                }
            }

            /// <summary>
            /// Gets the currency.
            /// </summary>
            /// <value>The currency.</value>
            public string Currency
            {
                get { return _currency; }
            }

            /// <summary>
            /// Gets the price.
            /// </summary>
            /// <value>The price.</value>
            public double Price
            {
                get { return _price; }
            }
        }

        /// <summary>
        /// Gets the due date.
        /// </summary>
        /// <param name="cardCode">The card code.</param>
        /// <param name="refDate">The ref date.</param>
        public DateTime GetDueDate(string cardCode, DateTime refDate)
        {
            lock (this)
            {
                Recordset recordset = InnerSboBob.GetDueDate(cardCode, refDate);
                // An empty recordset gives DateTime.MinValue rather than an exception, so callers
                // must check for MinValue to spot "no due date".
                return recordset.RecordCount > 0 ? Convert.ToDateTime(recordset.Fields.Item(0).Value) : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the system currency.
        /// </summary>
        public string GetSystemCurrency()
        {
            lock (this)
            {
                return InnerSboBob.GetSystemCurrency().Fields.Item(0).Value.ToString();
            }
        }

        /// <summary>
        /// Gets the table field list.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        public B1Recordset GetTableFieldList(string tableName)
        {
            lock (this)
            {
                return new B1Recordset(InnerSboBob.GetTableFieldList(tableName));
            }
        }

        /// <summary>
        /// Gets the object key by single value.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        /// <param name="conditions">The conditions.</param>
        public B1Recordset GetObjectKeyBySingleValue(BoObjectTypes obj, string propertyName, string value, BoQueryConditions conditions)
        {
            lock (this)
            {
                return new B1Recordset(InnerSboBob.GetObjectKeyBySingleValue(obj, propertyName, value, conditions));
            }
        }

        /// <summary>
        /// Gets the valid value description.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="objName">Name of the obj.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="enumValue">The enum value.</param>
        public string GetValidValueDescription(BoObjectTypes obj, string objName, string propertyName, int enumValue)
        {
            lock (this)
            {
                return InnerSboBob.GetValidValueDescription(obj, objName, propertyName, enumValue);
            }
        }

        /// <summary>
        /// Sets the system permission.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="permissionId">The permission id.</param>
        /// <param name="permission">The permission.</param>
        public void SetSystemPermission(string userName, string permissionId, BoPermission permission)
        {
            lock (this)
            {
                int permissionValue;
                // Turns the enum into the integer code that SetSystemPermission takes. No value 5
                // is ever sent, and any value not listed here is sent as 6, the same code as
                // boper_Full.
                switch (permission)
                {
                    case BoPermission.boper_NoPermission:
                        permissionValue = 1;
                        break;
                    case BoPermission.boper_Read:
                        permissionValue = 2;
                        break;
                    case BoPermission.boper_ReadOwn:
                        permissionValue = 3;
                        break;
                    case BoPermission.boper_Add:
                        permissionValue = 4;
                        break;
                    case BoPermission.boper_Full:
                        permissionValue = 6;
                        break;
                    default:
                        permissionValue = 6;
                        break;
                }
                InnerSboBob.SetSystemPermission(userName, permissionId, permissionValue);
            }
        }

        /// <summary>
        /// Gets the system permission.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="permissionId">The permission id.</param>
        public BoPermission GetSystemPermission(string username, string permissionId)
        {
            lock (this)
            {
                int permissionValue;
                // Reads the permission up to three times in all. Every attempt runs under the
                // single outer lock, and only the third failure reaches the caller.
                try
                {
                    permissionValue =
                        Convert.ToInt32(
                            InnerSboBob.GetSystemPermission(username, permissionId).Fields.Item(0).Value,
                            CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    try
                    {
                        permissionValue =
                            Convert.ToInt32(
                                InnerSboBob.GetSystemPermission(username, permissionId).Fields.Item(0).Value,
                                CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        permissionValue =
                            Convert.ToInt32(
                                InnerSboBob.GetSystemPermission(username, permissionId).Fields.Item(0).Value,
                                CultureInfo.InvariantCulture);
                    }

                }
                // Reverse of the mapping in SetSystemPermission. Any code not listed, including 5,
                // comes back as boper_NoPermission, so an unknown stored value grants no
                // permission.
                switch (permissionValue)
                {
                    case 1:
                        return BoPermission.boper_NoPermission;
                    case 2:
                        return BoPermission.boper_Read;
                    case 3:
                        return BoPermission.boper_ReadOwn;
                    case 4:
                        return BoPermission.boper_Add;
                    case 6:
                        return BoPermission.boper_Full;
                    default:
                        return BoPermission.boper_NoPermission;
                }
            }
        }

        /// <summary>
        /// Gets the currency rate.
        /// </summary>
        /// <param name="currency">The currency.</param>
        /// <param name="date">The date.</param>
        public double GetCurrencyRate(string currency, DateTime date)
        {
            lock (this)
            {
                try
                {
                    // The retry helper runs inside this lock, so every retry attempt holds the
                    // lock too. Other callers wait until the value is read or the fourth attempt
                    // fails.
                    return GetCurrencyRateRetry(currency, date);
                    
                }
                catch (InvalidCastException ex)
                {

                    // Each wrapper keeps the exception type, so callers can still tell a bad
                    // conversion from a COM failure. The original exception goes into the message
                    // text only, not into InnerException, so its stack trace is seen only as text.
                    throw new InvalidCastException(string.Format("Error converting Currency Rate '{0}' for date: '{1}': {2}", currency, date.ToShortDateString(),ex));
                }
                catch (COMException ex)
                {
                    throw new COMException(string.Format("Error getting Currency Rate '{0}' for date: '{1}': {2}", currency, date.ToShortDateString(), ex));
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting Currency Rate '{0}' for date: '{1}': {2}", currency, date.ToShortDateString(), ex));
                }
            }
        }

        /// <summary>
        /// Retries by recursion: maxTries counts down from 3 to 0, so the bridge call runs at most
        /// four times in all (one attempt plus three retries). When the count is 0, the last
        /// exception is rethrown unchanged. A negative maxTries never reaches 0 and keeps recursing
        /// until a call succeeds or the stack overflows, so callers must pass zero or more.
        /// </summary>
        private double GetCurrencyRateRetry(string currency, DateTime date, int maxTries = 3)
        {
            try
            {
                // Takes the first field of the first row. The invariant culture keeps the decimal
                // separator the same whatever the thread culture is.
                return Convert.ToDouble(InnerSboBob.GetCurrencyRate(currency, date).Fields.Item(0).Value, CultureInfo.InvariantCulture);
            }
            catch
            {
                if (maxTries != 0)
                {
                    maxTries--;
                    return GetCurrencyRateRetry(currency, date, maxTries);
                }
                throw;
            }
        }
        /// <summary>
        /// Gets the object permission.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public string GetObjectPermission(BoObjectTypes obj)
        {
            lock (this)
            {
                return InnerSboBob.GetObjectPermission(obj).Fields.Item(0).Value.ToString();
            }
        }

        /// <summary>
        /// Gets the contact employees.
        /// </summary>
        /// <param name="cardCode">The card code.</param>
        public B1Recordset GetContactEmployees(string cardCode)
        {
            lock (this)
            {
                return new B1Recordset(InnerSboBob.GetContactEmployees(cardCode));
            }
        }

        /// <summary>
        /// Converts the valid value to enum value.
        /// </summary>
        /// <param name="enumName">Name of the enum.</param>
        /// <param name="validValue">The valid value.</param>
        public int ConvertValidValueToEnumValue(string enumName, string validValue)
        {
            lock (this)
            {
                return InnerSboBob.ConvertValidValueToEnumValue(enumName, validValue);
            }
        }

        /// <summary>
        /// Converts the enum value to valid value.
        /// </summary>
        /// <param name="enumName">Name of the enum.</param>
        /// <param name="enumValue">The enum value.</param>
        public string ConvertEnumValueToValidValue(string enumName, int enumValue)
        {
            lock (this)
            {
                return InnerSboBob.ConvertEnumValueToValidValue(enumName, enumValue);
            }
        }

        /// <summary>
        /// Gets the ware house list.
        /// </summary>
        public B1Recordset GetWareHouseList()
        {
            lock (this)
            {
                return new B1Recordset(InnerSboBob.GetWareHouseList());
            }
        }

        /// <summary>
        /// Formats the money to string.
        /// </summary>
        /// <param name="inMoney">The in money.</param>
        /// <param name="inPrecision">The in precision.</param>
        public string FormatMoneyToString(double inMoney, BoMoneyPrecisionTypes inPrecision)
        {
            lock (this)
            {
                return InnerSboBob.Format_MoneyToString(inMoney, inPrecision).Fields.Item(0).Value.ToString();
            }
        }

        /// <summary>
        /// Gets the ewa parameters.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public void GetEwaParameters(string key, out string username, out string password)
        {
            // The credentials are filled by the bridge call while the lock is held. The lock
            // guards only the call, not what the caller does with the values afterwards.
            lock (this)
            {
                InnerSboBob.GetEwaParameters(key, out username, out password);
            }
        }

        /// <summary>
        /// Puts the ewa parameters.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="username">The username.</param>
        /// <param name="paswsword">The paswsword.</param>
        public void PutEwaParameters(string key, string username, string paswsword)
        {
            lock (this)
            {
                InnerSboBob.PutEwaParameters(key, username, paswsword);
            }
        }

        /// <summary>
        /// Gets the item list.
        /// </summary>
        public B1Recordset GetItemList()
        {
            lock (this)
            {
                return new B1Recordset(InnerSboBob.GetItemList());
            }
        }

        #endregion
    }
}
