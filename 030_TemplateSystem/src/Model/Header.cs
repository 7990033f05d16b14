/*
 * Holds one template: its code, name, the form type it applies to and its lines; the parameterless
 * constructor starts with an empty line list, so lines can be added at once.
 */
using System.Collections.Generic;

namespace TemplateSystem.Model
{
    public class Header
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string FormType { get; set; }
        public List<Line> Lines { get; set; }

        public Header(string code, string name, string formType, List<Line> lines)
        {
            Code = code;
            Name = name;
            FormType = formType;
            Lines = lines;
        }

        public Header()
        {
            Lines = new List<Line>();
        }
    }
}
