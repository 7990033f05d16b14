namespace SBO.UI
{
    using SBO.UI.Events;

    /// <summary>
    /// A control placed on a form that receives the form's events (ModuleFormAdapterEx forwards
    /// them to every registered control).
    /// </summary>
    public interface IB1UserControl
    {
        void Design(B1UserControlPlacement placement);

        void EventItem(B1ItemEvent pVal);

        void EventMenu(B1MenuEvent pVal);

        void EventFormData(B1FormDataEvent pVal);

        void EventRightClick(B1RightClickEvent pVal);

        void EventExternal(ExternalEvent pVal);

        void EventWidget(B1WidgetEvent pVal);
    }
}
