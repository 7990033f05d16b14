/*
 * Builds and runs a floating wizard form that composes one macro command line and hands it to an
 * open ConfigurationForm. The static OpenForm loads or designs the form, fills every combo box,
 * records the parent form's UID and shows the pane of the requested command. EventItem then copies
 * combo picks into editable fields and drafts a comment, and SwitchCommand swaps panes when the
 * command changes. Pressing Insert makes InsertCommand read the current pane's user data sources,
 * format the command text and call the parent's InsertCommand. All state lives in the form's user
 * data sources, keyed by the UID constants below.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.Macro.Control;
using UniversalFunctions.Functions.Macro.Model;
using UniversalFunctions.Model;
using UniversalFunctions.View;

namespace UniversalFunctions.Functions.Macro.View
{
	/// <summary>
	/// Apart from the constructor, EventItem and ShowHelp, every member is static and works only on
	/// the B1Form passed to it. The class declares no instance fields, so any number of open wizard
	/// forms share one adapter without sharing values; each form keeps its inputs in its own user
	/// data sources.
	/// </summary>
	public class MacroWizardForm : ModuleFormAdapter
	{
		#region Constants and fields
		#region Form constants
		/// <summary>
		/// Base height of the form in pixels. DesignForm creates the form with it. SwitchCommand
		/// and OpenForm reset Height to it before adding CommandData.HeightToIncrease, so switching
		/// from a tall pane back to a short one shrinks the form again instead of letting the
		/// increases pile up.
		/// </summary>
		private const int OriginalHeight = 195;
		/// <summary>
		/// The form type string is used in three places. The constructor assigns it to
		/// DefinedFormType, EventItem compares it with FormTypeEx to ignore events of other forms,
		/// and DesignForm passes it to B1Form.GetFromXml and to the B1Form constructor, so a saved
		/// layout and a newly built form share one key.
		/// </summary>
		public const string FormType  = "BOY_41_MAC_WIZ";
		
		#region Userdatasource
		/// <summary>
		/// UIDs of the user data sources that hold every value the wizard edits. In most panes an
		/// entry ending in Common backs a combo box of preset choices, and the matching entry
		/// without the suffix backs the free text field whose content InsertCommand formats, so the
		/// user can pick a preset and then change it. Command, Description, Comment and
		/// ParentFormUid are shared by all panes.
		/// </summary>
		struct Userdatasource
		{
			/// <summary>
			/// OpenForm writes parentForm.UniqueID here. InsertCommand reads it to find the
			/// ConfigurationForm that receives the result and does nothing if no form with that UID
			/// is open any more.
			/// </summary>
			public const string ParentFormUid = "BOY_13";
			/// <summary>
			/// Bound to the command combo. SwitchCommand reads it as text, so a value starting with
			/// "X" is caught before any integer conversion, while InsertCommand and the combo
			/// handlers read it as an integer and cast it to MacroCommandSyntax.
			/// </summary>
			public const string Command = "BOY_14";
			public const string Description = "BOY_15";
			/// <summary>
			/// Comment text that follows the command on the inserted line. Several combo handlers
			/// overwrite it with a suggestion built from the command keyword and the picked
			/// description, and InsertCommand makes it start with exactly one "//" unless it is
			/// empty.
			/// </summary>
			public const string Comment = "BOY_16";
			
			public struct MenuUidPane
			{
				public const string MenuUid = "BOY_19";
				public const string MenuUidCommon = "BOY_21";
			}
			public struct ItemColPane
			{
				public const string ItemUid = "BOY_22";
				public const string ItemUidCommon = "BOY_23";
				public const string ColUid = "BOY_27";
				public const string ColUidCommon = "BOY_28";
			}
			public struct ClickPane
			{
				public const string ItemUid = "BOY_U1";
				public const string ItemUidCommon = "BOY_U2";
				public const string ColUid = "BOY_U3";
				public const string ColUidCommon = "BOY_U4";
				/// <summary>
				/// Optional click modifier, bound straight to its combo with no separate edit
				/// field. When it is not empty, InsertCommand appends "|" and the modifier inside
				/// the parentheses, e.g. K($[$38.1.0]|M); for keyword K, item 38, column 1 and
				/// modifier M.
				/// </summary>
				public const string Modifier = "BOY_U5";
			}
			public struct ColorPane
			{
				public const string ItemUid = "BOY_67";
				public const string ColUid = "BOY_68";
				public const string Color = "BOY_69";
				public const string ItemUidCommon = "BOY_70";
				public const string ColUidCommon = "BOY_71";
				public const string ColorCommon = "BOY_72";
			}
			public struct SleepPane
			{
				/// <summary>
				/// Numeric source. OpenForm presets it to 1, and InsertCommand writes the Sleep
				/// argument only when the value is above zero, so 0 or a negative number leaves the
				/// raw command description.
				/// </summary>
				public const string SecondsToSleep = "BOY_35";
			}
			public struct StatusBar
			{
				public const string Message = "BOY_40";
				/// <summary>
				/// One-character source, bound to the status bar type combo. InsertCommand writes
				/// it after the message and a "|" even when it is empty.
				/// </summary>
				public const string Type = "BOY_41";
			}
			public struct MessageBox
			{
				public const string Message = "BOY_44";
			}
			public struct UserQuery
			{
				/// <summary>
				/// Numeric source bound directly to the user query combo, so the picked value is
				/// stored here with no copying step. InsertCommand treats 0 as nothing chosen and
				/// keeps the raw command description.
				/// </summary>
				public const string UserQueryId = "BOY_47";
			}
			public struct SetFormTitle
			{
				public const string NewTitle = "BOY_50";
			}
			public struct SetPaneLevel
			{
				/// <summary>
				/// Numeric source. InsertCommand treats 0 as not filled in; any other value,
				/// negative ones included, becomes the single argument.
				/// </summary>
				public const string NewPaneLevel = "BOY_53";
			}
			public struct SendKeys
			{
				public const string KeysToSend = "BOY_55";
				/// <summary>
				/// Holds the picked CommonSendKeys entry as a number. EventItem maps two of its
				/// values to fixed key strings in KeysToSend, and KeysToSend is what InsertCommand
				/// actually writes.
				/// </summary>
				public const string KeysToSendCommon = "BOY_56";
			}
			public struct UserdefinedTable
			{
				public const string UserTable = "BOY_144";
				public const string UserTableCommon = "BOY_145";
			}
			public struct Transfer
			{
				/// <summary>
				/// Source and Target must both be non-empty for InsertCommand to write the
				/// Source|Target pair. Otherwise the raw command description is inserted.
				/// </summary>
				public const string Source = "BOY_83";
				public const string Target = "BOY_84";
				public const string SourceCommon = "BOY_85";
				public const string TargetCommon = "BOY_86";
			}
			public struct Set
			{
				/// <summary>
				/// Set pane sources. Item and ValueToSet are required, and Col and Type fall back
				/// to "0". Type fills the third slot of the $[$item.col.type] reference, which
				/// every other pane fixes at 0.
				/// </summary>
				public const string Item = "BOY_98";
				public const string ItemCommon = "BOY_99";
				public const string Col = "BOY_100";
				public const string ColCommon = "BOY_101";
				public const string Type = "BOY_102";
				public const string TypeCommon = "BOY_103";
				public const string ValueToSet = "BOY_104";
			}
			public struct Prompt
			{
				/// <summary>
				/// Prompt pane sources. Question and Uf1 are required. The three button captions
				/// and Uf2 and Uf3 are optional and decide how many arguments the Prompt command
				/// gets, following the branch chain in InsertCommand.
				/// </summary>
				public const string Question = "BOY_119";
				public const string Uf1 = "BOY_120";
				public const string Uf2 = "BOY_121";
				public const string Uf3 = "BOY_122";
				/// <summary>
				/// Button captions. DesignForm limits each to 30 characters, against 254 for the
				/// question.
				/// </summary>
				public const string B1 = "BOY_123";
				public const string B2 = "BOY_124";
				public const string B3 = "BOY_125";
			}
			/// <summary>
			/// Item is optional, and Timeout only counts when Item is set. Unlike the item combos
			/// of the other panes, the pick here is copied into Item as the raw combo value,
			/// without prefix removal.
			/// </summary>
			public struct AutoPressNextPopup
			{
				public const string ItemCommon = "BOY_129";
				public const string Item = "BOY_130";
				public const string Timeout = "BOY_131";
			}
			public struct UfPane
			{
				/// <summary>
				/// UID of a universal function. A Tab in its edit field opens the custom
				/// choose-from-list when no function with that UID exists, and the linked button
				/// passes the UID to ConfigurationForm.OpenForm.
				/// </summary>
				public const string Uf = "BOY_75";
			}
			public struct ExecuteSql
			{
				/// <summary>
				/// Long text source. The SQL is written between the parentheses exactly as typed,
				/// as the only argument.
				/// </summary>
				public const string Sql = "BOY_137";
			}
			public struct B1PrintAndDelivery
			{
				/// <summary>
				/// Shown with the label "number" and an edit field captioned "code". It and Type
				/// must both be filled for the command to get arguments.
				/// </summary>
				public const string ConfigurationToLaunch = "BOY_194";
				public const string Type = "BOY_195";
			}
			public struct DefaultForms
			{
				/// <summary>
				/// Only free text fills this source; no combo backs it. A non-empty value becomes
				/// the single argument of ActivateWithDefaultForm.
				/// </summary>
				public const string DefaultForm = "BOY_200";
			}
			public struct WriteToEventLog
			{
				/// <summary>
				/// The message is written without any emptiness check. Type, one character wide, is
				/// appended after "|" only when set.
				/// </summary>
				public const string Message = "BOY_201";
				public const string Type = "BOY_202";
			}
			public struct OpenForm
			{
				/// <summary>
				/// ObjectTypeCommon backs the object type combo, and ObjectType backs the editable
				/// field that receives the pick with prefixes removed. PrimaryKey is long text and
				/// must be filled together with ObjectType.
				/// </summary>
				public const string ObjectType = "BOY_U6";
				public const string ObjectTypeCommon = "BOY_U7";
				public const string PrimaryKey = "BOY_U8";
			}
			public struct Sort
			{
				/// <summary>
				/// SortType has no separate Common source. The sorting combo writes straight into
				/// it, OpenForm presets it to "ASC", and InsertCommand falls back to "ASC" when it
				/// is empty.
				/// </summary>
				public const string SortType = "BOY_210";
				public const string ItemCommon = "BOY_214";
				public const string ColCommon = "BOY_215";
				public const string Item = "BOY_220";
				public const string Col = "BOY_221";
			}
		}
		#endregion
		
		#region EditText
		/// <summary>
		/// UIDs of the edit text items. Each is bound to the Userdatasource entry of the same pane,
		/// usually the one without the Common suffix. EventItem compares pVal.ItemUID with the UF
		/// entries to catch Tab key presses.
		/// </summary>
		struct EditText
		{
			public const string Description = "BOY_9";
			public const string Comment = "BOY_10";
			
			public struct ItemColPane
			{
				public const string ItemUid = "BOY_26";
				public const string ColUid = "BOY_32";
			}
			public struct ClickPane
			{
				public const string ItemUid = "BOY_E1";
				public const string ColUid = "BOY_E2";
			}
			public struct ColorPane
			{
				public const string ItemUid = "BOY_58";
				public const string ColUid = "BOY_59";
				public const string Color = "BOY_60";
			}
			public struct MenuUidPane
			{
				public const string MenuUid = "BOY_20";
			}
			public struct SleepPane
			{
				public const string SecondsToSleep = "BOY_34";
			}
			public struct StatusBar
			{
				public const string Message = "BOY_38";
			}
			public struct MessageBox
			{
				public const string Message = "BOY_43";
			}
			public struct Transfer
			{
				public const string Source = "BOY_79";
				public const string Target = "BOY_80";
			}
			public struct Set
			{
				public const string Item = "BOY_91";
				public const string Col = "BOY_92";
				public const string Type = "BOY_93";
				public const string ValueToSet = "BOY_94";
			}
			public struct SetFormTitle
			{
				public const string NewTitle = "BOY_49";
			}
			public struct SetPaneLevel
			{
				public const string NewPaneLevel = "BOY_52";
			}
			public struct SendKeys
			{
				public const string KeysToSend = "BOY_55";
			}
			public struct UserdefinedTable
			{
				public const string UserTable = "BOY_142";
			}
			public struct Prompt
			{
				public const string Question = "BOY_112";
				public const string Uf1 = "BOY_113";
				public const string Uf2 = "BOY_114";
				public const string Uf3 = "BOY_115";
				public const string B1 = "BOY_116";
				public const string B2 = "BOY_117";
				public const string B3 = "BOY_118";
			}
			public struct AutoPressNextPopup
			{
				public const string Item = "BOY_134";
				public const string Timeout = "BOY_135";
			}
			public struct UfPane
			{
				public const string Uf = "BOY_74";
			}
			public struct ExecuteSql
			{
				public const string Sql = "BOY_138";
			}
			public struct DefaultForms
			{
				public const string DefaultForm = "BOY_204";
			}
			public struct B1PrintAndDelivery
			{
				public const string ConfigurationToLaunch = "BOY_192";
			}
			public struct WriteToEventLog
			{
				public const string Message = "BOY_207";
			}
			public struct OpenForm
			{
				/// <summary>
				/// This edit field is bound to Userdatasource.OpenForm.ObjectType, so the user can
				/// also type an object type the combo does not offer.
				/// </summary>
				public const string FormUid = "BOY_E3";
				public const string PrimaryKey = "BOY_E4";
			}
			public struct Sort
			{
				public const string Item = "BOY_218";
				public const string Col = "BOY_219";
			}
		}
		#endregion
		
		#region ComboBox
		/// <summary>
		/// UIDs of the combo boxes. Command picks the macro command. Most of the others are bound
		/// to a Common source and watched by EventItem. StatusBar.Type, WriteToEventLog.Type,
		/// B1PrintAndDelivery.Type, Sort.SortType, ClickPane.Modifier and UserQuery.UserQueryId are
		/// bound straight to the source that InsertCommand reads.
		/// </summary>
		struct ComboBox
		{
			public const string Command = "BOY_8";
			
			public struct MenuUid
			{
				public const string MenuUidCommon = "BOY_18";
			}
			public struct ItemColPane
			{
				public const string ItemUidCommon = "BOY_25";
				public const string ColUidCommon = "BOY_31";
			}
			public struct ClickPane
			{
				public const string ItemUidCommon = "BOY_CB1";
				public const string ColUidCommon = "BOY_CB2";
				public const string Modifier = "BOY_CB3";
			}
			public struct ColorPane
			{
				public const string ItemUidCommon = "BOY_61";
				public const string ColUidCommon = "BOY_62";
				public const string ColorCommon = "BOY_63";
			}
			public struct StatusBar
			{
				public const string Type = "BOY_39";
			}
			public struct UserQuery
			{
				public const string UserQueryId = "BOY_46";
			}
			public struct SendKeys
			{
				public const string KeysToSendCommon = "BOY_57";
			}
			public struct UserDefinedTable
			{
				public const string UserTableCommon = "BOY_143";
			}
			public struct Transfer
			{
				public const string SourceCommon = "BOY_81";
				public const string TargetCommon = "BOY_82";
			}
			public struct Set
			{
				public const string ItemCommon = "BOY_95";
				public const string ColCommon = "BOY_96";
				public const string TypeCommon = "BOY_97";
			}
			public struct AutoPressNextPopup
			{
				public const string ItemCommon = "BOY_136";
			}
			public struct B1PrintAndDelivery
			{
				public const string Type = "BOY_193";
			}
			public struct WriteToEventLog
			{
				public const string Type = "BOY_208";
			}
			public struct OpenForm
			{
				public const string ObjectType = "BOY_CB4";
			}
			public struct Sort
			{
				public const string SortType = "BOY_211";
				public const string ItemCommon = "BOY_212";
				public const string ColCommon = "BOY_213";
			}
		}
		#endregion
		
		#region LinkedButton
		/// <summary>
		/// Linked buttons placed beside the UF fields of the UF pane and the Prompt pane. Pressing
		/// one passes the UID in the neighbouring field to ConfigurationForm.OpenForm.
		/// </summary>
		struct LinkedButton
		{
			public struct UfPane
			{
				public const string Uf = "BOY_76";
			}
			public struct Prompt
			{
				public const string Uf1 = "BOY_126";
				public const string Uf2 = "BOY_127";
				public const string Uf3 = "BOY_128";
			}
		}
		#endregion
		
		#region StaticText
		/// <summary>
		/// Label UIDs. RepositionBottomPart moves the Comment label. NoArgumentsNeeded and
		/// FillOutArgumentsManually are the only items DesignForm puts on their panes.
		/// </summary>
		struct StaticText
		{
			public const string Command = "BOY_6";
			public const string Description = "BOY_2";
			public const string Arguments = "BOY_3";
			public const string NoArgumentsNeeded = "BOY_4";
			public const string Comment = "BOY_5";
			public const string FillOutArgumentsManually = "BOY_196";

			public struct MenuUidPane
			{
				public const string MenuUid = "BOY_17";
			}
			public struct ItemColPane
			{
				public const string ItemUid = "BOY_24";
				public const string ColUid = "BOY_30";
			}
			public struct ClickPane
			{
				public const string ItemUid = "BOY_S1";
				public const string ColUid = "BOY_S2";
				public const string Modifier = "BOY_S3";
			}
			public struct ColorPane
			{
				public const string ItemUid = "BOY_64";
				public const string ColUid = "BOY_65";
				public const string Color = "BOY_66";
			}
			public struct SleepPane
			{
				public const string SecondsToSleep = "BOY_33";
			}
			public struct StatusBar
			{
				public const string Message = "BOY_36";
				public const string Type = "BOY_37";
			}
			public struct MessageBox
			{
				public const string Message = "BOY_42";
			}
			public struct UserQuery
			{
				public const string UserQueryId = "BOY_45";
			}
			public struct SetFormTitle
			{
				public const string NewTitle = "BOY_48";
			}
			public struct SetPaneLevel
			{
				public const string NewPaneLevel = "BOY_51";
			}
			public struct SendKeys
			{
				public const string KeysToSend = "BOY_54";
			}
			public struct UserdefinedTable
			{
				public const string UserTable = "BOY_141";
			}
			public struct Transfer
			{
				public const string Source = "BOY_77";
				public const string Target = "BOY_78";
			}
			public struct Set
			{
				public const string Item = "BOY_87";
				public const string Col = "BOY_88";
				public const string Type = "BOY_89";
				public const string ValueToSet = "BOY_90";
			}
			public struct Prompt
			{
				public const string Question = "BOY_105";
				public const string Uf1 = "BOY_106";
				public const string Uf2 = "BOY_107";
				public const string Uf3 = "BOY_108";
				public const string B1 = "BOY_109";
				public const string B2 = "BOY_110";
				public const string B3 = "BOY_111";
			}
			public struct AutoPressNextPopup
			{
				public const string Item = "BOY_132";
				public const string Timeout = "BOY_133";
			}
			public struct UfPane
			{
				public const string Uf = "BOY_73";
			}
			public struct ExecuteSql
			{
				public const string Sql = "BOY_139";
				public const string Warning = "BOY_140";
			}
			public struct DefaultForms
			{
				public const string DefaultForm = "BOY_203";
			}
			public struct B1PrintAndDelivery
			{
				public const string ConfigurationToLaunch = "BOY_190";
				public const string Type = "BOY_191";
			}
			public struct WriteToEventLog
			{
				public const string Message = "BOY_205";
				public const string Type = "BOY_206";
			}
			public struct OpenForm
			{
				public const string FormUid = "BOY_S4";
				public const string PrimaryKey = "BOY_S5";
			}
			public struct Sort
			{
				public const string Item = "BOY_216";
				public const string Col = "BOY_217";
				public const string Sorting = "BOY_222";
			}
		}
		#endregion
		#endregion
		
		#region Panelevel
		/// <summary>
		/// Pane numbers passed to AddToPane in DesignForm. Setting the form's PaneLevel to one of
		/// them shows that pane's items, and in SAP Business One items outside any pane stay
		/// visible on every level. The numbers are not consecutive. SwitchCommand sets
		/// NoArgumentsNeeded directly; other panes are chosen through CommandData.Panelevel.
		/// </summary>
		public struct Panelevel
		{
			public const int MenuUid = 1;
			public const int ItemCol = 2;
			public const int Sleep = 3;
			public const int StatusBar = 4;
			public const int MessageBox = 5;
			public const int UserQuery = 6;
			public const int SetFormTitle = 7;
			public const int SetPaneLevel = 8;
			public const int SendKeys = 9;
			public const int Color = 10;
			public const int UfPane = 11;
			public const int Transfer = 12;
			public const int Set = 13;
			public const int Prompt = 14;
			public const int AutoPressNextPopup = 15;
			public const int ExecuteSql = 16;
			public const int UserTable = 17;
			public const int B1PrintAndDelivery = 20;
			/// <summary>
			/// The MassChange pane holds only the label telling the user to fill out the arguments
			/// by hand, because mass commands are inserted as a fixed template.
			/// </summary>
			public const int MassChange = 21;
			public const int DefaultForm = 22;
			public const int WriteToEventLog = 23;
			public const int SortColumn = 24;
			public const int Click = 25;
			public const int OpenForm = 26;
			/// <summary>
			/// Shown when the command value starts with "X". Only the no-arguments label is placed
			/// on it.
			/// </summary>
			public const int NoArgumentsNeeded = 500;
		}
		#endregion
		
		#region Button
		private struct Button
		{
			/// <summary>
			/// Added with AddOk. Pressing it runs InsertCommand, and SwitchCommand disables it
			/// while an "X" value is selected.
			/// </summary>
			public const string Insert = "BOY_1";
		}
		#endregion
		#endregion
		
		#region Constructor / Init
		/// <summary>
		/// Stores FormType in DefinedFormType, the same type string that EventItem filters on and
		/// that DesignForm loads and creates the form under.
		/// </summary>
		public MacroWizardForm(AddonData addonData) : base(addonData)
		{
			DefinedFormType = FormType;
		}
		#endregion
		
		#region Events
		/// <summary>
		/// Event: Item-Event.
		/// </summary>
		/// <param name="pVal"></param>
		/// <param name="eventForm"></param>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			// The base handler is called before the form type check, so it runs for events of
			// every form type this adapter receives.
			base.EventItem(pVal, eventForm);
			
			// Events from forms of another type stop here. Every branch below ends with return, so
			// at most one reaction runs for each event.
			if (pVal.FormTypeEx != FormType)
			{
				return;
			}
			
			// Picking another command rebuilds the visible pane. Values already typed on other
			// panes stay in their data sources and are ignored unless that pane's command is
			// chosen again.
			if (pVal.IsComboSelect(ComboBox.Command))
			{
				SwitchCommand(eventForm);
				return;
			}
			
			#region MenuUidPane
			if (pVal.IsComboSelect(ComboBox.MenuUid.MenuUidCommon))
			{
				// The command is read from the combo's bound source as an integer and turned into
				// its keyword, which starts the suggested comment. For example, keyword K and a
				// menu described as D give the comment "K D". Menu UIDs are copied unchanged,
				// while the item and column panes strip prefixes.
				var commandSyntax = (MacroCommandSyntax)eventForm.ComboBoxes[ComboBox.Command].GetDataSourceValueAsInteger();
				string menuUidDescription = eventForm.UserDatasources[Userdatasource.MenuUidPane.MenuUidCommon].ValueAsString;
				// The pick is copied into the free text field, which is the value InsertCommand
				// reads, so the user can still edit it before pressing Insert.
				eventForm.UserDatasources[Userdatasource.MenuUidPane.MenuUid].ValueAsString = menuUidDescription;
				eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = String.Format("{0} {1}", MacroWizardController.GetCommandKeywordFromMacroCommandSyntax(commandSyntax),
				                                                                                 eventForm.ComboBoxes[ComboBox.MenuUid.MenuUidCommon].SelectedDescription);
				return;
			}
			#endregion
			
			#region UserTablePane
			if (pVal.IsComboSelect(ComboBox.UserDefinedTable.UserTableCommon))
			{
				// Same pattern as the menu pane. The chosen table is copied unchanged into
				// UserTable, and the comment becomes the keyword plus the combo's description.
				var commandSyntax = (MacroCommandSyntax)eventForm.ComboBoxes[ComboBox.Command].GetDataSourceValueAsInteger();
				string userTableDescription = eventForm.UserDatasources[Userdatasource.UserdefinedTable.UserTableCommon].ValueAsString;
				eventForm.UserDatasources[Userdatasource.UserdefinedTable.UserTable].ValueAsString = userTableDescription;
				eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = String.Format("{0} {1}", MacroWizardController.GetCommandKeywordFromMacroCommandSyntax(commandSyntax),
				                                                                                 eventForm.ComboBoxes[ComboBox.UserDefinedTable.UserTableCommon].SelectedDescription);
				return;
			}
			#endregion
			
			#region ItemColPane
			if (pVal.IsComboSelect(ComboBox.ItemColPane.ItemUidCommon))
			{
				// The item combo's stored value passes through RemovePrefixes before it reaches
				// ItemUid. That way the field, and later the $[$item.col.0] reference, gets the
				// bare value without any of the controller's prefixes.
				var commandSyntax = (MacroCommandSyntax)eventForm.ComboBoxes[ComboBox.Command].GetDataSourceValueAsInteger();
				string itemUidDescription = eventForm.UserDatasources[Userdatasource.ItemColPane.ItemUidCommon].ValueAsString;
				eventForm.UserDatasources[Userdatasource.ItemColPane.ItemUid].ValueAsString = RemovePrefixes(itemUidDescription);
				eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = String.Format("{0} {1}", MacroWizardController.GetCommandKeywordFromMacroCommandSyntax(commandSyntax),
				                                                                                 eventForm.ComboBoxes[ComboBox.ItemColPane.ItemUidCommon].SelectedDescription);
				// When you select an Item, the Col part becomes obsolete
				eventForm.UserDatasources[Userdatasource.ItemColPane.ColUidCommon].ValueAsString = string.Empty;
				// Both the column combo source and the column field are cleared, so InsertCommand
				// falls back to column "0" unless a new column is picked after the item.
				eventForm.UserDatasources[Userdatasource.ItemColPane.ColUid].ValueAsString = string.Empty;
				return;
			}
			if (pVal.IsComboSelect(ComboBox.ItemColPane.ColUidCommon))
			{
				var commandSyntax = (MacroCommandSyntax)eventForm.ComboBoxes[ComboBox.Command].GetDataSourceValueAsInteger();
				string colUidDescription = eventForm.UserDatasources[Userdatasource.ItemColPane.ColUidCommon].ValueAsString;
				eventForm.UserDatasources[Userdatasource.ItemColPane.ColUid].ValueAsString = RemovePrefixes(colUidDescription);
				eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = String.Format("{0} {1} > {2}", MacroWizardController.GetCommandKeywordFromMacroCommandSyntax(commandSyntax),
				                                                                                 eventForm.ComboBoxes[ComboBox.ItemColPane.ItemUidCommon].SelectedDescription,
				                                                                                 eventForm.ComboBoxes[ComboBox.ItemColPane.ColUidCommon].SelectedDescription);
				return;
			}
			#endregion
			
			#region UserQuery
			if (pVal.IsComboSelect(ComboBox.UserQuery.UserQueryId))
			{
				// The combo writes the chosen ID straight into UserQueryId through its binding, so
				// only the comment is set here. It gets the plain description, without the command
				// keyword.
				eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = eventForm.ComboBoxes[ComboBox.UserQuery.UserQueryId].SelectedDescription;
				return;
			}
			#endregion
			
			#region Color
			if (pVal.IsComboSelect(ComboBox.ColorPane.ColorCommon))
			{
				// The color value, not its description, is copied into the editable Color field.
				// The comment is left as it was.
				eventForm.UserDatasources[Userdatasource.ColorPane.Color].ValueAsString = eventForm.ComboBoxes[ComboBox.ColorPane.ColorCommon].SelectedValue;
				return;
			}
			#endregion
			
			#region Transfer
			if (pVal.IsComboSelect(ComboBox.Transfer.SourceCommon))
			{
				// Transfer source and target picks are copied as the raw combo value, with no
				// prefix removal and no comment update.
				eventForm.UserDatasources[Userdatasource.Transfer.Source].ValueAsString = eventForm.ComboBoxes[ComboBox.Transfer.SourceCommon].SelectedValue;
				return;
			}
			if (pVal.IsComboSelect(ComboBox.Transfer.TargetCommon))
			{
				eventForm.UserDatasources[Userdatasource.Transfer.Target].ValueAsString = eventForm.ComboBoxes[ComboBox.Transfer.TargetCommon].SelectedValue;
				return;
			}
			#endregion
			
			#region Set
			if (pVal.IsComboSelect(ComboBox.Set.ItemCommon))
			{
				// Set item and column picks are stripped of prefixes like those of the item and
				// column pane. Here the comment is not touched, and picking an item does not clear
				// the column.
				eventForm.UserDatasources[Userdatasource.Set.Item].ValueAsString = RemovePrefixes(eventForm.ComboBoxes[ComboBox.Set.ItemCommon].SelectedValue);
				return;
			}
			if (pVal.IsComboSelect(ComboBox.Set.ColCommon))
			{
				eventForm.UserDatasources[Userdatasource.Set.Col].ValueAsString = RemovePrefixes(eventForm.ComboBoxes[ComboBox.Set.ColCommon].SelectedValue);
				return;
			}
			if (pVal.IsComboSelect(ComboBox.Set.TypeCommon))
			{
				// The type is copied unchanged. InsertCommand places it in the third slot of
				// $[$item.col.type].
				eventForm.UserDatasources[Userdatasource.Set.Type].ValueAsString = eventForm.ComboBoxes[ComboBox.Set.TypeCommon].SelectedValue;
				return;
			}
			#endregion
			
			#region AutoPressNextPopup
			if (pVal.IsComboSelect(ComboBox.AutoPressNextPopup.ItemCommon))
			{
				// The popup item is copied as the raw combo value. Timeout has no combo and is
				// only typed.
				eventForm.UserDatasources[Userdatasource.AutoPressNextPopup.Item].ValueAsString = eventForm.ComboBoxes[ComboBox.AutoPressNextPopup.ItemCommon].SelectedValue;
				return;
			}
			#endregion
			
			#region ColorPane
			if (pVal.IsComboSelect(ComboBox.ColorPane.ItemUidCommon))
			{
				// An item pick on the color pane mirrors the item and column pane. The stripped
				// value goes into ItemUid, the comment gets the keyword prefix, and the column
				// source and field are reset.
				var commandSyntax = (MacroCommandSyntax)eventForm.ComboBoxes[ComboBox.Command].GetDataSourceValueAsInteger();
				string itemUidDescription = eventForm.UserDatasources[Userdatasource.ColorPane.ItemUidCommon].ValueAsString;
				eventForm.UserDatasources[Userdatasource.ColorPane.ItemUid].ValueAsString = RemovePrefixes(itemUidDescription);
				eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = String.Format("{0} {1}", MacroWizardController.GetCommandKeywordFromMacroCommandSyntax(commandSyntax),
				                                                                                 eventForm.ComboBoxes[ComboBox.ColorPane.ItemUidCommon].SelectedDescription);
				// When you select an Item, the Col part becomes obsolete
				eventForm.UserDatasources[Userdatasource.ColorPane.ColUidCommon].ValueAsString = string.Empty;
				eventForm.UserDatasources[Userdatasource.ColorPane.ColUid].ValueAsString = string.Empty;
				return;
			}
			if (pVal.IsComboSelect(ComboBox.ColorPane.ColUidCommon))
			{
				var commandSyntax = (MacroCommandSyntax)eventForm.ComboBoxes[ComboBox.Command].GetDataSourceValueAsInteger();
				string colUidDescription = eventForm.UserDatasources[Userdatasource.ColorPane.ColUidCommon].ValueAsString;
				eventForm.UserDatasources[Userdatasource.ColorPane.ColUid].ValueAsString = RemovePrefixes(colUidDescription);
				eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = String.Format("{0} {1} > {2}", MacroWizardController.GetCommandKeywordFromMacroCommandSyntax(commandSyntax),
				                                                                                 eventForm.ComboBoxes[ComboBox.ColorPane.ItemUidCommon].SelectedDescription,
				                                                                                 eventForm.ComboBoxes[ComboBox.ColorPane.ColUidCommon].SelectedDescription);
				return;
			}
			#endregion
			
			#region SendKeys
			if (pVal.IsComboSelect(ComboBox.SendKeys.KeysToSendCommon))
			{
				// The stored value is cast to CommonSendKeys. FormattedSearch and Print fill fixed
				// strings in SendKeys notation, where "+" means Shift and "^" means Ctrl, so
				// "+{F2}" is Shift+F2 and "^P" is Ctrl+P. They also overwrite the comment. Any
				// other value changes nothing.
				switch ((CommonSendKeys)eventForm.UserDatasources[Userdatasource.SendKeys.KeysToSendCommon].ValueAsInteger)
				{
					case CommonSendKeys.FormattedSearch:
						eventForm.UserDatasources[Userdatasource.SendKeys.KeysToSend].ValueAsString = "+{F2}";
						eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = "Formatted Search";
						break;
					case CommonSendKeys.Print:
						eventForm.UserDatasources[Userdatasource.SendKeys.KeysToSend].ValueAsString = "^P";
						eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = "Print";
						break;
				}
				return;
			}
			#endregion
			
			#region Sort
			if (pVal.IsComboSelect(ComboBox.Sort.ItemCommon))
			{
				// The sort item uses its own list, filled from GetItemUidValidValuesSort in
				// OpenForm, but the same prefix stripping. Neither sort pick updates the comment.
				eventForm.UserDatasources[Userdatasource.Sort.Item].ValueAsString = RemovePrefixes(eventForm.ComboBoxes[ComboBox.Sort.ItemCommon].SelectedValue);
				return;
			}
			
			if (pVal.IsComboSelect(ComboBox.Sort.ColCommon))
			{
				eventForm.UserDatasources[Userdatasource.Sort.Col].ValueAsString = RemovePrefixes(eventForm.ComboBoxes[ComboBox.Sort.ColCommon].SelectedValue);
				return;
			}
			#endregion
			
			#region ClickPane
			if (pVal.IsComboSelect(ComboBox.ClickPane.ItemUidCommon))
			{
				// The click pane item pick follows the item and column pane. It strips prefixes,
				// writes a keyword-prefixed comment and clears the column, so a later column pick
				// or the "0" fallback applies.
				var commandSyntax = (MacroCommandSyntax)eventForm.ComboBoxes[ComboBox.Command].GetDataSourceValueAsInteger();
				string itemUidDescription = eventForm.UserDatasources[Userdatasource.ClickPane.ItemUidCommon].ValueAsString;
				eventForm.UserDatasources[Userdatasource.ClickPane.ItemUid].ValueAsString = RemovePrefixes(itemUidDescription);
				eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = String.Format("{0} {1}", MacroWizardController.GetCommandKeywordFromMacroCommandSyntax(commandSyntax),
				                                                                                 eventForm.ComboBoxes[ComboBox.ClickPane.ItemUidCommon].SelectedDescription);

				// When you select an Item, the Col part becomes obsolete
				eventForm.UserDatasources[Userdatasource.ClickPane.ColUidCommon].ValueAsString = string.Empty;
				eventForm.UserDatasources[Userdatasource.ClickPane.ColUid].ValueAsString = string.Empty;
				return;
			}
			if (pVal.IsComboSelect(ComboBox.ClickPane.ColUidCommon))
			{
				var commandSyntax = (MacroCommandSyntax)eventForm.ComboBoxes[ComboBox.Command].GetDataSourceValueAsInteger();
				string colUidDescription = eventForm.UserDatasources[Userdatasource.ClickPane.ColUidCommon].ValueAsString;
				eventForm.UserDatasources[Userdatasource.ClickPane.ColUid].ValueAsString = RemovePrefixes(colUidDescription);
				eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = String.Format("{0} {1} > {2}", MacroWizardController.GetCommandKeywordFromMacroCommandSyntax(commandSyntax),
				                                                                                 eventForm.ComboBoxes[ComboBox.ClickPane.ItemUidCommon].SelectedDescription,
				                                                                                 eventForm.ComboBoxes[ComboBox.ClickPane.ColUidCommon].SelectedDescription);
				return;
			}
			#endregion
			
			#region OpenForm
			if (pVal.IsComboSelect(ComboBox.OpenForm.ObjectType))
			{
				// The combo is bound to ObjectTypeCommon, so the value is read from there,
				// stripped of prefixes and put into ObjectType, which the user can still edit.
				// This comment uses a colon, e.g. "K: D", unlike the plain space used by the other
				// panes.
				var commandSyntax = (MacroCommandSyntax)eventForm.ComboBoxes[ComboBox.Command].GetDataSourceValueAsInteger();
				string objectTypeDescription = eventForm.UserDatasources[Userdatasource.OpenForm.ObjectTypeCommon].ValueAsString;
				eventForm.UserDatasources[Userdatasource.OpenForm.ObjectType].ValueAsString = RemovePrefixes(objectTypeDescription);
				eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = String.Format("{0}: {1}", MacroWizardController.GetCommandKeywordFromMacroCommandSyntax(commandSyntax),
				                                                                                eventForm.ComboBoxes[ComboBox.OpenForm.ObjectType].SelectedDescription);
				return;
			}
			#endregion
			
			#region UfPane
			if (pVal.IsItemPressed(LinkedButton.UfPane.Uf))
			{
				// The linked button passes whatever UID is in the field, empty or not, to
				// ConfigurationForm.OpenForm.
				ConfigurationForm.OpenForm(eventForm.UserDatasources[Userdatasource.UfPane.Uf].ValueAsString);
				return;
			}
			// The check runs on the before-action key-down of Tab in the UF field. Handling it
			// before the action lets the helper cancel the key through BubbleEvent when it opens
			// the choose-from-list.
			if (pVal.BeforeAction && pVal.ItemUID == EditText.UfPane.Uf && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == '\t')
			{
				CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
				return;
			}
			#endregion
			
			#region PromptPane
			if (pVal.IsItemPressed(LinkedButton.Prompt.Uf1))
			{
				ConfigurationForm.OpenForm(eventForm.UserDatasources[Userdatasource.Prompt.Uf1].ValueAsString);
				return;
			}
			// pVal.ItemUID is passed on, so the helper reads the field that had the key press and
			// opens the list for that same item. The three Prompt UF fields each repeat the UF
			// pane's pair of reactions with their own button, field and source.
			if (pVal.BeforeAction && pVal.ItemUID == EditText.Prompt.Uf1 && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == '\t')
			{
				CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
				return;
			}
			#endregion
			
			#region PromptPane
			if (pVal.IsItemPressed(LinkedButton.Prompt.Uf2))
			{
				ConfigurationForm.OpenForm(eventForm.UserDatasources[Userdatasource.Prompt.Uf2].ValueAsString);
				return;
			}
			if (pVal.BeforeAction && pVal.ItemUID == EditText.Prompt.Uf2 && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == '\t')
			{
				CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
				return;
			}
			#endregion
			
			#region PromptPane
			if (pVal.IsItemPressed(LinkedButton.Prompt.Uf3))
			{
				ConfigurationForm.OpenForm(eventForm.UserDatasources[Userdatasource.Prompt.Uf3].ValueAsString);
				return;
			}
			if (pVal.BeforeAction && pVal.ItemUID == EditText.Prompt.Uf3 && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == '\t')
			{
				CheckAndOpenCustomUfChooseFromListIfNeeded(pVal, eventForm, true);
				return;
			}
			#endregion
			
			#region Insert
			if (pVal.IsItemPressed(Button.Insert))
			{
				// InsertCommand works only with this form's data sources and the parent form it
				// finds through ParentFormUid.
				InsertCommand(eventForm);
				return;
			}
			#endregion
		}

		/// <summary>
		/// Reads the text of the edit item that raised the event. When no universal function with
		/// that UID exists, it opens the custom choose-from-list for that form, item, column and
		/// row and sets BubbleEvent to false so the key is not processed further. Because | binds
		/// tighter than &amp;&amp;, the test is (ufUid not empty | reactOnEmptyValue) &amp;&amp;
		/// not found. Every caller passes true, so only the existence check decides, and an empty
		/// field also opens the list.
		/// </summary>
		private static void CheckAndOpenCustomUfChooseFromListIfNeeded(B1ItemEvent pVal, B1Form eventForm, bool reactOnEmptyValue)
		{
			string ufUid = eventForm.EditTexts[pVal.ItemUID].ValueAsString;
			if (ufUid != string.Empty | reactOnEmptyValue && !UniversalFunctions.Control.UniversalFunctionController.ExistUniversalFunction(ufUid))
			{
				CustomUfChooseFromListForm.OpenForm(ufUid, pVal.FormUID, pVal.ItemUID, pVal.ColUID, pVal.Row);
				pVal.BubbleEvent = false;
			}
		}

		/// <summary>
		/// Folds over MacroWizardController.ItemValidValuePrefixes, starting from the selected text
		/// and removing each entry's Value in turn; the keys are not used. string.Replace removes
		/// every occurrence anywhere in the text, not only at its start. Text that contains none of
		/// the prefixes comes back unchanged.
		/// </summary>
		private static String RemovePrefixes(String selected)
		{
			return MacroWizardController.ItemValidValuePrefixes.Aggregate(selected, (current, pair) => current.Replace(pair.Value, String.Empty));
		}
		
		/// <summary>
		/// Turns the current pane's inputs into one line of the form "description comment" and
		/// passes it to the parent ConfigurationForm. The description starts as the command combo's
		/// text and is replaced only when the matching case finds its required inputs. Commands
		/// without a case, or with missing inputs, therefore insert that raw description.
		/// </summary>
		private static void InsertCommand(B1Form eventForm)
		{
			var parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
			if (B1Form.IsFormOpen(parentFormUid, false))
			{
				// Looks up the ConfigurationForm instance behind the stored UID, so its
				// InsertCommand receives the finished line.
				var configurationForm = B1Form.GetFormInstance<ConfigurationForm>(parentFormUid);
				
				// Start off with the raw description.
				String command = eventForm.ComboBoxes[ComboBox.Command].SelectedDescription;
				
				String comment = eventForm.UserDatasources[Userdatasource.Comment].ValueAsString;
				
				// We use the API, which actually use a comment in itself, so we remove it and add a new one
				if (comment.StartsWith("//"))
				{
					comment = comment.Substring(2);
				}
				// Only one leading "//" is stripped, so "//note" and "note" both end as "//note",
				// while "////x" keeps "//x" and becomes "////x" again. An empty comment stays
				// empty, and the inserted line then ends in a single space.
				if (!String.IsNullOrEmpty(comment))
				{
					comment = "//" + comment;
				}
				
				String description = command;
				
				// The command is read again from the Command source as an integer and mapped to
				// the keyword that starts every formatted description below.
				MacroCommandSyntax commandSyntax = (MacroCommandSyntax)(eventForm.UserDatasources[Userdatasource.Command].ValueAsInteger);
				String commandKeyword = MacroWizardController.GetCommandKeywordFromMacroCommandSyntax(commandSyntax);
				String itemVariable;
				String colVariable;
				
				// For each command, extract the text from the corresponding user inputs
				switch (commandSyntax)
				{
					// The three Activate variants share one shape, K(value);, and only need their
					// single field to be non-empty.
					case MacroCommandSyntax.ActivateWithMenuUid:
						itemVariable = eventForm.UserDatasources[Userdatasource.MenuUidPane.MenuUid].ValueAsString;
						if (!String.IsNullOrEmpty(itemVariable))
						{
							description = String.Format("{0}({1});", commandKeyword, itemVariable);
						}
						break;
					case MacroCommandSyntax.ActivateWithUserTable:
						itemVariable = eventForm.UserDatasources[Userdatasource.UserdefinedTable.UserTable].ValueAsString;
						if (!String.IsNullOrEmpty(itemVariable))
						{
							description = String.Format("{0}({1});", commandKeyword, itemVariable);
						}
						break;
					case MacroCommandSyntax.ActivateWithDefaultForm:
						itemVariable = eventForm.UserDatasources[Userdatasource.DefaultForms.DefaultForm].ValueAsString;
						if (!String.IsNullOrEmpty(itemVariable))
						{
							description = String.Format("{0}({1});", commandKeyword, itemVariable);
						}
						break;
					case MacroCommandSyntax.Focus:
					case MacroCommandSyntax.Blank:
					case MacroCommandSyntax.Enable:
					case MacroCommandSyntax.Disable:
					case MacroCommandSyntax.Show:
					case MacroCommandSyntax.Hide:
					case MacroCommandSyntax.UpperCase:
					case MacroCommandSyntax.LowerCase:
					case MacroCommandSyntax.FirstCase:
						// All nine item-level commands read the item and column pane. The third
						// part of the reference is always 0. With keyword K, item 38 and an empty
						// column the result is K($[$38.0.0]);. Without an item the raw description
						// is kept, even if a column is set.
						itemVariable = eventForm.UserDatasources[Userdatasource.ItemColPane.ItemUid].ValueAsString;
						colVariable = eventForm.UserDatasources[Userdatasource.ItemColPane.ColUid].ValueAsString;
						// This is a hack for when writing commands using the API (read: Macro interpreter does not produce exception).
						// For such a case you CANNOT just do "Focus()". You need SOME argument for this to work.
						if (!String.IsNullOrEmpty(itemVariable))
						{
							if (String.IsNullOrEmpty(colVariable))
							{
								// An empty column becomes "0", so the reference keeps its three
								// dot-separated parts.
								colVariable = "0";
							}
							description = String.Format("{0}($[${1}.{2}.0]);", commandKeyword, itemVariable, colVariable);
						}
						break;
					case MacroCommandSyntax.Click:
					case MacroCommandSyntax.DoubleClick:
						// Click and DoubleClick read their own pane. Item 38, column 1 and
						// modifier M give K($[$38.1.0]|M);. With no modifier the "|" is left out
						// too, giving K($[$38.1.0]);.
						itemVariable = eventForm.UserDatasources[Userdatasource.ClickPane.ItemUid].ValueAsString;
						colVariable = eventForm.UserDatasources[Userdatasource.ClickPane.ColUid].ValueAsString;
						string optionalModifier = string.Empty;
						// This is a hack for when writing commands using the API (read: Macro interpreter does not produce exception).
						// For such a case you CANNOT just do "Focus()". You need SOME argument for this to work.
						if (!String.IsNullOrEmpty(itemVariable))
						{
							if (String.IsNullOrEmpty(colVariable))
							{
								colVariable = "0";
							}
							if (!string.IsNullOrEmpty(eventForm.UserDatasources[Userdatasource.ClickPane.Modifier].ValueAsString))
							{
								optionalModifier = "|";
							}
							description = String.Format("{0}($[${1}.{2}.0]{3}{4});",
							                            commandKeyword,
							                            itemVariable,
							                            colVariable,
							                            optionalModifier,
							                            eventForm.UserDatasources[Userdatasource.ClickPane.Modifier].ValueAsString);
						}
						break;
					// The mass commands read no fields. A fixed template with placeholder items is
					// inserted for the user to edit, whatever the panes hold.
					case MacroCommandSyntax.MassHide:
					case MacroCommandSyntax.MassShow:
					case MacroCommandSyntax.MassEnable:
					case MacroCommandSyntax.MassDisable:
						// Default value, just edit the command to match your choice
						description = String.Format("{0}($[$item1.col.0]|...|$[$itemN.col.0]);", commandKeyword);
						break;
					case MacroCommandSyntax.Sleep:
						// Zero or negative seconds keep the raw description. 2 gives K(2);, and
						// the preset of 1 from OpenForm gives K(1);.
						int secondsToSleep0 = eventForm.UserDatasources[Userdatasource.SleepPane.SecondsToSleep].ValueAsInteger;
						if (secondsToSleep0 > 0)
						{
							description = String.Format("{0}({1});", commandKeyword, secondsToSleep0);
						}
						break;
					case MacroCommandSyntax.StatusBar:
						String statusBarMessage = eventForm.UserDatasources[Userdatasource.StatusBar.Message].ValueAsString;
						String statusBarType = eventForm.UserDatasources[Userdatasource.StatusBar.Type].ValueAsString;
						if (!String.IsNullOrEmpty(statusBarMessage))
						{
							// The type is appended even when empty, so message "Saved" with no
							// type gives K(Saved|);.
							description = String.Format("{0}({1}|{2});", commandKeyword, statusBarMessage, statusBarType);
						}
						break;
					case MacroCommandSyntax.MessageBox:
						String message = eventForm.UserDatasources[Userdatasource.MessageBox.Message].ValueAsString;
						if (!String.IsNullOrEmpty(message))
						{
							// MessageBox, SetFormTitle, SendKeys and Uf all follow this
							// one-argument pattern. The field is written unchanged between the
							// parentheses, and only an empty field keeps the raw description.
							description = String.Format("{0}({1});", commandKeyword, message);
						}
						break;
					case MacroCommandSyntax.SetFormTitle:
						String newFormTitle = eventForm.UserDatasources[Userdatasource.SetFormTitle.NewTitle].ValueAsString;
						if (!String.IsNullOrEmpty(newFormTitle))
						{
							description = String.Format("{0}({1});", commandKeyword, newFormTitle);
						}
						break;
					case MacroCommandSyntax.SendKeys:
						String sendKeysTooltip = eventForm.UserDatasources[Userdatasource.SendKeys.KeysToSend].ValueAsString;
						if (!String.IsNullOrEmpty(sendKeysTooltip))
						{
							description = String.Format("{0}({1});", commandKeyword, sendKeysTooltip);
						}
						break;
					case MacroCommandSyntax.Uf:
						String uf = eventForm.UserDatasources[Userdatasource.UfPane.Uf].ValueAsString;
						if (!String.IsNullOrEmpty(uf))
						{
							description = String.Format("{0}({1});", commandKeyword, uf);
						}
						break;
					case MacroCommandSyntax.Panelevel:
						int newPaneLevel = eventForm.UserDatasources[Userdatasource.SetPaneLevel.NewPaneLevel].ValueAsInteger;
						// Any non-zero level is written, e.g. 3 gives K(3);.
						if (newPaneLevel != 0)
						{
							description = String.Format("{0}({1});", commandKeyword, newPaneLevel);
						}
						break;
					case MacroCommandSyntax.UserQuery:
						int userQueryId = eventForm.UserDatasources[Userdatasource.UserQuery.UserQueryId].ValueAsInteger;
						// A user query of 0 counts as nothing chosen.
						if (userQueryId != 0)
						{
							description = String.Format("{0}({1});", commandKeyword, userQueryId);
						}
						break;
					case MacroCommandSyntax.Transfer:
					case MacroCommandSyntax.TransferBack:
						String source = eventForm.UserDatasources[Userdatasource.Transfer.Source].ValueAsString;
						String target = eventForm.UserDatasources[Userdatasource.Transfer.Target].ValueAsString;
						// Both values are needed. Source S and target T give K(S|T);, and
						// TransferBack uses the same layout with its own keyword.
						if (!String.IsNullOrEmpty(source) && !String.IsNullOrEmpty(target))
						{
							description = String.Format("{0}({1}|{2});", commandKeyword, source, target);
						}
						break;
					case MacroCommandSyntax.Set:
						String itemVariable2 = eventForm.UserDatasources[Userdatasource.Set.Item].ValueAsString;
						String colVariable2 = eventForm.UserDatasources[Userdatasource.Set.Col].ValueAsString;
						String setType = eventForm.UserDatasources[Userdatasource.Set.Type].ValueAsString;
						String valueToSet = eventForm.UserDatasources[Userdatasource.Set.ValueToSet].ValueAsString;
						// This is a hack for when writing commands using the API (read: Macro interpreter does not produce exception).
						// For such a case you CANNOT just do "Set()". You need SOME argument for this to work.
						if (!String.IsNullOrEmpty(itemVariable2) && !String.IsNullOrEmpty(valueToSet))
						{
							if (String.IsNullOrEmpty(colVariable2))
							{
								colVariable2 = "0";
							}
							if (String.IsNullOrEmpty(setType))
							{
								setType = "0";
							}
							// With item 38, value abc and empty column and type, this gives
							// K($[$38.0.0]|abc);. With type 2 it gives K($[$38.0.2]|abc);.
							description = String.Format("{0}($[${1}.{2}.{3}]|{4});", commandKeyword, itemVariable2, colVariable2, setType, valueToSet);
						}
						break;
					case MacroCommandSyntax.SortColumn:
						String itemVariable3 = eventForm.UserDatasources[Userdatasource.Sort.Item].ValueAsString;
						String colVariable3 = eventForm.UserDatasources[Userdatasource.Sort.Col].ValueAsString;
						String sortType = eventForm.UserDatasources[Userdatasource.Sort.SortType].ValueAsString;
						// Column defaults to 0 and direction to ASC, so item 38 alone gives
						// K($[$38.0.0]|ASC);.
						if (!String.IsNullOrEmpty(itemVariable3)) // Only item is required for sorting
						{
							if (String.IsNullOrEmpty(colVariable3))
							{
								colVariable3 = "0";
							}
							if (String.IsNullOrEmpty(sortType))
							{
								sortType = "ASC";
							}
							description = String.Format("{0}($[${1}.{2}.0]|{3});", commandKeyword, itemVariable3, colVariable3, sortType);
						}
						break;
					case MacroCommandSyntax.BackColor:
					case MacroCommandSyntax.ForeFolor:
						// BackColor and ForeFolor need both an item and a color. Item 38, no
						// column and color C give K($[$38.0.0]|C);.
						itemVariable = eventForm.UserDatasources[Userdatasource.ColorPane.ItemUid].ValueAsString;
						colVariable = eventForm.UserDatasources[Userdatasource.ColorPane.ColUid].ValueAsString;
						String color = eventForm.UserDatasources[Userdatasource.ColorPane.Color].ValueAsString;
						if (!String.IsNullOrEmpty(itemVariable) && !String.IsNullOrEmpty(color))
						{
							if (String.IsNullOrEmpty(colVariable))
							{
								colVariable = "0";
							}
							description = String.Format("{0}($[${1}.{2}.0]|{3});", commandKeyword, itemVariable, colVariable, color);
						}
						break;
					case MacroCommandSyntax.PromptWith2Args:
					case MacroCommandSyntax.PromptWith3Args:
					case MacroCommandSyntax.PromptWith4Args:
					case MacroCommandSyntax.PromptWith5Args:
					case MacroCommandSyntax.PromptWith6Args:
					case MacroCommandSyntax.PromptWith7Args:
						String question = eventForm.UserDatasources[Userdatasource.Prompt.Question].ValueAsString;
						String button1 = eventForm.UserDatasources[Userdatasource.Prompt.B1].ValueAsString;
						String button2 = eventForm.UserDatasources[Userdatasource.Prompt.B2].ValueAsString;
						String button3 = eventForm.UserDatasources[Userdatasource.Prompt.B3].ValueAsString;
						String uf1 = eventForm.UserDatasources[Userdatasource.Prompt.Uf1].ValueAsString;
						String uf2 = eventForm.UserDatasources[Userdatasource.Prompt.Uf2].ValueAsString;
						String uf3 = eventForm.UserDatasources[Userdatasource.Prompt.Uf3].ValueAsString;
						// Question and UF1 are mandatory; without them the raw description stays.
						// The branches below run from the longest form to the shortest, and each
						// needs all the optional fields it writes.
						if (!String.IsNullOrEmpty(question) && !String.IsNullOrEmpty(uf1))
						{
							if (!String.IsNullOrEmpty(button1) && !String.IsNullOrEmpty(button2) && !String.IsNullOrEmpty(button3) && !String.IsNullOrEmpty(uf2) && !String.IsNullOrEmpty(uf3))
							{
								// All three buttons plus UF2 and UF3 give seven arguments, e.g.
								// K(Q|B1|B2|B3|U1|U2|U3);.
								description = String.Format("{0}({1}|{2}|{3}|{4}|{5}|{6}|{7});", commandKeyword, question, button1, button2, button3, uf1, uf2, uf3);
							}
							else if (!String.IsNullOrEmpty(button1) && !String.IsNullOrEmpty(button2) && !String.IsNullOrEmpty(button3) && !String.IsNullOrEmpty(uf2))
							{
								// Three buttons and UF2 without UF3 give six arguments. A UF3
								// value is dropped whenever this or any later branch is taken.
								description = String.Format("{0}({1}|{2}|{3}|{4}|{5}|{6});", commandKeyword, question, button1, button2, button3, uf1, uf2);
							}
							else if (!String.IsNullOrEmpty(button1) && !String.IsNullOrEmpty(button2) && !String.IsNullOrEmpty(uf2))
							{
								// Two buttons and UF2 give K(Q|B1|B2|U1|U2);. Button3 is written
								// only when UF2 is also set, so a third button without UF2 falls
								// to the next branch and is left out.
								description = String.Format("{0}({1}|{2}|{3}|{4}|{5});", commandKeyword, question, button1, button2, uf1, uf2);
							}
							else if (!String.IsNullOrEmpty(button1) && !String.IsNullOrEmpty(button2))
							{
								// Two buttons give K(Q|B1|B2|U1);. Button1 alone satisfies none of
								// the button branches and is ignored.
								description = String.Format("{0}({1}|{2}|{3}|{4});", commandKeyword, question, button1, button2, uf1);
							}
							else if (!String.IsNullOrEmpty(uf2))
							{
								// No usable buttons but UF2 gives K(Q|U1|U2);.
								description = String.Format("{0}({1}|{2}|{3});", commandKeyword, question, uf1, uf2);
							}
							else
							{
								// Shortest form, K(Q|U1);.
								description = String.Format("{0}({1}|{2});", commandKeyword, question, uf1);
							}
						}
						break;
					case MacroCommandSyntax.AutoPressNextPopup0Args:
					case MacroCommandSyntax.AutoPressNextPopup1Args:
					case MacroCommandSyntax.AutoPressNextPopup2Args:
						String item = eventForm.UserDatasources[Userdatasource.AutoPressNextPopup.Item].ValueAsString;
						int timeout = eventForm.UserDatasources[Userdatasource.AutoPressNextPopup.Timeout].ValueAsInteger;
						if (!String.IsNullOrEmpty(item) && timeout > 0)
						{
							// Item 1 with timeout 5 gives K($[$1.0.0]|5);. A timeout without an
							// item is ignored.
							description = String.Format("{0}($[${1}.0.0]|{2});", commandKeyword, item, timeout);
						}
						else if (!String.IsNullOrEmpty(item))
						{
							description = String.Format("{0}($[${1}.0.0]);", commandKeyword, item);
						}
						else
						{
							// Has default paramaters, so just send the command keyword
							description = String.Format("{0}();", commandKeyword);
						}
						break;
					case MacroCommandSyntax.ExecuteSql:
						string sql = eventForm.UserDatasources[Userdatasource.ExecuteSql.Sql].ValueAsString;
						if (!string.IsNullOrEmpty(sql))
						{
							// The SQL text is written unchanged as the only argument.
							description = String.Format("{0}({1});", commandKeyword, sql);
						}
						break;
					case MacroCommandSyntax.B1PrintAndDelivery:
						string configurationToLaunch = eventForm.UserDatasources[Userdatasource.B1PrintAndDelivery.ConfigurationToLaunch].ValueAsString;
						string b1PrintAndDeliveryType = eventForm.UserDatasources[Userdatasource.B1PrintAndDelivery.Type].ValueAsString;
						if (!string.IsNullOrEmpty(configurationToLaunch) && !string.IsNullOrEmpty(b1PrintAndDeliveryType))
						{
							// Configuration 7 with type T gives K(7|T);. If either is empty, the
							// raw description stays.
							description = String.Format("{0}({1}|{2});", commandKeyword, configurationToLaunch, b1PrintAndDeliveryType);
						}
						break;
					case MacroCommandSyntax.WriteToEventLog:
					case MacroCommandSyntax.WriteToEventLogWithType:
						string messageToWrite = eventForm.UserDatasources[Userdatasource.WriteToEventLog.Message].ValueAsString;
						string eventLogType = eventForm.UserDatasources[Userdatasource.WriteToEventLog.Type].ValueAsString;
						// The message has no emptiness check, so an empty message still gives K();
						// or K(|T);. The type is added after "|" only when chosen.
						description = !String.IsNullOrEmpty(eventLogType) ? String.Format("{0}({1}|{2});", commandKeyword, messageToWrite, eventLogType) : String.Format("{0}({1});", commandKeyword, messageToWrite);
						break;
					case MacroCommandSyntax.OpenForm:
						string objectType = eventForm.UserDatasources[Userdatasource.OpenForm.ObjectType].ValueAsString;
						string primaryKey = eventForm.UserDatasources[Userdatasource.OpenForm.PrimaryKey].ValueAsString;
						if (!String.IsNullOrEmpty(objectType) && !string.IsNullOrEmpty(primaryKey))
						{
							// Object type and key are both required. For example, object type O
							// and key 10 give K(O|10);.
							description = String.Format("{0}({1}|{2});", commandKeyword, objectType, primaryKey);
						}
						break;
				}
				// Description and comment are always joined by one space, e.g. "K(2);" and
				// "//wait" give "K(2); //wait".
				configurationForm.InsertCommand(String.Format("{0} {1}", description, comment));
			}
		}
		
		/// <summary>
		/// This method sets up the userinterface for the command
		/// </summary>
		/// <param name="eventForm"></param>
		private static void SwitchCommand(B1Form eventForm)
		{
			// Freeze and UnFreeze are paired through finally, so an exception from the conversion
			// or from GetCommandData still unfreezes the form.
			try
			{
				eventForm.Freeze();
				// We use the value, because we want delayed databinding (when insert is pressed), so that user can change his mind
				String commandSyntax = eventForm.UserDatasources[Userdatasource.Command].ValueAsString;
				// Command values starting with "X" are not command numbers. They show the
				// no-arguments pane, disable Insert and blank the description and comment. Any
				// other value goes through Convert.ToInt32, which throws on text that is not an
				// integer.
				if (!commandSyntax.StartsWith("X"))
				{
					CommandData commandData = MacroWizardController.GetCommandData((MacroCommandSyntax)Convert.ToInt32(commandSyntax));
					// Basic ui stuff
					eventForm.Height = OriginalHeight;
					eventForm.UserDatasources[Userdatasource.Description].ValueAsString = commandData.Description;
					// The comment from the command data replaces whatever the user had typed, and
					// the description is refreshed for the new command.
					eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = commandData.Comment;
					eventForm.PaneLevel = commandData.Panelevel;
					eventForm.Buttons[Button.Insert].Enabled = true;
					// Height extension stuff (for MassChange pane)
					eventForm.Height += commandData.HeightToIncrease;
				}
				else
				{
					eventForm.PaneLevel = Panelevel.NoArgumentsNeeded;
					eventForm.Buttons[Button.Insert].Enabled = false;
					eventForm.UserDatasources[Userdatasource.Description].ValueAsString = String.Empty;
					eventForm.UserDatasources[Userdatasource.Comment].ValueAsString = String.Empty;
				}
				// Runs for both outcomes, because the height may have changed and the bottom row
				// must follow it.
				RepositionBottomPart(eventForm);
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}

		/// <summary>
		/// Anchors both buttons 5 pixels above the bottom of the client area, then places the
		/// comment label 10 pixels above Insert and its field to the right of the label. With a
		/// client height of 170 and a button 19 high, Top becomes 170 - 19 - 5 = 146. The label
		/// moves before the field because the field is placed relative to it.
		/// </summary>
		private static void RepositionBottomPart(B1Form eventForm)
		{
			// Done in any case, because some controls increase in size (like description on certain commands). Hence the buttons must be repositioned.
			eventForm.Buttons[Button.Insert].Top = eventForm.ClientHeight - eventForm.Buttons[Button.Insert].Height - 5;
			// Button "2" is, by SAP Business One convention, the Cancel item added by AddCancel.
			eventForm.Buttons["2"].Top = eventForm.ClientHeight - eventForm.Buttons["2"].Height - 5;
			eventForm.StaticTexts[StaticText.Comment].PlaceAboveEx(Button.Insert, 10);
			eventForm.EditTexts[EditText.Comment].PlaceRightTo(StaticText.Comment);
		}
		
		/// <summary>
		/// Open the form with the corresponding panel (command) open.
		/// </summary>
		/// <param name="commandSyntax"></param>
		/// <param name="parentForm"></param>
		public static void OpenForm(MacroCommandSyntax commandSyntax, ConfigurationForm parentForm)
		{
			// The command data is fetched before the switch, so it is also looked up for commands
			// that then take the default branch.
			CommandData commandData = MacroWizardController.GetCommandData(commandSyntax);
			
			// The listed commands open the wizard. Any other value takes the default branch and is
			// inserted into the parent form without the wizard.
			switch (commandSyntax)
			{
				case MacroCommandSyntax.Activate:
				case MacroCommandSyntax.ActivateWithMenuUid:
				case MacroCommandSyntax.Focus:
				case MacroCommandSyntax.Click:
				case MacroCommandSyntax.DoubleClick:
				case MacroCommandSyntax.Set:
				case MacroCommandSyntax.Transfer:
				case MacroCommandSyntax.TransferBack:
				case MacroCommandSyntax.Blank:
				case MacroCommandSyntax.Enable:
				case MacroCommandSyntax.Disable:
				case MacroCommandSyntax.Show:
				case MacroCommandSyntax.Hide:
				case MacroCommandSyntax.UpperCase:
				case MacroCommandSyntax.LowerCase:
				case MacroCommandSyntax.FirstCase:
				case MacroCommandSyntax.BackColor:
				case MacroCommandSyntax.ForeFolor:
				case MacroCommandSyntax.StatusBar:
				case MacroCommandSyntax.MessageBox:
				case MacroCommandSyntax.PromptWith2Args:
				case MacroCommandSyntax.PromptWith3Args:
				case MacroCommandSyntax.PromptWith4Args:
				case MacroCommandSyntax.PromptWith5Args:
				case MacroCommandSyntax.PromptWith6Args:
				case MacroCommandSyntax.PromptWith7Args:
				case MacroCommandSyntax.Uf:
				case MacroCommandSyntax.UserQuery:
				case MacroCommandSyntax.Block:
				case MacroCommandSyntax.Close:
				case MacroCommandSyntax.SetFormTitle:
				case MacroCommandSyntax.Freeze:
				case MacroCommandSyntax.UnFreeze:
				case MacroCommandSyntax.Panelevel:
				case MacroCommandSyntax.Sleep:
				case MacroCommandSyntax.SendKeys:
				case MacroCommandSyntax.AutoPressNextPopup0Args:
				case MacroCommandSyntax.AutoPressNextPopup1Args:
				case MacroCommandSyntax.AutoPressNextPopup2Args:
				case MacroCommandSyntax.ExecuteSql:
				case MacroCommandSyntax.ActivateWithUserTable:
				case MacroCommandSyntax.CloseParent:
				case MacroCommandSyntax.B1PrintAndDelivery:
				case MacroCommandSyntax.MassHide:
				case MacroCommandSyntax.MassShow:
				case MacroCommandSyntax.MassEnable:
				case MacroCommandSyntax.MassDisable:
				case MacroCommandSyntax.PopFormStack:
				case MacroCommandSyntax.ActivateWithDefaultForm:
				case MacroCommandSyntax.WriteToEventLog:
				case MacroCommandSyntax.WriteToEventLogWithType:
				case MacroCommandSyntax.ClearValidValues:
				case MacroCommandSyntax.SetValidValues:
				case MacroCommandSyntax.SortColumn:
				case MacroCommandSyntax.OpenForm:
					// DesignForm returns either a form loaded from the saved XML layout or a
					// freshly built one. Everything below is set on every open, so both kinds
					// start from the same values.
					B1Form wizardForm = DesignForm();
					try
					{
						wizardForm.Freeze();
						// Basic ui stuff
						wizardForm.Height = OriginalHeight;
						B1ComboBox commandCombo = wizardForm.ComboBoxes[ComboBox.Command];
						commandCombo.ExpandType = BoExpandType.et_ValueDescription;
						// The command combo shows value and description and gets the full command
						// list on each open, with values that SwitchCommand later parses.
						commandCombo.SetValidValues(MacroWizardController.GetValidValues());
						// Links the wizard to the ConfigurationForm that opened it. InsertCommand
						// finds the target form through this UID.
						wizardForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;						
						// Stored as the integer value of the enum, the same form that
						// SwitchCommand and InsertCommand parse back.
						wizardForm.UserDatasources[Userdatasource.Command].ValueAsInteger = Convert.ToInt32(commandSyntax);
						wizardForm.UserDatasources[Userdatasource.Description].ValueAsString = commandData.Description;
						wizardForm.UserDatasources[Userdatasource.Comment].ValueAsString = commandData.Comment;
						// Selects the pane from the command data, just as SwitchCommand does when
						// the user changes the command later.
						wizardForm.PaneLevel = commandData.Panelevel;
						// Height extension stuff (for MassChange pane)
						wizardForm.Height += commandData.HeightToIncrease;
						
						#region Load ValidValues if needed
						// MenuUidPane
						wizardForm.ComboBoxes[ComboBox.MenuUid.MenuUidCommon].SetValidValues(MacroWizardController.GetMenuUidValidValues());
						// UserTablePane
						wizardForm.ComboBoxes[ComboBox.UserDefinedTable.UserTableCommon].SetValidValues(MacroWizardController.GetUserTableValidValues());
						// ItemColPane
						wizardForm.ComboBoxes[ComboBox.ItemColPane.ItemUidCommon].SetValidValues(MacroWizardController.GetItemUidValidValues());
						// Every pane's combo is filled here, not just the visible one, so later
						// switches need no reloading. The item, click, color and set panes share
						// the same item and column lists, while the sort pane takes its own item
						// list.
						wizardForm.ComboBoxes[ComboBox.ItemColPane.ColUidCommon].SetValidValues(MacroWizardController.GetColUidValidValues());
						// ClickPane
						wizardForm.ComboBoxes[ComboBox.ClickPane.ItemUidCommon].SetValidValues(MacroWizardController.GetItemUidValidValues());
						wizardForm.ComboBoxes[ComboBox.ClickPane.ColUidCommon].SetValidValues(MacroWizardController.GetColUidValidValues());
						wizardForm.ComboBoxes[ComboBox.ClickPane.Modifier].SetValidValues(MacroWizardController.GetModifierValidValues());
						// StatusBar
						wizardForm.ComboBoxes[ComboBox.StatusBar.Type].SetValidValues(MacroWizardController.GetStatusBarMessageTypes());
						// Userquery
						wizardForm.ComboBoxes[ComboBox.UserQuery.UserQueryId].SetValidValues(SBO.Businesslogic.ValidValuesHelper.Common.UserQueries);
						// SendKeys
						wizardForm.ComboBoxes[ComboBox.SendKeys.KeysToSendCommon].SetValidValues(MacroWizardController.GetCommonSendKeys());
						// ColorPane
						wizardForm.ComboBoxes[ComboBox.ColorPane.ItemUidCommon].SetValidValues(MacroWizardController.GetItemUidValidValues());
						wizardForm.ComboBoxes[ComboBox.ColorPane.ColUidCommon].SetValidValues(MacroWizardController.GetColUidValidValues());
						wizardForm.ComboBoxes[ComboBox.ColorPane.ColorCommon].SetValidValues(MacroWizardController.GetColorValidValues());
						// The event log type combo is filled here with the color group. It is
						// bound directly to the Type source that InsertCommand reads.
						wizardForm.ComboBoxes[ComboBox.WriteToEventLog.Type].SetValidValues(MacroWizardController.GetWriteToEventLogValidValues());
						// Transfer
						wizardForm.ComboBoxes[ComboBox.Transfer.SourceCommon].SetValidValues(MacroWizardController.GetSourceTransferValidValues());
						wizardForm.ComboBoxes[ComboBox.Transfer.TargetCommon].SetValidValues(MacroWizardController.GetTargetTransferValidValues());
						// Set
						wizardForm.ComboBoxes[ComboBox.Set.ItemCommon].SetValidValues(MacroWizardController.GetItemUidValidValues());
						wizardForm.ComboBoxes[ComboBox.Set.ColCommon].SetValidValues(MacroWizardController.GetColUidValidValues());
						wizardForm.ComboBoxes[ComboBox.Set.TypeCommon].SetValidValues(MacroWizardController.GetTypeValidValues());
						// AutoPressNextPopup
						wizardForm.ComboBoxes[ComboBox.AutoPressNextPopup.ItemCommon].SetValidValues(MacroWizardController.GetAutoPressNextPopupItemValidValues());
						// B1PrintAndDelivery
						wizardForm.ComboBoxes[ComboBox.B1PrintAndDelivery.Type].SetValidValues(MacroWizardController.GetB1PrintAndDeliveryType());
						
						// Sorting
						wizardForm.ComboBoxes[ComboBox.Sort.SortType].SetValidValues(MacroWizardController.GetColumnSortValidValues());
						// Sort items come from GetItemUidValidValuesSort, while the sort columns
						// reuse the shared column list.
						wizardForm.ComboBoxes[ComboBox.Sort.ItemCommon].SetValidValues(MacroWizardController.GetItemUidValidValuesSort());
						wizardForm.ComboBoxes[ComboBox.Sort.ColCommon].SetValidValues(MacroWizardController.GetColUidValidValues());
						
						// OpenForm
						wizardForm.ComboBoxes[ComboBox.OpenForm.ObjectType].SetValidValues(MacroWizardController.GetOpenFormValidValues());
						#endregion
						
						// Writes two defaults: ascending sort and one second of sleep. Pressing
						// Insert unchanged on the Sleep pane therefore gives K(1);.
						wizardForm.UserDatasources[Userdatasource.Sort.SortType].ValueAsString = "ASC";
						wizardForm.UserDatasources[Userdatasource.SleepPane.SecondsToSleep].ValueAsInteger = 1;
						
						// Buttons and the comment row are placed after the height is final.
						RepositionBottomPart(wizardForm);
					}
					finally
					{
						wizardForm.UnFreeze();
					}
					break;
				default:
					// Unsupported commands show a status bar warning. The selected description of
					// the parent's "BOY_143" combo is then inserted into the parent directly,
					// without a comment and without opening the wizard.
					Notification.StatusbarWarning(LRF.Translation.CommandNotSupportedByWizardQuickInsertUsedInstead);
					String commandUsedByComboBox = parentForm.ComboBoxes["BOY_143"].SelectedDescription;
					parentForm.InsertCommand(commandUsedByComboBox);
                    break;
			}
		}

		/// <summary>
		/// Designs the form using code
		/// </summary>
		/// <returns>The wizard form containing all elements needed for building the commands</returns>
		private static B1Form DesignForm()
		{
			// A layout saved earlier under FormType is reused as it is. Only when none loads is
			// the form built item by item and saved with SaveToXML, so edits to the layout below
			// take effect only when no saved layout is found.
			B1Form loadedForm = B1Form.GetFromXml(FormType);
			if (loadedForm != null)
			{
				return loadedForm;
			}
			
			// Floating form, 600 pixels wide and OriginalHeight high, titled with the translated
			// CommandWizard text.
			var newForm = new B1Form(LRF.Translation.CommandWizard, FormType, BoFormBorderStyle.fbs_Floating, 600, OriginalHeight, false);
			
			#region Userdatasource
			// Data sources are added before the controls bound to them, and every pane below keeps
			// that order. Short text of 254 characters backs free text, and 50 characters backs
			// most combo picks.
			newForm.UserDatasources.Add(Userdatasource.Command, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.Comment, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.Description, BoDataType.dt_LONG_TEXT);
			// Used to read / write from the correct form
			newForm.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
			#endregion
			
			#region Header
			B1StaticText argumentsText = newForm.StaticTexts.Add(StaticText.Arguments, SboTranslation.Arguments, 100);
			B1StaticText commandText = newForm.StaticTexts.Add(StaticText.Command, LRF.Translation.Command, 100);
			B1StaticText commentText = newForm.StaticTexts.Add(StaticText.Comment, SboTranslation.Comment, 100);
			B1StaticText commandDescriptionText = newForm.StaticTexts.Add(StaticText.Description, SboTranslation.Description, 100);
			B1StaticText noArgsText = newForm.StaticTexts.AddToPane(Panelevel.NoArgumentsNeeded, StaticText.NoArgumentsNeeded, LRF.Translation.NoArgumentsNeeded, 400);
			B1ComboBox commandCombo = newForm.ComboBoxes.Add(ComboBox.Command, true, Userdatasource.Command, 440);
			// The description is a read-only text area 440 wide and 50 high, filled from the
			// command data and never edited by the user.
			B1EditText descriptionText = newForm.EditTexts.AddTextArea(EditText.Description, SboTranslation.Description, Userdatasource.Description, 440, 50, false);
			descriptionText.Enabled = false;
			B1EditText commentText2 = newForm.EditTexts.Add(EditText.Comment, SboTranslation.Comment, Userdatasource.Comment, 440);
			
			newForm.Buttons.AddOk(Button.Insert, LRF.Translation.Insert);
			// Insert and Cancel are added before the comment row, which is positioned relative to
			// Insert a few lines below.
			newForm.Buttons.AddCancel();
			
			// The header is anchored at (5,5). The command row comes first, the description below
			// it, and the Arguments label 40 pixels below the description label.
			commandText.Move(5, 5);
			commandCombo.PlaceRightTo(commandText);
			
			commandDescriptionText.PlaceBelow(commandText);
			descriptionText.PlaceRightTo(commandDescriptionText);
			
			argumentsText.PlaceBelow(commandDescriptionText, 40);
			// The no-arguments label sits where every pane's first row starts, just below the
			// description.
			noArgsText.PlaceBelow(descriptionText, 5);
			
			// The comment row is placed above Insert here and placed again by RepositionBottomPart
			// after each height change.
			commentText.PlaceAboveEx(Button.Insert, 10);
			commentText2.PlaceRightTo(commentText);
			
			#endregion
			
			#region MenuUid
			newForm.UserDatasources.Add(Userdatasource.MenuUidPane.MenuUid, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.MenuUidPane.MenuUidCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			// A typical pane row has a 100-wide label, a 200-wide combo bound to the Common source
			// and a 120-wide edit bound to the plain source, each placed right of the previous
			// one.
			B1StaticText menuUidText = newForm.StaticTexts.AddToPane(Panelevel.MenuUid, StaticText.MenuUidPane.MenuUid, "menuUid", 100);
			B1ComboBox menuUidCombo = newForm.ComboBoxes.AddToPane(Panelevel.MenuUid, ComboBox.MenuUid.MenuUidCommon, true, Userdatasource.MenuUidPane.MenuUidCommon, 200);
			B1EditText menuUidText1 = newForm.EditTexts.AddToPane(Panelevel.MenuUid, EditText.MenuUidPane.MenuUid, "menuUid", Userdatasource.MenuUidPane.MenuUid, 120);
			
			// Every pane starts its first row 5 pixels below the description, with further rows 15
			// pixels apart (20, 35, 50 and so on). Panes overlap on the form, and only the current
			// PaneLevel shows its items.
			menuUidText.PlaceBelow(descriptionText, 5);
			menuUidCombo.PlaceRightTo(menuUidText);
			menuUidText1.PlaceRightTo(menuUidCombo, 5);
			#endregion
			
			#region ItemColpane
			newForm.UserDatasources.Add(Userdatasource.ItemColPane.ItemUid, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.ItemColPane.ItemUidCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText itemText = newForm.StaticTexts.AddToPane(Panelevel.ItemCol, StaticText.ItemColPane.ItemUid, "item", 100);
			B1ComboBox itemCombo = newForm.ComboBoxes.AddToPane(Panelevel.ItemCol, ComboBox.ItemColPane.ItemUidCommon, true, Userdatasource.ItemColPane.ItemUidCommon, 200);
			B1EditText itemText1 = newForm.EditTexts.AddToPane(Panelevel.ItemCol, EditText.ItemColPane.ItemUid, "item", Userdatasource.ItemColPane.ItemUid, 120);
			
			itemText.PlaceBelow(descriptionText, 5);
			itemCombo.PlaceRightTo(itemText);
			itemText1.PlaceRightTo(itemCombo, 5);
			
			newForm.UserDatasources.Add(Userdatasource.ItemColPane.ColUid, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.ItemColPane.ColUidCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText colText = newForm.StaticTexts.AddToPane(Panelevel.ItemCol, StaticText.ItemColPane.ColUid, "col", 100);
			B1ComboBox colCombo = newForm.ComboBoxes.AddToPane(Panelevel.ItemCol, ComboBox.ItemColPane.ColUidCommon, true, Userdatasource.ItemColPane.ColUidCommon, 200);
			B1EditText colText1 = newForm.EditTexts.AddToPane(Panelevel.ItemCol, EditText.ItemColPane.ColUid, "col", Userdatasource.ItemColPane.ColUid, 120);
			
			colText.PlaceBelow(descriptionText, 20);
			colCombo.PlaceRightTo(colText);
			colText1.PlaceRightTo(colCombo, 5);

			#endregion
			
			#region ClickPane
			newForm.UserDatasources.Add(Userdatasource.ClickPane.ItemUid, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.ClickPane.ItemUidCommon, BoDataType.dt_SHORT_TEXT, 50);
			newForm.UserDatasources.Add(Userdatasource.ClickPane.ColUid, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.ClickPane.ColUidCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText clickItemText = newForm.StaticTexts.AddToPane(Panelevel.Click, StaticText.ClickPane.ItemUid, "item", 100);
			B1ComboBox clickItemCombo = newForm.ComboBoxes.AddToPane(Panelevel.Click, ComboBox.ClickPane.ItemUidCommon, true, Userdatasource.ClickPane.ItemUidCommon, 200);
			B1EditText clickItemText1 = newForm.EditTexts.AddToPane(Panelevel.Click, EditText.ClickPane.ItemUid, "item", Userdatasource.ClickPane.ItemUid, 120);
			
			B1StaticText clickColText = newForm.StaticTexts.AddToPane(Panelevel.Click, StaticText.ClickPane.ColUid, "col", 100);
			B1ComboBox clickColCombo = newForm.ComboBoxes.AddToPane(Panelevel.Click, ComboBox.ClickPane.ColUidCommon, true, Userdatasource.ClickPane.ColUidCommon, 200);
			B1EditText clickColText1 = newForm.EditTexts.AddToPane(Panelevel.Click, EditText.ClickPane.ColUid, "col", Userdatasource.ClickPane.ColUid, 120);
			
			// The modifier source has no edit field of its own; its combo writes straight into the
			// value InsertCommand reads.
			newForm.UserDatasources.Add(Userdatasource.ClickPane.Modifier, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText modifierText = newForm.StaticTexts.AddToPane(Panelevel.Click, StaticText.ClickPane.Modifier, "Modifier (optional)", 100);
			B1ComboBox modifierCombo = newForm.ComboBoxes.AddToPane(Panelevel.Click, ComboBox.ClickPane.Modifier, true, Userdatasource.ClickPane.Modifier, 200);
			
			clickItemText.PlaceBelow(descriptionText, 5);
			clickItemCombo.PlaceRightTo(clickItemText);
			clickItemText1.PlaceRightTo(clickItemCombo, 5);

			clickColText.PlaceBelow(descriptionText, 20);
			clickColCombo.PlaceRightTo(clickColText);
			clickColText1.PlaceRightTo(clickColCombo, 5);

			modifierText.PlaceBelow(descriptionText, 35);
			modifierCombo.PlaceRightTo(modifierText);

			#endregion
			
			#region FormPane
			newForm.UserDatasources.Add(Userdatasource.OpenForm.ObjectType, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.OpenForm.ObjectTypeCommon, BoDataType.dt_SHORT_TEXT, 254);
			
			B1StaticText formText = newForm.StaticTexts.AddToPane(Panelevel.OpenForm, StaticText.OpenForm.FormUid, "Form", 100);
			B1ComboBox formCombo = newForm.ComboBoxes.AddToPane(Panelevel.OpenForm, ComboBox.OpenForm.ObjectType, true, Userdatasource.OpenForm.ObjectTypeCommon, 200);
			// The edit labelled "form" is bound to ObjectType, the field EventItem fills with the
			// stripped object type pick.
			B1EditText formText1 = newForm.EditTexts.AddToPane(Panelevel.OpenForm, EditText.OpenForm.FormUid, "form", Userdatasource.OpenForm.ObjectType, 120);
			
			formText.PlaceBelow(descriptionText, 5);
			formCombo.PlaceRightTo(formText);
			formText1.PlaceRightTo(formCombo, 5);
			
			// The primary key is long text, without the 254-character limit of the short text
			// sources.
			newForm.UserDatasources.Add(Userdatasource.OpenForm.PrimaryKey, BoDataType.dt_LONG_TEXT);
			
			B1StaticText keyText = newForm.StaticTexts.AddToPane(Panelevel.OpenForm, StaticText.OpenForm.PrimaryKey, "key", 100);
            B1EditText keyText1 = newForm.EditTexts.AddToPane(Panelevel.OpenForm, EditText.OpenForm.PrimaryKey, "key", Userdatasource.OpenForm.PrimaryKey, 325);
			
			keyText.PlaceBelow(descriptionText, 20);
			keyText1.PlaceRightTo(keyText);
			#endregion
			
			#region Sleep
			// Numeric source, so InsertCommand can compare the seconds with zero.
			newForm.UserDatasources.Add(Userdatasource.SleepPane.SecondsToSleep, BoDataType.dt_LONG_NUMBER);
			
			B1StaticText secondsText = newForm.StaticTexts.AddToPane(Panelevel.Sleep, StaticText.SleepPane.SecondsToSleep, "numberOfSecondsToSleep", 150);
			B1EditText secondsText1 = newForm.EditTexts.AddToPane(Panelevel.Sleep, EditText.SleepPane.SecondsToSleep, "numberOfSecondsToSleep", Userdatasource.SleepPane.SecondsToSleep, 275);
			
			secondsText.PlaceBelow(descriptionText, 5);
			secondsText1.PlaceRightTo(secondsText);
			#endregion
			
			#region StatusBar
			newForm.UserDatasources.Add(Userdatasource.StatusBar.Message, BoDataType.dt_SHORT_TEXT, 254);
			// One-character source for the status bar message type.
			newForm.UserDatasources.Add(Userdatasource.StatusBar.Type, BoDataType.dt_SHORT_TEXT, 1);
			
			B1StaticText messageText = newForm.StaticTexts.AddToPane(Panelevel.StatusBar, StaticText.StatusBar.Message, "message", 100);
			B1StaticText typeText = newForm.StaticTexts.AddToPane(Panelevel.StatusBar, StaticText.StatusBar.Type, "type", 100);
			B1EditText messageText1 = newForm.EditTexts.AddToPane(Panelevel.StatusBar, EditText.StatusBar.Message, "message", Userdatasource.StatusBar.Message, 325);
			B1ComboBox typeCombo = newForm.ComboBoxes.AddToPane(Panelevel.StatusBar, ComboBox.StatusBar.Type, true, Userdatasource.StatusBar.Type, 325);
			
			messageText.PlaceBelow(descriptionText, 5);
			messageText1.PlaceRightTo(messageText);
			typeText.PlaceBelow(messageText);
			typeCombo.PlaceRightTo(typeText);
			#endregion
			
			#region EventLog
			newForm.UserDatasources.Add(Userdatasource.WriteToEventLog.Message, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.WriteToEventLog.Type, BoDataType.dt_SHORT_TEXT, 1);
			
			B1StaticText messageTextEventLog = newForm.StaticTexts.AddToPane(Panelevel.WriteToEventLog, StaticText.WriteToEventLog.Message, "message", 100);
			B1StaticText typeTextEventLog = newForm.StaticTexts.AddToPane(Panelevel.WriteToEventLog, StaticText.WriteToEventLog.Type, "type", 100);
			B1EditText messageText1EventLog = newForm.EditTexts.AddToPane(Panelevel.WriteToEventLog, EditText.WriteToEventLog.Message, "message", Userdatasource.WriteToEventLog.Message, 325);
			B1ComboBox typeComboEventLog = newForm.ComboBoxes.AddToPane(Panelevel.WriteToEventLog, ComboBox.WriteToEventLog.Type, true, Userdatasource.WriteToEventLog.Type, 325);
			
			messageTextEventLog.PlaceBelow(descriptionText, 5);
			messageText1EventLog.PlaceRightTo(messageTextEventLog);
			typeTextEventLog.PlaceBelow(messageTextEventLog);
			typeComboEventLog.PlaceRightTo(typeTextEventLog);
			#endregion
			
			#region MessageBox
			newForm.UserDatasources.Add(Userdatasource.MessageBox.Message, BoDataType.dt_SHORT_TEXT, 254);
			
			B1StaticText messageText2 = newForm.StaticTexts.AddToPane(Panelevel.MessageBox, StaticText.MessageBox.Message, "message", 100);
			B1EditText messageText3 = newForm.EditTexts.AddToPane(Panelevel.MessageBox, EditText.MessageBox.Message, "message", Userdatasource.MessageBox.Message, 325);
			
			messageText2.PlaceBelow(descriptionText, 5);
			messageText3.PlaceRightTo(messageText2);
			#endregion
			
			#region UserQuery
			// Numeric source behind the user query combo, so InsertCommand reads it as an integer
			// and compares it with zero.
			newForm.UserDatasources.Add(Userdatasource.UserQuery.UserQueryId, BoDataType.dt_LONG_NUMBER, 254);
			
			B1StaticText userQueryText = newForm.StaticTexts.AddToPane(Panelevel.UserQuery, StaticText.UserQuery.UserQueryId, "queryId", 100);
			B1ComboBox userQueryCombo = newForm.ComboBoxes.AddToPane(Panelevel.UserQuery, ComboBox.UserQuery.UserQueryId, true, Userdatasource.UserQuery.UserQueryId, 325);
			
			userQueryText.PlaceBelow(descriptionText, 5);
			userQueryCombo.PlaceRightTo(userQueryText);
			#endregion
			
			#region SetFormTitle
			newForm.UserDatasources.Add(Userdatasource.SetFormTitle.NewTitle, BoDataType.dt_SHORT_TEXT, 254);
			
			B1StaticText formTitleText = newForm.StaticTexts.AddToPane(Panelevel.SetFormTitle, StaticText.SetFormTitle.NewTitle, "newTitle", 100);
			B1EditText formTitleText1 = newForm.EditTexts.AddToPane(Panelevel.SetFormTitle, EditText.SetFormTitle.NewTitle, "newTitle", Userdatasource.SetFormTitle.NewTitle, 325);
			
			formTitleText.PlaceBelow(descriptionText, 5);
			formTitleText1.PlaceRightTo(formTitleText);
			#endregion
			
			#region Panelevel
			// Numeric source for the pane level to set, read as an integer and compared with zero
			// by InsertCommand.
			newForm.UserDatasources.Add(Userdatasource.SetPaneLevel.NewPaneLevel, BoDataType.dt_LONG_NUMBER, 11);
			
			B1StaticText paneLevelText = newForm.StaticTexts.AddToPane(Panelevel.SetPaneLevel, StaticText.SetPaneLevel.NewPaneLevel, "newPaneLevel", 100);
			B1EditText paneLevelText1 = newForm.EditTexts.AddToPane(Panelevel.SetPaneLevel, EditText.SetPaneLevel.NewPaneLevel, "newPaneLevel", Userdatasource.SetPaneLevel.NewPaneLevel, 325);
			
			paneLevelText.PlaceBelow(descriptionText, 5);
			paneLevelText1.PlaceRightTo(paneLevelText);
			#endregion
			
			#region SendKeys
			newForm.UserDatasources.Add(Userdatasource.SendKeys.KeysToSend, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.SendKeys.KeysToSendCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText keysToSendText = newForm.StaticTexts.AddToPane(Panelevel.SendKeys, StaticText.SendKeys.KeysToSend, "keysToSend", 100);
			B1ComboBox keysToSendCombo = newForm.ComboBoxes.AddToPane(Panelevel.SendKeys, ComboBox.SendKeys.KeysToSendCommon, true, Userdatasource.SendKeys.KeysToSendCommon, 170);
			B1EditText keysToSendText1 = newForm.EditTexts.AddToPane(Panelevel.SendKeys, EditText.SendKeys.KeysToSend, "keysToSend", Userdatasource.SendKeys.KeysToSend, 150);
			
			keysToSendText.PlaceBelow(descriptionText, 5);
			keysToSendCombo.PlaceRightTo(keysToSendText);
			// Unlike the other panes, the SendKeys combo is 170 wide and its edit 150.
			keysToSendText1.PlaceRightTo(keysToSendCombo, 5);
			#endregion
			
			#region Color
			newForm.UserDatasources.Add(Userdatasource.ColorPane.ItemUid, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.ColorPane.ItemUidCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText colorItemText = newForm.StaticTexts.AddToPane(Panelevel.Color, StaticText.ColorPane.ItemUid, "item", 100);
			B1ComboBox colorItemCombo = newForm.ComboBoxes.AddToPane(Panelevel.Color, ComboBox.ColorPane.ItemUidCommon, true, Userdatasource.ColorPane.ItemUidCommon, 200);
			B1EditText colorItemText1 = newForm.EditTexts.AddToPane(Panelevel.Color, EditText.ColorPane.ItemUid, "item", Userdatasource.ColorPane.ItemUid, 120);
			
			colorItemText.PlaceBelow(descriptionText, 5);
			colorItemCombo.PlaceRightTo(colorItemText);
			colorItemText1.PlaceRightTo(colorItemCombo, 5);
			
			newForm.UserDatasources.Add(Userdatasource.ColorPane.ColUid, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.ColorPane.ColUidCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText colorColText = newForm.StaticTexts.AddToPane(Panelevel.Color, StaticText.ColorPane.ColUid, "col", 100);
			B1ComboBox colorColCombo = newForm.ComboBoxes.AddToPane(Panelevel.Color, ComboBox.ColorPane.ColUidCommon, true, Userdatasource.ColorPane.ColUidCommon, 200);
			B1EditText colorColText1 = newForm.EditTexts.AddToPane(Panelevel.Color, EditText.ColorPane.ColUid, "col", Userdatasource.ColorPane.ColUid, 120);
			
			colorColText.PlaceBelow(descriptionText, 20);
			colorColCombo.PlaceRightTo(colorColText);
			colorColText1.PlaceRightTo(colorColCombo, 5);
			
			newForm.UserDatasources.Add(Userdatasource.ColorPane.Color, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.ColorPane.ColorCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText colorColorText = newForm.StaticTexts.AddToPane(Panelevel.Color, StaticText.ColorPane.Color, "color", 100);
			B1ComboBox colorColorCombo = newForm.ComboBoxes.AddToPane(Panelevel.Color, ComboBox.ColorPane.ColorCommon, true, Userdatasource.ColorPane.ColorCommon, 200);
			B1EditText colorColorText1 = newForm.EditTexts.AddToPane(Panelevel.Color, EditText.ColorPane.Color, "color", Userdatasource.ColorPane.Color, 120);
			
			colorColorText.PlaceBelow(descriptionText, 35);
			colorColorCombo.PlaceRightTo(colorColorText);
			colorColorText1.PlaceRightTo(colorColorCombo, 5);
			#endregion
			
			#region UfPane
			// Only this label is placed on the MassChange pane, because mass commands are inserted
			// as a template.
			B1StaticText usesTheFollowingParametersText = newForm.StaticTexts.AddToPane(Panelevel.MassChange, StaticText.FillOutArgumentsManually, LRF.Translation.YouNeedToFillOutTheArgumentsManually, 400);
			usesTheFollowingParametersText.PlaceBelow(descriptionText, 5);
			
			newForm.UserDatasources.Add(Userdatasource.UfPane.Uf, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText ufText = newForm.StaticTexts.AddToPane(Panelevel.UfPane, StaticText.UfPane.Uf, "UF-UID", 100);
			B1EditText ufText1 = newForm.EditTexts.AddToPane(Panelevel.UfPane, EditText.UfPane.Uf, "UF-UID", Userdatasource.UfPane.Uf, 325);
			// A linked button with lo_None opens no business object by itself; its press is
			// handled in EventItem, which opens the universal function.
			B1LinkedButton ufLinkButton = newForm.LinkedButtons.Add(LinkedButton.UfPane.Uf, EditText.UfPane.Uf, BoLinkedObject.lo_None);
			
			ufText.PlaceBelow(descriptionText, 5);
			ufText1.PlaceRightTo(ufText);
			ufText1.LinkToLinkButton(ufLinkButton);
			
			#endregion
			
			#region Transfer
			newForm.UserDatasources.Add(Userdatasource.Transfer.Source, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.Transfer.SourceCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText sourceText = newForm.StaticTexts.AddToPane(Panelevel.Transfer, StaticText.Transfer.Source, "source", 100);
			B1ComboBox sourceCombo = newForm.ComboBoxes.AddToPane(Panelevel.Transfer, ComboBox.Transfer.SourceCommon, true, Userdatasource.Transfer.SourceCommon, 200);
			B1EditText sourceText1 = newForm.EditTexts.AddToPane(Panelevel.Transfer, EditText.Transfer.Source, "source", Userdatasource.Transfer.Source, 120);
			
			sourceText.PlaceBelow(descriptionText, 5);
			sourceCombo.PlaceRightTo(sourceText);
			sourceText1.PlaceRightTo(sourceCombo, 5);
			
			newForm.UserDatasources.Add(Userdatasource.Transfer.Target, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.Transfer.TargetCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText targetText = newForm.StaticTexts.AddToPane(Panelevel.Transfer, StaticText.Transfer.Target, "target", 100);
			B1ComboBox targetCombo = newForm.ComboBoxes.AddToPane(Panelevel.Transfer, ComboBox.Transfer.TargetCommon, true, Userdatasource.Transfer.TargetCommon, 200);
			B1EditText targetText1 = newForm.EditTexts.AddToPane(Panelevel.Transfer, EditText.Transfer.Target, "target", Userdatasource.Transfer.Target, 120);
			
			targetText.PlaceBelow(descriptionText, 20);
			targetCombo.PlaceRightTo(targetText);
			targetText1.PlaceRightTo(targetCombo, 5);
			#endregion
			
			#region Set
			newForm.UserDatasources.Add(Userdatasource.Set.Item, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.Set.ItemCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText setItemText = newForm.StaticTexts.AddToPane(Panelevel.Set, StaticText.Set.Item, "item", 100);
			B1ComboBox setItemCombo = newForm.ComboBoxes.AddToPane(Panelevel.Set, ComboBox.Set.ItemCommon, true, Userdatasource.Set.ItemCommon, 200);
			B1EditText setItemText1 = newForm.EditTexts.AddToPane(Panelevel.Set, EditText.Set.Item, "item", Userdatasource.Set.Item, 120);
			
			setItemText.PlaceBelow(descriptionText, 5);
			setItemCombo.PlaceRightTo(setItemText);
			setItemText1.PlaceRightTo(setItemCombo, 5);
			
			newForm.UserDatasources.Add(Userdatasource.Set.Col, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.Set.ColCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText setColumnText = newForm.StaticTexts.AddToPane(Panelevel.Set, StaticText.Set.Col, "col", 100);
			B1ComboBox setColumnCombo = newForm.ComboBoxes.AddToPane(Panelevel.Set, ComboBox.Set.ColCommon, true, Userdatasource.Set.ColCommon, 200);
			B1EditText setColumnText1 = newForm.EditTexts.AddToPane(Panelevel.Set, EditText.Set.Col, "col", Userdatasource.Set.Col, 120);
			
			setColumnText.PlaceBelow(descriptionText, 20);
			setColumnCombo.PlaceRightTo(setColumnText);
			setColumnText1.PlaceRightTo(setColumnCombo, 5);
			
			newForm.UserDatasources.Add(Userdatasource.Set.Type, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.Set.TypeCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText setTypeText = newForm.StaticTexts.AddToPane(Panelevel.Set, StaticText.Set.Type, "type", 100);
			B1ComboBox setTypeCombo = newForm.ComboBoxes.AddToPane(Panelevel.Set, ComboBox.Set.TypeCommon, true, Userdatasource.Set.TypeCommon, 200);
			B1EditText setTypeText1 = newForm.EditTexts.AddToPane(Panelevel.Set, EditText.Set.Type, "type", Userdatasource.Set.Type, 120);
			
			setTypeText.PlaceBelow(descriptionText, 35);
			setTypeCombo.PlaceRightTo(setTypeText);
			setTypeText1.PlaceRightTo(setTypeCombo, 5);
			
			newForm.UserDatasources.Add(Userdatasource.Set.ValueToSet, BoDataType.dt_SHORT_TEXT, 254);
			
			B1StaticText setValueText = newForm.StaticTexts.AddToPane(Panelevel.Set, StaticText.Set.ValueToSet, "valueToSet", 100);
			B1EditText setValueText1 = newForm.EditTexts.AddToPane(Panelevel.Set, EditText.Set.ValueToSet, "valueToSet", Userdatasource.Set.ValueToSet, 325);
			
			setValueText.PlaceBelow(descriptionText, 50);
			setValueText1.PlaceRightTo(setValueText);
			#endregion
			
			#region PromptPane
			// Button captions are limited to 30 characters.
			newForm.UserDatasources.Add(Userdatasource.Prompt.B1, BoDataType.dt_SHORT_TEXT, 30);
			newForm.UserDatasources.Add(Userdatasource.Prompt.B2, BoDataType.dt_SHORT_TEXT, 30);
			newForm.UserDatasources.Add(Userdatasource.Prompt.B3, BoDataType.dt_SHORT_TEXT, 30);
			
			newForm.UserDatasources.Add(Userdatasource.Prompt.Question, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.Prompt.Uf1, BoDataType.dt_SHORT_TEXT, 50);
			newForm.UserDatasources.Add(Userdatasource.Prompt.Uf2, BoDataType.dt_SHORT_TEXT, 50);
			newForm.UserDatasources.Add(Userdatasource.Prompt.Uf3, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText questionText = newForm.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.Question, "Question", 100);
			
			B1StaticText button1Text7 = newForm.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.B1, "Button1 (Optional)", 100);
			B1StaticText button2Text7 = newForm.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.B2, "Button2 (Optional)", 100);
			B1StaticText button3Text7 = newForm.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.B3, "Button3 (Optional)", 100);

			B1StaticText uf1Text7 = newForm.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.Uf1, "UF1", 100);
			B1StaticText uf2Text7 = newForm.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.Uf2, "UF2 (Optional)", 100);
			B1StaticText uf3Text7 = newForm.StaticTexts.AddToPane(Panelevel.Prompt, StaticText.Prompt.Uf3, "UF3 (Optional)", 100);
			
			B1EditText questionText7 = newForm.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.Question, "Question", Userdatasource.Prompt.Question, 325);
			B1EditText uf1Text8 = newForm.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.Uf1, "UF1", Userdatasource.Prompt.Uf1, 325);
			B1EditText uf2Text8 = newForm.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.Uf2, "UF2 (Optional)", Userdatasource.Prompt.Uf2, 325);
			B1EditText uf3Text8 = newForm.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.Uf3, "UF3 (Optional)", Userdatasource.Prompt.Uf3, 325);
			B1EditText button1Text8 = newForm.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.B1, "Button1 (Optional)", Userdatasource.Prompt.B1, 325);
			B1EditText button2Text8 = newForm.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.B2, "Button2 (Optional)", Userdatasource.Prompt.B2, 325);
			B1EditText button3Text8 = newForm.EditTexts.AddToPane(Panelevel.Prompt, EditText.Prompt.B3, "Button3 (Optional)", Userdatasource.Prompt.B3, 325);

			B1LinkedButton uf1Text9 = newForm.LinkedButtons.Add(LinkedButton.Prompt.Uf1, EditText.Prompt.Uf1, BoLinkedObject.lo_None);
			B1LinkedButton uf2Text9 = newForm.LinkedButtons.Add(LinkedButton.Prompt.Uf2, EditText.Prompt.Uf2, BoLinkedObject.lo_None);
			// Each UF field of the Prompt pane gets its own linked button, handled in EventItem
			// like the UF pane's button.
			B1LinkedButton uf3Text9 = newForm.LinkedButtons.Add(LinkedButton.Prompt.Uf3, EditText.Prompt.Uf3, BoLinkedObject.lo_None);

			questionText.PlaceBelow(descriptionText, 5);
			questionText7.PlaceRightTo(questionText);
			
			uf1Text7.PlaceBelow(descriptionText, 20);
			uf1Text8.PlaceRightTo(uf1Text7);
			uf2Text7.PlaceBelow(descriptionText, 35);
			uf2Text8.PlaceRightTo(uf2Text7);
			uf3Text7.PlaceBelow(descriptionText, 50);
			uf3Text8.PlaceRightTo(uf3Text7);
			
			// The button rows follow the three UF rows and reach 95 pixels below the description,
			// the deepest rows of any pane built here.
			button1Text7.PlaceBelow(descriptionText, 65);
			button1Text8.PlaceRightTo(button1Text7);
			button2Text7.PlaceBelow(descriptionText, 80);
			button2Text8.PlaceRightTo(button2Text7);
			button3Text7.PlaceBelow(descriptionText, 95);
			button3Text8.PlaceRightTo(button3Text7);
			
			uf1Text8.LinkToLinkButton(uf1Text9);
			uf2Text8.LinkToLinkButton(uf2Text9);
			uf3Text8.LinkToLinkButton(uf3Text9);
			#endregion
			
			#region AutoPressNextPopupPane
			newForm.UserDatasources.Add(Userdatasource.AutoPressNextPopup.Item, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.AutoPressNextPopup.ItemCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText autoPressNextPopupItemText = newForm.StaticTexts.AddToPane(Panelevel.AutoPressNextPopup, StaticText.AutoPressNextPopup.Item, "item (Optional)", 100);
			B1ComboBox autoPressNextPopupItemCommon = newForm.ComboBoxes.AddToPane(Panelevel.AutoPressNextPopup, ComboBox.AutoPressNextPopup.ItemCommon, true, Userdatasource.AutoPressNextPopup.ItemCommon, 200);
			B1EditText autoPressNextPopupItemText1 = newForm.EditTexts.AddToPane(Panelevel.AutoPressNextPopup, EditText.AutoPressNextPopup.Item, "item (Optional)", Userdatasource.AutoPressNextPopup.Item, 120);
			
			autoPressNextPopupItemText.PlaceBelow(descriptionText, 5);
			autoPressNextPopupItemCommon.PlaceRightTo(autoPressNextPopupItemText);
			autoPressNextPopupItemText1.PlaceRightTo(autoPressNextPopupItemCommon, 5);
			
			// Numeric timeout. InsertCommand writes it only when it is above zero and an item is
			// set.
			newForm.UserDatasources.Add(Userdatasource.AutoPressNextPopup.Timeout, BoDataType.dt_LONG_NUMBER, 254);
			B1StaticText autoPressNextPopupTimeoutText = newForm.StaticTexts.AddToPane(Panelevel.AutoPressNextPopup, StaticText.AutoPressNextPopup.Timeout, "timeout sec. (Optional)", 100);
			B1EditText autoPressNextPopupTimeoutText1 = newForm.EditTexts.AddToPane(Panelevel.AutoPressNextPopup, EditText.AutoPressNextPopup.Timeout, "timeout sec. (Optional)", Userdatasource.AutoPressNextPopup.Timeout, 325);
			
			autoPressNextPopupTimeoutText.PlaceBelow(descriptionText, 20);
			autoPressNextPopupTimeoutText1.PlaceRightTo(autoPressNextPopupTimeoutText);
			#endregion
			
			#region ExecuteSqlPane
			newForm.UserDatasources.Add(Userdatasource.ExecuteSql.Sql, BoDataType.dt_LONG_TEXT);
			
			B1StaticText executeSqlSqlText = newForm.StaticTexts.AddToPane(Panelevel.ExecuteSql, StaticText.ExecuteSql.Sql, "SQL", 40);
			B1StaticText executeSqlWarningText = newForm.StaticTexts.AddToPane(Panelevel.ExecuteSql, StaticText.ExecuteSql.Warning, LRF.Translation.WARNINGTakeCareWhenUsingThisCommandAsItDoesNOTFilterOutSqlKeywordsLikeDROP, 440);
			// The warning label is shown in maroon under the SQL label, next to a 385-wide SQL
			// field.
			executeSqlWarningText.ForeColorEx = System.Drawing.Color.Maroon;
			B1EditText executeSqlText3 = newForm.EditTexts.AddToPane(Panelevel.ExecuteSql, EditText.ExecuteSql.Sql, "SQL", Userdatasource.ExecuteSql.Sql, 385);
			
			executeSqlSqlText.PlaceBelow(descriptionText, 5);
			executeSqlWarningText.PlaceBelow(executeSqlSqlText);
			executeSqlText3.PlaceRightTo(executeSqlSqlText);
			#endregion

			#region UserTable
			newForm.UserDatasources.Add(Userdatasource.UserdefinedTable.UserTable, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.UserdefinedTable.UserTableCommon, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText userTableText = newForm.StaticTexts.AddToPane(Panelevel.UserTable, StaticText.UserdefinedTable.UserTable, "@usertable", 100);
			B1ComboBox userTableCombo = newForm.ComboBoxes.AddToPane(Panelevel.UserTable, ComboBox.UserDefinedTable.UserTableCommon, true, Userdatasource.UserdefinedTable.UserTableCommon, 200);
			B1EditText userTableText1 = newForm.EditTexts.AddToPane(Panelevel.UserTable, EditText.UserdefinedTable.UserTable, "@userTable", Userdatasource.UserdefinedTable.UserTable, 120);
			
			userTableText.PlaceBelow(descriptionText, 5);
			userTableCombo.PlaceRightTo(userTableText);
			userTableText1.PlaceRightTo(userTableCombo, 5);
			#endregion
			
			#region DefaultFormPane
			newForm.UserDatasources.Add(Userdatasource.DefaultForms.DefaultForm, BoDataType.dt_SHORT_TEXT, 254);
			B1StaticText defaultFormText = newForm.StaticTexts.AddToPane(Panelevel.DefaultForm, StaticText.DefaultForms.DefaultForm, "@defaultForm", 100);
			// This pane has no combo; the edit is 335 wide and placed 5 pixels right of its label.
			B1EditText defaultFormText1 = newForm.EditTexts.AddToPane(Panelevel.DefaultForm, EditText.DefaultForms.DefaultForm, "@defaultForm", Userdatasource.DefaultForms.DefaultForm, 335);
			
			defaultFormText.PlaceBelow(descriptionText, 5);
			defaultFormText1.PlaceRightTo(defaultFormText, 5);
			#endregion

			#region B1PrintAndDelivery
			newForm.UserDatasources.Add(Userdatasource.B1PrintAndDelivery.ConfigurationToLaunch, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.B1PrintAndDelivery.Type, BoDataType.dt_SHORT_TEXT, 50);
			
			B1StaticText numberText = newForm.StaticTexts.AddToPane(Panelevel.B1PrintAndDelivery, StaticText.B1PrintAndDelivery.ConfigurationToLaunch, "number", 100);
			B1StaticText b1PrintDeliveryTypeText = newForm.StaticTexts.AddToPane(Panelevel.B1PrintAndDelivery, StaticText.B1PrintAndDelivery.Type, "type", 100);
			
			B1EditText codeText = newForm.EditTexts.AddToPane(Panelevel.B1PrintAndDelivery, EditText.B1PrintAndDelivery.ConfigurationToLaunch, "code", Userdatasource.B1PrintAndDelivery.ConfigurationToLaunch, 325);
			// The type combo is bound straight to the Type source that InsertCommand requires
			// together with the configuration field.
			B1ComboBox printDeliveryTypeCombo = newForm.ComboBoxes.AddToPane(Panelevel.B1PrintAndDelivery, ComboBox.B1PrintAndDelivery.Type, true, Userdatasource.B1PrintAndDelivery.Type, 325);
			
			numberText.PlaceBelow(descriptionText, 5);
			b1PrintDeliveryTypeText.PlaceBelow(numberText);
			codeText.PlaceRightTo(numberText);
			printDeliveryTypeCombo.PlaceRightTo(b1PrintDeliveryTypeText);
			#endregion

			#region SortColumn
			newForm.UserDatasources.Add(Userdatasource.Sort.SortType, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.Sort.ItemCommon, BoDataType.dt_SHORT_TEXT, 50); 
			newForm.UserDatasources.Add(Userdatasource.Sort.Item, BoDataType.dt_SHORT_TEXT, 254);
			newForm.UserDatasources.Add(Userdatasource.Sort.ColCommon, BoDataType.dt_SHORT_TEXT, 50);
			newForm.UserDatasources.Add(Userdatasource.Sort.Col, BoDataType.dt_SHORT_TEXT, 254);
			
			B1StaticText itemText4 = newForm.StaticTexts.AddToPane(Panelevel.SortColumn, StaticText.Sort.Item, "item", 100);
			B1ComboBox itemCombo4 = newForm.ComboBoxes.AddToPane(Panelevel.SortColumn, ComboBox.Sort.ItemCommon, true, Userdatasource.Sort.ItemCommon, 200);
			B1EditText itemText5 = newForm.EditTexts.AddToPane(Panelevel.SortColumn, EditText.Sort.Item, "item", Userdatasource.Sort.Item, 120);
			
			// The sort pane is placed relative to the Arguments label instead of the description,
			// and its rows are stacked with PlaceBelow.
			itemText4.PlaceRightTo(argumentsText);
			itemCombo4.PlaceRightTo(itemText4);
			itemText5.PlaceRightTo(itemCombo4, 5);
			
			B1StaticText colText5 = newForm.StaticTexts.AddToPane(Panelevel.SortColumn, StaticText.Sort.Col, "col", 100);
			B1ComboBox colCombo5 = newForm.ComboBoxes.AddToPane(Panelevel.SortColumn, ComboBox.Sort.ColCommon, true, Userdatasource.Sort.ColCommon, 200);
			B1EditText colText6 = newForm.EditTexts.AddToPane(Panelevel.SortColumn, EditText.Sort.Col, "col", Userdatasource.Sort.Col, 120);
			
			colText5.PlaceBelow(itemText4);
			colCombo5.PlaceRightTo(colText5);
			colText6.PlaceRightTo(colCombo5, 5);

			B1StaticText sortTypeText = newForm.StaticTexts.AddToPane(Panelevel.SortColumn, StaticText.Sort.Sorting, "sorting", 100);
			B1ComboBox sortTypeCombo = newForm.ComboBoxes.AddToPane(Panelevel.SortColumn, ComboBox.Sort.SortType, true, Userdatasource.Sort.SortType, 200);
			
			sortTypeText.PlaceBelow(colText5);
			sortTypeCombo.PlaceRightTo(sortTypeText);
			#endregion
			
			// Called after every item exists and before SaveToXML, the last step before the new
			// form is returned.
			newForm.AddSupportForHebrewLanguage();
			newForm.SaveToXML();
			return newForm;
		}

		#endregion
		#region Event handling
		public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
		{
			base.ShowHelp(eventForm, e);
            // Help requests from this form are pointed at the "Macro" topic. It is set after the
            // base call, so it replaces any topic the base call set.
            e.TopicId = "Macro";
		}
		#endregion
	}
}
