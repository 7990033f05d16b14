/*
 * Carries fixed layout data for one form type: tab uids, table, start position, label and item
 * widths, the default tab row count and the height to the tab area's bottom. All values are set
 * once by the constructor.
 */
namespace ItemPlacementTool.Model
{
    public class WindowData
    {
        public string FormType { get; private set; }

        public string MainTabUid { get; private set; }

        public string LastTabUid { get; private set; }

        public string Table { get; private set; }

        public int StartLeft { get; private set; }

        public int StaticTextWidth { get; private set; }

        public int ItemWidth { get; private set; }

        public int DefaultnumberOfRowsInTab { get; private set; }

        public int HeightFromTopOfWindowToBottomOfTabArea { get; private set; }
        
        /// <summary>
        /// Arguments are positional in an order that differs from the properties: lastTabUid comes
        /// third, and the height comes before the row count.
        /// </summary>
        public WindowData(string formType, string mainTabUid, string lastTabUid, string table, int startLeft,
                          int staticTextWidth,int itemWidth ,
                          int heightFromTopOfWindowToBottomOfTabArea, int defaultnumberOfRowsInTab)
        {
            FormType = formType;
            MainTabUid = mainTabUid;
            Table = table;
            StartLeft = startLeft;
            StaticTextWidth = staticTextWidth;
            ItemWidth = itemWidth;
            HeightFromTopOfWindowToBottomOfTabArea = heightFromTopOfWindowToBottomOfTabArea;
            DefaultnumberOfRowsInTab = defaultnumberOfRowsInTab;
            LastTabUid = lastTabUid;
        }
    }
}
