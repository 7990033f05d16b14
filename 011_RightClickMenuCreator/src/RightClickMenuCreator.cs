/*
 * Holds string constants that name two tables and their fields, plus one object code, so other
 * code can refer to them by member name instead of repeating literals. The header table and the
 * line table each have a Uid and a nested Fields struct. The Udo struct reuses the header table's
 * Uid string as its value.
 */
namespace RightClickMenuCreator
{
    #region Tables
    public struct Tables
    {
        public struct RightClickMenuCreatorHeader
		{			
            /// <summary>
            /// This is the same value as Udo.RightClickMenuCreator, so changing one without the
            /// other makes the two diverge.
            /// </summary>
            public const string Uid = "BOY_I7_RCMCHEAD";
            
			public struct Fields
			{
                public const string FormType                = "BOY_FORMTYPE";
                public const string Description             = "BOY_DESC";
                public const string Category                = "BOY_CAT";
                public const string Users                   = "BOY_USERS";
                public const string IncludeExcludeUsers     = "BOY_IEUSERS";
                public const string Active                  = "BOY_ACTIVE";		 
			}
		}

        public struct RightClickMenuCreatorLine
        {
            public const string Uid = "BOY_I7_RCMCLINE";
            
            public struct Fields
            {
                public const string Guid                   = "BOY_GUID";
                public const string ParentGuid             = "BOY_PARENT";
                public const string Position               = "BOY_POS";
                public const string Caption                = "BOY_CAPTION";
                public const string IconPath               = "BOY_ICON";
                public const string AddMode                = "BOY_ADD";
                public const string OkMode                 = "BOY_OK";
                public const string FindMode               = "BOY_FIND";
                /// <summary>
                /// Users and IncludeExcludeUsers use the same strings as the header's fields, so
                /// both tables share these column names.
                /// </summary>
                public const string Users                  = "BOY_USERS";
                public const string IncludeExcludeUsers    = "BOY_IEUSERS";
                public const string FunctionType           = "BOY_FUNCTIONTYPE";
                public const string FunctionToExecute      = "BOY_FUNCTOEXE";
                public const string SqlStatement           = "BOY_SQL";
                public const string ConditionResultsString = "BOY_RESULT";
                /// <summary>
                /// This maps to BOY_ACTIVEMENU, not the header's BOY_ACTIVE, so the two Active
                /// constants are not interchangeable.
                /// </summary>
                public const string Active                 = "BOY_ACTIVEMENU";
                public const string UniversalFunction      = "BOY_UNIFUNC";
            }
        }
    }
	#endregion
    
    #region UDO's
    public struct Udo
    {
        /// <summary>
        /// This is a separate literal, not a reference to Tables.RightClickMenuCreatorHeader.Uid,
        /// even though the strings match.
        /// </summary>
        public const string RightClickMenuCreator = "BOY_I7_RCMCHEAD";
    }
    #endregion
}
