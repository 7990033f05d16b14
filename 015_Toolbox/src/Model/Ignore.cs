namespace Toolbox.Model
{
    /// <summary>
    /// Plain pair of a code and a name; it is not bound to a table.
    /// </summary>
    internal class Ignore
    {
        /// <summary>
        /// Gets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code { get; private set; }

        /// <summary>
        /// Gets the name of the ignore.
        /// </summary>
        /// <value>
        /// The name of the ignore.
        /// </value>
        public string IgnoreName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Ignore"/> class.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="ignoreName">Name of the ignore.</param>
        public Ignore(string code, string ignoreName)
        {
            Code = code;
            IgnoreName = ignoreName;
        }
    }
}
