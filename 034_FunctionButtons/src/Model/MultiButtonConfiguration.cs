/*
 * Maps a multi-button header row and its lines to objects through table and field attributes.
 * Lines is declared as the sub-table with the Code key argument.
 */
using System.Collections.Generic;
using SBO;

namespace FunctionButtons.Model
{
    [B1Table("@BOY_99_MBC")]
    public class MultiButtonConfiguration : IB1Object
    {
        [B1Field("DocEntry")]
        public int DocEntry { get; set; }

        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1SubTable("@BOY_99_MBCL", "Code")]
        public List<MultiButtonConfigurationLine> Lines { get; set; }

        /// <summary>
        /// This constructor leaves Lines null, whereas CreateEmptyConfiguration supplies a non-null
        /// list.
        /// </summary>
        public MultiButtonConfiguration()
        {
            
        }

        public MultiButtonConfiguration(int docEntry, string code, string name, List<MultiButtonConfigurationLine> lines)
        {
            DocEntry = docEntry;
            Code = code;
            Name = name;
            Lines = lines;
        }

        public static MultiButtonConfiguration CreateEmptyConfiguration()
        {
            // DocEntry -1, empty code and name, and an empty Lines list give a blank instance that
            // callers can add lines to without a null check.
            const int docEntry = -1;
            const string code = "";
            const string name = "";
            var lines = new List<MultiButtonConfigurationLine>();

            return new MultiButtonConfiguration(docEntry, code, name, lines);
        }
    }
}
