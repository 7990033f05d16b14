namespace FunctionButtons.Model
{
    /// <summary>
    /// Read-only value holder; all fields are fixed at construction.
    /// </summary>
    public class DataLauncherElement
    {
        /// <summary>
        /// Sort is carried as given and not checked for uniqueness or range.
        /// </summary>
        public DataLauncherElement(string code, string description, string data, int sort)
        {
            Code = code;
            Description = description;
            Data = data;
            Sort = sort;
        }

        /// <summary>
        /// Gets the code.
        /// </summary>
        /// <value>The Code field.</value>
        public string Code { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data.</value>
        public string Data { get; private set; }

        /// <summary>
        /// Gets the sort.
        /// </summary>
        /// <value>The sort.</value>
        public int Sort { get; private set; }
    }
}
