namespace SBO.UI
{
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    /// <summary>
    /// Represents a UserControl in the B1 Way, a UserControl enables you to easily add functionality to almost all types of forms
    /// </summary>
    public abstract class B1UserControl : IB1UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="B1UserControl"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        protected B1UserControl(B1Form form)
        {
            // The form is stored for subclasses and cannot be replaced after construction.
            this.Form = form;
        }

        /// <summary>
        /// Designs the specified placement.
        /// </summary>
        /// <param name="placement">The placement.</param>
        public abstract void Design(B1UserControlPlacement placement);

        /// <summary>
        /// Gets the form.
        /// </summary>
        /// <value>
        /// The form.
        /// </value>
        protected B1Form Form { get; private set; }

        /// <summary>
        /// Handles the SBO Item Event
        /// </summary>
        /// <param name="pVal">The p val.</param>
        public virtual void EventItem(B1ItemEvent pVal)
        {
            // this is a little bit sneaky, but we can now override solely needed functions.
        }

        /// <summary>
        /// Handles the SBO MenuItem Event
        /// </summary>
        /// <param name="pVal">The p val.</param>
        public virtual void EventMenu(B1MenuEvent pVal)
        {
            // this is a little bit sneaky, but we can now override solely needed functions.
        }

        /// <summary>
        /// Handles the SBO FormData Event
        /// </summary>
        /// <param name="pVal">The p val.</param>
        public virtual void EventFormData(B1FormDataEvent pVal)
        {
            // this is a little bit sneaky, but we can now override solely needed functions.
        }

        /// <summary>
        /// Handles the SBO RightClick Event
        /// </summary>
        /// <param name="pVal">The p val.</param>
        public virtual void EventRightClick(B1RightClickEvent pVal)
        {
            // this is a little bit sneaky, but we can now override solely needed functions.
        }

        /// <summary>
        /// Handles the external event
        /// </summary>
        /// <param name="pVal">The p val.</param>
        public virtual void EventExternal(ExternalEvent pVal)
        {
            // this is a little bit sneaky, but we can now override solely needed functions.
        }

        /// <summary>
        /// Handles the widget event
        /// </summary>
        /// <param name="pVal">The p val.</param>
        public virtual void EventWidget(B1WidgetEvent pVal)
        {
            // this is a little bit sneaky, but we can now override solely needed functions.
        }

        /// <summary>
        /// Places the first item.
        /// </summary>
        /// <param name="firstItem">The first item.</param>
        /// <param name="placement">The placement.</param>
        public virtual void PlaceFirstItem(B1Item firstItem, B1UserControlPlacement placement)
        {
            // Only the first item is positioned here; the rest of the control is expected to be
            // laid out relative to it in Design.
            switch (placement.Type)
            {
                case B1UserControlPlacement.B1UserControlPlacementType.Pixel:
                    // Pixel placement uses Top and Left only; Width, Height and the pane levels
                    // are not applied by this method.
                    firstItem.Top = placement.Top;
                    firstItem.Left = placement.Left;
                    break;
                case B1UserControlPlacement.B1UserControlPlacementType.Relative:

                    // A relative placement built with a null item reaches this point and fails
                    // here rather than inside the Place calls below.
                    if (placement.RelativePlacementItem == null)
                    {
                        // The parameter name matches the method argument so the exception points
                        // at the placement passed in.
                        throw new System.ArgumentException("Relative placement object is null", "placement");
                    }

                    // Every rule follows the same pattern: when a spacing is set it is passed on,
                    // otherwise the overload without spacing is used and applies its own default
                    // gap.
                    switch (placement.PlacementRule)
                    {
                        case B1UserControlPlacementRule.Below:
                            if (placement.RelativePlacementItemSpacing.HasValue)
                            {
                                firstItem.PlaceBelow(placement.RelativePlacementItem, placement.RelativePlacementItemSpacing.Value);
                            }
                            else
                            {
                                firstItem.PlaceBelow(placement.RelativePlacementItem);
                            }
                            break;
                        case B1UserControlPlacementRule.Above:
                            if (placement.RelativePlacementItemSpacing.HasValue)
                            {
                                // Above uses PlaceAboveEx, unlike the other three rules, which use
                                // plain Place methods.
                                firstItem.PlaceAboveEx(placement.RelativePlacementItem, placement.RelativePlacementItemSpacing.Value);
                            }
                            else
                            {
                                firstItem.PlaceAboveEx(placement.RelativePlacementItem);
                            }
                            break;
                        case B1UserControlPlacementRule.LeftTo:
                            if (placement.RelativePlacementItemSpacing.HasValue)
                            {
                                firstItem.PlaceLeftTo(placement.RelativePlacementItem, placement.RelativePlacementItemSpacing.Value);
                            }
                            else
                            {
                                firstItem.PlaceLeftTo(placement.RelativePlacementItem);
                            }
                            break;
                        case B1UserControlPlacementRule.RightTo:
                            if (placement.RelativePlacementItemSpacing.HasValue)
                            {
                                firstItem.PlaceRightTo(placement.RelativePlacementItem, placement.RelativePlacementItemSpacing.Value);
                            }
                            else
                            {
                                firstItem.PlaceRightTo(placement.RelativePlacementItem);
                            }
                            break;
                        default:
                            // Reached for a rule value outside the four handled here, for example
                            // an integer cast to the enum.
                            throw new System.ArgumentOutOfRangeException();
                    }
                    break;
                default:
                    // Reached only for a placement type other than Pixel or Relative, which the
                    // constructors never set.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
