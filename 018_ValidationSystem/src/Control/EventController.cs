/*
 * Builds the list of selectable trigger events, mapping each SAPbouiCOM event type's integer code,
 * as a string, to a display label. The codes match the integers that ConfigurationController casts
 * back to BoEventTypes when reading trigger rows. A further entry keyed "999" is added with a
 * translated label.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using ValidationSystem.LRF;

namespace ValidationSystem.Control
{
    public static class EventController
    {
        public static Dictionary<string, string> GetEventsAsValidValues()
        {
            // A new dictionary on each call; Add throws on a duplicate key, so every key added
            // here must be distinct.
            var myResult = new Dictionary<string, string>();

            // The key is the enum's numeric value as text, for example the code of et_CLICK, so
            // stored trigger values can be looked up directly.
            myResult.Add(Convert.ToInt32(BoEventTypes.et_CLICK).ToString(), "Click [Left mouse button down]");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_COMBO_SELECT).ToString(), "Combobox Select");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_DOUBLE_CLICK).ToString(), "Double Click");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_FORM_LOAD).ToString(), "Form Load");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_FORM_CLOSE).ToString(), "Form Closing");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_FORM_UNLOAD).ToString(), "Form Closed (Form Unload)");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_GOT_FOCUS).ToString(), "Got Focus");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_ITEM_PRESSED).ToString(), "Item Pressed [Click on buttons, ect.]");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_KEY_DOWN).ToString(), "Key Down [Keyboard key press]");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_LOST_FOCUS).ToString(), "Lost Focus [Left a field]");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_VALIDATE).ToString(), "Validate [Leaving a field]");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_MENU_CLICK).ToString(), "Menu Click");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_FORM_DATA_LOAD).ToString(), "Data Load");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_FORM_DATA_ADD).ToString(), "Data Add");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_FORM_DATA_UPDATE).ToString(), "Data Update");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_FORM_DATA_DELETE).ToString(), "Data Delete");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_MATRIX_LINK_PRESSED).ToString(), "Column Link Pressed");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_PICKER_CLICKED).ToString(), "Column Picker Pressed");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_CHOOSE_FROM_LIST).ToString(), "Choose From List");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_FORM_KEY_DOWN).ToString(), "Form Key Down");
            myResult.Add(Convert.ToInt32(BoEventTypes.et_FORM_RESIZE).ToString(), "Advanced: FORM_RESIZE [Help with this event is premium service]");
            // "999" is added beside the enum codes, with its label taken from the Translation
            // resource instead of a fixed string.
            myResult.Add("999", Translation.WhenB1upIsFinishedLoading);

            return myResult;
        }
    }
}
