/*
 * Groups a module form with its form type, unique id and full type name, plus a flag for the
 * log-instance-open subscription.
 */
namespace SBO.QuariFen
{
	internal class ModuleFormAdapterExWrapper
	{
		public string FormType { get; }
		public string UniqueId { get; }
		public ModuleFormAdapterEx Form { get; }
		public string FullTypeName { get; set; }

		public ModuleFormAdapterExWrapper(string formType, string uniqueId, ModuleFormAdapterEx form, string fullTypeName)
		{
			FormType = formType;
			UniqueId = uniqueId;
			Form = form;
			FullTypeName = fullTypeName;
		}

		public bool IsSubscribedToLogInstanceOpen { get; set; }

		/// <summary>
		/// Copies all five values into a new wrapper that refers to the same Form object. Only
		/// FullTypeName and the flag can later be changed independently.
		/// </summary>
		public ModuleFormAdapterExWrapper Clone()
		{
			return new ModuleFormAdapterExWrapper(FormType, UniqueId, Form, FullTypeName)
			{
				IsSubscribedToLogInstanceOpen = IsSubscribedToLogInstanceOpen
			};
		}
	}
}
