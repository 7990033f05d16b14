/*
 * Resolves connected objects, either business partners (type "2") or sales orders (type "17"), to
 * an id, display value, card code and card name, using a shared static cache that is filled
 * lazily. The first lookup loads every distinct connection pair referenced by tasks. A lookup that
 * misses the cache queries OCRD or ORDR for that single id and appends the result to the cache.
 * RefreshCache reloads the whole list from the task table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1TimeTask.Model;
using Elderix.Utilities;
using SBO.DataAccess;

namespace B1TimeTask.Control
{
  public static class ConnectedObjectController
  {
    /// <summary>
    /// Shared by all callers and null until the first GetConnectedObject or RefreshCache call.
    /// </summary>
    private static List<IConnectedObject> _existingObjects;

    public static IConnectedObject GetConnectedObject(string type, string id)
    {
      if (_existingObjects == null)
      {
        _existingObjects = GetFromDatabase();
      }

      // Both type and id must match exactly. Types read from the database are upper-cased, which
      // leaves "2" and "17" unchanged.
      var connectedObject = _existingObjects.FirstOrDefault(x => x.ConnectedObjectType == type && x.Id == id);

      if (connectedObject == null)
      {
        switch (type)
        {
          case "2":
            if (!string.IsNullOrEmpty(id))
            {
              var name = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(
                string.Format(@"SELECT CardName FROM OCRD WHERE CardCode = N'{0}'", StringHelper.PrepareAsSqlValue(id)));

              // For a business partner the card code is the id, so it also serves as the display
              // value and the code.
              connectedObject = new ConnectedObjectAdapter(id, id, type, id, name);
            }

            break;
          case "17":
            if (!string.IsNullOrEmpty(id))
            {
              var query = string.Format(
                @"SELECT DocNum, CardCode, CardName FROM ORDR WHERE DocEntry = N'{0}'", StringHelper.PrepareAsSqlValue(id));

              var record = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(query);

              try
              {
                // If no sales order has this DocEntry, connectedObject stays null and nothing is
                // cached, so the next lookup for that id queries again.
                if (record.HasRow)
                {
                  var displayValue = record.GetValueAsString("DocNum");
                  var cardCode = record.GetValueAsString("CardCode");
                  var cardName = record.GetValueAsString("CardName");

                  connectedObject = new ConnectedObjectAdapter(id, displayValue, type, cardCode, cardName);
                }
              }
              finally
              {
                // Closing in finally releases the record even when reading a column throws.
                record.Close();
              }
            }

            break;
        }

        // Prevents a duplicate (type, id) entry. An unknown type or an empty id leaves
        // connectedObject null, and null is returned.
        if (connectedObject != null && !_existingObjects.Any(x => x.ConnectedObjectType == connectedObject.ConnectedObjectType && x.Id == connectedObject.Id))
        {
          _existingObjects.Add(connectedObject);
        }
      }

      return connectedObject;
    }

    private static List<IConnectedObject> GetFromDatabase()
    {
      var result = new List<IConnectedObject>();
      var sb = new StringBuilder();

      sb.AppendFormat(@"SELECT ");
      sb.AppendFormat(@"T0.U_{0}, ", "BOY_CONNOBJ");
      sb.AppendFormat(@"T0.U_{0}, ", "BOY_CONNOBJID");
      sb.AppendFormat(@"CASE T0.U_{0} ", "BOY_CONNOBJ");
      sb.AppendFormat(@"WHEN '2' THEN T0.U_{0} ", "BOY_CONNOBJID");
      // The connection id column holds text, so DocEntry is cast to NVARCHAR for the comparison.
      sb.AppendFormat(@"WHEN '17' THEN (SELECT TS0.CardCode FROM ORDR TS0 WHERE CAST(TS0.DocEntry AS NVARCHAR) = T0.U_{0}) ", "BOY_CONNOBJID");
      sb.AppendFormat(@"END AS Code, ");
      sb.AppendFormat(@"CASE T0.U_{0} ", "BOY_CONNOBJ");
      sb.AppendFormat(@"WHEN '2' THEN (SELECT TS0.CardName FROM OCRD TS0 WHERE CAST(TS0.CardCode AS NVARCHAR) = T0.U_{0}) ", "BOY_CONNOBJID");
      sb.AppendFormat(@"WHEN '17' THEN (SELECT TS0.CardName FROM ORDR TS0 WHERE CAST(TS0.DocEntry AS NVARCHAR) = T0.U_{0}) ", "BOY_CONNOBJID");
      sb.AppendFormat(@"END AS Name, ");
      sb.AppendFormat(@"CASE T0.U_{0} ", "BOY_CONNOBJ");
      sb.AppendFormat(@"WHEN '2' THEN (SELECT TS0.CardCode FROM OCRD TS0 WHERE TS0.CardCode = T0.U_{0}) ", "BOY_CONNOBJID");
      sb.AppendFormat(@"WHEN '17' THEN (SELECT CAST(TS0.DocNum AS NVARCHAR(20)) FROM ORDR TS0 WHERE CAST(TS0.DocEntry AS NVARCHAR) = T0.U_{0}) ", "BOY_CONNOBJID");
      sb.AppendFormat(@"END AS DisplayValue ");
      sb.AppendFormat(@"FROM [@{0}] T0 ", "BOY_38_TASK");
      sb.AppendFormat(@"WHERE T0.U_{0} IS NOT NULL ", "BOY_CONNOBJ");
      sb.AppendFormat(@"AND T0.U_{0} IS NOT NULL ", "BOY_CONNOBJID");
      // Grouping by type and id gives one row per connected object, even when many tasks point to
      // it.
      sb.AppendFormat(@"GROUP BY T0.U_{0}, T0.U_{1} ", "BOY_CONNOBJ", "BOY_CONNOBJID");

      var rows = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());

      try
      {
        foreach (var row in rows.Rows)
        {
          var type = row.GetValueAsString("U_BOY_CONNOBJ").ToUpperInvariant();
          var id = row.GetValueAsString("U_BOY_CONNOBJID");
          var code = row.GetValueAsString("Code");
          var name = row.GetValueAsString("Name");
          var displayValue = row.GetValueAsString("DisplayValue");

          switch (type)
          {
            case "2":
            case "17":
                result.Add(new ConnectedObjectAdapter(id, displayValue, type, code, name));
              break;
            default:
              // A single row of any other type aborts the whole load. The records are still closed
              // by the finally block.
              throw new System.Exception("Unknown connection type");
          }
        }
      }
      finally
      {
        rows.Close();
      }

      return result;
    }

    /// <summary>
    /// The keys are the type codes that lookups use, and the values are translated labels.
    /// </summary>
    public static Dictionary<string, string> GetConnectedObjectsAsValidValues()
    {
      return new Dictionary<string, string>()
        {
         { "2", SBO.QuariFen.LRF.SboTranslation.BusinessPartner},
         { "17", SBO.QuariFen.LRF.SboTranslation.SalesOrder}
        };
    }

    public static void RefreshCache()
    {
      // Replaces the cache outright, so entries added by earlier cache misses are dropped unless
      // tasks reference them.
      _existingObjects = GetFromDatabase();
    }
  }
}
