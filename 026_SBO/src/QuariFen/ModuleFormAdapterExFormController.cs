/*
 * Keeps a static registry of live form wrappers and routes SAP Business One UI events to them, one
 * module assembly at a time. Reflection collects concrete IModuleFormEx types that carry a B1Form
 * attribute, split into user forms and system forms, and SetupEventFilter turns those lists into
 * the add-on's event filter. Item events create wrappers for system forms as they load, dispatch
 * to the wrapper whose form type and unique id match, and drop wrappers when their form closes.
 * Every dispatcher first narrows ModuleForms to types defined in the given assembly, using a
 * cached per-assembly list of "Namespace.Name" strings. MarkCurrentOpenFormsAsDead must run before
 * SetupEventFilterForDeadForms, which does nothing while DeadFormTypes is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.SystemForms;

namespace SBO.QuariFen
{
	public static class ModuleFormAdapterExFormController
	{
		#region [Fields]

		/// <summary>
		/// Item UID of the reload button put on dead forms; SetupEventFilterForDeadForms filters
		/// ItemPressed on this same UID, so both uses must agree.
		/// </summary>
		internal const string DeadFormReloadButtonItemUid = "BOYSBOREFR";

		/// <summary>
		/// Shared by all modules; each dispatcher picks out its own entries by comparing
		/// FullTypeName with the names found in its assembly.
		/// </summary>
		internal static readonly List<ModuleFormAdapterExWrapper> ModuleForms = new List<ModuleFormAdapterExWrapper>();

		/// <summary>
		/// Scratch list for the item dispatchers, cleared at the start of each item event before it
		/// is filled.
		/// </summary>
		private static readonly List<ModuleFormAdapterExWrapper> ShouldBeRemoved = new List<ModuleFormAdapterExWrapper>();
		/// <summary>
		/// Nothing checks for duplicates here, so scanning the same assembly twice adds its user
		/// forms twice.
		/// </summary>
		private static readonly List<B1FormAttribute> DecoratedUserForms = new List<B1FormAttribute>();
		/// <summary>
		/// Each entry pairs the attribute with the form type, because item dispatch must
		/// instantiate that type when a matching system form loads.
		/// </summary>
		private static readonly List<KeyValuePair<B1FormAttribute, Type>> DecoratedSystemForms = new List<KeyValuePair<B1FormAttribute, Type>>();
		/// <summary>
		/// Keyed by Assembly.FullName and read and written only under a lock on itself.
		/// </summary>
		private static readonly Dictionary<string, List<string>> CachedModuleAdapters = new Dictionary<string, List<string>>();

		/// <summary>
		/// Null until MarkCurrentOpenFormsAsDead runs; a value of true marks a system form type,
		/// false a user form type.
		/// </summary>
		internal static Dictionary<string, bool> DeadFormTypes;

		/// <summary>
		/// Read only for user form types: an entry for the type with a non-null ActionOnReload
		/// earns the dead form a reload button.
		/// </summary>
		public static List<DeadFormAction> DeadFormActions = new List<DeadFormAction>();

		#endregion

		#region [Methods]

		#region [Public Methods]

		/// <summary>
		/// Throws if the form's type was never registered through a B1Form attribute in either
		/// list; otherwise stores a wrapper and then enables log-instance support.
		/// </summary>
		internal static void AddNewForm(ModuleFormAdapterEx moduleForm)
		{
			if (DecoratedUserForms.All(x => x.FormType != moduleForm.FormType) && DecoratedSystemForms.All(x => x.Key.FormType != moduleForm.FormType))
			{
				throw new Exception("Remember to add a B1Form attribute to your form instance before using it. FormType: " + moduleForm.FormType);
			}

			ModuleForms.Add(new ModuleFormAdapterExWrapper(moduleForm.TypeEx, moduleForm.UniqueID, moduleForm, GetFullNameFromType(moduleForm.GetType())));
			moduleForm.SetupLogInstanceSupport();
		}

		/// <summary>
		/// Joins namespace and simple name, e.g. a type OrderForm in namespace Shop.Forms gives
		/// "Shop.Forms.OrderForm"; wrappers and the per-assembly lists both use this format so they
		/// can be compared.
		/// </summary>
		private static string GetFullNameFromType(Type type)
		{
			return string.Format("{0}.{1}", type.Namespace, type.Name);
		}

		/// <summary>
		/// Uses the first wrapper with the same unique id; if none exists the call does nothing.
		/// </summary>
		internal static void SubscribeLogInstanceOpen(ModuleFormAdapterEx instance)
		{
			var moduleFormAdapterExWrapper = ModuleForms.FirstOrDefault(x => x.UniqueId == instance.UniqueID);
			if (moduleFormAdapterExWrapper != null)
				moduleFormAdapterExWrapper.IsSubscribedToLogInstanceOpen = true;
		}

		/// <summary>
		/// Returns default(T) when no wrapper has this unique id; otherwise the wrapped form is
		/// passed through Convert.ChangeType.
		/// </summary>
		internal static T GetFormFromUniqueId<T>(string uniqueId)
		{
			var moduleFormAdapterExWrapper = ModuleForms.FirstOrDefault(x => x.UniqueId == uniqueId);
			return moduleFormAdapterExWrapper != null ? (T)Convert.ChangeType(moduleFormAdapterExWrapper.Form, typeof(T)) : default(T);
		}

		/// <summary>
		/// Same lookup, but the wrapper must match both unique id and form type.
		/// </summary>
		internal static T GetFormFromUniqueId<T>(string uniqueId, string formType)
		{
			var moduleFormAdapterExWrapper = ModuleForms.FirstOrDefault(x => x.UniqueId == uniqueId && x.FormType == formType);
			return moduleFormAdapterExWrapper != null ? (T)Convert.ChangeType(moduleFormAdapterExWrapper.Form, typeof(T)) : default(T);
		}

		/// <summary>
		/// User forms get FORM_UNLOAD plus their declared event types; system forms also get
		/// FORM_LOAD, which item dispatch needs in order to create their wrappers.
		/// </summary>
		internal static AddonEventFilter SetupEventFilter()
		{
			var addonEventFilter = new AddonEventFilter();

			foreach (B1FormAttribute decoratedUserForm in DecoratedUserForms)
			{
				addonEventFilter.Add(new AddonFilterEntry(SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD, decoratedUserForm.FormType));

				foreach (B1EventTypes b1EventType in decoratedUserForm.B1EventTypes)
					addonEventFilter.Add(new AddonFilterEntry(b1EventType, decoratedUserForm.FormType));
			}

			foreach (KeyValuePair<B1FormAttribute, Type> systemForm in DecoratedSystemForms)
			{
				addonEventFilter.Add(new AddonFilterEntry(SAPbouiCOM.BoEventTypes.et_FORM_LOAD, systemForm.Key.FormType));
				addonEventFilter.Add(new AddonFilterEntry(SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD, systemForm.Key.FormType));

				foreach (B1EventTypes b1EventType in systemForm.Key.B1EventTypes)
					addonEventFilter.Add(new AddonFilterEntry(b1EventType, systemForm.Key.FormType));
			}
			
			return addonEventFilter;
		}

		#endregion

		#region [Internal Methods]

		/// <summary>
		/// Scans the assembly that defines the module's type; any failure is shown through
		/// Addon.ShowError instead of being rethrown.
		/// </summary>
		public static void RegisterFormsWithAttributeAutomatically(IModule addonModule)
		{
			try
			{
				FindAndRegisterFormsAutomatically(Assembly.GetAssembly(addonModule.GetType()));
			}
			catch (Exception exception)
			{
				Addon.ShowError(exception);
			}
		}

		/// <summary>
		/// Scans the assembly of the method that called this one, so it must be called directly
		/// from the assembly whose forms are to be registered.
		/// </summary>
		public static void RegisterSboFunctionFormsWithAttributeAutomatically(AddonData addonData)
		{
			try
			{
				FindAndRegisterFormsAutomatically(Assembly.GetCallingAssembly());
			}
			catch (Exception exception)
			{
				Addon.ShowError(exception);
			}
		}

		/// <summary>
		/// Runs in three phases: create wrappers for system forms of this assembly that are
		/// loading, dispatch the event to matching wrappers, then remove wrappers whose form
		/// closed.
		/// </summary>
		internal static void EventItem(B1ItemEvent pVal, ModuleAdapter moduleAdapter)
		{
			var assembly = Assembly.GetAssembly(moduleAdapter.GetType());
			var formsForModule = GetFormsForModule(assembly);
			var systemFormsInCurrentForm = DecoratedSystemForms.Where(x => x.Key.FormType == pVal.FormTypeEx).ToList();

			if (systemFormsInCurrentForm.Any() && pVal.IsFormLoading())
			{
				foreach (var systemForm in systemFormsInCurrentForm)
				{
					// Only system form types defined in this module's assembly are created, so a
					// system form registered by another module is not instantiated here.
					if (formsForModule.Contains(GetFullNameFromType(systemForm.Value)))
					{
						// Needs a parameterless constructor; a type that is not a
						// ModuleFormSystemForm yields null and is skipped.
						var moduleFormSystemForm = Activator.CreateInstance(systemForm.Value) as ModuleFormSystemForm;

						if (moduleFormSystemForm != null)
						{
							var formAfterInitialization = new B1Form(pVal.FormUID);
							// The wrapper is stored before ReinflateFromExistingForm runs, so a
							// lookup by unique id made during reinflation can already find it.
							ModuleForms.Add(new ModuleFormAdapterExWrapper(pVal.FormTypeEx, pVal.FormUID, moduleFormSystemForm, GetFullNameFromType(moduleFormSystemForm.GetType())));
							moduleFormSystemForm.ReinflateFromExistingForm(formAfterInitialization);
						}
					}
				}
			}

			// Taken after the load phase so wrappers created a moment ago receive this same event.
			var moduleFormsForThisModule = GetModuleFormsForModule(assembly);
			if (moduleFormsForThisModule.Count == 0) return;

			ShouldBeRemoved.Clear();
			try
			{
				// Iterates clones, so the removal step below looks wrappers up again by unique id
				// rather than by reference.
				var moduleFormsClone = moduleFormsForThisModule.Select(x => x.Clone()).ToList();
				bool instanceOpenCalled = false;

				foreach (var moduleFormAdapterWrapper in moduleFormsClone)
				{
					// Runs for every subscribed wrapper whatever its form, until one call returns
					// true; after that no further wrapper is asked for this event.
					if (moduleFormAdapterWrapper.IsSubscribedToLogInstanceOpen && !instanceOpenCalled)
					{
						instanceOpenCalled = moduleFormAdapterWrapper.Form.TriggerLogInstanceOpenAndReturnTrueIfFormWasOpened(pVal);
					}

					if (moduleFormAdapterWrapper.FormType != pVal.FormTypeEx || moduleFormAdapterWrapper.UniqueId != pVal.FormUID) continue;

					moduleFormAdapterWrapper.Form.EventItem(pVal);

					// Closing only queues the wrapper; removal waits for the finally block so the
					// loop finishes first.
					if (pVal.IsFormClosed())
						ShouldBeRemoved.Add(moduleFormAdapterWrapper);
				}
			}
			finally
			{
				// Inside finally, so forms already queued as closed are removed even if a later
				// handler throws; each entry removes the first wrapper with that unique id.
				foreach (var remove in ShouldBeRemoved)
				{
					var moduleFormAdapter = ModuleForms.FirstOrDefault(x => x.UniqueId == remove.UniqueId);
					if (moduleFormAdapter != null)
					{
						ModuleForms.Remove(moduleFormAdapter);
					}
				}
			}
		}

		/// <summary>
		/// Same three phases as EventItem, for an assembly passed in directly; here the system form
		/// type is matched by Type.FullName.
		/// </summary>
		internal static void EventItemForSboFunctions(B1ItemEvent pVal, Assembly sboFunctionAssembly)
		{
			var formsForModule = GetFormsForModule(sboFunctionAssembly);
			var systemFormsInCurrentForm = DecoratedSystemForms.Where(x => x.Key.FormType == pVal.FormTypeEx).ToList();

			if (systemFormsInCurrentForm.Any() && pVal.IsFormLoading())
			{
				foreach (var systemForm in systemFormsInCurrentForm)
				{
					if (formsForModule.Contains(systemForm.Value.FullName))
					{
						var moduleFormSystemForm = Activator.CreateInstance(systemForm.Value) as ModuleFormSystemForm;

						if (moduleFormSystemForm != null)
						{
							var formAfterInitialization = new B1Form(pVal.FormUID);
							ModuleForms.Add(new ModuleFormAdapterExWrapper(pVal.FormTypeEx, pVal.FormUID, moduleFormSystemForm, GetFullNameFromType(moduleFormSystemForm.GetType())));
							moduleFormSystemForm.ReinflateFromExistingForm(formAfterInitialization);
						}
					}
				}
			}

			var moduleFormsForThisModule = GetModuleFormsForModule(sboFunctionAssembly);
			if (moduleFormsForThisModule.Count == 0) return;

			ShouldBeRemoved.Clear();
			try
			{
				var moduleFormsClone = moduleFormsForThisModule.Select(x => x.Clone()).ToList();
				bool instanceOpenCalled = false;

				foreach (var moduleFormAdapterWrapper in moduleFormsClone)
				{
					if (moduleFormAdapterWrapper.IsSubscribedToLogInstanceOpen && !instanceOpenCalled)
					{
						instanceOpenCalled = moduleFormAdapterWrapper.Form.TriggerLogInstanceOpenAndReturnTrueIfFormWasOpened(pVal);
					}

					if (moduleFormAdapterWrapper.FormType != pVal.FormTypeEx || moduleFormAdapterWrapper.UniqueId != pVal.FormUID) continue;

					moduleFormAdapterWrapper.Form.EventItem(pVal);

					if (pVal.IsFormClosed())
						ShouldBeRemoved.Add(moduleFormAdapterWrapper);
				}
			}
			finally
			{
				foreach (var remove in ShouldBeRemoved)
				{
					var moduleFormAdapter = ModuleForms.FirstOrDefault(x => x.UniqueId == remove.UniqueId);
					if (moduleFormAdapter != null)
					{
						ModuleForms.Remove(moduleFormAdapter);
					}
				}
			}
		}

		/// <summary>
		/// Keeps only the wrappers whose FullTypeName appears in the assembly's list of form type
		/// names.
		/// </summary>
		private static List<ModuleFormAdapterExWrapper> GetModuleFormsForModule(Assembly callingAssembly)
		{
			var moduleFormsForThisModuleAdapter = GetFormsForModule(callingAssembly);
			return ModuleForms.Where(x => moduleFormsForThisModuleAdapter.Contains(x.FullTypeName)).ToList();
		}

		/// <summary>
		/// The first call for an assembly scans it by reflection and caches the result; later calls
		/// return a new copy of the cached list, so callers cannot change the cache.
		/// </summary>
		private static List<string> GetFormsForModule(Assembly callingAssembly)
		{
			lock (CachedModuleAdapters)
			{
				string fullName = callingAssembly.FullName;

				List<string> moduleFormsForThisModuleAdapter;
				if (CachedModuleAdapters.ContainsKey(fullName))
				{
					moduleFormsForThisModuleAdapter = CachedModuleAdapters[fullName];
				}
				else
				{
					moduleFormsForThisModuleAdapter = FindModuleFormAdapterExFormsForModule(callingAssembly);
					CachedModuleAdapters.Add(fullName, moduleFormsForThisModuleAdapter);
				}

				return moduleFormsForThisModuleAdapter.ToList();
			}
		}

		/// <summary>
		/// Matches only on the active form's unique id; help processing runs only if BubbleEvent is
		/// still true after the form's handler.
		/// </summary>
		internal static void EventMenu(B1MenuEvent pVal, ModuleAdapter moduleAdapter, B1Form activeForm)
		{
			var moduleFormsForThisModule = GetModuleFormsForModule(Assembly.GetAssembly(moduleAdapter.GetType()));

			foreach (var moduleFormAdapterWrapper in moduleFormsForThisModule)
			{
				if (moduleFormAdapterWrapper.UniqueId != activeForm.UniqueID) continue;

				moduleFormAdapterWrapper.Form.EventMenu(pVal);

				if (pVal.BubbleEvent)
				{
					HelpController.ProcessHelpEventModuleFormAdapterEx(pVal, moduleAdapter, moduleFormAdapterWrapper.Form);
				}
			}
		}

		/// <summary>
		/// Same matching as EventMenu but without the help step.
		/// </summary>
		internal static void EventMenuForSboFunctions(B1MenuEvent pVal, B1Form activeForm, Assembly sboFunctionAssembly)
		{
			var moduleFormsForThisModule = GetModuleFormsForModule(sboFunctionAssembly);

			foreach (var moduleFormAdapterWrapper in moduleFormsForThisModule)
			{
				if (moduleFormAdapterWrapper.UniqueId != activeForm.UniqueID) continue;

				moduleFormAdapterWrapper.Form.EventMenu(pVal);
			}
		}

		/// <summary>
		/// A wrapper receives the event only when both form type and unique id match.
		/// </summary>
		internal static void EventFormData(B1FormDataEvent pVal, ModuleAdapter moduleAdapter)
		{
			var moduleFormsForThisModule = GetModuleFormsForModule(Assembly.GetAssembly(moduleAdapter.GetType()));

			foreach (var moduleFormAdapterWrapper in moduleFormsForThisModule)
			{
				if (moduleFormAdapterWrapper.FormType != pVal.FormTypeEx || moduleFormAdapterWrapper.UniqueId != pVal.FormUid) continue;

				moduleFormAdapterWrapper.Form.EventFormData(pVal);

			}
		}

		internal static void EventFormDataForSboFunctions(B1FormDataEvent pVal, Assembly sboFunctionAssembly)
		{
			var moduleFormsForThisModule = GetModuleFormsForModule(sboFunctionAssembly);

			foreach (var moduleFormAdapterWrapper in moduleFormsForThisModule)
			{
				if (moduleFormAdapterWrapper.FormType != pVal.FormTypeEx || moduleFormAdapterWrapper.UniqueId != pVal.FormUid) continue;

				moduleFormAdapterWrapper.Form.EventFormData(pVal);
			}
		}

		/// <summary>
		/// Matches on unique id only; the form type is not compared.
		/// </summary>
		internal static void EventRightClick(B1RightClickEvent pVal, ModuleAdapter moduleAdapter)
		{
			var moduleFormsForThisModule = GetModuleFormsForModule(Assembly.GetAssembly(moduleAdapter.GetType()));

			foreach (var moduleFormAdapterWrapper in moduleFormsForThisModule)
			{
				if (moduleFormAdapterWrapper.UniqueId != pVal.FormUid) continue;

				moduleFormAdapterWrapper.Form.EventRightClick(pVal);
			}
		}

		internal static void EventRightClickForSboFunctions(B1RightClickEvent pVal, Assembly sboFunctionAssembly)
		{
			var moduleFormsForThisModule = GetModuleFormsForModule(sboFunctionAssembly);

			foreach (var moduleFormAdapterWrapper in moduleFormsForThisModule)
			{
				if (moduleFormAdapterWrapper.UniqueId != pVal.FormUid) continue;

				moduleFormAdapterWrapper.Form.EventRightClick(pVal);
			}
		}

		/// <summary>
		/// Matches on unique id only, like right-click dispatch.
		/// </summary>
		internal static void EventExternal(ExternalEvent pVal, ModuleAdapter moduleAdapter)
		{
			var moduleFormsForThisModule = GetModuleFormsForModule(Assembly.GetAssembly(moduleAdapter.GetType()));

			foreach (var moduleFormAdapterWrapper in moduleFormsForThisModule)
			{
				if (moduleFormAdapterWrapper.UniqueId != pVal.FormUid) continue;

				moduleFormAdapterWrapper.Form.EventExternal(pVal);
			}
		}

		internal static void EventExternalForSboFunctions(ExternalEvent pVal, Assembly sboFunctionAssembly)
		{
			var moduleFormsForThisModule = GetModuleFormsForModule(sboFunctionAssembly);

			foreach (var moduleFormAdapterWrapper in moduleFormsForThisModule)
			{
				if (moduleFormAdapterWrapper.UniqueId != pVal.FormUid) continue;

				moduleFormAdapterWrapper.Form.EventExternal(pVal);
			}
		}

		/// <summary>
		/// Dispatches to a wrapper when the widget's form has the wrapper's unique id.
		/// </summary>
		internal static void EventWidget(B1WidgetEvent pVal, ModuleAdapter moduleAdapter)
		{
			var moduleFormsForThisModule = GetModuleFormsForModule(Assembly.GetAssembly(moduleAdapter.GetType()));

			foreach (var moduleFormAdapterWrapper in moduleFormsForThisModule)
			{
				// A widget being created has no form yet (its handler makes one), so it belongs to no open form.
				if (pVal.RawEventInfo.Form == null || moduleFormAdapterWrapper.UniqueId != pVal.B1Form.UniqueID) continue;

				moduleFormAdapterWrapper.Form.EventWidget(pVal);
			}
		}

		internal static void EventWidgetForSboFunctions(B1WidgetEvent pVal, Assembly sboFunctionAssembly)
		{
			var moduleFormsForThisModule = GetModuleFormsForModule(sboFunctionAssembly);

			foreach (var moduleFormAdapterWrapper in moduleFormsForThisModule)
			{
				// A widget being created has no form yet (its handler makes one), so it belongs to no open form.
				if (pVal.RawEventInfo.Form == null || moduleFormAdapterWrapper.UniqueId != pVal.B1Form.UniqueID) continue;

				moduleFormAdapterWrapper.Form.EventWidget(pVal);
			}
		}

		/// <summary>
		/// Calls SetupLastValueItems on every wrapper of this module, with no filtering by form.
		/// </summary>
		internal static void SetupLastValueItems(ModuleAdapter moduleAdapter)
		{
			var moduleFormsForThisModule = GetModuleFormsForModule(Assembly.GetAssembly(moduleAdapter.GetType()));

			foreach (var moduleFormAdapterWrapper in moduleFormsForThisModule)
			{
				moduleFormAdapterWrapper.Form.SetupLastValueItems();
			}
		}

		#endregion

		/// <summary>
		/// Registers concrete IModuleFormEx types by the first B1Form attribute found, inherited
		/// ones included; system forms are skipped if the type is already present, user forms are
		/// always added.
		/// </summary>
		private static void FindAndRegisterFormsAutomatically(Assembly assembly)
		{
			try
			{
				foreach (var form in assembly.GetTypes().Where(type => typeof(IModuleFormEx).IsAssignableFrom(type) && !type.IsAbstract))
				{
					object[] typeAttributes = form.GetCustomAttributes(typeof(B1FormAttribute), true);
					if (typeAttributes.Length != 0)
					{
						var attribute = typeAttributes[0] as B1FormAttribute;
						if (attribute != null)
						{
							if (form.IsSubclassOf(typeof(ModuleFormSystemForm)))
							{
								if (DecoratedSystemForms.All(x => x.Value != form))
									DecoratedSystemForms.Add(new KeyValuePair<B1FormAttribute, Type>(attribute, form));
							}
							else
							{
								DecoratedUserForms.Add(attribute);
							}
						}
					}
				}
			}
			catch (ReflectionTypeLoadException ex)
			{
				// Builds one message from every loader exception, appending the fusion log where a
				// FileNotFoundException has one, and rethrows with the original as inner
				// exception.
				var output = new System.Text.StringBuilder();
				foreach (var loaderException in ex.LoaderExceptions)
				{
					output.AppendLine(loaderException.Message);
					var fileNotFoundException = loaderException as System.IO.FileNotFoundException;
					if (!string.IsNullOrEmpty(fileNotFoundException?.FusionLog))
					{
						output.AppendLine("Fusion Log:");
						output.AppendLine(fileNotFoundException.FusionLog);
					}
					output.AppendLine();
				}

				throw new Exception(output.ToString(), ex);
			}
		}

		/// <summary>
		/// Rebuilds DeadFormTypes on each call from the distinct registered form types, then marks
		/// every open form of those types.
		/// </summary>
		internal static void MarkCurrentOpenFormsAsDead()
		{
			// Form types that always get a reload button, like system forms.
			var abortedModuleButtonSpyFormTypes = new List<string>
			                                      {
			                                      	"BOY_SBO_FORMSPY"
			                                      };

			DeadFormTypes = new Dictionary<string, bool>();

			foreach (var userFormType in DecoratedUserForms.Select(x => x.FormType).Distinct())
			{
				DeadFormTypes.Add(userFormType, false);
			}

			foreach (var systemFormType in DecoratedSystemForms.Select(x => x.Key.FormType).Distinct())
			{
				DeadFormTypes.Add(systemFormType, true);
			}

			foreach (var formType in DeadFormTypes)
			{
				string formTypeLocal = formType.Key;
				foreach (var form in B1Form.GetFormsOfType(formTypeLocal))
				{
					// Any failure while marking one form is swallowed, so the remaining forms are
					// still processed.
					try
					{
						const string deadString = "[DEAD FORM INSTANCE]";
						// Forms already carrying the prefix are skipped, so repeated calls do not
						// stack titles, borders or buttons.
						if (form.Title.StartsWith(deadString))
						{
							continue;
						}

						form.Title = deadString + " " + form.Title;
						// Adds four strips 4 pixels thick and 2000 long as a border; the right and
						// bottom ones move to the client edge minus 4, e.g. ClientWidth 600 puts
						// the right strip at x 596.
						using (form.Freeze())
						{
							string resourceFolder = Addon.AddonData.GetAddonResourceFolder();
							const int frameSize = 4;
							form.PictureBoxes.Add("SBOdeadL", resourceFolder + "\\deadLeftRight.bmp", frameSize, 2000);
							form.PictureBoxes.Add("SBOdeadT", resourceFolder + "\\deadTopBottom.bmp", 2000, frameSize);
							form.PictureBoxes.Add("SBOdeadR", resourceFolder + "\\deadLeftRight.bmp", frameSize, 2000).Move(form.ClientWidth - frameSize, 0);
							form.PictureBoxes.Add("SBOdeadB", resourceFolder + "\\deadTopBottom.bmp", 2000, frameSize).Move(0, form.ClientHeight - frameSize);

							// System form types and the listed spy form type always get the
							// button; user form types need a DeadFormAction with a non-null
							// ActionOnReload.
							if (formType.Value || abortedModuleButtonSpyFormTypes.Contains(formTypeLocal))
							{
								form.Buttons.Add(DeadFormReloadButtonItemUid, "RELOAD", 45);
							}
							else if (DeadFormActions.FirstOrDefault(x => x.FormType == formTypeLocal) is DeadFormAction deadFormAction && deadFormAction.ActionOnReload != null)
							{
								form.Buttons.Add(DeadFormReloadButtonItemUid, "RELOAD", 45);
							}
						}
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Lists every concrete IModuleFormEx type in the assembly, in the same
		/// "Namespace.Name" form used by the wrappers.
		/// </summary>
		internal static List<string> FindModuleFormAdapterExFormsForModule(Assembly assembly)
		{
			// Same filter as registration but ignores attributes, so undecorated form types are
			// listed too.
			try
			{
				List<string> formsInModule = new List<string>();

				foreach (var form in assembly.GetTypes().Where(type => typeof(IModuleFormEx).IsAssignableFrom(type) && !type.IsAbstract))
				{
					string fullName = GetFullNameFromType(form);
					formsInModule.Add(fullName);
				}

				return formsInModule;
			}
			catch (ReflectionTypeLoadException ex)
			{
				var output = new System.Text.StringBuilder();
				foreach (var loaderException in ex.LoaderExceptions)
				{
					output.AppendLine(loaderException.Message);
					var fileNotFoundException = loaderException as System.IO.FileNotFoundException;
					if (!string.IsNullOrEmpty(fileNotFoundException?.FusionLog))
					{
						output.AppendLine("Fusion Log:");
						output.AppendLine(fileNotFoundException.FusionLog);
					}
					output.AppendLine();
				}

				throw new Exception(output.ToString(), ex);
			}
		}

		/// <summary>
		/// Adds one ItemPressed filter per dead form type, limited to the reload button item.
		/// </summary>
		internal static void SetupEventFilterForDeadForms(AddonEventFilter finalFilter)
		{
			if (DeadFormTypes == null)
			{
				return;
			}

			foreach (var formType in DeadFormTypes)
			{
				string formTypeLocal = formType.Key;
				finalFilter.Add(B1EventTypes.ItemPressed, new B1EventFilterForm(formTypeLocal, new B1EventFilterItem(DeadFormReloadButtonItemUid)));
			}
		}
		#endregion
	}
}
