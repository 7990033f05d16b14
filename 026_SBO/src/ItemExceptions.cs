using System;
using SBO.UI;

namespace SBO
{
    /// <summary>
    /// Raised when a uid is longer than the client allows for the item or column being created.
    /// </summary>
    public class UidToLongException : Exception
    {
        public UidToLongException(string uid, int maxLength, object collection)
            : base(string.Format("Uid '{0}' is longer than {1} characters ({2})", uid, maxLength, collection.GetType().Name))
        {
        }
    }

    /// <summary>
    /// Raised when an item can't be read from a form; the client's error is kept as inner exception.
    /// </summary>
    public class ItemException : Exception
    {
        public ItemException(string itemUid, B1Form form, Exception inner)
            : base(string.Format("Item '{0}' could not be read from form '{1}'", itemUid, form.TypeEx), inner)
        {
        }

        public ItemException(int index, B1Form form, Exception inner)
            : base(string.Format("Item with index {0} could not be read from form '{1}'", index, form.TypeEx), inner)
        {
        }
    }

    /// <summary>
    /// Raised when no item with the given uid exists on a form.
    /// </summary>
    public class ItemNotFoundByUidException : Exception
    {
        public ItemNotFoundByUidException(string formType, string formTitle, string itemUid)
            : base(string.Format("Item '{0}' was not found on form '{1}' ({2})", itemUid, formTitle, formType))
        {
        }
    }

    /// <summary>
    /// Raised when no item with the given index exists on a form.
    /// </summary>
    public class ItemNotFoundByIndexException : Exception
    {
        public ItemNotFoundByIndexException(string formType, string formTitle, int index)
            : base(string.Format("Item with index {0} was not found on form '{1}' ({2})", index, formTitle, formType))
        {
        }
    }

    /// <summary>
    /// Raised when an item can't be made the active item of a form.
    /// </summary>
    public class InvalidItemException : Exception
    {
        public InvalidItemException(string itemUid, SAPbouiCOM.Form form)
            : base(string.Format("Item '{0}' can't be made active on form '{1}'", itemUid, form.TypeEx))
        {
        }
    }

    /// <summary>
    /// Raised when no open form has the given uid; the client's error is kept as inner exception.
    /// </summary>
    public class FormNotFoundException : Exception
    {
        public FormNotFoundException(string formUid, Exception inner)
            : base(string.Format("Form '{0}' was not found", formUid), inner)
        {
        }
    }

    /// <summary>
    /// Raised when no menu item with the given uid exists.
    /// </summary>
    public class MenuItemNotFoundException : Exception
    {
        public MenuItemNotFoundException(string menuUid)
            : base(string.Format("Menu item '{0}' was not found", menuUid))
        {
        }
    }

    /// <summary>
    /// Raised when a menu item gives no sub menus.
    /// </summary>
    public class SubMenusNullException : Exception
    {
        public SubMenusNullException(string menuUid, SAPbouiCOM.BoMenuType menuType)
            : base(string.Format("Menu item '{0}' ({1}) has no sub menus", menuUid, menuType))
        {
        }
    }
}
