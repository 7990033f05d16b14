using System;
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.DI.Metadata;
using ItemPlacementTool.Model;

namespace ItemPlacementTool.Control
{
    public class UdfLineHandleController
    {
        /// <summary>
        /// Decides how a choose-from-list should behave for a field, based on its database type and
        /// the object linked to it.
        /// </summary>
        public ChooseFromListSetting HandleUdfLineChooseFromListAs(string chooseFromList, UdfType dbType, string objectType)
        {
            // Types other than Alpha and Numeric leave this default in place.
            var result = ChooseFromListSetting.NoChooseFromListSelected;
            if (string.IsNullOrEmpty(chooseFromList))
            {
                // Dont do anything
                result = ChooseFromListSetting.NoChooseFromListSelected;
            }
            else
            {
                switch (dbType)
                {
                    case UdfType.Alpha:
                        HandleAlphaRegularField(objectType, chooseFromList, ref result);
                        break;
                    case UdfType.Numeric:
                        HandleNumericField(objectType, chooseFromList, ref result);
                        break;
                }
            }

            return result;
        }

        public ChooseFromListSetting HandleUdfLineChooseFromListAs(UdfLine line)
        {
            ChooseFromListSetting result;
            if (string.IsNullOrEmpty(line.ChooseFromListObjectType))
            {
                // Dont do anything
                result = ChooseFromListSetting.NoChooseFromListSelected;
            }
            else
            {
                result = HandleUdfLineChooseFromListAs(line.ChooseFromListObjectType, line.UdfDbType, line.ObjectType);
            }

            return result;
        }

        private void HandleAlphaRegularField(string objectType, string chooseFromList, ref ChooseFromListSetting result)
        {
            // This guard runs on the incoming value, which callers set to a defined member, so it
            // only catches an out-of-range value passed in by ref.
            if (!Enum.IsDefined(typeof(ChooseFromListSetting), result))
            {
                throw new System.ArgumentOutOfRangeException("result");
            }

            // An alphanumeric field cannot take a list whose key is numeric, so the list is
            // ignored.
            if (FieldShouldBeNumeric(chooseFromList))
            {
                result = ChooseFromListSetting.ChoseFromListIgnoredBecauseOfFieldType;
            }
            else if (chooseFromList == "0")
            {
                // A null result means objectType is not a registered user-defined object.
                var udoType = UserDefinedObjects.GetUdoType(objectType);
                if (udoType != null)
                {
                    // that means that this is a userobject that it is supposed to validate against
                    // In 2005 and 2007 it is actually possible to validate against Formatted searches, but
                    // it is stupid to do so - so do not even give it a choice
                    switch (udoType.Value)
                    {
                        case BoUDOObjType.boud_Document:
                            result = ChooseFromListSetting.NormalChooseFromList;
                            break;

                        case BoUDOObjType.boud_MasterData:
                            // You cant validate from master data
                            result = ChooseFromListSetting.ChoseFromListIgnoredBecauseOfFieldType;
                            break;

                        default:
                            result = ChooseFromListSetting.ChooseFromListAsUdoIsNotValid;
                            break;
                    }
                }
                else
                {
                    result = ChooseFromListSetting.ChooseFromListAsUdoIsNotValid;
                }
            }
            else
            {
                result = ChooseFromListSetting.NormalChooseFromList;
            }
        }

        private void HandleNumericField(string objectType, string chooseFromList, ref ChooseFromListSetting result)
        {
            if (!Enum.IsDefined(typeof(ChooseFromListSetting), result))
            {
                throw new System.ArgumentOutOfRangeException("result");
            }

            // A numeric field can hold a numeric key directly, so the list writes through a user
            // data source.
            if (FieldShouldBeNumeric(chooseFromList))
            {
                // OK lets just use the normal choose from list which will then retrieve the data from the list and put it in the datasource
                result = ChooseFromListSetting.ChooseFromListWithUserdateSourceBecauseOfNumericField;
            }
            else if (chooseFromList == "0")
            {
                var udoType = UserDefinedObjects.GetUdoType(objectType);
                if (udoType != null)
                {
                    // that means that this is a userobject that it is supposed to validate against
                    // In 2005 and 2007 it is actually possible to validate against Formatted searches, but
                    // it is stupid to do so - so do not even give it a choice
                    switch (udoType.Value)
                    {
                        case BoUDOObjType.boud_Document:
                            result = ChooseFromListSetting.ChoseFromListIgnoredBecauseOfFieldType;
                            break;

                        case BoUDOObjType.boud_MasterData:
                            // Actually is it possible to validate a Int which contains strings?
                            result = ChooseFromListSetting.ChooseFromListWithUserdateSourceBecauseOfNumericField;
                            break;

                        default:
                            result = ChooseFromListSetting.ChooseFromListAsUdoIsNotValid;
                            break;
                    }
                }
                else
                {
                    result = ChooseFromListSetting.ChooseFromListAsUdoIsNotValid;
                }
            }
            else
            {
                result = ChooseFromListSetting.ChoseFromListIgnoredBecauseOfFieldType;
            }
        }

        /// <summary>
        /// True for objects whose key column is numeric; the codes match the ones FieldController
        /// maps to those keys.
        /// </summary>
        private bool FieldShouldBeNumeric(string chooseFromList)
        {
            if (SBO.ID.ObjectType.IsSalesOrPurchaseDocument(chooseFromList))
            {
                return true;
            }

            if (chooseFromList == "171" /* Employee */
                || chooseFromList == "33" /* Activity (ClgCode) */
                || chooseFromList == "97" /* OpportunityID */
                || chooseFromList == "12" /* OUSR - User (USERID) */
                || chooseFromList == "189" /* Solution (SltCode) */
                || chooseFromList == "200" /* Territory (territryID) */)
            {
                return true;
            }

            return false;
        }
    }
}
