/*
 * Immutable holders pairing a description with zero or more samples, each sample being a display
 * text plus its tooltip; both classes only keep their constructor arguments in get-only
 * properties.
 */
namespace UniversalFunctions.View
{
    internal class FunctionInformation
    {
        public FunctionInformation(string description, params MacroSample[] samples)
        {
            Description = description;
            Samples = samples;
        }

        public string Description { get; }

        public MacroSample[] Samples { get; }
    }

    internal class MacroSample
    {
        public MacroSample(string text, string tooltip)
        {
            Text = text;
            Tooltip = tooltip;
        }

        public string Text { get; }

        public string Tooltip { get; }
    }
}
