/*
 * Holds one form type with its title and a selected flag. All three are fixed by the constructor
 * because the setters are private.
 */
namespace Toolbox.Model
{
    public class FormTypeEntry
    {
        public bool Selected { get; private set; }
        
        public string FormType { get; private set; }
        
        public string Title { get; private set; }

        public FormTypeEntry(bool selected, string formType, string title)
        {
            Selected = selected;
            
            FormType = formType;
            
            Title = title;
        }
    }
}
