/*
 * Holds the module forms and lets callers enumerate them, registering at most one instance per
 * runtime type. `Add` checks the type's full name against a parallel name list and silently
 * ignores repeats; enumeration yields the forms in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SBO.QuariFen
{
    public class ModuleFormCollection : IEnumerable<IModuleForm>
    {
        /// <summary>
        /// Kept in step with `_forms`: an entry is appended to both lists only when `Add` accepts a
        /// form.
        /// </summary>
        private readonly List<string> _registeredModuleForms;
        private readonly List<IModuleForm> _forms;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModuleFormCollection()
        {
            _registeredModuleForms = new List<string>();
            _forms = new List<IModuleForm>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(IModuleForm item)
        {
            // Uses the runtime type, not the declared one. Example: adding two instances of the
            // same subclass keeps only the first, while two different subclasses are both kept.
            string moduleFormFullName = item.GetType().FullName;
            if (Exist(moduleFormFullName))
                return;

            _forms.Add(item);
            _registeredModuleForms.Add(moduleFormFullName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Exist(string moduleFormFullName)
        {
            // Plain string equality, so the name must match the type's full name exactly,
            // namespace included.
            return _registeredModuleForms.Contains(moduleFormFullName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator<IModuleForm> GetEnumerator()
        {
            return _forms.GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _forms.GetEnumerator();
        }
    }
}
