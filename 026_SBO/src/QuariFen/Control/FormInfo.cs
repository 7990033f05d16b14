/*
 * Builds, on first use, a lookup from control IDs to the constant string fields that declare them,
 * by reflecting over an items type and all of its nested types. The scan classifies each nested
 * type as matrix, grid, column or unknown from its name, and files every string constant under its
 * value in the Ids table as a FormFieldInfo. Each FormFieldInfo keeps a back-reference to its
 * FormInfo so it can build its dotted name relative to the form type. The constructor does no
 * scanning; reading Ids or FormTypeFields starts it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SBO.QuariFen.Model;
using SBO.UI;

namespace SBO.QuariFen.Control
{
    internal class FormInfo
    {
        private readonly FormFieldInfo _formTypeField;
        private bool _initialized;
        private readonly Type _itemsType;
        private readonly Type _formType;
        private readonly B1FormAttribute _b1FormAttribute;
        private readonly FormFieldInfoTable _ids = new FormFieldInfoTable();

        public FormFieldInfo FormTypeField
        {
            get { return _formTypeField; }
        }

        public Type ItemsType
        {
            get { return _itemsType; }
        }

        public Type FormType
        {
            get { return _formType; }
        }

        public B1FormAttribute B1FormAttribute
        {
            get { return _b1FormAttribute; }
        }

        public FormFieldInfoTable Ids
        {
            get
            {
                // Reading the table runs the scan first, so callers do not see it empty merely
                // because Initialize was not called.
                Initialize();
                return _ids;
            }
        }

        public FormInfo(Type formType, Type itemsType, B1FormAttribute b1FormAttribute, FormFieldInfo formTypeField)
        {
            if (itemsType == null)
            {
                throw new ArgumentNullException("itemsType");
            }

            _formTypeField = formTypeField;
            _formType = formType;
            _itemsType = itemsType;
            _b1FormAttribute = b1FormAttribute;
        }

        public void Initialize()
        {
            if (!_initialized)
            {
                GetIds(ItemsType, ClassType.Unknown);
            }
        }

        private void GetIds(Type type, ClassType classType)
        {
            // Set before the loop because the loop reads Ids, whose getter calls Initialize; if
            // the flag were set later, that call would start the scan again and recurse without
            // end.
            _initialized = true;

            // Only const string fields count, public or not; instance fields, readonly statics and
            // non-string constants are ignored.
            foreach (FieldInfo field in type
                .GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
                .Where(f => f.IsLiteral && f.FieldType == typeof(String)))
            {
                var id = (string)field.GetValue(null);
                // Fields under a Column or Columns type with no Matrix bit in the chain are
                // recorded as Item: Grid.Columns gives Grid|Column, which becomes Item, while
                // Matrix.Columns stays Matrix|Column.
                Ids.GetValueOrNew(id).Add(new FormFieldInfo(field, this, (classType & ClassType.Column) > 0 && (classType & ClassType.Matrix) == 0 ? ClassType.Item : classType));
            }

            // Each nested type is scanned with a class type taken from its own name and its
            // parent's, and any other name resets it to Unknown.
            foreach (Type nested in type.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
            {
                GetIds(nested, GetClassType(nested, classType));
            }
        }

        private ClassType GetClassType(Type type, ClassType classType)
        {
            string name = type.Name;
            if (name.StartsWith("Matrix"))
            {
                return ClassType.Matrix;
            }
            if (name.StartsWith("Grid"))
            {
                return ClassType.Grid;
            }
            if (name == "Column" || name == "Columns")
            {
                // Column only adds a bit to the parent's class type, so a column set keeps track
                // of whether it sits in a matrix or a grid.
                return classType | ClassType.Column;
            }
            return ClassType.Unknown;
        }

        /// <summary>
        /// Yields the explicit form-type field first, if there is one, then each scanned field
        /// flagged IsFormTypeEx.
        /// </summary>
        public IEnumerable<FormFieldInfo> FormTypeFields()
        {
            if (FormTypeField != null)
            {
                yield return FormTypeField;
            }
            foreach (FormFieldInfo id in Ids.SelectMany(ids => ids.Value).Where(id => id.IsFormTypeEx))
            {
                yield return id;
            }
        }
    }

    internal class FormFieldInfo
    {
        private readonly FormInfo _formInfo;
        private readonly ClassType _classType;
        private readonly FieldInfo _fieldInfo;
        private readonly HashSet<SAPbouiCOM.BoFormItemTypes> _formItemType = new HashSet<SAPbouiCOM.BoFormItemTypes>();
        private bool _isFormTypeEx;

        public FieldInfo FieldInfo
        {
            get { return _fieldInfo; }
        }

        public string FullName
        {
            get
            {
                return string.Join(".", DeclaringTypes) + "." + FieldInfo.Name;
            }
        }

        /// <summary>
        /// Lists enclosing types from outermost to innermost and stops at the form type, which gets
        /// its simple name. If the chain never reaches it, the outermost type is
        /// namespace-qualified. Example: const Ok in MyForm.Items.Buttons, with MyForm as form
        /// type, gives FullName MyForm.Items.Buttons.Ok.
        /// </summary>
        public string[] DeclaringTypes
        {
            get
            {
                var result = new List<string>();
                for (Type type = FieldInfo.DeclaringType; type != null; type = type.DeclaringType)
                {
                    if (type == _formInfo.FormType)
                    {
                        result.Add(type.Name);
                        break;
                    }
                    if (type.DeclaringType == null)
                    {
                        result.Add(type.FullName);
                        break;
                    }
                    result.Add(type.Name);
                }
                result.Reverse();

                return result.ToArray();
            }
        }

        public HashSet<SAPbouiCOM.BoFormItemTypes> FormItemType
        {
            get { return _formItemType; }
        }

        public bool IsFormTypeEx
        {
            get { return _isFormTypeEx; }
            set { _isFormTypeEx = value; }
        }

        public bool IsItemTypeEx
        {
            // Excludes constants inside matrix or grid types and inside matrix columns.
            get { return !IsFormTypeEx && (_classType == ClassType.Unknown || _classType == ClassType.Item); }
        }

        public FormFieldInfo(FieldInfo fieldInfo, FormInfo formInfo, ClassType classType)
        {
            _formInfo = formInfo;
            _classType = classType;
            _fieldInfo = fieldInfo;
        }
    }
}
