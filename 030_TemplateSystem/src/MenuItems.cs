namespace TemplateSystem
{
    /// <summary>
    /// Menu Items handled by the add-on
    /// </summary>
    public struct MenuItems
    {
        /// <summary>
        /// Menu unique ids must be unique across the client.
        /// </summary>
        public const string SaveTemplate = "BOY_TEMPLATE_SAVE";
        public const string LoadTemplate = "BOY_TEMPLATE_LOAD";
    }
}
