/*
 * Describes one item that the content creator places on a form. It covers the item's identity and
 * type, position and size, pane range, data binding, editability per form mode, valid values, link
 * and grouping settings, on and off values, and text appearance. B1Table and B1Field pair the
 * class with a table and each property with a column. CreateEmptyInstance gives a default row and
 * Clone a field-by-field copy, both through the 29-parameter constructor.
 */
using System;
using SAPbouiCOM;
using SBO;
using UniversalFunctions.Functions.ContentCreator.Model;

namespace UniversalFunctions.Model
{
    /// <summary>
    /// Pairs the class with the table name given here; each B1Field below pairs a property with a
    /// column name.
    /// </summary>
    [B1Table("@BOY_41_FUNC_L02")]
    public class ConfigurationContentCreatorLine : SBO.IB1Object
    {
        /// <summary>
        /// Leaves every property at its type default (false, 0 or null), to be filled in by setting
        /// properties afterwards.
        /// </summary>
        public ConfigurationContentCreatorLine() {}

        /// <summary>
        /// Positional. Neighbouring parameters share types, such as the three editable flags, the
        /// five ints from fromPane to toPane, and several strings, so a reordering still compiles.
        /// CreateEmptyInstance and Clone must pass values in this same order.
        /// </summary>
        public ConfigurationContentCreatorLine(bool active, 
            string bindingField, 
            string bindingTable, 
            string descriptionAndCaption, 
            bool editAbleInAdd, 
            bool editAbleInFind,
            bool editableInOk , 
            int fromPane, 
            int height, 
            int left, 
            int top, 
            int toPane, 
            ItemType type, 
            string itemUid,
            int width, 
            string validValues, 
            bool affectsFormMode, 
            bool rightJustified, 
            bool suppressZeroes, 
            BoTextStyle textStyle, 
            int foreColor, 
            int backColor, 
            int fontSize, 
            BoLinkedObject linkedObject, 
            string linkTo, 
            string groupWith, 
            string valOff, 
            string valOn, 
            bool isPassword)
        {
            this.Active = active;
            this.BindingField = bindingField;
            this.BindingTable = bindingTable;
            this.DescriptionAndCaption = descriptionAndCaption;
            // Editability is decided separately for add, find and OK mode by three flags.
            this.EditAbleInAdd = editAbleInAdd;
            this.EditAbleInFind = editAbleInFind;
            this.EditableInOk = editableInOk;
            // FromPane and ToPane are stored as given; nothing here checks that FromPane is not
            // above ToPane.
            this.FromPane = fromPane;
            this.Height = height;
            this.Left = left;
            this.Top = top;
            this.ToPane = toPane;
            this.Type = type;
            this.ItemUid = itemUid;
            this.Width = width;
            this.ValidValues = validValues;
            this.AffectsFormMode = affectsFormMode;
            this.RightJustified = rightJustified;
            this.SuppressZeroes = suppressZeroes;
            this.TextStyle = textStyle;
            this.ForeColor = foreColor;
            this.BackColor = backColor;
            this.FontSize = fontSize;
            this.LinkedObject = linkedObject;
            this.LinkTo = linkTo;
            this.GroupWith = groupWith;
            this.ValOff = valOff;
            this.ValOn = valOn;
            this.IsPassword = isPassword;
        }

        [B1Field("U_BOY_ACT")]
        public bool Active { get; set; }


        [B1Field("U_BOY_BFLD")]
        public string BindingField { get; set; }


        [B1Field("U_BOY_BTBL")]
        public string BindingTable { get; set; }

        [B1Field("U_BOY_DESC")]
        public string DescriptionAndCaption { get; set; }


        [B1Field("U_BOY_EAD")]
        public bool EditAbleInAdd { get; set; }


        [B1Field("U_BOY_EFI")]
        public bool EditAbleInFind { get; set; }


        [B1Field("U_BOY_EOK")]
        public bool EditableInOk { get; set; }


        [B1Field("U_BOY_FPN")]
        public int FromPane { get; set; }


        [B1Field("U_BOY_HGT")]
        public int Height { get; set; }


        [B1Field("U_BOY_LFT")]
        public int Left { get; set; }


        [B1Field("U_BOY_TOP")]
        public int Top { get; set; }


        [B1Field("U_BOY_TPN")]
        public int ToPane { get; set; }


        /// <summary>
        /// Chooses the kind of item; the empty default is ItemType.Label.
        /// </summary>
        [B1Field("U_BOY_TYP")]
        public ItemType Type { get; set; }


        [B1Field("U_BOY_UID")]
        public string ItemUid { get; set; }


        [B1Field("U_BOY_WDT")]
        public int Width { get; set; }

        [B1Field("U_BOY_VV")]
        public string ValidValues { get; set; }

        [B1Field("U_BOY_AFM")]
        public bool AffectsFormMode { get; set; }

        [B1Field("U_BOY_RJ")]
        public bool RightJustified { get; set; }

        [B1Field("U_BOY_SZ")]
        public bool SuppressZeroes { get; set; }

        [B1Field("U_BOY_TS")]
        public BoTextStyle TextStyle { get; set; }

        /// <summary>
        /// Colors and font size are plain ints; the empty default sets all three to 0.
        /// </summary>
        [B1Field("U_BOY_FC")]
        public int ForeColor { get; set; }

        [B1Field("U_BOY_BC")]
        public int BackColor { get; set; }

        [B1Field("U_BOY_FS")]
        public int FontSize { get; set; }

        [B1Field("U_BOY_LO")]
        public BoLinkedObject LinkedObject { get; set; }

        [B1Field("U_BOY_LT")]
        public string LinkTo { get; set; }
        
        [B1Field("U_BOY_GW")]
        public string GroupWith { get; set; }

        [B1Field("U_BOY_VOFF")]
        public string ValOff { get; set; }

        [B1Field("U_BOY_VON")]
        public string ValOn { get; set; }

        [B1Field("U_BOY_ISPASS")]
        public bool IsPassword { get; set; }

        /// <summary>
        /// Defaults: the line is active and editable in add, find and OK mode, and it affects form
        /// mode. It is a label with zero position and size and a pane range of 0 to 0. It uses the
        /// default text style and no link object. It is not right justified, does not suppress
        /// zeroes and is not a password. Every string is empty.
        /// </summary>
        public static ConfigurationContentCreatorLine CreateEmptyInstance()
        {
            string itemUid = string.Empty;
            string bindingTable = string.Empty;
            string bindingField = string.Empty;
            string descriptionAndCaption = string.Empty;
            string validValues = string.Empty;
            string linkTo = string.Empty;
            string groupWith = string.Empty;
            string valOff = string.Empty;
            string valOn = string.Empty;

            return new ConfigurationContentCreatorLine(true, bindingField, bindingTable, descriptionAndCaption, true, true, true, 0, 0, 0, 0, 0, ItemType.Label, itemUid, 0, validValues, 
                true, false, false, default(BoTextStyle), 0, 0, 0, BoLinkedObject.lf_None, linkTo, groupWith, valOff, valOn, false);
        }

        /// <summary>
        /// Copies every property into a new line through the constructor. A new property must be
        /// added to the constructor, to CreateEmptyInstance and here.
        /// </summary>
        public ConfigurationContentCreatorLine Clone()
        {
            return new ConfigurationContentCreatorLine(Active, BindingField, BindingTable, DescriptionAndCaption, EditAbleInAdd, EditAbleInFind, EditableInOk, FromPane, Height, Left,
                Top, ToPane, Type, ItemUid, Width, ValidValues, AffectsFormMode, RightJustified, SuppressZeroes, TextStyle, ForeColor, BackColor, FontSize, LinkedObject, LinkTo,
                GroupWith, ValOff, ValOn, IsPassword);
        }
    }
}
