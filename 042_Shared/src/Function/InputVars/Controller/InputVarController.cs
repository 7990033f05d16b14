/*
 * Builds and runs a dialog that asks the user for values of up to twenty placeholders, written
 * [%0] to [%19], found in a text such as an SQL query, and then puts the entered values back into
 * that text. AddDesignDefineSurveyVariables first puts twenty hidden sets of label, edit text,
 * combo box and linked button on a form. FormatDefineSurveyVariablesForm then scans the input
 * string and parses each variable's definition from a semicolon-separated raw format. It shows
 * only the needed controls, binds them to user data sources and lays them out. Each variable n
 * owns a main user data source plus two companions named by suffix: "S" holds the definition's
 * source text and "P" holds an internal key picked from a list. GetVarDataString or
 * GetVarDataObject read those sources afterwards, and HandleItemEvents must receive the form's
 * item events so that choose-from-list picks fill both sources and linked buttons open the right
 * record.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Elderix.Utilities;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen.LRF;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.DataAccess;
using static SBO.DI.B1BusinessObjects;
using SBO.Enviroment;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Function.InputVars.Model;
using Shared.LRF;

namespace Shared.Function.InputVars.Controller
{
    /// <summary>
    /// Some static controll functions for input variables.
    /// </summary>
    public static class InputVarController
    {
        #region structs

        /// <summary>
        /// Item UIDs of the twenty variable labels. The field VarN here belongs to variable N, and
        /// so do the fields VarN in EditText, ComboBox, LinkedButton, UserDatasource and
        /// ChooseFromList. CollectUidsForItemsToPlace and HandleItemEvents depend on that pairing
        /// by number. The struct only groups constants and is never instantiated.
        /// </summary>
        private struct StaticText
        {
            public const string Var0 = "BOY_23";
            public const string Var1 = "BOY_24";
            public const string Var2 = "BOY_25";
            public const string Var3 = "BOY_26";
            public const string Var4 = "BOY_27";
            public const string Var5 = "BOY_126";
            public const string Var6 = "BOY_127";
            public const string Var7 = "BOY_128";
            public const string Var8 = "BOY_129";
            public const string Var9 = "BOY_130";
            public const string Var10 = "BOY_131";
            public const string Var11 = "BOY_132";
            public const string Var12 = "BOY_133";
            public const string Var13 = "BOY_134";
            public const string Var14 = "BOY_135";
            public const string Var15 = "BOY_136";
            public const string Var16 = "BOY_137";
            public const string Var17 = "BOY_138";
            public const string Var18 = "BOY_139";
            public const string Var19 = "BOY_140";
        }

        /// <summary>
        /// UIDs of the edit fields used for free input or choose-from-list variables. Each one is
        /// also the item that linked button N is attached to, and HandleItemEvents tests
        /// choose-from-list events against these UIDs paired with ChooseFromList.VarN.
        /// </summary>
        private struct EditText
        {
            public const string Var0 = "BOY_18";
            public const string Var1 = "BOY_19";
            public const string Var2 = "BOY_20";
            public const string Var3 = "BOY_21";
            public const string Var4 = "BOY_22";
            public const string Var5 = "BOY_63";
            public const string Var6 = "BOY_64";
            public const string Var7 = "BOY_65";
            public const string Var8 = "BOY_66";
            public const string Var9 = "BOY_67";
            public const string Var10 = "BOY_68";
            public const string Var11 = "BOY_69";
            public const string Var12 = "BOY_70";
            public const string Var13 = "BOY_71";
            public const string Var14 = "BOY_72";
            public const string Var15 = "BOY_73";
            public const string Var16 = "BOY_74";
            public const string Var17 = "BOY_75";
            public const string Var18 = "BOY_76";
            public const string Var19 = "BOY_77";
        }

        /// <summary>
        /// UIDs of the combo boxes used when a variable's definition yields valid values.
        /// FormatDefineSurveyVariablesForm moves each combo box onto the position of the edit text
        /// with the same number, and CreateInputVarEx shows only one of the two per variable.
        /// </summary>
        private struct ComboBox
        {
            public const string Var0 = "BOY_42";
            public const string Var1 = "BOY_43";
            public const string Var2 = "BOY_44";
            public const string Var3 = "BOY_45";
            public const string Var4 = "BOY_46";
            public const string Var5 = "BOY_79";
            public const string Var6 = "BOY_80";
            public const string Var7 = "BOY_81";
            public const string Var8 = "BOY_82";
            public const string Var9 = "BOY_83";
            public const string Var10 = "BOY_84";
            public const string Var11 = "BOY_85";
            public const string Var12 = "BOY_86";
            public const string Var13 = "BOY_87";
            public const string Var14 = "BOY_88";
            public const string Var15 = "BOY_89";
            public const string Var16 = "BOY_90";
            public const string Var17 = "BOY_91";
            public const string Var18 = "BOY_92";
            public const string Var19 = "BOY_93";
        }

        /// <summary>
        /// UIDs of the linked buttons that open the record behind a choose-from-list value;
        /// HandleItemEvents routes a press on VarN to ActivateLinkedButton together with
        /// EditText.VarN.
        /// </summary>
        private struct LinkedButton
        {
            public const string Var0 = "BOY_36";
            public const string Var1 = "BOY_37";
            public const string Var2 = "BOY_38";
            public const string Var3 = "BOY_39";
            public const string Var4 = "BOY_40";
            public const string Var5 = "BOY_";
            public const string Var6 = "BOY_111";
            public const string Var7 = "BOY_112";
            public const string Var8 = "BOY_113";
            public const string Var9 = "BOY_114";
            public const string Var10 = "BOY_115";
            public const string Var11 = "BOY_116";
            public const string Var12 = "BOY_117";
            public const string Var13 = "BOY_118";
            public const string Var14 = "BOY_119";
            public const string Var15 = "BOY_120";
            public const string Var16 = "BOY_121";
            public const string Var17 = "BOY_122";
            public const string Var18 = "BOY_123";
            public const string Var19 = "BOY_124";
        }

        /// <summary>
        /// Base UIDs of the user data sources that hold each variable's value.
        /// CreateRelatedUserDataSource appends "S" or "P" to these to name the companion sources
        /// for the definition text and for the internal key, so with "BOY_13" the form also holds
        /// "BOY_13S" and "BOY_13P".
        /// </summary>
        private struct UserDatasource
        {
            public const string Var0 = "BOY_13";
            public const string Var1 = "BOY_14";
            public const string Var2 = "BOY_15";
            public const string Var3 = "BOY_16";
            public const string Var4 = "BOY_17";
            public const string Var5 = "BOY_47";
            public const string Var6 = "BOY_48";
            public const string Var7 = "BOY_49";
            public const string Var8 = "BOY_50";
            public const string Var9 = "BOY_51";
            public const string Var10 = "BOY_52";
            public const string Var11 = "BOY_53";
            public const string Var12 = "BOY_54";
            public const string Var13 = "BOY_55";
            public const string Var14 = "BOY_56";
            public const string Var15 = "BOY_57";
            public const string Var16 = "BOY_58";
            public const string Var17 = "BOY_59";
            public const string Var18 = "BOY_60";
            public const string Var19 = "BOY_61";
        }

        /// <summary>
        /// UIDs under which CreateInputVarEx registers a choose-from-list for a variable whose
        /// source names an object table; HandleItemEvents matches events by the pair of edit UID
        /// and this UID.
        /// </summary>
        private struct ChooseFromList
        {
            public const string Var0 = "BOY_31";
            public const string Var1 = "BOY_32";
            public const string Var2 = "BOY_33";
            public const string Var3 = "BOY_34";
            public const string Var4 = "BOY_35";
            public const string Var5 = "BOY_95";
            public const string Var6 = "BOY_96";
            public const string Var7 = "BOY_97";
            public const string Var8 = "BOY_98";
            public const string Var9 = "BOY_99";
            public const string Var10 = "BOY_100";
            public const string Var11 = "BOY_101";
            public const string Var12 = "BOY_102";
            public const string Var13 = "BOY_103";
            public const string Var14 = "BOY_104";
            public const string Var15 = "BOY_105";
            public const string Var16 = "BOY_106";
            public const string Var17 = "BOY_107";
            public const string Var18 = "BOY_108";
            public const string Var19 = "BOY_109";
        }

        #endregion

        #region Constants

        /// <summary>
        /// Matches a placeholder token from [%0] to [%19]; group 1 holds the number. For "[%15]"
        /// the single-digit branch fails at the closing bracket, so the regex backtracks and takes
        /// the 1[0-9] branch. Numbers of 20 or more, such as [%20], do not match, which keeps every
        /// found number within the twenty prepared item sets.
        /// </summary>
        private const string Pattern = @"\[%([0-9]|1[0-9])]";

        #endregion

        #region Internal constants

        /// <summary>
        /// Marker at the end of a variable's source, as in OINV_ENTRY. GetTypeAndDescriptionForVar
        /// strips it before choosing settings. GetVarDataString and GetVarDataObject check for it
        /// to read the "P" data source, which holds the internal key set by SetChooseFromList,
        /// instead of the value shown in the field.
        /// </summary>
        internal const string EntrySuffix = "_ENTRY";

        #endregion

        #region Public methods

        /// <summary>
        /// Adds static texts, editText fields and the comboboxes.
        /// </summary>
        /// <param name="form">The form, the items should be added to.</param>
        public static void AddDesignDefineSurveyVariables(B1Form form)
        {
            // Every label starts with a generic numbered caption and a width of 150;
            // CreateInputVarEx later replaces the caption with the variable's description, and
            // FormatDefineSurveyVariablesForm widens it for long descriptions.
            B1StaticText variable0 = form.StaticTexts.Add(StaticText.Var0, Translation.Variable + " 0", 150);
            B1StaticText variable1 = form.StaticTexts.Add(StaticText.Var1, Translation.Variable + " 1", 150);
            B1StaticText variable2 = form.StaticTexts.Add(StaticText.Var2, Translation.Variable + " 2", 150);
            B1StaticText variable3 = form.StaticTexts.Add(StaticText.Var3, Translation.Variable + " 3", 150);
            B1StaticText variable4 = form.StaticTexts.Add(StaticText.Var4, Translation.Variable + " 4", 150);
            B1StaticText variable5 = form.StaticTexts.Add(StaticText.Var5, Translation.Variable + " 5", 150);
            B1StaticText variable6 = form.StaticTexts.Add(StaticText.Var6, Translation.Variable + " 6", 150);
            B1StaticText variable7 = form.StaticTexts.Add(StaticText.Var7, Translation.Variable + " 7", 150);
            B1StaticText variable8 = form.StaticTexts.Add(StaticText.Var8, Translation.Variable + " 8", 150);
            B1StaticText variable9 = form.StaticTexts.Add(StaticText.Var9, Translation.Variable + " 9", 150);
            B1StaticText variable10 = form.StaticTexts.Add(StaticText.Var10, Translation.Variable + " 10", 150);
            B1StaticText variable11 = form.StaticTexts.Add(StaticText.Var11, Translation.Variable + " 11", 150);
            B1StaticText variable12 = form.StaticTexts.Add(StaticText.Var12, Translation.Variable + " 12", 150);
            B1StaticText variable13 = form.StaticTexts.Add(StaticText.Var13, Translation.Variable + " 13", 150);
            B1StaticText variable14 = form.StaticTexts.Add(StaticText.Var14, Translation.Variable + " 14", 150);
            B1StaticText variable15 = form.StaticTexts.Add(StaticText.Var15, Translation.Variable + " 15", 150);
            B1StaticText variable16 = form.StaticTexts.Add(StaticText.Var16, Translation.Variable + " 16", 150);
            B1StaticText variable17 = form.StaticTexts.Add(StaticText.Var17, Translation.Variable + " 17", 150);
            B1StaticText variable18 = form.StaticTexts.Add(StaticText.Var18, Translation.Variable + " 18", 150);
            B1StaticText variable19 = form.StaticTexts.Add(StaticText.Var19, Translation.Variable + " 19", 150);
            // All controls start hidden, so a form built here shows nothing until
            // FormatDefineSurveyVariablesForm reveals only the items of variables found in the
            // input string. This method has to run on the form before that one, which looks up
            // each item by UID.
            variable0.Visible = false;
            variable1.Visible = false;
            variable2.Visible = false;
            variable3.Visible = false;
            variable4.Visible = false;
            variable5.Visible = false;
            variable6.Visible = false;
            variable7.Visible = false;
            variable8.Visible = false;
            variable9.Visible = false;
            variable10.Visible = false;
            variable11.Visible = false;
            variable12.Visible = false;
            variable13.Visible = false;
            variable14.Visible = false;
            variable15.Visible = false;
            variable16.Visible = false;
            variable17.Visible = false;
            variable18.Visible = false;
            variable19.Visible = false;

            // Edit texts exist for every variable. They hold the value when a variable has no
            // valid values, and they are the anchors that PlaceItems positions for each row.
            B1EditText editText0 = form.EditTexts.Add(EditText.Var0, Translation.Variable + " 0", 150);
            B1EditText editText1 = form.EditTexts.Add(EditText.Var1, Translation.Variable + " 1", 150);
            B1EditText editText2 = form.EditTexts.Add(EditText.Var2, Translation.Variable + " 2", 150);
            B1EditText editText3 = form.EditTexts.Add(EditText.Var3, Translation.Variable + " 3", 150);
            B1EditText editText4 = form.EditTexts.Add(EditText.Var4, Translation.Variable + " 4", 150);
            B1EditText editText5 = form.EditTexts.Add(EditText.Var5, Translation.Variable + " 5", 150);
            B1EditText editText6 = form.EditTexts.Add(EditText.Var6, Translation.Variable + " 6", 150);
            B1EditText editText7 = form.EditTexts.Add(EditText.Var7, Translation.Variable + " 7", 150);
            B1EditText editText8 = form.EditTexts.Add(EditText.Var8, Translation.Variable + " 8", 150);
            B1EditText editText9 = form.EditTexts.Add(EditText.Var9, Translation.Variable + " 9", 150);
            B1EditText editText10 = form.EditTexts.Add(EditText.Var10, Translation.Variable + " 10", 150);
            B1EditText editText11 = form.EditTexts.Add(EditText.Var11, Translation.Variable + " 11", 150);
            B1EditText editText12 = form.EditTexts.Add(EditText.Var12, Translation.Variable + " 12", 150);
            B1EditText editText13 = form.EditTexts.Add(EditText.Var13, Translation.Variable + " 13", 150);
            B1EditText editText14 = form.EditTexts.Add(EditText.Var14, Translation.Variable + " 14", 150);
            B1EditText editText15 = form.EditTexts.Add(EditText.Var15, Translation.Variable + " 15", 150);
            B1EditText editText16 = form.EditTexts.Add(EditText.Var16, Translation.Variable + " 16", 150);
            B1EditText editText17 = form.EditTexts.Add(EditText.Var17, Translation.Variable + " 17", 150);
            B1EditText editText18 = form.EditTexts.Add(EditText.Var18, Translation.Variable + " 18", 150);
            B1EditText editText19 = form.EditTexts.Add(EditText.Var19, Translation.Variable + " 19", 150);
            editText0.Visible = false;
            editText1.Visible = false;
            editText2.Visible = false;
            editText3.Visible = false;
            editText4.Visible = false;
            editText5.Visible = false;
            editText6.Visible = false;
            editText7.Visible = false;
            editText8.Visible = false;
            editText9.Visible = false;
            editText10.Visible = false;
            editText11.Visible = false;
            editText12.Visible = false;
            editText13.Visible = false;
            editText14.Visible = false;
            editText15.Visible = false;
            editText16.Visible = false;
            editText17.Visible = false;
            editText18.Visible = false;
            editText19.Visible = false;

            // Combo boxes take the slot of the edit text with the same number when the variable's
            // definition yields valid values.
            B1ComboBox comboBox0 = form.ComboBoxes.Add(ComboBox.Var0, true, 150);
            B1ComboBox comboBox1 = form.ComboBoxes.Add(ComboBox.Var1, true, 150);
            B1ComboBox comboBox2 = form.ComboBoxes.Add(ComboBox.Var2, true, 150);
            B1ComboBox comboBox3 = form.ComboBoxes.Add(ComboBox.Var3, true, 150);
            B1ComboBox comboBox4 = form.ComboBoxes.Add(ComboBox.Var4, true, 150);
            B1ComboBox comboBox5 = form.ComboBoxes.Add(ComboBox.Var5, true, 150);
            B1ComboBox comboBox6 = form.ComboBoxes.Add(ComboBox.Var6, true, 150);
            B1ComboBox comboBox7 = form.ComboBoxes.Add(ComboBox.Var7, true, 150);
            B1ComboBox comboBox8 = form.ComboBoxes.Add(ComboBox.Var8, true, 150);
            B1ComboBox comboBox9 = form.ComboBoxes.Add(ComboBox.Var9, true, 150);
            B1ComboBox comboBox10 = form.ComboBoxes.Add(ComboBox.Var10, true, 150);
            B1ComboBox comboBox11 = form.ComboBoxes.Add(ComboBox.Var11, true, 150);
            B1ComboBox comboBox12 = form.ComboBoxes.Add(ComboBox.Var12, true, 150);
            B1ComboBox comboBox13 = form.ComboBoxes.Add(ComboBox.Var13, true, 150);
            B1ComboBox comboBox14 = form.ComboBoxes.Add(ComboBox.Var14, true, 150);
            B1ComboBox comboBox15 = form.ComboBoxes.Add(ComboBox.Var15, true, 150);
            B1ComboBox comboBox16 = form.ComboBoxes.Add(ComboBox.Var16, true, 150);
            B1ComboBox comboBox17 = form.ComboBoxes.Add(ComboBox.Var17, true, 150);
            B1ComboBox comboBox18 = form.ComboBoxes.Add(ComboBox.Var18, true, 150);
            B1ComboBox comboBox19 = form.ComboBoxes.Add(ComboBox.Var19, true, 150);
            comboBox0.Visible = false;
            comboBox1.Visible = false;
            comboBox2.Visible = false;
            comboBox3.Visible = false;
            comboBox4.Visible = false;
            comboBox5.Visible = false;
            comboBox6.Visible = false;
            comboBox7.Visible = false;
            comboBox8.Visible = false;
            comboBox9.Visible = false;
            comboBox10.Visible = false;
            comboBox11.Visible = false;
            comboBox12.Visible = false;
            comboBox13.Visible = false;
            comboBox14.Visible = false;
            comboBox15.Visible = false;
            comboBox16.Visible = false;
            comboBox17.Visible = false;
            comboBox18.Visible = false;
            comboBox19.Visible = false;

            // Each linked button is attached to the edit text with the same number and starts with
            // no linked object; CreateInputVarEx sets the real object type later, and only for
            // variables bound to an object table.
            B1LinkedButton linkedButton0 = form.LinkedButtons.Add(LinkedButton.Var0, EditText.Var0, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton1 = form.LinkedButtons.Add(LinkedButton.Var1, EditText.Var1, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton2 = form.LinkedButtons.Add(LinkedButton.Var2, EditText.Var2, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton3 = form.LinkedButtons.Add(LinkedButton.Var3, EditText.Var3, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton4 = form.LinkedButtons.Add(LinkedButton.Var4, EditText.Var4, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton5 = form.LinkedButtons.Add(LinkedButton.Var5, EditText.Var5, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton6 = form.LinkedButtons.Add(LinkedButton.Var6, EditText.Var6, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton7 = form.LinkedButtons.Add(LinkedButton.Var7, EditText.Var7, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton8 = form.LinkedButtons.Add(LinkedButton.Var8, EditText.Var8, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton9 = form.LinkedButtons.Add(LinkedButton.Var9, EditText.Var9, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton10 = form.LinkedButtons.Add(LinkedButton.Var10, EditText.Var10, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton11 = form.LinkedButtons.Add(LinkedButton.Var11, EditText.Var11, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton12 = form.LinkedButtons.Add(LinkedButton.Var12, EditText.Var12, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton13 = form.LinkedButtons.Add(LinkedButton.Var13, EditText.Var13, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton14 = form.LinkedButtons.Add(LinkedButton.Var14, EditText.Var14, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton15 = form.LinkedButtons.Add(LinkedButton.Var15, EditText.Var15, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton16 = form.LinkedButtons.Add(LinkedButton.Var16, EditText.Var16, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton17 = form.LinkedButtons.Add(LinkedButton.Var17, EditText.Var17, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton18 = form.LinkedButtons.Add(LinkedButton.Var18, EditText.Var18, BoLinkedObject.lf_None);
            B1LinkedButton linkedButton19 = form.LinkedButtons.Add(LinkedButton.Var19, EditText.Var19, BoLinkedObject.lf_None);
            linkedButton0.Visible = false;
            linkedButton1.Visible = false;
            linkedButton2.Visible = false;
            linkedButton3.Visible = false;
            linkedButton4.Visible = false;
            linkedButton5.Visible = false;
            linkedButton6.Visible = false;
            linkedButton7.Visible = false;
            linkedButton8.Visible = false;
            linkedButton9.Visible = false;
            linkedButton10.Visible = false;
            linkedButton11.Visible = false;
            linkedButton12.Visible = false;
            linkedButton13.Visible = false;
            linkedButton14.Visible = false;
            linkedButton15.Visible = false;
            linkedButton16.Visible = false;
            linkedButton17.Visible = false;
            linkedButton18.Visible = false;
            linkedButton19.Visible = false;

            // Both the edit text and, in the next block, the combo box of a variable are tied to
            // that variable's single linked button.
            editText0.LinkToLinkButton(linkedButton0);
            editText1.LinkToLinkButton(linkedButton1);
            editText2.LinkToLinkButton(linkedButton2);
            editText3.LinkToLinkButton(linkedButton3);
            editText4.LinkToLinkButton(linkedButton4);

            editText5.LinkToLinkButton(linkedButton5);
            editText6.LinkToLinkButton(linkedButton6);
            editText7.LinkToLinkButton(linkedButton7);
            editText8.LinkToLinkButton(linkedButton8);
            editText9.LinkToLinkButton(linkedButton9);
            editText10.LinkToLinkButton(linkedButton10);
            editText11.LinkToLinkButton(linkedButton11);
            editText12.LinkToLinkButton(linkedButton12);
            editText13.LinkToLinkButton(linkedButton13);
            editText14.LinkToLinkButton(linkedButton14);
            editText15.LinkToLinkButton(linkedButton15);
            editText16.LinkToLinkButton(linkedButton16);
            editText17.LinkToLinkButton(linkedButton17);
            editText18.LinkToLinkButton(linkedButton18);
            editText19.LinkToLinkButton(linkedButton19);

            comboBox0.LinkToLinkButton(linkedButton0);
            comboBox1.LinkToLinkButton(linkedButton1);
            comboBox2.LinkToLinkButton(linkedButton2);
            comboBox3.LinkToLinkButton(linkedButton3);
            comboBox4.LinkToLinkButton(linkedButton4);

            comboBox5.LinkToLinkButton(linkedButton5);
            comboBox6.LinkToLinkButton(linkedButton6);
            comboBox7.LinkToLinkButton(linkedButton7);
            comboBox8.LinkToLinkButton(linkedButton8);
            comboBox9.LinkToLinkButton(linkedButton9);
            comboBox10.LinkToLinkButton(linkedButton10);
            comboBox11.LinkToLinkButton(linkedButton11);
            comboBox12.LinkToLinkButton(linkedButton12);
            comboBox13.LinkToLinkButton(linkedButton13);
            comboBox14.LinkToLinkButton(linkedButton14);
            comboBox15.LinkToLinkButton(linkedButton15);
            comboBox16.LinkToLinkButton(linkedButton16);
            comboBox17.LinkToLinkButton(linkedButton17);
            comboBox18.LinkToLinkButton(linkedButton18);
            comboBox19.LinkToLinkButton(linkedButton19);
        }

        /// <summary>
        /// Checks if the variables text contains any let's say vars (Like [%1]).
        /// </summary>
        /// <param name="stringToCheck">The string to check.</param>
        public static bool DoesStringContainVars(string stringToCheck) { return Regex.IsMatch(stringToCheck, Pattern); }

        /// <summary>
        /// Gets all the vars and their variable numbers a given input string contains.
        /// </summary>
        /// <param name="inputString">The input string.</param>
        /// <returns>A collection holding the variable number as key and the variable as value.</returns>
        public static Dictionary<int, string> VarsContainedInString(string inputString)
        {
            // Each distinct number appears once, keyed by the number with the full token as value.
            // For "a = [%3] AND b > [%12] OR c = [%3]" the result is {3: "[%3]", 12: "[%12]"}. The
            // ContainsKey check skips the second [%3], which avoids the exception that
            // Dictionary.Add throws on a duplicate key.
            Dictionary<int, string> varCollection = new Dictionary<int, string>();
            foreach (Match match in Regex.Matches(inputString, Pattern).OfType<Match>())
            {
                // Group 1 can only be digits from 0 to 19, so this conversion cannot fail.
                int varId = Convert.ToInt32(match.Groups[1].Value);

                if (!varCollection.ContainsKey(varId))
                {
                    // Group 0 is the whole match, brackets and percent sign included, which is the
                    // exact text that ReplaceVariables later searches for.
                    string variable = match.Groups[0].Value;
                    varCollection.Add(varId, variable);
                }
            }
            return varCollection;
        }

        /// <summary>
        /// Gets the source for a given variable number.
        /// </summary>
        /// <param name="eventform">The event form.</param>
        /// <param name="variableNumber">The variable number.</param>
        /// <returns>The source of the variable from the input string.</returns>
        public static string GetSource(B1Form eventform, int variableNumber)
        {
            // Reads the "S" companion source, which CreateInputVarEx fills with the definition's
            // source text, so this works only after the form was formatted for this variable.
            // Variable 2 maps to "BOY_15" and so reads "BOY_15S". Numbers outside 0 to 19 throw
            // ArgumentOutOfRangeException from GetUserDataSourceUid.
            string uid = GetUserDataSourceUid(variableNumber);
            uid = CreateRelatedUserDataSource(uid, RelatedUserDataSourceTypes.Source);
            return eventform.UserDatasources[uid].ValueAsString;
        }

        public static int GetVariableNumber(string variable)
        {
            // Takes the first run of digits anywhere in the string, so "[%12]" gives 12. A string
            // with no digit yields an empty match value, which Convert.ToInt32 rejects with a
            // FormatException.
            return Convert.ToInt32(Regex.Match(variable, @"\d+").Value);
        }

        /// <summary>
        /// Formats the define survey variables form.
        /// </summary>
        /// <param name="f">The form to format.</param>
        /// <param name="inputString">The input string with variables.</param>
        /// <param name="inputVarsRawFormat">The input variables raw format.</param>
        /// <param name="okButtonUid">The UID of the Ok-Button.</param>
        /// <param name="sqlVarsFormTitle">The SQL variables form title. If this is empty or null <see cref="Shared.LRF.Translation.DefineSurveyVariables"/> is used</param>
        public static void FormatDefineSurveyVariablesForm(B1Form f, string inputString, string inputVarsRawFormat, string okButtonUid, string sqlVarsFormTitle)
        {
            // An empty or null title falls back to the translated default.
            f.Title = !string.IsNullOrEmpty(sqlVarsFormTitle) ? sqlVarsFormTitle : Translation.DefineSurveyVariables;
            List<string> descriptions = new List<string>();
            // Found variables are mapped to their item UIDs and sorted by number, so the controls
            // appear in ascending order wherever the tokens occur in the input string.
            List<KeyValuePair<int, VariableRelatedUids>> variables = CollectUidsForItemsToPlace(VarsContainedInString(inputString)).OrderBy(x => x.Key).ToList();

            // Holds the UID of the control created for the lowest-numbered variable. It stays null
            // when the input string has no variables, and it becomes the active item at the end.
            string firstItemUid = null;
            foreach (KeyValuePair<int, VariableRelatedUids> variable in variables)
            {
                // CreateInputVarEx shows and binds the controls and appends each description to
                // descriptions, which the width calculation below reads.
                string result = CreateInputVarEx(f, inputVarsRawFormat, variable.Value, variable.Key, ref descriptions);
                if (firstItemUid == null)
                {
                    firstItemUid = result;
                }
            }

            // Form height is a base of 65 plus 20 per variable, then scaled. With three variables
            // it is 65 + 60 = 125, and a scaling factor of 1.2 makes the form 150. The cast to int
            // truncates any fraction.
            int height = 65;
            height += variables.Count * 20;

            f.Height = (int)(height * ClientConfiguration.CurrentConfiguration.FormScalingFactor);

            // Extra width for labels and the form depends on the longest description: over 30
            // characters adds 50, over 40 adds 100, over 50 adds 150 and over 60 adds 200. Each
            // later check overwrites the earlier value, so a 45-character description gives 100.
            // With no description over 30, nothing is added.
            int descWidth = 0;
            if (descriptions.Any(description => description.Length > 30))
            {
                descWidth = 50;

                if (descriptions.Any(description => description.Length > 40))
                {
                    descWidth = 100;
                }
                if (descriptions.Any(description => description.Length > 50))
                {
                    descWidth = 150;
                }
                if (descriptions.Any(description => description.Length > 60))
                {
                    descWidth = 200;
                }
            }


            Dictionary<B1Item, B1Item> itemsPairedByType = new Dictionary<B1Item, B1Item>();
            // Hebrew gets a mirrored layout. The buttons are placed from the bottom right, with
            // Cancel to the left of Ok and Ok made the default button, and each row lists the
            // field before its label.
            bool isNotHebrew = SBO.QuariFen.Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew;

            if (isNotHebrew)
            {
                // For other languages the standard Ok and Cancel helpers place the buttons.
                f.Buttons.AddOk(okButtonUid, SboTranslation.Ok);
                f.Buttons.AddCancel();
            } else
            {
                f.Buttons.AddBottomRight(okButtonUid, SboTranslation.Ok);
                f.Buttons.AddCancel().PlaceLeftTo(okButtonUid, 5);
                f.DefButton = okButtonUid;
            }

            // Each variable contributes two keys in display order: label then edit text, or edit
            // text then label for Hebrew. The combo box is stored as the value of the edit text
            // key so it can be moved onto the edit text's slot after layout; labels map to null.
            foreach (KeyValuePair<int, VariableRelatedUids> variable in variables)
            {
                B1StaticText staticTextItem = f.StaticTexts[variable.Value.StaticTextUid];
                // Every used label gets the same extra width computed above.
                staticTextItem.Width += descWidth;

                B1EditText editText = f.EditTexts[variable.Value.EditTextUid];
                B1ComboBox comboBox = f.ComboBoxes[variable.Value.ComboUid];

                if (isNotHebrew)
                {
                    itemsPairedByType.Add(staticTextItem, null);

                    itemsPairedByType.Add(editText, comboBox);
                } else
                {
                    itemsPairedByType.Add(editText, comboBox);

                    itemsPairedByType.Add(staticTextItem, null);
                }
            }

            // The form grows by the same amount so the wider labels still fit.
            f.Width += descWidth;

            // Only the keys are positioned by PlaceItems, two per variable; the combo boxes are
            // left out here and aligned afterwards.
            B1Item[] controls = itemsPairedByType.Keys.ToArray();

            // The first control is pinned at 5,5 as the starting point of the layout; with no
            // variables the array is empty and this step is skipped.
            if (controls.Length != 0)
            {
                controls[0].Top = 5;
                controls[0].Left = 5;
            }

            f.PlaceItems(2, true, 15, 5, controls);

            // After layout each combo box copies the position of its edit text, so whichever of
            // the two CreateInputVarEx made visible sits in the field slot.
            foreach (KeyValuePair<B1Item, B1Item> kvp in itemsPairedByType)
            {
                if (kvp.Value != null)
                {
                    kvp.Value.Left = kvp.Key.Left;
                    kvp.Value.Top = kvp.Key.Top;
                }
            }

            // Focus goes to the first variable's control; with no variables firstItemUid is null.
            f.ActiveItem = firstItemUid;
        }

        /// <summary>
        /// Creates the input variable ex.
        /// </summary>
        /// <param name="f">The current form.</param>
        /// <param name="inputVarsRawFormat">The input variables raw format string.</param>
        /// <param name="relatedUids">The related uids.</param>
        /// <param name="varId">The variable id.</param>
        /// <returns>The first Uid if this method has been called for the first variable.</returns>
        private static string CreateInputVarEx(B1Form f, string inputVarsRawFormat, VariableRelatedUids relatedUids, int varId, ref List<string> descriptions)
        {
            // Parses this variable's entry from the raw format into data type, length,
            // description, object type, valid values and source. Without a matching entry the
            // defaults are a 254-character long text labelled "Variable n".
            InputVariableDataObject dataObject = GetTypeAndDescriptionForVar(inputVarsRawFormat, varId);

            B1StaticText staticTextItem = f.StaticTexts[relatedUids.StaticTextUid];
            staticTextItem.Visible = true;
            staticTextItem.Caption = dataObject.Description;

            // Three user data sources are added per variable. The main one is bound to the visible
            // control, the "P" one has the same type and holds an internal key such as DocEntry,
            // and the "S" one is long text holding the definition's source text. GetSource and
            // GetVarDataString find them by these derived names.
            B1UserDatasource datasource = f.UserDatasources.Add(relatedUids.UserDatasource, dataObject.DataType, dataObject.DataTypeLenght);
            f.UserDatasources.Add(CreateRelatedUserDataSource(relatedUids.UserDatasource, RelatedUserDataSourceTypes.Entry), dataObject.DataType, dataObject.DataTypeLenght);
            B1UserDatasource valueUds = f.UserDatasources.Add(CreateRelatedUserDataSource(relatedUids.UserDatasource, RelatedUserDataSourceTypes.Source), BoDataType.dt_LONG_TEXT, 254);

            valueUds.ValueAsString = dataObject.Source;

            // Collected for the label width rule in FormatDefineSurveyVariablesForm.
            descriptions.Add(dataObject.Description);

            // With no valid values the variable is entered in the edit text; otherwise the combo
            // box further down is used. Exactly one of the two is made visible per variable.
            if (dataObject.ValidValues.Count == 0)
            {
                B1EditText editTextItem = f.EditTexts[relatedUids.EditTextUid];
                editTextItem.Visible = true;
                editTextItem.DataBind.SetBound(true, string.Empty, relatedUids.UserDatasource);

                // Only sources that name an object table set an ObjectType. In that case the
                // linked button is shown with that type, and a choose-from-list on the same type
                // is added and attached to the edit text, with ObjectTypeFieldName as the field it
                // fills. Plain types such as DATE or NUMBER leave the button hidden.
                if (!string.IsNullOrEmpty(dataObject.ObjectType))
                {
                    B1LinkedButton linkedButton = f.LinkedButtons[relatedUids.LinkedButtonUid];
                    linkedButton.LinkedObjectType = dataObject.ObjectType;

                    linkedButton.Visible = true;
                    f.ChooseFromLists.Add(relatedUids.ChooseFromListUid, dataObject.ObjectType);
                    editTextItem.SetChooseFromList(relatedUids.ChooseFromListUid, dataObject.ObjectTypeFieldName);
                }
                // Returned so the caller can focus the first variable's control.
                return relatedUids.EditTextUid;
            }

            B1ComboBox comboBoxItem = f.ComboBoxes[relatedUids.ComboUid];
            comboBoxItem.Visible = true;
            comboBoxItem.DataBind.SetBound(true, string.Empty, relatedUids.UserDatasource);

            // The combo's valid values are either the rows of the SQL query or the fixed list
            // chosen in GetTypeAndDescriptionForVar.
            comboBoxItem.SetValidValues(dataObject.ValidValues);

            // The main source is preset to the key of the first valid value, so a combo variable
            // always has a value. First cannot fail here because the empty case returned above.
            datasource.ValueAsString = dataObject.ValidValues.First().Key;
            return relatedUids.ComboUid;
        }

        /// <summary>
        /// Gets the variable data as string.
        /// </summary>
        /// <param name="inputForm">The current input variables form.</param>
        /// <param name="inputString">The input string.</param>
        /// <param name="formatType">Type of the format.</param>
        /// <param name="varsToUse">The vars to use.</param>
        public static string GetVarDataString(B1Form inputForm, string inputString, FormatType formatType, Dictionary<int, string> varsToUse)
        {
            // Values are gathered first, keyed by token text such as "[%3]", and substituted
            // afterwards, so all reading from the form finishes before the string changes.
            // Dictionary.Add would throw if two entries of varsToUse carried the same token, which
            // VarsContainedInString never produces.
            Dictionary<string, string> valuesForVars = new Dictionary<string, string>();
            foreach (KeyValuePair<int, string> variable in varsToUse)
            {
                // When the variable's source ends with _ENTRY, the value is read from the "P"
                // source, which SetChooseFromList fills with the internal key, instead of the
                // number shown in the field. For variable 4, whose base source is "BOY_17", that
                // means reading "BOY_17P" rather than "BOY_17".
                bool useEntryUds = GetSource(inputForm, variable.Key).EndsWith(EntrySuffix);

                string uds = GetUserDataSourceUid(variable.Key);
                if (useEntryUds)
                {
                    uds = CreateRelatedUserDataSource(uds, RelatedUserDataSourceTypes.Entry);
                }

                // formatType decides whether the value is prepared for SQL or kept as display
                // text; GetValueAsStringForVar applies the rules per data type.
                string variableValueString = GetValueAsStringForVar(inputForm, uds, formatType);

                valuesForVars.Add(variable.Value, variableValueString);
            }

            foreach (KeyValuePair<string, string> variableValue in valuesForVars)
            {
                // Tokens are replaced one after another on the growing result. A token never
                // contains another, since [%1] ends with a bracket and so is not part of [%12].
                inputString = ReplaceVariables(inputString, variableValue.Key, variableValue.Value);
            }

            return inputString;
        }

        private static string ReplaceVariables(string inputstring, string var, string value)
        {
            // Quotes written around a token are removed first, because the final step always adds
            // its own quotes. So "x = '[%1]'" and "x = [%1]" both end up as "x = 'abc'" for the
            // value abc.
            inputstring = inputstring.Replace("'" + var + "'", var);

            // Finds LIKE clauses whose quoted pattern contains the token, capturing the token as
            // vari. The backslash escapes the token's opening bracket so the regex treats it as
            // literal text. Matching ignores case, so a lowercase like also counts.
            Regex regex = new Regex("LIKE[^']*'[^']*(?<vari>\\" + var + ")[^']*'", RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(inputstring);

            // Inside a LIKE pattern the value goes in without extra quotes, because it already
            // sits inside a string literal: "n LIKE '%[%1]%'" with abc becomes "n LIKE '%abc%'".
            // Each whole match is replaced throughout the string, which also rewrites any
            // identical clause elsewhere.
            for (int i = 0; i < matches.Count; i++)
            {
                Match match = matches[i];
                string founVar = match.Groups["vari"].Value;

                string toreplace = match.Value.Replace(founVar, value);

                inputstring = inputstring.Replace(match.Value, toreplace);
            }

            // Every remaining occurrence becomes a quoted value, numbers included: "q = [%2]" with
            // 5 becomes "q = '5'". The value is inserted as given, so any preparation of its
            // content is what GetValueAsStringForVar already did.
            inputstring = inputstring.Replace(var, "'" + value + "'");
            return inputstring;
        }

        /// <summary>
        /// Gets the variable data as object.
        /// </summary>
        /// <param name="inputForm">The input form.</param>
        /// <param name="variableNumber">The variable number.</param>
        /// <param name="source">The source.</param>
        public static object GetVarDataObject(B1Form inputForm, int variableNumber, string source)
        {
            // Chooses the source the same way as GetVarDataString, but the caller passes the
            // source text itself, for example the result of GetSource. A source such as OJDT_ENTRY
            // selects the "P" companion, so the caller receives the internal key instead of the
            // displayed number.
            bool useEntryUds = source.EndsWith(EntrySuffix);

            string uds = GetUserDataSourceUid(variableNumber);

            if (useEntryUds)
            {
                uds = CreateRelatedUserDataSource(uds, RelatedUserDataSourceTypes.Entry);
            }

            // Returns a DateTime, double, int or string depending on the source's data type;
            // GetVarDataAsObject makes that choice.
            return GetVarDataAsObject(inputForm, uds);
        }

        /// <summary>
        /// Derives a companion source name by appending one letter: "S" for the stored definition
        /// source and "P" for the internal key, so "BOY_50" yields "BOY_50S" and "BOY_50P". Any
        /// other enum value throws. The sources are created and read under these names, so both
        /// sides must keep deriving them through this method.
        /// </summary>
        private static string CreateRelatedUserDataSource(string uid, RelatedUserDataSourceTypes relatedUserDataSourceTypes)
        {
            switch (relatedUserDataSourceTypes)
            {
                case RelatedUserDataSourceTypes.Source:
                    return uid + "S";
                case RelatedUserDataSourceTypes.Entry:
                    return uid + "P";
                default:
                    throw new ArgumentOutOfRangeException("relatedUserDataSourceTypes");
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Bundles the six item UIDs of each variable number into a VariableRelatedUids. Numbers
        /// outside 0 to 19 have no case and are dropped, and Pattern already limits found numbers
        /// to that range. The caller sorts the result by key, so the order here does not matter.
        /// </summary>
        private static Dictionary<int, VariableRelatedUids> CollectUidsForItemsToPlace(Dictionary<int, string> variables)
        {
            Dictionary<int, VariableRelatedUids> returnValue = new Dictionary<int, VariableRelatedUids>();

            foreach (KeyValuePair<int, string> variable in variables)
            {
                switch (variable.Key)
                {
                    case 0:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var0, EditText.Var0, ComboBox.Var0, ChooseFromList.Var0, LinkedButton.Var0, UserDatasource.Var0));
                        break;
                    case 1:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var1, EditText.Var1, ComboBox.Var1, ChooseFromList.Var1, LinkedButton.Var1, UserDatasource.Var1));
                        break;
                    case 2:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var2, EditText.Var2, ComboBox.Var2, ChooseFromList.Var2, LinkedButton.Var2, UserDatasource.Var2));
                        break;
                    case 3:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var3, EditText.Var3, ComboBox.Var3, ChooseFromList.Var3, LinkedButton.Var3, UserDatasource.Var3));
                        break;
                    case 4:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var4, EditText.Var4, ComboBox.Var4, ChooseFromList.Var4, LinkedButton.Var4, UserDatasource.Var4));
                        break;
                    case 5:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var5, EditText.Var5, ComboBox.Var5, ChooseFromList.Var5, LinkedButton.Var5, UserDatasource.Var5));
                        break;
                    case 6:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var6, EditText.Var6, ComboBox.Var6, ChooseFromList.Var6, LinkedButton.Var6, UserDatasource.Var6));
                        break;
                    case 7:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var7, EditText.Var7, ComboBox.Var7, ChooseFromList.Var7, LinkedButton.Var7, UserDatasource.Var7));
                        break;
                    case 8:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var8, EditText.Var8, ComboBox.Var8, ChooseFromList.Var8, LinkedButton.Var8, UserDatasource.Var8));
                        break;
                    case 9:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var9, EditText.Var9, ComboBox.Var9, ChooseFromList.Var9, LinkedButton.Var9, UserDatasource.Var9));
                        break;
                    case 10:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var10, EditText.Var10, ComboBox.Var10, ChooseFromList.Var10, LinkedButton.Var10, UserDatasource.Var10));
                        break;
                    case 11:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var11, EditText.Var11, ComboBox.Var11, ChooseFromList.Var11, LinkedButton.Var11, UserDatasource.Var11));
                        break;
                    case 12:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var12, EditText.Var12, ComboBox.Var12, ChooseFromList.Var12, LinkedButton.Var12, UserDatasource.Var12));
                        break;
                    case 13:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var13, EditText.Var13, ComboBox.Var13, ChooseFromList.Var13, LinkedButton.Var13, UserDatasource.Var13));
                        break;
                    case 14:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var14, EditText.Var14, ComboBox.Var14, ChooseFromList.Var14, LinkedButton.Var14, UserDatasource.Var14));
                        break;
                    case 15:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var15, EditText.Var15, ComboBox.Var15, ChooseFromList.Var15, LinkedButton.Var15, UserDatasource.Var15));
                        break;
                    case 16:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var16, EditText.Var16, ComboBox.Var16, ChooseFromList.Var16, LinkedButton.Var16, UserDatasource.Var16));
                        break;
                    case 17:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var17, EditText.Var17, ComboBox.Var17, ChooseFromList.Var17, LinkedButton.Var17, UserDatasource.Var17));
                        break;
                    case 18:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var18, EditText.Var18, ComboBox.Var18, ChooseFromList.Var18, LinkedButton.Var18, UserDatasource.Var18));
                        break;
                    case 19:
                        returnValue.Add(variable.Key, new VariableRelatedUids(StaticText.Var19, EditText.Var19, ComboBox.Var19, ChooseFromList.Var19, LinkedButton.Var19, UserDatasource.Var19));
                        break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the user data source UID.
        /// </summary>
        /// <param name="variableNumber">The variable number.</param>
        private static string GetUserDataSourceUid(int variableNumber) {
            // Maps a variable number to its base user data source UID; 7 gives
            // UserDatasource.Var7. Any number outside 0 to 19 throws ArgumentOutOfRangeException,
            // so GetSource, GetVarDataString and GetVarDataObject fail at once for a number
            // without prepared items.
            string uds;

            switch (variableNumber)
            {
                case 0:
                    uds = UserDatasource.Var0;
                    break;
                case 1:
                    uds = UserDatasource.Var1;
                    break;
                case 2:
                    uds = UserDatasource.Var2;
                    break;
                case 3:
                    uds = UserDatasource.Var3;
                    break;
                case 4:
                    uds = UserDatasource.Var4;
                    break;
                case 5:
                    uds = UserDatasource.Var5;
                    break;
                case 6:
                    uds = UserDatasource.Var6;
                    break;
                case 7:
                    uds = UserDatasource.Var7;
                    break;
                case 8:
                    uds = UserDatasource.Var8;
                    break;
                case 9:
                    uds = UserDatasource.Var9;
                    break;
                case 10:
                    uds = UserDatasource.Var10;
                    break;
                case 11:
                    uds = UserDatasource.Var11;
                    break;
                case 12:
                    uds = UserDatasource.Var12;
                    break;
                case 13:
                    uds = UserDatasource.Var13;
                    break;
                case 14:
                    uds = UserDatasource.Var14;
                    break;
                case 15:
                    uds = UserDatasource.Var15;
                    break;
                case 16:
                    uds = UserDatasource.Var16;
                    break;
                case 17:
                    uds = UserDatasource.Var17;
                    break;
                case 18:
                    uds = UserDatasource.Var18;
                    break;
                case 19:
                    uds = UserDatasource.Var19;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("variableNumber");
            }
            return uds;
        }

        private static object GetVarDataAsObject(B1Form inputVarsForm, string udsUid)
        {
            // The data type is read from the source itself, so the result follows whatever
            // CreateInputVarEx declared. Dates come back as DateTime, the decimal kinds as double,
            // the integer kinds as int, and everything else as string.
            B1UserDatasource variableInputfields = inputVarsForm.UserDatasources[udsUid];
            BoDataType dataType = variableInputfields.DataType;

            switch (dataType)
            {
                case BoDataType.dt_DATE:
                    DateTime valueAsDateTime = variableInputfields.ValueAsDateTime;
                    // An unset date reads as DateTime.MinValue and is replaced by the fixed date
                    // built on the next line, so callers never receive MinValue.
                    if (valueAsDateTime == DateTime.MinValue)
                    {
                        valueAsDateTime = new DateTime(1753, 1, 1);
                    }

                    return valueAsDateTime;

                case BoDataType.dt_RATE:
                case BoDataType.dt_SUM:
                case BoDataType.dt_PRICE:
                case BoDataType.dt_QUANTITY:
                case BoDataType.dt_PERCENT:
                case BoDataType.dt_MEASURE:
                    return variableInputfields.ValueAsDouble;

                case BoDataType.dt_SHORT_NUMBER:
                case BoDataType.dt_LONG_NUMBER:
                    return variableInputfields.ValueAsInteger;

                default:
                    return variableInputfields.ValueAsString;
            }
        }

        private static string GetValueAsStringForVar(B1Form inputVarsForm, string udsUid, FormatType formatType)
        {
            // Starts empty, so a data type without a case below yields an empty string rather than
            // an error.
            string resultAsString = string.Empty;

            B1UserDatasource variableInputfields = inputVarsForm.UserDatasources[udsUid];
            BoDataType dataType = variableInputfields.DataType;

            switch (dataType)
            {
                case BoDataType.dt_DATE:
                    DateTime valueAsDateTime = variableInputfields.ValueAsDateTime;
                    // As in GetVarDataAsObject, an unset date becomes the fixed replacement date.
                    if (valueAsDateTime == DateTime.MinValue)
                    {
                        valueAsDateTime = new DateTime(1753, 1, 1);
                    }
                    // SqlBased writes the date as eight digits, year then month then day with no
                    // separators, whatever the culture; Raw uses the current culture's short date
                    // form for display.
                    switch (formatType)
                    {
                        case FormatType.SqlBased:
                            resultAsString = valueAsDateTime.ToString(@"yyyyMMdd");
                            break;
                        case FormatType.Raw:
                            resultAsString = valueAsDateTime.ToShortDateString();
                            break;
                        default:
                            // Any FormatType other than SqlBased or Raw throws; each of the
                            // branches below does the same.
                            throw new ArgumentOutOfRangeException("formatType");
                    }
                    break;
                case BoDataType.dt_RATE:
                case BoDataType.dt_SUM:
                case BoDataType.dt_PRICE:
                case BoDataType.dt_QUANTITY:
                case BoDataType.dt_PERCENT:
                case BoDataType.dt_MEASURE:
                    // SqlBased uses the invariant culture, so the decimal separator is always a
                    // dot, as in 1234.5; Raw uses the current culture, which may give 1234,5.
                    switch (formatType)
                    {
                        case FormatType.SqlBased:
                            resultAsString = variableInputfields.ValueAsDouble.ToString(CultureInfo.InvariantCulture);
                            break;
                        case FormatType.Raw:
                            resultAsString = variableInputfields.ValueAsDouble.ToString();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("formatType");
                    }
                    break;
                case BoDataType.dt_SHORT_NUMBER:
                case BoDataType.dt_LONG_NUMBER:
                    // Integers use the invariant culture in SqlBased mode and the current culture
                    // in Raw mode.
                    switch (formatType)
                    {
                        case FormatType.SqlBased:
                            resultAsString = variableInputfields.ValueAsInteger.ToString(CultureInfo.InvariantCulture);
                            break;
                        case FormatType.Raw:
                            resultAsString = variableInputfields.ValueAsInteger.ToString();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("formatType");
                    }
                    break;
                case BoDataType.dt_LONG_TEXT:
                case BoDataType.dt_SHORT_TEXT:
                    // SqlBased text goes through PrepareAsSqlValue before ReplaceVariables wraps
                    // it in quotes; Raw keeps the text unchanged.
                    switch (formatType)
                    {
                        case FormatType.SqlBased:
                            resultAsString = variableInputfields.ValueAsString.PrepareAsSqlValue();
                            break;
                        case FormatType.Raw:
                            resultAsString = variableInputfields.ValueAsString;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("formatType");
                    }
                    break;
            }
            return resultAsString;
        }

        /// <summary>
        /// Gets the type and description for variable.
        /// </summary>
        /// <param name="inputVarsRawFormat">The input vars raw format.</param>
        /// <param name="varId">The var id.</param>
        private static InputVariableDataObject GetTypeAndDescriptionForVar(string inputVarsRawFormat, int varId)
        {
            // Defaults apply when no entry for varId exists or its source is not recognised: long
            // text of 254 characters, the caption "Variable n", no object type and no valid
            // values. Unless a branch below changes them, the result describes a plain edit-text
            // variable.
            BoDataType type = BoDataType.dt_LONG_TEXT;
            string description = "Variable " + varId;
            int dataTypeLenght = 254;
            string objectType = null;
            string objectTypeFieldName = null;

            Dictionary<string, string> validValues = new Dictionary<string, string>();

            string source = string.Empty;
            // The raw format is a semicolon-separated list of entries shaped %n[source] or
            // %n[source|description], and empty pieces between semicolons are dropped. Every entry
            // is scanned. Testing for "%n[" with the bracket keeps %1[ from matching %12[.
            foreach (string rawFormatSplitted in inputVarsRawFormat.Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries))
            {
                if (rawFormatSplitted.Trim().StartsWith("%" + varId + @"["))
                {
                    string basekabum = rawFormatSplitted.Trim();

                    // Removes the "%", the digits and the "[" at the front, and the last character
                    // at the end. Example: "%12[OCRD|Customer]" gives 2 + 2 = 4 leading
                    // characters, and the body length is 18 - 3 - 2 = 13, which is
                    // "OCRD|Customer". The substring is taken from the trimmed entry, so spaces
                    // around it do not shift the cut.
                    int chars = varId.ToString(CultureInfo.InvariantCulture).Length;
                    string clearCast = basekabum.Substring(2 + chars, basekabum.Length - 3 - chars);
                    // A pipe separates the source from the label caption; without one, the whole
                    // body is the source and the caption keeps its default.
                    if (clearCast.Contains("|"))
                    {
                        string[] splitted = clearCast.Split(new[] {"|"}, StringSplitOptions.RemoveEmptyEntries);
                        source = splitted[0].ReplacePipe();
                        description = splitted[1].ReplacePipe();
                    } else
                    {
                        source = clearCast;
                    }

                    // A source starting with SQL:, in any case, is a query. The four prefix
                    // characters are removed and the rest runs through the data layer with query
                    // parsing on. Its rows become the combo's valid values; a query with no rows
                    // leaves the list empty, so the variable falls back to an edit text.
                    if (source.ToUpperInvariant().StartsWith("SQL:"))
                    {
                        IDataLayerReader dbData = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(source.Remove(0, 4), QueryParsingOptions.ParseQuery);
                        try
                        {
                            // With one column the value also serves as its own display text;
                            // otherwise column 1 is the display text for the key in column 0.
                            int columns = dbData.ColumnCount;
                            List<String> alreadyAdded = new List<string>();

                            foreach (IDataLayerReaderRow row in dbData.Rows)
                            {
                                string first = row.GetValueAsString(0);

                                // Keys are compared case-insensitively and the first row wins:
                                // rows ("A", "x") and ("a", "y") give only A mapped to x. The same
                                // check keeps Dictionary.Add from throwing on a repeated key.
                                if (!alreadyAdded.Contains(first.ToUpperInvariant()))
                                {
                                    validValues.Add(first, row.GetValueAsString(columns == 1 ? 0 : 1));
                                    alreadyAdded.Add(first.ToUpperInvariant());
                                }
                            }
                        } finally
                        {
                            // The reader is closed even when reading a row throws.
                            dbData.Close();
                        }
                    } else
                    {
                                    #region huuuuuge switch

                        // A trailing _ENTRY only tells later reads to use the "P" source, so it is
                        // removed here and OINV_ENTRY gets the same settings as OINV. The source
                        // returned for storage in "S" keeps the suffix.
                        string srctleaned = source;
                        if (source.EndsWith(EntrySuffix))
                        {
                            srctleaned = source.Replace(EntrySuffix, string.Empty);
                        }

                        // Matching ignores case. The first three groups only change the data type.
                        // Table names either set a length, an object type and the field a
                        // choose-from-list fills, or load a fixed list of valid values that turns
                        // the variable into a combo box. An unknown source keeps the defaults and
                        // becomes a plain long-text field.
                        switch (srctleaned.ToUpperInvariant())
                        {
                            // INTEGER and INT share a case and give a short number field.
                            case "INTEGER":
                            case "INT":
                                type = BoDataType.dt_SHORT_NUMBER;
                                break;
                            case "NUMBER":
                                type = BoDataType.dt_RATE;
                                break;
                            case "DATE":
                                type = BoDataType.dt_DATE;
                                break;
                            // Object-table cases set the length of the value field, the object
                            // type string handed to the linked button and choose-from-list, and
                            // the column that the choose-from-list returns. SetChooseFromList and
                            // ActivateLinkedButton later switch on these same object type strings.
                            case "OCRD":
                                dataTypeLenght = 15;
                                objectType = 2.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "CardCode";
                                break;
                            case "OCPN":
                                dataTypeLenght = 20;
                                objectType = 1320000012.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "CpnNo";
                                break;
                            case "OITM":
                                    dataTypeLenght = 20;
                                    objectType = 4.ToString(CultureInfo.InvariantCulture);
                                    objectTypeFieldName = "ItemCode";
                                break;
                            case "OWHS":
                                dataTypeLenght = 8;
                                objectType = 64.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "WhsCode";
                                break;
                            case "OOPR":
                                dataTypeLenght = 8;
                                objectType = 97.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "OpprId";
                                break;
                            case "OACT":
                                dataTypeLenght = 15;
                                objectType = 1.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "AcctCode";
                                break;
                            case "OCLG":
                                dataTypeLenght = 8;
                                objectType = 33.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "ClgCode";
                                break;
                            case "OHEM":
                                dataTypeLenght = 8;
                                objectType = 171.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "EmpId";
                                break;
                            case "OPKL":
                                dataTypeLenght = 8;
                                objectType = 156.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "AbsEntry";
                                break;
                            case "OINS":
                                dataTypeLenght = 8;
                                objectType = 176.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "insID";
                                break;
                            case "OSCL":
                                dataTypeLenght = 8;
                                objectType = 191.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "callID";
                                break;
                            case "OCTR":
                                dataTypeLenght = 8;
                                objectType = 190.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "ContractID";
                                break;
                            case "OSLT":
                                dataTypeLenght = 8;
                                objectType = 189.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "SltCode";
                                break;
                            case "OJDT":
                            case "OJDT_ENTRY":
                                dataTypeLenght = 20;
                                objectType = 30.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "Number";
                                break;
                            // Document tables share one case: the object type is looked up from
                            // the table name, and the user picks by DocNum, which is what the edit
                            // text then shows.
                            case "OQUT":
                            case "ORDR":
                            case "ODLN":
                            case "ORDN":
                            case "OINV":
                            case "ORIN":
                            case "ODPI":
                            case "OPQT":
                            case "OPOR":
                            case "OPDN":
                            case "ORPD":
                            case "OPCH":
                            case "ORPC":
                            case "ODPO":
                                dataTypeLenght = 20;
                                objectType = ObjectType.GetFromTable(srctleaned);
                                objectTypeFieldName = "DocNum";
                                break;
                            // These tables have their object type written out; 24, 46, 59, 60 and
                            // 202 are the strings ActivateLinkedButton handles with dedicated
                            // lookups.
                            case "ORCT":
                                dataTypeLenght = 20;
                                objectType = 24.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "DocNum";
                                break;
                            case "OVPM":
                                dataTypeLenght = 20;
                                objectType = 46.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "DocNum";
                                break;
                            case "OIGN":
                                dataTypeLenght = 20;
                                objectType = 59.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "DocNum";
                                break;
                            case "OIGE":
                                dataTypeLenght = 20;
                                objectType = 60.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "DocNum";
                                break;
                            case "OWOR":
                                dataTypeLenght = 20;
                                objectType = 202.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "DocNum";
                                break;
                            case "OPRJ":
                                dataTypeLenght = 20;
                                objectType = 63.ToString(CultureInfo.InvariantCulture);
                                objectTypeFieldName = "PrjCode";
                                break;
                            // List cases take their valid values from Common and keep the
                            // long-text data type; CreateInputVarEx then shows a combo box preset
                            // to the first key.
                            case "OITB":
                                dataTypeLenght = 20;
                                validValues = Common.ItemGroups;
                                break;
                            case "OSLP":
                                dataTypeLenght = 20;
                                validValues = Common.SalesEmployees;
                                break;
                            case "OSHP":
                                dataTypeLenght = 20;
                                validValues = Common.ShippingTypes;
                                break;
                            case "OCLT":
                                dataTypeLenght = 20;
                                validValues = Common.ActivityTypes;
                                break;
                            case "OCRG":
                                dataTypeLenght = 20;
                                validValues = Common.BpGroups;
                                break;
                            case "OCRG_C":
                                dataTypeLenght = 20;
                                validValues = Common.BpCustomerGroups;
                                break;
                            case "OCRG_S":
                                dataTypeLenght = 20;
                                validValues = Common.BpSupplierGroups;
                                break;
                            case "OBPP":
                                dataTypeLenght = 20;
                                validValues = Common.BpPriorities;
                                break;
                            case "OBGD":
                                dataTypeLenght = 20;
                                validValues = Common.BudgetDistributionMethods;
                                break;
                            case "OCRY":
                                dataTypeLenght = 20;
                                validValues = Common.Countries;
                                break;
                            case "OCRN":
                                dataTypeLenght = 20;
                                validValues = Common.Currencies;
                                break;
                            case "OARG":
                                dataTypeLenght = 20;
                                validValues = Common.CustomsGroups;
                                break;
                            case "OOCR":
                                dataTypeLenght = 20;
                                validValues = Common.DistributionRules;
                                break;
                            case "ODUT":
                                dataTypeLenght = 20;
                                validValues = Common.DunningTerms;
                                break;
                            case "OEXD":
                                dataTypeLenght = 20;
                                validValues = Common.Freight;
                                break;
                            case "OHLD":
                                dataTypeLenght = 20;
                                validValues = Common.Holidays;
                                break;
                            case "OIDC":
                                dataTypeLenght = 20;
                                validValues = Common.Indicators;
                                break;
                            case "OCYC":
                                dataTypeLenght = 20;
                                validValues = Common.InventoryCycles;
                                break;
                            case "OLNG":
                                dataTypeLenght = 20;
                                validValues = Common.Languages;
                                break;
                            case "OLGT":
                                dataTypeLenght = 20;
                                validValues = Common.LengthAndWidthUoM;
                                break;
                            case "OMRC":
                                dataTypeLenght = 20;
                                validValues = Common.Manufacturers;
                                break;
                            case "OPYM":
                                dataTypeLenght = 20;
                                validValues = Common.PaymentMethods;
                                break;
                            case "OPYM_IN":
                                dataTypeLenght = 20;
                                validValues = Common.PaymentMethodsIn;
                                break;
                            case "OPYM_OUT":
                                dataTypeLenght = 20;
                                validValues = Common.PaymentMethodsOut;
                                break;
                            case "OCTG":
                                dataTypeLenght = 20;
                                validValues = Common.PaymentTerms;
                                break;
                            case "OPLN":
                                dataTypeLenght = 20;
                                validValues = Common.Pricelists;
                                break;
                            case "OTER":
                                dataTypeLenght = 20;
                                validValues = Common.Territories;
                                break;
                            case "OUSR":
                                dataTypeLenght = 20;
                                validValues = Common.Users;
                                break;
                            case "OWGT":
                                dataTypeLenght = 20;
                                validValues = Common.WeightUoM;
                                break;
                            // YES_NO and NO_YES load separate lists from Common, and the first key
                            // of the chosen list becomes the preset value.
                            case "YES_NO":
                                dataTypeLenght = 20;
                                validValues = Common.YesNo;
                                break;
                            case "NO_YES":
                                dataTypeLenght = 20;
                                validValues = Common.NoYes;
                                break;

                    }
                                    #endregion
                    }
                }
            }

            // The source is returned with any _ENTRY suffix intact, and CreateInputVarEx stores it
            // in the "S" source for GetSource.
            return new InputVariableDataObject(type, dataTypeLenght, description, objectType, objectTypeFieldName, validValues, source);
        }

        #endregion

        #region Handle item events

        /// <summary>
        /// Routes item events from the variables form. A choose-from-list result on any of the
        /// twenty edit fields goes to SetChooseFromList, and a linked button press in the before
        /// phase goes to ActivateLinkedButton with the edit field of the same number. At most one
        /// branch runs per event, and events for other items pass through untouched. The caller
        /// must forward the form's item events here for the pickers and links to work.
        /// </summary>
        public static void HandleItemEvents(B1ItemEvent pVal, B1Form eventForm)
        {
            #region Choose from list

            if (pVal.IsChooseFromList(EditText.Var0, ChooseFromList.Var0) ||
                pVal.IsChooseFromList(EditText.Var1, ChooseFromList.Var1) ||
                pVal.IsChooseFromList(EditText.Var2, ChooseFromList.Var2) ||
                pVal.IsChooseFromList(EditText.Var3, ChooseFromList.Var3) ||
                pVal.IsChooseFromList(EditText.Var4, ChooseFromList.Var4) || 
                pVal.IsChooseFromList(EditText.Var5, ChooseFromList.Var5) ||
                pVal.IsChooseFromList(EditText.Var6, ChooseFromList.Var6) ||
                pVal.IsChooseFromList(EditText.Var7, ChooseFromList.Var7) ||
                pVal.IsChooseFromList(EditText.Var8, ChooseFromList.Var8) ||
                pVal.IsChooseFromList(EditText.Var9, ChooseFromList.Var9) || 
                pVal.IsChooseFromList(EditText.Var10, ChooseFromList.Var10) ||
                pVal.IsChooseFromList(EditText.Var11, ChooseFromList.Var11) ||
                pVal.IsChooseFromList(EditText.Var12, ChooseFromList.Var12) ||
                pVal.IsChooseFromList(EditText.Var13, ChooseFromList.Var13) ||
                pVal.IsChooseFromList(EditText.Var14, ChooseFromList.Var14) || 
                pVal.IsChooseFromList(EditText.Var15, ChooseFromList.Var15) ||
                pVal.IsChooseFromList(EditText.Var16, ChooseFromList.Var16) ||
                pVal.IsChooseFromList(EditText.Var17, ChooseFromList.Var17) ||
                pVal.IsChooseFromList(EditText.Var18, ChooseFromList.Var18) ||
                pVal.IsChooseFromList(EditText.Var19, ChooseFromList.Var19))
                {
                    // SetChooseFromList finds the field that fired from the event's item UID, so
                    // one call serves all twenty pairs.
                    SetChooseFromList(pVal, eventForm);
            }

            #endregion

            #region Linked button

            else if (pVal.IsItemPressed(LinkedButton.Var0, EventState.Before))
            {
                // Handling the before phase lets ActivateLinkedButton cancel the default link
                // action by setting BubbleEvent to false.
                ActivateLinkedButton(pVal, eventForm, EditText.Var0);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var1, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var1);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var2, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var2);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var3, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var3);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var4, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var4);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var5, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var5);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var6, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var6);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var7, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var7);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var8, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var8);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var9, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var9);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var10, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var10);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var11, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var11);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var12, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var12);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var13, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var13);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var14, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var14);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var15, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var15);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var16, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var16);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var17, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var17);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var18, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var18);
            }
            else if (pVal.IsItemPressed(LinkedButton.Var19, EventState.Before))
            {
                ActivateLinkedButton(pVal, eventForm, EditText.Var19);
            }

            #endregion
        }

        private static void SetChooseFromList(B1ItemEvent pVal, B1Form eventForm)
        {
            // The edit that raised the event, the object type of its choose-from-list and the UID
            // of the user data source the edit is bound to are read first; the "P" companion name
            // is derived from that bound UID.
            B1EditText editTextItem = eventForm.EditTexts[pVal.ItemUID];
            string objectTypeString = eventForm.ChooseFromLists[pVal.ChooseFromListUID].ObjectType;
            string sourceUid = editTextItem.InnerEditText.DataBind.Alias;

            // Only the first selected row is used. For the document types listed, the field shows
            // DocNum while the "P" source gets DocEntry; for 30 it shows Number and stores
            // TransId; any other type writes the first column into both. GetVarDataString later
            // picks between the two when the source ends with _ENTRY.
            switch (objectTypeString)
            {
                case "14":
                case "15":
                case "203":
                case "13":
                case "17":
                case "23":
                case "16":
                case "19":
                case "204":
                case "20":
                case "18":
                case "22":
                case "540000006":
                case "21":
                case "24":
                case "46":
                case "59":
                case "60":
                case "202":
                    editTextItem.SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("DocNum", 0));
                    eventForm.UserDatasources[CreateRelatedUserDataSource(sourceUid, RelatedUserDataSourceTypes.Entry)].ValueAsString = pVal.SelectedObjects.GetValueAsString("DocEntry", 0);
                    break;

                case "30":
                    editTextItem.SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Number", 0));
                    eventForm.UserDatasources[CreateRelatedUserDataSource(sourceUid, RelatedUserDataSourceTypes.Entry)].ValueAsString = pVal.SelectedObjects.GetValueAsString("TransId", 0);
                    break;

                default:
                    editTextItem.SetDatasourceValue(pVal.SelectedObjects.GetValueAsString(0, 0));
                    eventForm.UserDatasources[CreateRelatedUserDataSource(sourceUid, RelatedUserDataSourceTypes.Entry)].ValueAsString = pVal.SelectedObjects.GetValueAsString(0, 0);
                    break;
            }
        }

        private static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm, string editUid)
        {
            // Acts only when the edit has a choose-from-list, which CreateInputVarEx adds only for
            // object-table sources; otherwise the press continues unhandled.
            string chooseFromListUid = eventForm.EditTexts[editUid].ChooseFromListUid;

            if (!string.IsNullOrEmpty(chooseFromListUid))
            {
                string objectTypeString = eventForm.ChooseFromLists[chooseFromListUid].ObjectType;
                // The field holds the displayed number, such as a DocNum, so each case converts it
                // to the internal key before opening the form.
                string value = eventForm.EditTexts[editUid].ValueAsString;

                // Types without a case fall through with BubbleEvent unchanged, so the standard
                // handling of the press goes ahead.
                switch (objectTypeString)
                {
                    case "14":
                    case "15":
                    case "203":
                    case "13":
                    case "17":
                    case "23":
                    case "16":
                    case "19":
                    case "204":
                    case "20":
                    case "18":
                    case "540000006":
                    case "22":
                    case "21":
                        // The object type string is also the numeric value of the BoObjectTypes
                        // member to search, so one string both picks the document kind and names
                        // the form to open. Setting BubbleEvent to false stops further handling of
                        // the press once the form is opened.
                        Connection.SboApplication.OpenForm(objectTypeString, SBO.DI.B1BusinessObjects.Documents.GetDocEntryFromDocNumber((BoObjectTypes)Convert.ToInt32(objectTypeString), value));
                        pVal.BubbleEvent = false;
                        break;

                    case "30":
                        // Convert.ToInt32 throws on a non-numeric value, so an empty field is skipped.
                        if (string.IsNullOrEmpty(value))
                        {
                            break;
                        }
                        Connection.SboApplication.OpenForm(objectTypeString, SBO.DI.B1BusinessObjects.JournalEntries.GetDocEntryFromDocNum(Convert.ToInt32(value)));
                        pVal.BubbleEvent = false;
                        break;

                    case "24":
                        // Incoming and vendor payments, inventory entries and inventory exits use
                        // their own lookups with an explicit object type, and each cancels the
                        // press in the same way.
                        Connection.SboApplication.OpenForm(objectTypeString, SBO.DI.B1BusinessObjects.Payments.GetDocEntryFromDocNumber(BoObjectTypes.oIncomingPayments, value));
                        pVal.BubbleEvent = false;
                        break;

                    case "46":
                        Connection.SboApplication.OpenForm(objectTypeString, SBO.DI.B1BusinessObjects.Payments.GetDocEntryFromDocNumber(BoObjectTypes.oVendorPayments, value));
                        pVal.BubbleEvent = false;
                        break;

                    case "59":
                        Connection.SboApplication.OpenForm(objectTypeString, SBO.DI.B1BusinessObjects.Documents.GetDocEntryFromDocNumber(BoObjectTypes.oInventoryGenEntry, value));
                        pVal.BubbleEvent = false;
                        break;

                    case "60":
                        Connection.SboApplication.OpenForm(objectTypeString, SBO.DI.B1BusinessObjects.Documents.GetDocEntryFromDocNumber(BoObjectTypes.oInventoryGenExit, value));
                        pVal.BubbleEvent = false;
                        break;

                    case "202":
                        // Production orders also convert the number with Convert.ToInt32, so an
                        // empty field leaves the press uncancelled.
                        if (string.IsNullOrEmpty(value))
                        {
                            break;
                        }
                        Connection.SboApplication.OpenForm(objectTypeString, SBO.DI.B1BusinessObjects.ProductionOrders.GetDocEntryFromDocNum(Convert.ToInt32(value)));
                        pVal.BubbleEvent = false;
                        break;
                }
            }
        }

        #endregion
    }
}
