/*
 * Registers a MailChimp add-on with the host framework: it adds its forms, creates its user tables
 * and fields, builds its menu, permission tree and event filter, and reports usage figures. The
 * framework calls the overridden hooks. SetupTables must run before SetupFields, because the
 * config and merge-tag fields are added to tables that SetupTables creates. The license check
 * decides whether the menu sits under its own header, and a failed check removes it again.
 * Upgrades from older versions may copy an external schedule into internal storage.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.DI.Metadata;
using Metadata = SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;
using B1MailChimp.Control;
using B1MailChimp.LRF;
using B1MailChimp.Model;
using B1MailChimp.View;
using SAPbobsCOM;

namespace B1MailChimp
{
			public class Module : ModuleAdapter
			{
					/// <summary>
					/// Usage counters shared through static state. ReportFeedback sends their
					/// current values with Operation.Plus, so each value is added to what was
					/// reported before rather than replacing it.
					/// </summary>
					internal static int ReportFormOpenCount;
					internal static int AddSubscribersCount;
					internal static int PropertiesFormOpenCount;

					#region Addon Information

					/// <summary>
					/// Product key for the feedback module built in ReportFeedback.
					/// </summary>
					public const string ProductIdentifier = "BOY_MAILCHIMP";
			
					#endregion
    
					/// <summary>
					/// The base adapter receives addonData first. The two forms registered here are
					/// handled by the module, and the overridden help file name replaces the base
					/// one.
					/// </summary>
					public Module(AddonData addonData)
							: base(addonData)
					{
							ModuleForms.Add(new BusinessPartnerForm(addonData));
							ModuleForms.Add(new ConfigurationForm(addonData));

							OverwrittenHelpFileName = "B1MAILCHIMP.chm";
					}

					#region UDT, UDF, UDO

					/// <summary>
					/// The base tables are created first. Both tables use bott_NoObject, so they
					/// are plain tables with no business object behind them. The flag passed by ref
					/// is how callers learn whether any metadata changed.
					/// </summary>
					public override void SetupTables(ref bool metadataChanges)
					{
							base.SetupTables(ref metadataChanges);

							Metadata.UserDefinedTables.Add("BOY_18_CONFIG", "B1 MailChimp Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
							Metadata.UserDefinedTables.Add("BOY_18_MERGETAGS", "B1 MailChimp Merge Tags", BoUTBTableType.bott_NoObject, ref metadataChanges);
					}

					/// <summary>
					/// Several fields below target BOY_18_CONFIG and BOY_18_MERGETAGS, so
					/// SetupTables must already have created those tables.
					/// </summary>
					public override void SetupFields(ref bool metadataChanges)
					{
							base.SetupFields(ref metadataChanges);

							// One Y/N list of valid values shared by every flag field, with
							// translated descriptions.
							var ynDic =
									new UserDefinedFieldsValidValues
									{
											{"Y", SboTranslation.Yes},
											{"N", SboTranslation.No}
									};

							// The three contact flags on OCPR are one character long, limited to Y
							// or N, and default to N.
							Metadata.UserDefinedFields.AddAlphaRegular("OCPR", "BOY_18_BOUNCE", "B1Mailchimp Bounce", 1, ynDic, "N", false, ref metadataChanges);
							Metadata.UserDefinedFields.AddAlphaRegular("OCPR", "BOY_18_UNSUB", "B1Mailchimp Unsubscribed", 1, ynDic, "N", false, ref metadataChanges);
							Metadata.UserDefinedFields.AddAlphaRegular("OCPR", "BOY_18_Exclude", "B1Mailchimp Exclude", 1, ynDic, "N", false, ref metadataChanges);
							
							// CONFIG
							Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_CONFIG", "BOY_18_APIKEY", "Api Key", 254, ref metadataChanges);
							Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_CONFIG", "BOY_18_SECURE", "Secure connection", 1, ynDic, "N", false, ref metadataChanges);
							// Batch mode is the only flag that defaults to Y. The
							// secure-connection flag defaults to N.
							Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_CONFIG", "BOY_18_BATCH", "Batch mode", 1, ynDic, "Y", false, ref metadataChanges);
							Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_CONFIG", "BOY_18_CONFID", "Conf id", 100, ref metadataChanges);

							// MERGETAGS
							Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_MERGETAGS", "BOY_18_LIST", "List", 254, ref metadataChanges);
							// Each merge-tag row links a list, a source table and a field to a
							// merge tag. The table name is limited to 20 characters and the tag to
							// 50.
							Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_MERGETAGS", "BOY_18_FIELD", "Field", 254, ref metadataChanges);
							Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_MERGETAGS", "BOY_18_TABLE", "Table", 20, ref metadataChanges);
							Metadata.UserDefinedFields.AddAlphaRegular("BOY_18_MERGETAGS", "BOY_18_MERGETAG", "Merge Tag", 50, ref metadataChanges);
					}
					#endregion

					#region Stats/Feedback

					/// <summary>
					/// Reads the stored configuration to report only whether an API key is present,
					/// never the key itself.
					/// </summary>
					public override FeedbackModule ReportFeedback()
					{
							var feedbackModule = new FeedbackModule(ProductIdentifier, "B1 MailChimp");
							var data = ConfigurationController.Instance.GetConfiguration();

							// A null key and an empty key both report false.
							feedbackModule.AddEntry(new ModuleEntry("API Key entered", !String.IsNullOrEmpty(data.ApiKey)));
							feedbackModule.AddEntry(new ModuleEntry("Report Form Open Count", ReportFormOpenCount, Operation.Plus));
							feedbackModule.AddEntry(new ModuleEntry("Add Subscribers Run Count", AddSubscribersCount, Operation.Plus));
							feedbackModule.AddEntry(new ModuleEntry("Properties Form Open Count", PropertiesFormOpenCount, Operation.Plus));

							return feedbackModule;
					}
		
					#endregion

					#region Menu
			
					public override void SetupMenuItems()
					{
							// With no license header, the items attach directly under the add-on's
							// shared menu header.
							var menuItem = AddonData.AddonMenuItemHeader;

							// When ModuleLicenseCheck is true, a sub-header BOY_18_CHIMP is
							// created and all the following items go under it instead of the
							// shared header.
							if (ModuleLicenseCheck)
							{
									menuItem = menuItem.AddMenuHeader("BOY_18_CHIMP", Translation.B1MailChimp);
							}

							// Under browser access the configuration entry is left out, while the
							// reports and the add-subscribers entry stay.
							if (!Addon.IsBrowserAccess())
							{
									menuItem.AddMenuItem("BOY_18_CONFIG", Translation.Configuration);
							}
							
							menuItem.AddMenuItem("BOY_18_SUBR", Translation.AddSubscribers);
							menuItem.AddMenuItem("BOY_18_BOUNCR", Translation.BounceReport);
							menuItem.AddMenuItem("BOY_18_UNSUBR", Translation.UnsubscribeReport);
							menuItem.AddMenuItem("BOY_18_STATS", Translation.Statistics);
							menuItem.AddMenuItem("BOY_18_BATCHRE", Translation.BatchReport);
                    }
			
					/// <summary>
					/// One root entry with four child entries. The child constants come from
					/// PermissionTreeStructure, and each is paired with a form id such as
					/// BOY_18_CONF.
					/// </summary>
					public override PermissionTree SetupUserPermissionTree()
					{
							return new PermissionTree(null, new[]
            {
                new PermissionEntry(PermissionTreeStructure.B1MailChimp.Uid, Translation.B1MailChimp, string.Empty, true, new[]
                {
                    new PermissionEntry(PermissionTreeStructure.B1MailChimp.Sub.AddSubscribersForm, Translation.AddSubscribers, "BOY_18_ADDSUB", true),
                    new PermissionEntry(PermissionTreeStructure.B1MailChimp.Sub.ConfigurationForm, Translation.Configuration, "BOY_18_CONF", true),
                    new PermissionEntry(PermissionTreeStructure.B1MailChimp.Sub.PropertiesForm, SboTranslation.Properties, "BOY_18_PROF", true),
                    new PermissionEntry(PermissionTreeStructure.B1MailChimp.Sub.ReportFrom, Translation.Reports, "BOY_18_REPORT", true)
                })
            });
					}

					/// <summary>
					/// Only the BOY_18_CHIMP sub-header is removed here, and only when
					/// ModuleLicenseCheck is true. Removing that header also takes away the items
					/// under it.
					/// </summary>
					public override void RemoveMenuItems()
					{
							base.RemoveMenuItems();

							if (ModuleLicenseCheck)
							{
									B1MenuItem.RemoveMenuItem("BOY_18_CHIMP");
							}
					}

					/// <summary>
					/// Each known menu id opens its form. Any other id falls through the switch
					/// with no effect beyond the base handling.
					/// </summary>
					public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
					{
							base.EventMenu(pVal, eventForm);

							switch (pVal.MenuUID)
							{
									// Batch report and add subscribers open in the after-action
									// pass, when BeforeAction is false.
									case "BOY_18_BATCHRE":
											if (!pVal.BeforeAction)
											{
													new BatchReportForm();
											}
											break;
							case "BOY_18_SUBR":
									if(!pVal.BeforeAction)
									{
											AddSubscribersForm.OpenForm();
									}
							break;
							// The bounce, unsubscribe and statistics forms open in the
							// before-action pass, when BeforeAction is true.
							case "BOY_18_BOUNCR":
									if (pVal.BeforeAction)
									{
											ReportForm.OpenForm(ReportType.Bounce);
									}
									break;
							case "BOY_18_UNSUBR":
									if (pVal.BeforeAction)
									{
											ReportForm.OpenForm(ReportType.Unsubscribed);
									}
									break;
							case "BOY_18_STATS":
									if (pVal.BeforeAction)
									{
											MailChimpStatisticsForm.OpenForm();
									}
									break;
							}
					}

					#endregion

					#region Events

					/// <summary>
					/// Registers which form and event combinations reach the module. Events outside
					/// these filters are not delivered for the listed types.
					/// </summary>
					public override AddonEventFilter SetupEventFilter()
					{
							EventFilter.Add(B1EventTypes.et_FORM_DATA_LOAD, new B1EventFilterForm("134"));
							EventFilter.Add(B1EventTypes.et_FORM_DATA_UPDATE, new B1EventFilterForm("134"));
							EventFilter.Add(B1EventTypes.et_FORM_LOAD, new B1EventFilterForm("134"));
							// For form 134, item presses are passed on only for item BOY_04_6. On
							// the configuration and merge-tag forms, presses on any item are
							// passed on.
							EventFilter.Add(B1EventTypes.et_ITEM_PRESSED,
								   new B1EventFilterForm("134", new B1EventFilterItem("BOY_04_6")),
								   new B1EventFilterForm("BOY_18_CONF"),
								   new B1EventFilterForm("BOY_18_MERGETAGS"));
							EventFilter.Add(B1EventTypes.et_CLICK,
								   new B1EventFilterForm("BOY_18_CONF"));
							EventFilter.Add(B1EventTypes.et_DOUBLE_CLICK,
								   new B1EventFilterForm("BOY_18_CONF"));
							// Combo selections on form 134 come only from items 107 and BOY_04_6.
							// On the merge-tag form and BOY_18_MCSF, selections from any item are
							// passed on.
							EventFilter.Add(B1EventTypes.et_COMBO_SELECT,
								   new B1EventFilterForm("134", new B1EventFilterItem("107"),
									   new B1EventFilterItem("BOY_04_6")),
									   new B1EventFilterForm("BOY_18_MERGETAGS"),
									   new B1EventFilterForm("BOY_18_MCSF"));
							EventFilter.Add(B1EventTypes.et_VALIDATE,
								   new B1EventFilterForm("BOY_18_MERGETAGS"));
							// Menu clicks have no form filter, which EventMenu needs because it
							// checks each menu id itself.
							EventFilter.Add(B1EventTypes.et_MENU_CLICK);
							EventFilter.Add(B1EventTypes.et_LOST_FOCUS, new B1EventFilterForm("BOY_18_REPORT"));

							return EventFilter;
					}
					#endregion

					#region License

					/// <summary>
					/// Any status other than Ok removes the menu items that SetupMenuItems added.
					/// </summary>
					public override void PostLicenseCheck(Status licenseStatus)
					{
							base.PostLicenseCheck(licenseStatus);

							if (licenseStatus != Status.Ok)
							{
									RemoveMenuItems();
							}
					}
					#endregion

					#region Setup Help Buttons
					/// <summary>
					/// Builds one help entry, for the configuration form, holding a single API-key
					/// item with text built by the StringBuilder.
					/// </summary>
					public override List<HelpButtonEntry> SetupHelpButtons()
					{
							var bpHelp = new HelpButtonEntry("BOY_18_CONF");

							var help = new System.Text.StringBuilder();
							help.AppendLine("The API key needs to be acquired from www.mailchimp.com, see the video 'Setup' for information on where to find it");
							bpHelp.HelpButtonItems.Add(new HelpButtonItem("BOY_01", "API Key", help.ToString(), "http://www.vendor.example/Link/B1MailChimp"));

							return new List<HelpButtonEntry>(new[] { bpHelp });
					}
					#endregion

					#region Upgrade
					/// <summary>
					/// The base upgrade runs first. The schedule migration runs only when
					/// ShouldDoUpgradeLogic accepts the version pair against the threshold version,
					/// and never on a HANA connection.
					/// </summary>
					public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
					{
							base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);

							if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2015, 0, 3)) && !Addon.IsHanaConnection)
							{
									MigrateExternalScheduleToInternalDatabase();
							}
					}

					/// <summary>
					/// Moves an existing external schedule configuration to the internal storage
					/// </summary>
					private static void MigrateExternalScheduleToInternalDatabase()
					{
							// Without a stored ConfigurationId there is nothing to migrate, and
							// the method returns without doing anything.
							var config = ConfigurationController.Instance.GetConfiguration();

							if (!String.IsNullOrEmpty(config.ConfigurationId))
							{
									// Without a connection to VELREVIK the schedule is not
									// copied. The user is told to migrate it manually because the
									// upgrade does not try again on its own.
									if (global::Shared.Control.ScheduleController.CanConnect())
									{
											var iifScheduleController = new global::Shared.Control.RecurringScheduleController();

											// Looks up the external schedule by configuration id
											// within the current company database.
											var iif = global::Shared.Control.ScheduleController.GetSchedule(config.ConfigurationId, SBO.DI.Connection.SboCompany.CompanyDB);

											// When no schedule is found, the method returns
											// silently, with no message to the user.
											if (iif != null)
											{
													var model = new global::Shared.Model.RecurringSchedule(iif.ConfigurationId, iif.Name, iif.ComponentName,
																																			iif.ServerPath, iif.DayInMonth, iif.Interval, iif.RecuringType,
																																			iif.EndType, iif.Monday, iif.Tuesday, iif.Wednesday, iif.Thursday,
																																			iif.Friday, iif.Saturday, iif.Sunday, iif.StartDate, iif.EndDate,
																																			iif.SuccessEmail, iif.ErrorEmail, iif.KillIfNotFinished,
																																			iif.RetryCountBeforeKill);

													// Every field of the external schedule is copied
													// into the model. AddOrUpdate then writes it, so
													// running the step again overwrites the same record
													// instead of adding a duplicate.
													iifScheduleController.AddOrUpdate(model);
											}
									}
									else
									{
											Notification.MessageBox(
													"Could not migrate Mailchimp Schedule configurations to internal storage as connection to VELREVIK was not possible. You need to migrate manually");
									}
							}
					}
					#endregion
			}
			/// <summary>
			/// Constant identifiers for the permission tree, nested so that the root id and its
			/// four sub-form ids read as B1MailChimp and B1MailChimp.Sub.
			/// </summary>
			public class PermissionTreeStructure
			{
						public PermissionTreeStructure() { }
						public struct B1MailChimp
						{
								public const string Uid = "BOY_B1MAILCHIMP";
								public struct Sub
								{
										public const string AddSubscribersForm = "BOY_B1MAILCHIMP_ASF";
										public const string ConfigurationForm = "BOY_B1MAILCHIMP_CF";
										public const string PropertiesForm = "BOY_B1MAILCHIMP_PF";
										public const string ReportFrom = "BOY_B1MAILCHIMP_RF";
								}
						}
			}
}
