/*
 * Read-only view of one SQL-report tab line, with properties named by B1Field and B1DataColumn,
 * plus a tab caption taken from the universal-function configuration. Setters are private, so code
 * outside the class cannot assign values.
 */
using SBO;
using UniversalFunctions.Control;

namespace ItemPlacementTool.ViewModel
{
	[B1Table("@BOY_IPT_SQLR")]
	[B1Data("BOY_DT1")]
	public class SqlReportViewModelConfiguration : IB1Object
	{
		[B1Field("U_BOY_UFCODE")]
		[B1DataColumn("BOY_DT1A")]
		public string UfCode { get; private set; }

		/// <summary>
		/// Has no B1Field; it is looked up on every read from the configuration named by UfCode,
		/// and is null when there is no configuration, no SqlReport or no title. The empty setter
		/// discards any assigned value.
		/// </summary>
		[B1DataColumn("BOY_DT1E")]
		public string TabCaption
		{
			get
			{
				return ConfigurationController.GetConfiguration(UfCode)?
					.SqlReport?
					.FormTitle;
			}
			set { }
		}

		[B1Field("U_BOY_TABPOS")]
		[B1DataColumn("BOY_DT1B")]
		public int TabPosition { get; private set; }

		[B1Field("U_BOY_PANELEVEL")]
		[B1DataColumn("BOY_DT1C")]
		public int Panelevel { get; private set; }

		[B1Field("U_BOY_LEFT")]
		[B1DataColumn("BOY_DT1F")]
		public int Left { get; private set; }

		[B1Field("U_BOY_TOP")]
		[B1DataColumn("BOY_DT1G")]
		public int Top { get; private set; }

		[B1Field("U_BOY_WIDTH")]
		[B1DataColumn("BOY_DT1H")]
		public int Width { get; private set; }

		[B1Field("U_BOY_HEIGHT")]
		[B1DataColumn("BOY_DT1I")]
		public int Height { get; private set; }

		[B1Field("U_BOY_GUID")]
		[B1DataColumn("BOY_DT1D")]
		public string Guid { get; private set; }

		[B1Field("U_BOY_ACT")]
		[B1DataColumn("BOY_DT1J")]
		public string Active { get; private set; }
	}
}
