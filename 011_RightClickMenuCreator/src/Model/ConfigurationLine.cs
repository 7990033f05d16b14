/*
 * Maps one menu line of @BOY_I7_RCMCLINE, holding its caption, icon, position, function settings,
 * SQL, user filter and the form modes in which it applies. Lines form a tree through Guid and
 * ParentGuid. GetLevel and GetParent resolve that link against a list of lines passed in by the
 * caller.
 */
using System.Collections.Generic;
using SBO;
using Shared.Model;
using System.Linq;

namespace RightClickMenuCreator.Model
{
    [B1Table("@BOY_I7_RCMCLINE")]
    public class ConfigurationLine : IB1Object
    {
        [B1Field("DocEntry")]
        public int DocEntry { get; set; }

        [B1Field("LineId")]
        public int LineId { get; set; }

        [B1Field("U_BOY_RESULT")]
        public string ConditionResults { get; set; }
        
        [B1Field("U_BOY_UNIFUNC")]
        public string UniversalFunction { get; set; }

        [B1Field("U_BOY_FUNCTOEXE")]
        public string FunctionToExecute { get; set; }

        [B1Field("U_BOY_POS")]
        public int Position { get; set; }

        [B1Field("U_BOY_ACTIVEMENU")]
        public bool Active { get; set; }

        [B1Field("U_BOY_CAPTION")]
        public string Caption { get; set; }
        
        [B1Field("U_BOY_ICON")]
        public string Icon { get; set; }

        [B1Field("U_BOY_FUNCTIONTYPE")]
        public string FunctionType { get; set; }

        [B1Field("U_BOY_GUID")]
        public string Guid { get; set; }

        [B1Field("U_BOY_PARENT")]
        public string ParentGuid { get; set; }

        [B1Field("U_BOY_OK")]
        public bool OkMode { get; set; }

        [B1Field("U_BOY_FIND")]
        public bool FindMode { get; set; }

        [B1Field("U_BOY_ADD")]
        public bool AddMode { get; set; }

        [B1Field("U_BOY_SQL")]
        public string SqlStatement { get; set; }

        [B1Field("U_BOY_USERS")]
        public string Users { get; set; }

        [B1Field("U_BOY_IEUSERS")]
        public UserSetting IncludeExcludeUsers { get; set; }

        public ConfigurationLine(string conditionResults, string universalFunction, string functionToExecute, int position, bool active, string caption, string icon, string functionType, string guid,
            string parentGuid, bool okMode, bool findMode, bool addMode, string sqlStatement, string users, UserSetting includeExcludeUsers)
        {
            ConditionResults = conditionResults;
            UniversalFunction = universalFunction;
            FunctionToExecute = functionToExecute;
            Position = position;
            Active = active;
            Caption = caption;
            Icon = icon;
            FunctionType = functionType;
            Guid = guid;
            ParentGuid = parentGuid;
            OkMode = okMode;
            FindMode = findMode;
            AddMode = addMode;
            SqlStatement = sqlStatement;
            Users = users;
            IncludeExcludeUsers = includeExcludeUsers;
        }
        public ConfigurationLine()
        {
        }

        /// <summary>
        /// Counts ancestors found in lines, capped at two. If C's parent is B and B's parent A is
        /// also in the list, C gets 2; a top-level line gets 0, and deeper chains still give 2.
        /// </summary>
        public int GetLevel(List<ConfigurationLine> lines)
        {
            int level = 0;

            // Matches on Guid equality, so with duplicate Guids the first one in list order is
            // taken as the parent.
            ConfigurationLine parent = lines.FirstOrDefault(x => x.Guid == ParentGuid);
            if (parent != null)
            {
                level++;
                if (lines.FirstOrDefault(x => x.Guid == parent.ParentGuid) != null)
                    level++;
            }

            return level;
        }

        /// <summary>
        /// Despite its name, returns whether the parent link holds: true for an empty ParentGuid or
        /// one found among lines, false only when a non-empty ParentGuid matches no line.
        /// </summary>
        public bool GetParent(List<ConfigurationLine> lines)
        {
            bool parentExist = true;

            // A null ParentGuid is not treated as empty and counts as found only if some line has
            // a null Guid.
            if (ParentGuid != string.Empty && lines.FirstOrDefault(x => x.Guid == ParentGuid) == null)
                parentExist = false;

            return parentExist;
        }

        public override string ToString()
        {
            return "Caption: " + Caption;
        }
    }
}
