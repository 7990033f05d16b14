namespace SBO.UI
{
    using SBO.UI.FormItems;

    /// <summary>
    /// Represents a placement in the B1Way model, currently either by pixel or relative by other items
    /// </summary>
    public class B1UserControlPlacement
    {
        /// <summary>
        /// The placement type
        /// </summary>
        public enum B1UserControlPlacementType
        {
            /// <summary>
            /// By Pixels
            /// </summary>
            Pixel,
            /// <summary>
            /// Relative to other items
            /// </summary>
            Relative
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="B1UserControlPlacement" /> class.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        /// <param name="panelevel">The pane level.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="additionalArguments">The additional arguments.</param>
        public B1UserControlPlacement(int left, int top, int panelevel = 0, int? width = null, int? height = null,
            object additionalArguments = null)
        {
            // The type is fixed by the constructor used and has a private setter, so a pixel
            // placement cannot become relative later.
            this.Type = B1UserControlPlacementType.Pixel;
            this.Left = left;
            this.Top = top;

            // Width and height stay null when not given, letting the control keep its own size.
            this.Width = width;
            this.Height = height;

            this.AdditionalArguments = additionalArguments;
            // A single pane level sets both ends of the pane range, so the control shows on that
            // one pane.
            this.FromPane = panelevel;
            this.ToPane = panelevel;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="B1UserControlPlacement" /> class.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <param name="item">The item.</param>
        /// <param name="spacing">The spacing.</param>
        /// <param name="panelevel">The pane level.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="additionalArguments">The additional arguments.</param>
        public B1UserControlPlacement(
            B1UserControlPlacementRule rule,
            B1Item item,
            int? spacing = null,
            int panelevel = 0,
            int? width = null,
            int? height = null,
            object additionalArguments = null)
        {
            // Left and Top are left at zero here; relative placement ignores them in
            // PlaceFirstItem.
            this.Type = B1UserControlPlacementType.Relative;

            this.Width = width;
            this.Height = height;
            this.AdditionalArguments = additionalArguments;
            this.RelativePlacementItem = item;
            // A null spacing makes PlaceFirstItem call the Place overloads that take no spacing.
            this.RelativePlacementItemSpacing = spacing;
            this.PlacementRule = rule;
            this.FromPane = panelevel;
            this.ToPane = panelevel;
        }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int? Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int? Height { get; set; }

        /// <summary>
        /// Gets or sets the additional arguments.
        /// </summary>
        /// <value>
        /// The additional arguments.
        /// </value>
        public object AdditionalArguments { get; set; }

        /// <summary>
        /// Reading returns only FromPane; setting writes both ends, so after setting Panelevel to 2
        /// the range is 2 to 2.
        /// </summary>
        public int Panelevel
        {
            get
            {
                return this.FromPane;
            }

            set
            {
                this.FromPane = value;
                this.ToPane = value;
            }
        }

        /// <summary>
        /// FromPane and ToPane can be set separately to span several panes, in which case Panelevel
        /// reports only the lower end.
        /// </summary>
        public int FromPane { get; set; }

        /// <summary>
        /// Nothing here checks that ToPane is not below FromPane.
        /// </summary>
        public int ToPane { get; set; }

        /// <summary>
        /// Gets or sets the placement rule.
        /// </summary>
        /// <value>
        /// The placement rule.
        /// </value>
        public B1UserControlPlacementRule PlacementRule { get; set; }

        /// <summary>
        /// Gets or sets the relative placement item.
        /// </summary>
        /// <value>
        /// The relative placement item.
        /// </value>
        public B1Item RelativePlacementItem { get; set; }

        /// <summary>
        /// Gets or sets the relative placement item spacing.
        /// </summary>
        /// <value>
        /// The relative placement item spacing.
        /// </value>
        public int? RelativePlacementItemSpacing { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public B1UserControlPlacementType Type { get; private set; }
    }
}
