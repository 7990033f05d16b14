/*
 * Shows and edits one contact email's MailChimp membership: the lists it is on, its rating, bounce
 * and unsubscribe state, and its interest choices per interest group. OpenForm runs three checks
 * and then builds the form. The constructor loads the member's records and copies each record's
 * chosen interests into a hidden save table, keyed by group id, list id and interest id. Picking a
 * group shows its interests, either as a Y/N grid or as a single-choice combo. Before the shown
 * group or list changes, and before OK saves, HandleSelectGroupChange copies those choices back
 * into the save table. Update then sends one subscribe-or-update call per list, with its interests
 * taken from the save table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1MailChimp.Control;
using B1MailChimp.Model;
using Elderix.MailChimpAPI;
using Elderix.MailChimpAPI.Controller;
using Elderix.MailChimpAPI.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using B1MailChimp.LRF;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace B1MailChimp.View
{
	/// <summary>
	/// Gives FormType and the three event kinds listed for this form; EventItem narrows them
	/// further.
	/// </summary>
	[B1Form(
		FormType,
		B1EventTypes.et_ITEM_PRESSED,
		B1EventTypes.et_COMBO_SELECT,
		B1EventTypes.et_CLICK)]
	public class PropertiesForm : ModuleFormAdapterEx
	{
		/// <summary>
		/// Also used in EventItem to ignore events raised by other forms.
		/// </summary>
		public const string FormType = "BOY_18_PROF";

		/// <summary>
		/// List id to list name for every MailChimp list, as fetched by OpenForm. It fills the list
		/// combo, and in Update it limits the lists that get a call.
		/// </summary>
		private readonly Dictionary<string, string> _lists;

		/// <summary>
		/// Member records are fetched before DesignForm runs, and data source values are written
		/// only after it, because DesignForm creates those data sources. With 0 records every list
		/// is offered and nothing is preselected. With 1 record that list is selected and fully
		/// loaded. With 2 or more, the combo is limited to the member's lists, nothing is selected
		/// and OnMultipleLists is set.
		/// </summary>
		public PropertiesForm(string email, string name, string cardCode, Dictionary<string, string> lists)
			: base(Translation.MailchimpContactProperties, BoFormBorderStyle.fbs_FixedNoTitle, 480, 340)
		{
			_lists = lists;

			Module.PropertiesFormOpenCount++;

			Notification.Statusbar(Translation.PleaseWaitWhileLoadingMailChimpData, BoStatusBarMessageType.smt_Warning);

			// One record per list the email belongs to; each carries its own ListId, rating,
			// status and interest map.
			var members = MemberInfoController.Instance.FindMemberByEmail(email);

			DesignForm();

			using (Freeze())
			{
				UserDatasources[UserDataSource.Email].ValueAsString = email;
				UserDatasources[UserDataSource.Name].ValueAsString = name;
				UserDatasources[UserDataSource.CardCode].ValueAsString = cardCode;
				// Stored on the form so the event handlers can later choose between the
				// single-list and multi-list paths.
				UserDatasources[UserDataSource.OnMultipleLists].ValueAsBoolean = members.Count > 1;

				if (members.Count > 0)
				{
					if (members.Count > 1)
					{
						LoadMultipleLists(members);
					}
					else
					{
						LoadSingleList(members);
					}
					StaticTexts[StaticText.AlreadyAmember].Visible = true;
				}
				else
				{
					FillComboBoxWithAllLists();
				}

				FormatGrid();
				// FolderPrefix "BOY_1" plus "_2" is the Group folder, so the form opens on the
				// group selection pane.
				Folders["BOY_1_2"].Click();
			}

			Notification.Statusbar(Translation.Ready, BoStatusBarMessageType.smt_Warning);
		}

		/// <summary>
		/// Each of the three guards shows a status bar error and returns with no form created. The
		/// lists fetched here are reused by the constructor, so they are not fetched a second time.
		/// </summary>
		public static void OpenForm(string email, string name, string cardCode)
		{
			if (string.IsNullOrEmpty(ConfigurationController.Instance.GetConfiguration().ApiKey))
			{
				Notification.StatusbarError(Translation.InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect);
				return;
			}

			var lists = ListController.Instance.GetListIdsAndNames();

			if (lists.Count == 0)
			{
				Notification.StatusbarError(Translation.UnableToOpenPropertiesWindowThereIsNoListOrMembersInMailchimp);
				return;
			}

			// Set to true as soon as any list reports at least one member, and the loop stops
			// there. For lists A with 0 members and B with 3, A is skipped and B sets it. The form
			// opens only when it is true.
			var noMembers = false;
			foreach (string list in lists.Keys)
			{
				if (MemberController.Instance.GetNumberOfMembersOnList(list) > 0)
				{
					noMembers = true;
					break;
				}
			}

			if (!noMembers)
			{
				Notification.StatusbarError("Unable to open properties window: there is no members on any of the created lists.");
				return;
			}

			// The instance is not stored here, so the constructor has to do all of the loading
			// itself.
			new PropertiesForm(email, name, cardCode, lists);
		}

		/// <summary>
		/// Each branch returns, so at most one handler runs per event. The before-phase test for
		/// the group combo is placed ahead of the general one, so a before event for that combo
		/// never reaches ShowSelectGroup.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal)
		{
			base.EventItem(pVal);
			pVal.DisableGridColumnSelect(FormType, Grid.GroupSelection, "RowsHeader");

			if (pVal.FormTypeEx != FormType)
			{
				return;
			}

			if (pVal.IsItemPressed(string.Format("{0}_{1}", Folder.FolderPrefix, 2), EventState.ES_AFTER))
			{
				PaneLevel = Panelevels.Group;
				return;
			}

			if (pVal.IsItemPressed(string.Format("{0}_{1}", Folder.FolderPrefix, 1), EventState.ES_AFTER))
			{
				// Clears the chosen group before the Statistics pane is shown. Coming back to
				// Group therefore starts with no group selected.
				ComboBoxes[ComboBox.GroupList].SetDatasourceValue(string.Empty);
				PaneLevel = Panelevels.Statistics;
				return;
			}

			// Item "1" pressed after the fact, in update mode. The state of the group on screen is
			// stored first, so Update reads the latest choices from the save table.
			if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.ES_AFTER))
			{
				HandleSelectGroupChange();
				Update(pVal);
				return;
			}

			// Before another group is picked, the choices made for the shown group are kept in the
			// save table; after the pick, the new group's interests are shown.
			if (pVal.IsComboSelect(ComboBox.GroupList, EventState.ES_BEFORE))
			{
				HandleSelectGroupChange();
				return;
			}

			if (pVal.IsComboSelect(ComboBox.GroupList))
			{
				ShowSelectGroup();
				return;
			}

			if (pVal.IsComboSelect(ComboBox.List))
			{
				if (UserDatasources[UserDataSource.OnMultipleLists].ValueAsBoolean)
				{
					UpdateFormOnMultipleListSelect();
				}
				else
				{
					UpdateFormOnListSelect();
				}
				PaneLevel = Panelevels.Group;
				return;
			}

			// Only the multi-list form stores choices before a list change. Because of that, the
			// choices are filed under the list that is being left.
			if (pVal.IsComboSelect(ComboBox.List, EventState.ES_BEFORE)
				&& UserDatasources[UserDataSource.OnMultipleLists].ValueAsBoolean)
			{
				HandleSelectGroupChange();
			}
		}

		/// <summary>
		/// Loads nothing into the save table, since the constructor already loaded entries for
		/// every list the email is on. PopulateGroupComboBox enables the group combo, and
		/// CheckBounce or CheckUnSubscribed may disable it again afterwards. A bounced or
		/// unsubscribed member therefore cannot edit groups. If the email has no record on the
		/// chosen list, only the status bar is cleared.
		/// </summary>
		private void UpdateFormOnMultipleListSelect()
		{
			Notification.Statusbar(Translation.PleaseWaitWhileLoadingMailChimpData, BoStatusBarMessageType.smt_Warning);
			PaneLevel = Panelevels.Group;
			using (Freeze())
			{
				ComboBoxes[ComboBox.GroupList].Enabled = true;
				string member = UserDatasources[UserDataSource.Email].ValueAsString;
				string listId = UserDatasources[UserDataSource.List].ValueAsString;

				MailChimpMember memberInfo = MemberInfoController.Instance.FindMemberByEmail(member, listId);
				if (memberInfo != null)
				{
					ShowRating(memberInfo);
					PopulateGroupComboBox(memberInfo.ListId);
					CheckBounce(memberInfo);
					CheckUnSubscribed(memberInfo);
				}
				Notification.StatusbarClear();
			}
		}

		/// <summary>
		/// Path for a single list, or for no membership at all. Because groups is empty, LoadGroups
		/// skips every interest and adds no rows to the save table.
		/// </summary>
		private void UpdateFormOnListSelect()
		{
			using (Freeze())
			{
				ComboBoxes[ComboBox.GroupList].Enabled = true;

				var groups = new Dictionary<string, object>();
				var list = UserDatasources[UserDataSource.List].ValueAsString;

				PopulateGroupComboBox(list);
				LoadGroups(groups, list);
			}
		}

		/// <summary>
		/// Single-list form: one call for the selected list, after which the list combo is locked.
		/// Multi-list form: the member records are fetched again, and one call is made per entry of
		/// _lists that the email is on. The list order follows _lists, and a list is repeated once
		/// for each matching record. A list chosen in the combo is not read on this path.
		/// </summary>
		private void Update(B1ItemEvent pVal)
		{
			Notification.StatusbarWarning(Translation.UpdatingContactInformationPleaseWait);

			var email = UserDatasources[UserDataSource.Email].ValueAsString;
			var cardCode = UserDatasources[UserDataSource.CardCode].ValueAsString;

			// The contact code found from email and card code is the key used to build the merge
			// tags for each list.
			var businessPartnerId = ContactsController.Instance.GetContactCode(email, cardCode);

			if (!UserDatasources[UserDataSource.OnMultipleLists].ValueAsBoolean)
			{
				var listId = UserDatasources[UserDataSource.List].ValueAsString;
				Dictionary<string, object> mergeTags = MergeTagsMapperController.Instance.GetMergeTagsForEmail(listId, businessPartnerId);
				Dictionary<string, object> interest = CreateInterest(listId);

				UpdateMember(new MemberSubscribeAndUpdate(listId,
					email,
                    mergeTags,
					interest,
					"Html",
					false, true,
					true,
					false), pVal);

				// The dummy edit box sits at x -200 (see DesignForm). Focus therefore moves to an
				// item outside the visible area before the list combo is disabled.
				EditTexts[EditText.DummyToFocus].Focus();
				ComboBoxes[ComboBox.List].Enabled = false;
				return;
			}

			List<MailChimpMember> members = MemberInfoController.Instance.FindMemberByEmail(email);

			foreach (string listId in from mailList in _lists
				from memberInfo in members.Where(member => member.ListId == mailList.Key)
				select mailList.Key)
			{
				Dictionary<string, object> mergeTags = MergeTagsMapperController.Instance.GetMergeTagsForEmail(listId, businessPartnerId);
				Dictionary<string, object> interest = CreateInterest(listId);

				UpdateMember(new MemberSubscribeAndUpdate(listId,
					email,
					mergeTags,
					interest,
					"Html",
					false,
					true,
					true,
					false)
					, pVal);
			}
		}

		/// <summary>
		/// Only MailChimpException is caught: it reports the email and sets BubbleEvent to false,
		/// while any other exception propagates. In the multi-list loop a failed list does not stop
		/// the calls for the lists after it.
		/// </summary>
		private void UpdateMember(MemberSubscribeAndUpdate member, B1ItemEvent pVal)
		{
			try
			{
				MemberController.Instance.AddOrUpdateMember(member);
			}
			catch (MailChimpException)
			{
				Notification.StatusbarError("Error duing update of member {0}", member.Email);
				pVal.BubbleEvent = false;
			}
		}

		/// <summary>
		/// Maps every saved interest id of every category of the list to true. Interests that are
		/// not chosen are left out rather than set to false. A null result or null categories gives
		/// an empty map. Each interest id may appear at most once per list in the save table,
		/// because Dictionary.Add throws on a repeated key.
		/// </summary>
		private Dictionary<string, object> CreateInterest(string listId)
		{
			var result = new Dictionary<string, object>();

			List<MailChimpInterestGroup> categories = GroupController.Instance.GetMailChimpInterestGroups(listId)?.Categories;
			if (categories != null)
			{
				foreach (MailChimpInterestGroup category in categories)
				{
					foreach (string id in GetSelectedGroups(category, listId))
					{
						result.Add(id, true);
					}
				}
			}

			return result;
		}

		private void HandleSelectGroupChange()
		{
			// Read from the List data source, and passed below wherever a list id is expected.
			var groupId = UserDatasources[UserDataSource.List].ValueAsString;

			if (string.IsNullOrEmpty(groupId))
			{
				return;
			}

			MailChimpInterestGroup interestGroup = GroupController.Instance.GetInterestGroup(groupId, UserDatasources[UserDataSource.GroupList].ValueAsString);
			if (interestGroup == null)
			{
				return;
			}

			List<string> selectedGroups = GetSelectedGroups(interestGroup, groupId);

			// Grid-style groups are compared row by row with the save table. For saved {a, b} and
			// grid a=Y, b=N, c=Y: b is removed, c is added and a is left as it is.
			if (interestGroup.FormField == GroupFormField.checkboxes || interestGroup.FormField == GroupFormField.hidden)
			{
				var grid = DataTables[GridDataTable.Uid];

				for (var i = 0; i < grid.Rows.Count; i++)
				{
					var interestId = grid.GetValueAsString(GridDataTable.Columns.InterestId, i);
					var name = grid.GetValueAsString(GridDataTable.Columns.Name, i);
					var chcekd = grid.GetValueAsString(GridDataTable.Columns.Checked, i) == "Y";
					if (selectedGroups.Contains(interestId) && !chcekd)
					{
						RemoveGroupFromDataTable(interestGroup.Id, interestId, groupId);
						continue;
					}
					if (!selectedGroups.Contains(interestId) && (chcekd))
					{
						AddGroupToDataTable(interestGroup, name, groupId, interestId);
					}
				}
				return;
			}

			// Single-choice groups: the combo value must be one of the group's interest ids,
			// otherwise nothing changes. The group's saved entry is then replaced, and Entry
			// receives the interest id as well.
			var groupName = UserDatasources[UserDataSource.GroupSelection].ValueAsString;
			if (string.IsNullOrEmpty(groupName)
				|| !GroupController.Instance.GetMailChimpInterests(groupId, interestGroup.Id).Interests.Any(interest => interest.Id == groupName))
			{
				return;
			}
			RemoveGroupFromDataTable(interestGroup.Id, groupId);
			AddGroupToDataTable(interestGroup, groupName, groupId, groupName);
		}

		/// <summary>
		/// Returns the interest ids saved for this group on this list, in table order; the list is
		/// empty when none match. Only the group's Id is read, so interestGroup must not be null.
		/// </summary>
		private List<string> GetSelectedGroups(MailChimpInterestGroup interestGroup, string list)
		{
			var saveTable = DataTables[SaveDataTable.Uid];
			var list2 = new List<string>(saveTable.Rows.Count);
			for (var i = 0; i < saveTable.Rows.Count; i++)
			{
				if (interestGroup.Id == saveTable.GetValueAsString(SaveDataTable.Columns.GroupId, i) && list == saveTable.GetValueAsString(SaveDataTable.Columns.ListId, i))
				{
					list2.Add(saveTable.GetValueAsString(SaveDataTable.Columns.InterestId, i));
				}
			}
			return list2;
		}

		/// <summary>
		/// Appends one row without checking for duplicates. Callers check first: the grid branch
		/// adds only ids that are not saved, and the combo branch removes the group's entry
		/// beforehand.
		/// </summary>
		private void AddGroupToDataTable(MailChimpInterestGroup interestGroup, string name, string listId, string interestId)
		{
			var saveTable = DataTables[SaveDataTable.Uid];

			saveTable.Rows.Add(1);
			var index = saveTable.Rows.Count - 1;

			saveTable.SetValue(SaveDataTable.Columns.GroupId, index, interestGroup.Id);
			saveTable.SetValue(SaveDataTable.Columns.Entry, index, name);
			saveTable.SetValue(SaveDataTable.Columns.ListId, index, listId);
			saveTable.SetValue(SaveDataTable.Columns.InterestId, index, interestId);
		}

		/// <summary>
		/// Removes only the first row for this group on this list. The loop returns straight after
		/// Remove, so the shifted indexes are never read.
		/// </summary>
		private void RemoveGroupFromDataTable(string interestGroupId, string list)
		{	
			var saveTable = DataTables[SaveDataTable.Uid];
			for (var j = 0; j < saveTable.Rows.Count; j++)
			{
				if(interestGroupId != saveTable.GetValueAsString(SaveDataTable.Columns.GroupId, j)) continue;
				if (saveTable.GetValueAsString(SaveDataTable.Columns.ListId, j) != list) continue;

				saveTable.Rows.Remove(j);
				return;
			}
		}
		/// <summary>
		/// Same as above, but the interest id must also match, so exactly one saved choice is
		/// dropped.
		/// </summary>
		private void RemoveGroupFromDataTable(string interestGroupId, string interestId, string list)
		{
			var saveTable = DataTables[SaveDataTable.Uid];
			for (var j = 0; j < saveTable.Rows.Count; j++)
			{
				string groupInterestId = saveTable.GetValueAsString(SaveDataTable.Columns.InterestId, j);
				string groupId = saveTable.GetValueAsString(SaveDataTable.Columns.GroupId, j);

				if(interestGroupId != groupId) continue;
				if(interestId != groupInterestId) continue;
				if (saveTable.GetValueAsString(SaveDataTable.Columns.ListId, j) != list) continue;

				saveTable.Rows.Remove(j);
				return;
			}
		}

		/// <summary>
		/// Builds every data source, data table and item that the other methods look up by id. When
		/// LoadedFromXml reports true, all of this is skipped.
		/// </summary>
		private void DesignForm()
		{
			if (LoadedFromXml())
			{
				return;
			}

			UserDatasources.Add(UserDataSource.List, BoDataType.dt_SHORT_TEXT, 30);
			UserDatasources.Add(UserDataSource.GroupList, BoDataType.dt_SHORT_TEXT, 30);
			UserDatasources.Add(UserDataSource.GroupSelection, BoDataType.dt_SHORT_TEXT, 30);
			UserDatasources.Add(UserDataSource.Bounce, BoDataType.dt_SHORT_TEXT, 1);
			UserDatasources.Add(UserDataSource.Unsubscribed, BoDataType.dt_SHORT_TEXT, 254);
			UserDatasources.Add(UserDataSource.Email, BoDataType.dt_SHORT_TEXT, 254);
			UserDatasources.Add(UserDataSource.Name, BoDataType.dt_SHORT_TEXT, 254);
			// Length 1 is enough, because the value is only read and written through
			// ValueAsBoolean.
			UserDatasources.Add(UserDataSource.OnMultipleLists, BoDataType.dt_SHORT_TEXT, 1);
			UserDatasources.Add(UserDataSource.CardCode, BoDataType.dt_SHORT_TEXT, 254);

			// Holds the interests of the group on screen; Checked is "Y" or "N", and
			// HandleSelectGroupChange compares it with "Y".
			var groupSelectTable = DataTables.Add(GridDataTable.Uid);
			groupSelectTable.Columns.Add(GridDataTable.Columns.GroupId, BoFieldsType.ft_AlphaNumeric, 30);
			groupSelectTable.Columns.Add(GridDataTable.Columns.InterestId, BoFieldsType.ft_AlphaNumeric, 30);
			groupSelectTable.Columns.Add(GridDataTable.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
			groupSelectTable.Columns.Add(GridDataTable.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);

			// Holds every chosen interest across all groups and lists. It lives for the whole form
			// session and is the only input for CreateInterest.
			var saveTable = DataTables.Add(SaveDataTable.Uid);
			saveTable.Columns.Add(SaveDataTable.Columns.GroupId, BoFieldsType.ft_AlphaNumeric, 254);
			saveTable.Columns.Add(SaveDataTable.Columns.Entry, BoFieldsType.ft_AlphaNumeric, 254);
			saveTable.Columns.Add(SaveDataTable.Columns.InterestId, BoFieldsType.ft_AlphaNumeric, 254);
			saveTable.Columns.Add(SaveDataTable.Columns.ListId, BoFieldsType.ft_AlphaNumeric, 254);

			var mainPaneLevelFolders = new Dictionary<int, string>
			{
				{ Panelevels.Group, Translation.GroupSelection},
				{ Panelevels.Statistics, Translation.Statistics}
			};

			Folders.AddRangeEx(Folder.FolderPrefix, mainPaneLevelFolders, 450, 200, 5, 50);

			var listComboBox = ComboBoxes.Add(ComboBox.List, false, UserDataSource.List, 200);
			listComboBox.DisplayDescription = true;

			// Spans pane levels 2 to 4 (Group, GroupGrid, GroupSelect), so it stays visible while
			// either the interest grid or the interest combo is shown.
			var groupListComboBox = ComboBoxes.AddToPane(Panelevels.Group, ComboBox.GroupList, false, UserDataSource.GroupList, 200);
			groupListComboBox.DisplayDescription = true;
			// Picking a group does not change the form mode by itself.
			groupListComboBox.AffectsFormMode = false;
			// Stays disabled until PopulateGroupComboBox fills it for a list.
			groupListComboBox.Enabled = false;
			groupListComboBox.FromPane = Panelevels.Group;
			groupListComboBox.ToPane = Panelevels.GroupSelect;

			var groupSelectComboBox = ComboBoxes.AddToPane(Panelevels.GroupSelect, ComboBox.GroupSelection, false, UserDataSource.GroupSelection, 200);
			groupSelectComboBox.DisplayDescription = true;

			var bounceCheckBox = CheckBoxes.Add(CheckBox.Bounce, Translation.Bounce, UserDataSource.Bounce, 160);
			var unsubscribedCkeckbox = CheckBoxes.Add(CheckBox.Unsubscribed, Translation.Unsubscribed, UserDataSource.Unsubscribed, 160);
			var nameLabel = StaticTexts.Add(StaticText.List, Translation.List);
			var unSubscribtionReasonsLabel = StaticTexts.Add(StaticText.UnsubscribeReason, string.Empty, 350);
			var focusEditbox = EditTexts.Add(EditText.DummyToFocus, string.Empty);
			var groupGrid = Grids.AddToPane(Panelevels.GroupGrid, Grid.GroupSelection, groupSelectTable, 430, 170);

			var ratingLabel = StaticTexts.AddToPane(Panelevels.Statistics, StaticText.RaitingText, Translation.RaitingUnknown, 440);

			var alreadyAMemberLabel = StaticTexts.Add(StaticText.AlreadyAmember, Translation.ContactIsAlreadyAMemberOfOneOrMoreLists, 440);
			alreadyAMemberLabel.Visible = false;

			var selectSubLabel = StaticTexts.AddToPane(Panelevels.GroupSelect, StaticText.SelectSubGroup, Translation.SelectSubGroup);

			var selectGroupLabel = StaticTexts.AddToPane(Panelevels.Group, StaticText.GroupList, Translation.SelectGroup);
			selectGroupLabel.FromPane = Panelevels.Group;
			selectGroupLabel.ToPane = Panelevels.GroupSelect;

			Buttons.AddOk();
			Buttons.AddCancel();

			// Both check boxes only display state; CheckBounce and CheckUnSubscribed enable them
			// just long enough to set Checked.
			bounceCheckBox.Enabled = false;
			unsubscribedCkeckbox.Enabled = false;
			bounceCheckBox.AffectsFormMode = false;
			unsubscribedCkeckbox.AffectsFormMode = false;

			nameLabel.Move(0, 5);

			listComboBox.PlaceRightTo(nameLabel);
			nameLabel.LinkTo(listComboBox);

			bounceCheckBox.PlaceBelow(nameLabel);
			unsubscribedCkeckbox.PlaceBelow(bounceCheckBox);
			unSubscribtionReasonsLabel.PlaceRightTo(unsubscribedCkeckbox, -67);

			// Sits at the same spot as ratingLabel below, but the two appear on different panes
			// (Group and Statistics), so they never overlap.
			selectGroupLabel.Move(10, 75);
			groupListComboBox.PlaceRightTo(selectGroupLabel, 3);
			selectGroupLabel.LinkTo(groupListComboBox);

			groupGrid.PlaceBelow(selectGroupLabel);

			selectSubLabel.PlaceBelow(selectGroupLabel);
			groupSelectComboBox.PlaceBelow(groupListComboBox);
			selectSubLabel.LinkTo(groupSelectComboBox);

			alreadyAMemberLabel.PlaceRightTo("2", 5);

			ratingLabel.Move(10, 75);
			focusEditbox.Move(-200, 0);
			AddSupportForHebrewLanguage();

			SaveToXML();
		}

		/// <summary>
		/// The combo offers only the lists the email is on and selects none of them. The save table
		/// is filled for every record now, so a later change of list needs no reload.
		/// </summary>
		void LoadMultipleLists(IEnumerable<MailChimpMember> members)
		{
			var listComboBox = ComboBoxes[ComboBox.List];
			listComboBox.AffectsFormMode = false;

			Dictionary<string, string> dictionary = ToDictionary(members, _lists);

			listComboBox.SetValidValues(dictionary);

			foreach (MailChimpMember memberInfo in members)
			{
				// Requires the values of InterestGroups to be bool; the cast in LoadGroups
				// throws otherwise.
				LoadGroups(memberInfo.InterestGroups, memberInfo.ListId);
			}
		}

		/// <summary>
		/// Keeps the order of _lists and drops lists not found in it. For _lists {A: News, B:
		/// Promo, C: Events} and records on C and A, the result is {A: News, C: Events}. Two
		/// records with the same ListId would make ToDictionary throw on the repeated key.
		/// </summary>
		private static Dictionary<string, string> ToDictionary(IEnumerable<MailChimpMember> members, Dictionary<string, string> mailLists2)
		{
			return
				mailLists2.SelectMany(mailList => members.Where(member => member.ListId == mailList.Key),
									(mailList, memberInfo) => mailList)
						.ToDictionary(list => list.Key, list => list.Value);
		}

		/// <summary>
		/// The combo is limited to the member's list and selected, then the rating, groups, saved
		/// interests and status are all loaded for that one list.
		/// </summary>
		private void LoadSingleList(List<MailChimpMember> members)
		{
			if (members.Count > 0)
			{
				var memberInfo = members[0];

				if (memberInfo != null)
				{
					var listId = memberInfo.ListId;
					var listComboBox = ComboBoxes[ComboBox.List];
					var dictionary = ToDictionary(members, _lists);
					listComboBox.SetValidValues(dictionary);
					listComboBox.AffectsFormMode = false;
					listComboBox.SelectByValue(listId);

					ShowRating(memberInfo);
					PopulateGroupComboBox(listId);
					LoadGroups(memberInfo.InterestGroups, listId);
					CheckBounce(memberInfo);
					CheckUnSubscribed(memberInfo);
				}
			}
		}

		/// <summary>
		/// Ratings 1 to 5 add a description; any other value shows just the number. Rating 3 gives
		/// "Raiting: 3/5 - this recipient has started opening or clicking your campaigns, limited
		/// activity".
		/// </summary>
		private void ShowRating(MailChimpMember member)
		{
			var memberStarRating = string.Empty;
			switch (member.MemberRating)
			{
				case 1:
					memberStarRating = " - this person has unsubscribe and resubscribed, or soft bounced in the past";
					break;
				case 2:
					memberStarRating = " - no activity, never opened or clicked, most likely a new member";
					break;
				case 3:
					memberStarRating = " - this recipient has started opening or clicking your campaigns, limited activity";
					break;
				case 4:
					memberStarRating = " - this recipient has started opening or clicking your campaigns, a bit more activity";
					break;
				case 5:
					memberStarRating = " - this recipient has started opening or clicking your campaigns, lotsa activity";
					break;
			}

			StaticTexts[StaticText.RaitingText].Caption = string.Format("Raiting: {0}/5{1}", member.MemberRating, memberStarRating);
		}

		private void CheckUnSubscribed(MailChimpMember member)
		{
			// The status text is turned into an enum by its description before being compared.
			if (EnumHelper.GetValueFromDescription<MailChimpMemberStatus>(member.Status) == MailChimpMemberStatus.unsubscribed)
			{
				// The reasons come back keyed by member id; the indexer below throws if this
				// member has no entry.
				var unSubResasons = ReportController.Instance.FindUnsubScribeReasons(new Dictionary<string, MailChimpMember> { { member.EmailAddress, member } }, member.ListId);

				var unSubscribedChecbox = CheckBoxes[CheckBox.Unsubscribed];

				unSubscribedChecbox.Enabled = true;
				unSubscribedChecbox.Checked = true;
				unSubscribedChecbox.Enabled = false;
				// Stops the user from editing groups of an unsubscribed member.
				ComboBoxes[ComboBox.GroupList].Enabled = false;

				StaticTexts[StaticText.UnsubscribeReason].Caption = unSubResasons[member.Id];
			}
			else
			{
				var unSubscribeCheckbox = CheckBoxes[CheckBox.Unsubscribed];
				unSubscribeCheckbox.Enabled = true;
				unSubscribeCheckbox.Checked = false;
				unSubscribeCheckbox.Enabled = false;
				StaticTexts[StaticText.UnsubscribeReason].Caption = string.Empty;
			}
		}

		/// <summary>
		/// Fetches the list's hard-bounced members and matches them by email address. The
		/// not-bounced branch does not enable the group combo again; PopulateGroupComboBox does
		/// that beforehand.
		/// </summary>
		private void CheckBounce(MailChimpMember member)
		{
			if (MemberController.Instance.MembersHardBounce(member.ListId).Any(listMember => listMember.EmailAddress == member.EmailAddress))
			{
				var bounceCheckBox = CheckBoxes[CheckBox.Bounce];

				bounceCheckBox.Enabled = true;
				bounceCheckBox.Checked = true;
				bounceCheckBox.Enabled = false;
				ComboBoxes[ComboBox.GroupList].Enabled = false;
			}
			else
			{
				var bounceCheckBox = CheckBoxes[CheckBox.Bounce];

				bounceCheckBox.Enabled = true;
				bounceCheckBox.Checked = false;
				bounceCheckBox.Enabled = false;
			}

		}

		/// <summary>
		/// Used only when the email is on no list, so any list can be chosen.
		/// </summary>
		private void FillComboBoxWithAllLists()
		{
			var comboBox = ComboBoxes[ComboBox.List];

			comboBox.SetValidValues(_lists);
		}

		/// <summary>
		/// Writes into the save table, despite the local name. For each category of the list it
		/// fetches the interests, and it adds a row only for ids that groups maps to true. For
		/// groups {i1: true, i2: false}, only i1 gets a row. This costs one interests request per
		/// category.
		/// </summary>
		private void LoadGroups(Dictionary<string, object> groups, string list)
		{
			var grid = DataTables[SaveDataTable.Uid];
			MailChimpInterestGroupResult interestGroups = GroupController.Instance.GetMailChimpInterestGroups(list);
			foreach (MailChimpInterestGroup interestGroup in interestGroups.Categories)
			{
				MailChimpInterestsResult interestResult = GroupController.Instance.GetMailChimpInterests(list, interestGroup.Id);
				foreach (MailChimpInterest interest in interestResult.Interests)
				{
					if (groups.ContainsKey(interest.Id) == false || (bool)groups[interest.Id] == false) continue;

					grid.Rows.Add(1);
					var index = grid.Rows.Count - 1;

					grid.SetValue(SaveDataTable.Columns.GroupId, index, interest.CategoryId);
					grid.SetValue(SaveDataTable.Columns.Entry, index, interest.Name);
					grid.SetValue(SaveDataTable.Columns.ListId, index, list);
					grid.SetValue(SaveDataTable.Columns.InterestId, index, interest.Id);
				}
			}
		}

		/// <summary>
		/// Group ids come from the group combo and list ids from the list combo. Saved choices are
		/// shown as Y in the grid, or as the combo's current value.
		/// </summary>
		private void ShowSelectGroup()
		{
			using (Freeze())
			{
				var listId = UserDatasources[UserDataSource.List].ValueAsString;
				MailChimpInterestGroup interestGroup = GroupController.Instance.GetInterestGroup(UserDatasources[UserDataSource.List].ValueAsString, UserDatasources[UserDataSource.GroupList].ValueAsString);
				List<string> selectedGroups = GetSelectedGroups(interestGroup, listId);

				MailChimpInterestsResult interestResult = GroupController.Instance.GetMailChimpInterests(listId, UserDatasources[UserDataSource.GroupList].ValueAsString);
				if (interestGroup.FormField == GroupFormField.checkboxes || interestGroup.FormField == GroupFormField.hidden)
				{
					PaneLevel = Panelevels.GroupGrid;
					var grid = DataTables[GridDataTable.Uid];
					grid.Rows.Clear();
					// After Clear, one row is added per interest and the rows are filled by index
					// from 0 to Count - 1.
					grid.Rows.Add(interestResult.Interests.Count);

					for (int i = 0; i < interestResult.Interests.Count; i++)
					{
						grid.SetValue(GridDataTable.Columns.GroupId, i, interestGroup.Id);
						grid.SetValue(GridDataTable.Columns.InterestId, i, interestResult.Interests[i].Id);
						grid.SetValue(GridDataTable.Columns.Name, i, interestResult.Interests[i].Name);
						grid.SetValue(GridDataTable.Columns.Checked, i, selectedGroups.Contains(interestResult.Interests[i].Id) ? "Y" : "N");
					}
				}
				else
				{
					PaneLevel = Panelevels.GroupSelect;
					var comboBox = ComboBoxes[ComboBox.GroupSelection];
					comboBox.ValidValues.Clear();
					string select;
					var valid = GetValidValuesGroupSelect(interestResult, selectedGroups, out select);
					comboBox.SetValidValues(valid);
					if (string.IsNullOrEmpty(select) == false)
					{
						comboBox.SetDatasourceValue(select);
					}
				}
			}
		}

		/// <summary>
		/// Maps interest id to name. If several saved ids are present, the last one in interest
		/// order wins; with none saved, select stays empty and the caller sets no value.
		/// </summary>
		private Dictionary<string, string> GetValidValuesGroupSelect(MailChimpInterestsResult interestGroup, List<string> selectedGroups, out string select)
		{
			select = string.Empty;
			var dict = new Dictionary<string, string>();
			foreach (MailChimpInterest interest in interestGroup.Interests)
			{
				if (selectedGroups.Contains(interest.Id))
				{
					select = interest.Id;
				}
				dict.Add(interest.Id, interest.Name);
			}

			return dict;
		}

		/// <summary>
		/// A null result leaves the combo as it was. Otherwise the combo is refilled with category
		/// id to title and enabled.
		/// </summary>
		private void PopulateGroupComboBox(string listId)
		{
			var interestGroupResult = GroupController.Instance.GetMailChimpInterestGroups(listId);
			if (interestGroupResult != null)
			{
				var combobox = ComboBoxes[ComboBox.GroupList];
				combobox.Clear();
				combobox.SetValidValues(interestGroupResult.Categories.ToDictionary(interestGroup => interestGroup.Id.ToString(), interestGroup => interestGroup.Title));
				combobox.Enabled = true;
			}
		}

		/// <summary>
		/// The id columns are hidden, and the name column (BOY_18_19a, the same id as
		/// GridDataTable.Columns.Name) is read-only. That leaves the Checked column as the one the
		/// user edits.
		/// </summary>
		private void FormatGrid()
		{
			using (Freeze())
			{
				var dataGrid = Grids[Grid.GroupSelection];
				dataGrid.EditTextColumns[GridDataTable.Columns.GroupId].Visible = false;
				dataGrid.EditTextColumns[GridDataTable.Columns.InterestId].Visible = false;

				var nameGridEditTextColumn = dataGrid.EditTextColumns["BOY_18_19a"];
				nameGridEditTextColumn.TitleObject.Caption = SboTranslation.Name;
				nameGridEditTextColumn.TitleObject.Sortable = true;
				nameGridEditTextColumn.Editable = false;

				dataGrid.CheckBoxColumns[GridDataTable.Columns.Checked].TitleObject.Caption = SboTranslation.Include;

				dataGrid.AutoResizeColumns();
			}
		}

		public override void ShowHelp(HelpEventArgs e)
		{
			base.ShowHelp(e);

			// The base handler runs first, then the topic id is blanked.
			e.TopicId = string.Empty;
		}

		private struct CheckBox
		{
			public const string Bounce = "BOY_18_9";
			public const string Unsubscribed = "BOY_18_10";
		}

		private struct ComboBox
		{
			public const string List = "BOY_18_7";
			public const string GroupList = "BOY_18_16";
			public const string GroupSelection = "BOY_18_19";
		}

		private struct EditText
		{
			public const string DummyToFocus = "BOY_18_15";
		}

		private struct Folder
		{
			public const string FolderPrefix = "BOY_1";
		}

		private struct Grid
		{
			public const string GroupSelection = "BOY_18_18";
		}

		private struct GridDataTable
		{
			public const string Uid = "BOY_18_19";

			public struct Columns
			{
				public const string Name = "BOY_18_19a";
				public const string Checked = "BOY_18_19b";
				public const string GroupId = "BOY_18_19c";
				public const string InterestId = "BOY_18_19d";
			}
		}

		/// <summary>
		/// Pane 2 is also the level the Group folder switches to; panes 3 and 4 show one of the two
		/// ways to pick interests for a group.
		/// </summary>
		private struct Panelevels
		{
			public const int Statistics = 1;
			public const int Group = 2;
			public const int GroupGrid = 3;
			public const int GroupSelect = 4;
		}

		/// <summary>
		/// One row per chosen interest, keyed by GroupId, ListId and InterestId. Entry holds the
		/// interest name, or the interest id when the row comes from the single-choice combo.
		/// </summary>
		private struct SaveDataTable
		{
			public const string Uid = "BOY_18_20";

			public struct Columns
			{
				public const string GroupId = "BOY_18_20a";
				public const string Entry = "BOY_18_20b";
				public const string ListId = "BOY_18_20c";
				public const string InterestId = "BOY_18_20d";
			}
		}

		private struct StaticText
		{
			public const string UnsubscribeReason = "BOY_18_11";
			public const string List = "BOY_18_14";
			public const string GroupList = "BOY_18_17";
			public const string SelectSubGroup = "BOY_18_21";
			public const string RaitingText = "BOY_18_22";
			public const string AlreadyAmember = "BOY_18_25";
		}

		/// <summary>
		/// Ids of the form's user data sources; List and GroupList also back the two combo boxes
		/// that DesignForm binds to them.
		/// </summary>
		private struct UserDataSource
		{
			public const string Email = "BOY_18_1";
			public const string List = "BOY_18_2";
			public const string Bounce = "BOY_18_3";
			public const string Unsubscribed = "BOY_18_4";
			public const string GroupList = "BOY_18_5";
			public const string GroupSelection = "BOY_18_20";
			public const string Name = "BOY_18_23";
			public const string OnMultipleLists = "BOY_18_24";
			public const string CardCode = "BOY_18_U1";
		}
	}
}
