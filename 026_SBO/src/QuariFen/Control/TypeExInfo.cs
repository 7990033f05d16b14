/*
 * Groups the form descriptions that belong to one form type string and answers text queries about
 * their fields. Each description is initialized lazily on the first read of FormInfos, which also
 * flags the ids keyed by the form type. FormFieldInfoTable is a string-keyed list table with
 * null-returning and creating lookups.
 */
using SAPbouiCOM;
using SBO.QuariFen.Control;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SBO.QuariFen.Control
{
	internal class TypeExInfo
	{
		private readonly FormInfoController _formInfoController;
		private readonly List<FormInfo> _formInfos;
		/// <summary>
		/// Set before the loop, so initialization runs only once; anything added after the first
		/// FormInfos read is never initialized here.
		/// </summary>
		private bool _initialized;
		private readonly string _formTypeEx;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TypeExInfo(string formTypeEx, FormInfoController formInfoController)
		{
			_formInfos = new List<FormInfo>();
			_formInfoController = formInfoController;
			_formTypeEx = formTypeEx;
		}

		/// <summary>
		/// Forms belongig to current TypeEx
		/// </summary>
		public List<FormInfo> FormInfos
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (!_initialized)
				{
					_initialized = true;
					foreach (var formInfo in _formInfos)
					{
						formInfo.Initialize();
						// Ids stored under the form type string itself are marked as naming the
						// form type.
						if (formInfo.Ids.TryGetValue(FormTypeEx, out var ids))
						{
							foreach (var id in ids)
							{
								id.IsFormTypeEx = true;
							}
						}
					}
				}
				return _formInfos;
			}
		}

		public string FormTypeEx => _formTypeEx;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Add(FormInfo formInfo)
		{
			_formInfos.Add(formInfo);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddRange(IEnumerable<FormInfo> formInfos)
		{
			_formInfos.AddRange(formInfos);
		}

		/// <summary>
		/// Returns all nested form fields which are typed same as TypeEx field, elsewhere returns Common fields for type UserForm
		/// </summary>
		/// <param name="uid"></param>
		/// <param name="boFormItemTypes"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetFieldNames(string uid, BoFormItemTypes boFormItemTypes)
		{
			// A uid that a description lacks contributes nothing instead of throwing. Only ids
			// flagged IsItemTypeEx are kept.
			var fieldInfos = FormInfos.SelectMany(
				f => f.Ids.GetValueOrDefault(uid)
					?.Where(i => i.IsItemTypeEx)
				?? Enumerable.Empty<FormFieldInfo>())
				.ToList();

			// Buttons with no match fall back to the Common ids for the same uid. Other item types
			// return an empty string.
			if (fieldInfos.Any() == false && boFormItemTypes == BoFormItemTypes.it_BUTTON)
			{
				fieldInfos = _formInfoController.Common.Ids.GetValueOrDefault(uid) ??
					new List<FormFieldInfo>();
			}

			// Two matches named "A.B" and "C.D" give "A.B, C.D".
			return string.Join(", ", fieldInfos.Select(f => f.FullName));
		}

		/// <summary>
		/// This reads _formInfos directly, so it does not trigger initialization, while FormTypeExs
		/// below does.
		/// </summary>
		public string FormTypes => string.Join(", ", 
			_formInfos.Where(f => f.FormType != null)
				.Select(f => f.FormType.FullName));

		public string FormTypeExs => string.Join(", ",
			FormInfos.SelectMany(f => f.FormTypeFields())
				.Select(id => id.FullName));
	}

	internal class FormFieldInfoTable : Dictionary<string, List<FormFieldInfo>>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<FormFieldInfo> GetValueOrDefault(string key)
		{
			// A missing key leaves value at null, which is returned.
			TryGetValue(key, out var value);
			return value;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<FormFieldInfo> GetValueOrNew(string key)
		{
			// A missing key gets a new empty list that is stored before it is returned, so the
			// caller's additions persist in the table.
			if (TryGetValue(key, out var value) == false)
			{
				value = new List<FormFieldInfo>();
				this.Add(key, value);
			}
			return value;
		}
	}
}
