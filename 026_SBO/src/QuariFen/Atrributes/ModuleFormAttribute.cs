using System;

namespace SBO.QuariFen.Atrributes
{
    /// <summary>
    /// Names the form type a module form class handles.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModuleFormAttribute : Attribute
    {
        public ModuleFormAttribute(string formType)
        {
            FormType = formType;
        }

        public string FormType { get; private set; }
    }
}
