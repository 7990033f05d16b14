/*
 * Maps a form type string to the form descriptions that serve it by scanning loaded assemblies for
 * B1Form subclasses that carry B1FormAttribute, then grouping them by the attribute's FormType
 * into TypeExInfo objects. The scanned assemblies and built groups stay in the controller, so
 * later calls scan only newly loaded assemblies. When no attributed class matches, GetFormInfos
 * falls back to ID.FormType fields and resolves each to a nested type under ID.FormItems, first by
 * its declaring path and then by its name.
 */
using SBO.QuariFen.Control;
using SBO.UI;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System;

namespace SBO.QuariFen.Control
{
	internal class FormInfoController
	{
		/// <summary>
		/// Assemblies already scanned, so that each one is reflected over only once per controller.
		/// </summary>
		private readonly HashSet<Assembly> _assemblies;
		/// <summary>
		/// Cached groups keyed by form type string; only attributed classes are stored here, and
		/// fallback results are not.
		/// </summary>
		private readonly Dictionary<string, TypeExInfo> _formTypes;
		private readonly FormInfo _common;
		private readonly FormInfo _formType;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FormInfoController()
		{
			_assemblies = new HashSet<Assembly>();
			_formTypes = new Dictionary<string, TypeExInfo>();
			_common = new FormInfo(null, typeof(ID.FormItems.Common), null, null);
			_formType = new FormInfo(null, typeof(ID.FormType), null, null);
		}

		public FormInfo Common => _common;

		/// <summary>
		/// Get typeEx forminfos from all registered assembly types
		/// </summary>
		/// <param name="typeEx"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TypeExInfo GetFormInfos(string typeEx)
		{
			var assemblies = AppDomain.CurrentDomain.GetAssemblies().Except(_assemblies).ToList();
			_assemblies.UnionWith(assemblies);

			foreach (var byTypeEx in assemblies.SelectMany(GetLoadableTypes)
				.Where(t => t.IsSubclassOf(typeof(B1Form)))
				.Select(t => new
				{
					type = t,
					// ReSharper disable once PossibleNullReferenceException
					b1Form = (B1FormAttribute)t.GetCustomAttributes(typeof(B1FormAttribute), true)
						.SingleOrDefault(),
				})
				.Select(t => new FormInfo(t.type, t.type, t.b1Form, null))
				.Where(t => t.B1FormAttribute != null)
				.ToLookup(t => t.B1FormAttribute.FormType))
			{
				// An existing group is extended rather than replaced, so classes from assemblies
				// loaded later join the same TypeExInfo.
				TypeExInfo typeExInfo;
				if (!_formTypes.TryGetValue(byTypeEx.Key, out typeExInfo))
				{
					typeExInfo = new TypeExInfo(byTypeEx.Key, this);
					_formTypes.Add(byTypeEx.Key, typeExInfo);
				}
				typeExInfo.AddRange(byTypeEx);
			}

			TypeExInfo ret;
			// Fallback results are built fresh on each call. The method returns null if neither
			// the cache nor ID.FormType knows the key.
			if (!_formTypes.TryGetValue(typeEx, out ret))
			{
				if (_formType.Ids.TryGetValue(typeEx, out var fields))
				{
					ret = new TypeExInfo(typeEx, this);
					foreach (var formTypeField in fields)
					{
						var type = GetFieldsType_FullyQualifiedName(formTypeField);
						if (type != null)
						{
							ret.Add(new FormInfo(null, type, null, formTypeField));
						}
						else
						{
							// The path lookup failed, so every nested type named like the field is
							// added, which may be several.
							foreach (var t in GetFieldsType_Name(formTypeField, typeof(ID.FormItems)))
							{
								ret.Add(new FormInfo(null, t, null, formTypeField));
							}
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Tries to resolve nested fields refering by their namespace fully qualified names, for example Form.Initilizer
		/// </summary>
		/// <param name="formTypeField"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Type GetFieldsType_FullyQualifiedName(FormFieldInfo formTypeField)
		{
			// Index 0 of the path is skipped because the walk starts at ID.FormItems. For example,
			// a three-name path takes two GetNestedType steps; a path of length 0 or 1 returns
			// ID.FormItems itself.
			var scope = typeof(ID.FormItems);
			var names = formTypeField.DeclaringTypes;
			for (var i = 1; i < names.Length; i++)
			{
				scope = scope.GetNestedType(names[i]);
				if (scope == null)
				{
					return null;
				}
			}

			return scope;
		}

		private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
		{
			try
			{
				// A partial load failure still yields the types that did load, with the null
				// entries filtered out.
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}

		/// <summary>
		/// Tries to resolve nested fields container by their name dereferenced from
		/// </summary>
		/// <param name="formTypeField"></param>
		/// <param name="scope"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static IEnumerable<Type> GetFieldsType_Name(FormFieldInfo formTypeField, Type scope)
		{
			{
				// The search is depth-first: a direct public nested type with the field's name is
				// yielded before any deeper matches.
				var nested = scope.GetNestedType(formTypeField.FieldInfo.Name);
				if (nested != null)
				{
					yield return nested;
				}
			}

			foreach (var type in scope.GetNestedTypes())
			{
				foreach (var nested in GetFieldsType_Name(formTypeField, type))
				{
					yield return nested;
				}
			}
		}
	}
}
