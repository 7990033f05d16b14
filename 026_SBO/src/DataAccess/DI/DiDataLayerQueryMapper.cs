/*
 * Implements the query mapper for the DI data layer by forwarding both operations to the
 * B1Recordset object generator helper. It holds no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using SBO.DI;
using static SBO.ObjectGeneratorHelper;

namespace SBO.DataAccess.DI
{
	internal class DiDataLayerQueryMapper : IQueryMapper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void MapHeaderIntoRecords(Type type, string sql, List<PropertyMap> fieldPropertyMap, List<SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results, List<SubObjectMap> subObjectMaps)
		{
            // The helper takes a StringBuilder, so the SQL text is wrapped in a new builder on
            // each call.
            B1Recordset.B1RecordSetObjectGeneratorHelper.MapHeaderIntoRecords(type, new StringBuilder(sql), fieldPropertyMap, subTablePropertyMap, results, subObjectMaps);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CollectSubTableData(IEnumerable<SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results)
		{
            // Forwards the caller's own results dictionary, so the helper works on that instance.
            B1Recordset.B1RecordSetObjectGeneratorHelper.CollectSubTableData(subTablePropertyMap, results);
		}
	}
}
