/*
 * Declares ItemType and RenderMode. ComboBox, TextArea and FolderTab are aliases that share the
 * values of Combobox, EditTextArea and Folder.
 */
namespace UniversalFunctions.Functions.ContentCreator.Model
{
    public enum ItemType
    {
        Label = 0,
        EditText = 1,
        CheckBox = 2,
        Combobox = 3,
        ComboBox = Combobox,
        Button = 4,
        Picture = 5,
        EditTextArea = 6,
        TextArea = EditTextArea,
        Rectangle = 7,
        Folder = 8,
        FolderTab = Folder,
        LinkedButton = 9,
    }

    public enum RenderMode
    {
        Xml = 1,
        Code = 2
    }
}
