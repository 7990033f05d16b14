/*
 * Holds one configured search customization. It carries the code, name, remarks and group, the
 * search type, the delete and active flags, and the result string and SQL used. It also holds the
 * universal function, activator string, users, user setting and category. Most values are fixed by
 * the constructor; UniversalFunction, Users and Category keep public setters and can be changed
 * afterwards.
 */
namespace B1Search.Model
{
    using Shared.Model;

	public class SearchCustomization
	{
		#region Public Properties
		public string Code { get; private set; }
		public string Name { get; private set; }
		public string Remarks { get; private set; }
		public string GroupName { get; private set; }
		public SearchType SearchType { get; private set; }
		public bool CanDelete { get; private set; }
		public bool Active { get; private set; }
		public string ResultString { get; private set; }
		public string Sql { get; private set; }
		public string UniversalFunction { get; set; }
		public string ActivatorString { get; private set; }
        public string Users { get; set; }
        public UserSetting UserSetting { get; private set; }
        public string Category { get; set; }
        #endregion

		#region Constructors

		/// <summary>
		/// Each argument is assigned to the property of the same name without any check, so nulls
		/// and empty strings are stored as given.
		/// </summary>
		public SearchCustomization(string code, string name, string remarks, string groupName,
		                           SearchType searchType, bool canDelete, bool active, string resultString,
		                           string sql, string universalFunction, string activatorString, string users, UserSetting userSetting, string category)
		{
			Code = code;
			Name = name;
			Remarks = remarks;
			GroupName = groupName;
			SearchType = searchType;
			CanDelete = canDelete;
			Active = active;
			ResultString = resultString;
			Sql = sql;
			UniversalFunction = universalFunction;
			ActivatorString = activatorString;
		    Users = users;
		    UserSetting = userSetting;
		    Category = category;
		}

		#endregion
	}
}
