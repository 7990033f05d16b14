/*
 * Stores a label's size and position with the DependsOn value it is tied to. Clone copies all five
 * values into a new instance, so edits to the copy leave the source unchanged.
 */
namespace ItemPlacementTool.Model
{
    public class UdfLineLabel
    {
        public string DependsOn { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int Left { get; set; }

        public int Top { get; set; }

        public UdfLineLabel(string dependsOn, int width, int height, int left, int top)
        {
            DependsOn = dependsOn;
            Width = width;
            Height = height;
            Left = left;
            Top = top;
        }

        public UdfLineLabel Clone()
        {
            return new UdfLineLabel(DependsOn,Width,Height,Left,Top);
        }
    }
}
