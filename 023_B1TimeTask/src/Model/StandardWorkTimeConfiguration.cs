/*
 * Holds a named set of hour values, one per weekday plus a holiday value. A new instance has an
 * empty name and description and every value at 0.
 */
namespace B1TimeTask.Model
{
    public class StandardWorkTimeConfiguration
    {
        public StandardWorkTimeConfiguration()
        {
            Name = string.Empty;
            Description = string.Empty;
            // The chained assignment sets all eight day values to 0.
            Monday = Tuesday = Wednesday = Thursday = Friday = Saturday = Sunday = Holiday = 0;
        }
        
        public string Name { get; set; }
        public string Description { get; set; }
        public double Monday { get; set; }
        public double Tuesday { get; set; }
        public double Wednesday { get; set; }
        public double Thursday { get; set; }
        public double Friday { get; set; }
        public double Saturday { get; set; }
        public double Sunday { get; set; }
        public double Holiday { get; set; }
    }
}
