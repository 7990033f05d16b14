/*
 * Holds one item-placement configuration: scalar settings in the header table plus four lists of
 * lines, each tied by B1SubTable to a child table with "Code" as the link.
 * CreateEmptyConfiguration builds a blank starting object and Clone builds a copy with fresh
 * lists, and both go through the full constructor. ImportExportForm compares FormType, Users and
 * UserSetting to spot a configuration that is already present.
 */
using System.Collections.Generic;
using System.Linq;
using SBO;
using Shared.Model;

namespace ItemPlacementTool.Model
{
	[B1Udo("BOY_IPT")]
	[B1Table("@BOY_IPT")]
	public class IptConfiguration : IB1Object
	{
		public IptConfiguration()
		{
		}

		/// <summary>
		/// Stores the given lists as they are, without copying, so later changes by the caller show
		/// through; only Clone builds new lists.
		/// </summary>
		public IptConfiguration(
			string code,
			string formType,
			string description,
			int width,
			int height,
			bool developmentMode,
			string users,
			UserSetting userSettings,
			List<SystemLine> systemLines,
			List<UdfLine> udfLines,
			List<ItemPlacementToolSqlReport> sqlReportTabs,
			List<ItemPlacementToolCustomTab> customTabs,
			string universalFunction,
			bool active,
			bool useDescriptionAsFormTitle,
			RenderMode renderMode,
			string category,
			string firstExistingTabToGroupWith)
		{
			UseDescriptionAsFormTitle = useDescriptionAsFormTitle;
			RenderMode = renderMode;
			Category = category;
			FirstExistingTabToGroupWith = firstExistingTabToGroupWith;
			Active = active;
			Code = code;
			FormType = formType;
			Description = description;
			Width = width;
			Height = height;
			DevelopmentMode = developmentMode;
			Users = users;
			UserSetting = userSettings;
			SystemLines = systemLines;
			UdfLines = udfLines;
			SqlReportTabs = sqlReportTabs;
			CustomTabs = customTabs;
			UniversalFunction = universalFunction;
		}

		[B1Field("Code", DoNotSetIfThisValue = "")]
		public string Code { get; set; }

		[B1Field("U_BOY_HGT", DoNotSetIfThisValue = 0)]
		public int Height { get; set; }

		[B1Field("U_BOY_WDT", DoNotSetIfThisValue = 0)]
		public int Width { get; set; }

		[B1Field("U_BOY_DESC")]
		public string Description { get; set; }

		[B1Field("U_BOY_UF")]
		public string UniversalFunction { get; set; }

		[B1Field("U_BOY_UDFT")]
		public bool UseDescriptionAsFormTitle { get; set; }

		[B1Field("U_BOY_RENMODE")]
		public RenderMode RenderMode { get; set; }

		[B1Field("U_BOY_CATEGORY")]
		public string Category { get; set; }

		[B1Field("U_BOY_ISAC")]
		public bool Active { get; set; }

		[B1Field("U_BOY_USRS")]
		public UserSetting UserSetting { get; set; }

		[B1Field("U_BOY_USR")]
		public string Users { get; set; }

		[B1Field("U_BOY_BUG")]
		public bool DevelopmentMode { get; set; }

		[B1Field("U_BOY_FTEX")]
		public string FormType { get; set; }

		[B1SubTable("@BOY_IPT_SYS", "Code")]
		public List<SystemLine> SystemLines { get; set; }

		[B1SubTable("@BOY_IPT_UDF", "Code")]
		public List<UdfLine> UdfLines { get; set; }

		[B1SubTable("@BOY_IPT_SQLR", "Code")]
		public List<ItemPlacementToolSqlReport> SqlReportTabs { get; set; }

		[B1SubTable("@BOY_IPT_CUST", "Code")]
		public List<ItemPlacementToolCustomTab> CustomTabs { get; set; }

		[B1Field("U_BOY_TABGROUP")]
		public string FirstExistingTabToGroupWith { get; set; }

		/// <summary>
		/// Everything starts blank: empty strings, zero width and height, empty line lists,
		/// UserSetting.Include, RenderMode.Xml, Active true and both other flags false. The empty
		/// name fills the FormType slot of the constructor.
		/// </summary>
		public static IptConfiguration CreateEmptyConfiguration()
		{
			var code = string.Empty;
			var name = string.Empty;
			var description = string.Empty;
			var universalFunction = string.Empty;
			var users = string.Empty;
			var systemLines = new List<SystemLine>();

			var udfLines = new List<UdfLine>();

			var sqlReportTabs = new List<ItemPlacementToolSqlReport>();

			var customTabs = new List<ItemPlacementToolCustomTab>();
			var category = string.Empty;
			var firstExistingTabToGroupWith = string.Empty;
			return new IptConfiguration(code, name, description, 0, 0, false, users, UserSetting.Include, systemLines, udfLines, sqlReportTabs, customTabs, universalFunction, true, false, RenderMode.Xml, category, firstExistingTabToGroupWith);
		}

		/// <summary>
		/// Needs SystemLines and UdfLines to be set; after the parameterless constructor they are
		/// null, and reading Count throws NullReferenceException.
		/// </summary>
		public override string ToString()
		{
			return $"{FormType} - {Description}- System Lines: {SystemLines.Count} - UDF Lines: {UdfLines.Count}";
		}

		/// <summary>
		/// Each line list is rebuilt from the items' own Clone results, so editing the copy's lists
		/// leaves the source's lists alone, while strings and enum values are copied directly. All
		/// four lists must be non-null, or Select throws ArgumentNullException.
		/// </summary>
		public IptConfiguration Clone()
		{
			var systemLines = SystemLines.Select(x => x.Clone()).ToList();
			var udfLines = UdfLines.Select(x => x.Clone()).ToList();
			var sqlReportTabs = SqlReportTabs.Select(x => x.Clone()).ToList();
			var customTabs = CustomTabs.Select(x => x.Clone()).ToList();

			return new IptConfiguration(Code, FormType, Description, Width, Height, DevelopmentMode, Users, UserSetting, systemLines, udfLines, sqlReportTabs, customTabs, UniversalFunction, Active, UseDescriptionAsFormTitle, RenderMode, Category,
				FirstExistingTabToGroupWith);
		}
	}
}
