/*
 * Collects the IDs of the static text, edit text, button, user data source and matrix or grid that
 * make up one line search, plus their widths and pane level.
 */
namespace Shared.Model
{
    public class LineSearchFields
    {
        public string StaticTextId { get; set; }

        public string EditTextId { get; set; }

        public string ButtonId { get; set; }

        public string UserDataSourceId { get; set; }

        public string MaxtrixGridUid { get; set; }

        public int StaticTextWidth { get; set; }

        public int EditTextWidth { get; set; }

        public int PaneLevel { get; set; }

        /// <summary>
        /// When callers omit them, StaticTextWidth defaults to 162, EditTextWidth to 88 and
        /// PaneLevel to 0.
        /// </summary>
        public LineSearchFields(string staticTextId, string editTextId, string buttonId, string userDataSourceId, string maxtrixGridUid, int staticTextWidth = 162, int editTextWidth = 88, int paneLevel = 0)
        {
            StaticTextId = staticTextId;
            EditTextId = editTextId;
            ButtonId = buttonId;
            UserDataSourceId = userDataSourceId;
            MaxtrixGridUid = maxtrixGridUid;
            StaticTextWidth = staticTextWidth;
            EditTextWidth = editTextWidth;
            PaneLevel = paneLevel;
        }
    }
}
