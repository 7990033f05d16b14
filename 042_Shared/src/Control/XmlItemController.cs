/*
 * Collects the position, size, visibility, caption and data binding of the items on a form as
 * XmlItemInfo objects. For most forms it parses the form's XML and takes the items added under an
 * "add" action, reading their attributes, caption and databind element. Forms whose TypeEx starts
 * with "-" and databases with "BR" localization skip the XML and go straight to the form's item
 * collection. That collection path is also the fallback whenever the XML parsing throws. Only the
 * XML path fills the data binding fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.UI;
using Shared.Model;

namespace Shared.Control
{
  public static class XmlItemController
  {
    #region Public Methods

    /// <summary>
    /// Returns all items (including the static content) from an XML-representation of the form.
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<XmlItemInfo> GetAllItems(B1Form eventForm)
    {
      // Both paths append to this list; the fallback clears it first.
      var result = new List<XmlItemInfo>();

      // UDFs and special fields is always handled through the Collection-Based approach.
      if (eventForm.TypeEx.StartsWith("-") || SBO.QuariFen.Addon.CurrentDatabaseLocalization == "BR")
      {
        GatherDataViaItems(eventForm, result);
      }
      else
      {
        try
        {
          // Any exception in parsing or conversion drops to the catch and the collection path; for
          // example, a non-numeric "left" attribute makes Convert.ToInt32 throw FormatException.
          var doc = new System.Xml.XmlDocument();
          var xml = eventForm.GetAsXml();

          doc.LoadXml(xml);

          // GetElementsByTagName finds item elements at any depth; IsValidItemGroup keeps only
          // those directly under an add action.
          var itemNodes = doc.GetElementsByTagName("item");
          foreach (System.Xml.XmlNode item in itemNodes)
          {
            if (IsValidItemGroup(item))
            {
              var itemInfo = new XmlItemInfo
              {
                Description = string.Empty,
                Caption = string.Empty
              };

              if (item.Attributes != null)
              {
                // Attribute names here are matched case-sensitively, unlike the databind
                // attributes below, and unknown attributes are ignored.
                foreach (System.Xml.XmlAttribute attribute in item.Attributes)
                {
                  switch (attribute.Name)
                  {
                    case "uid":
                      itemInfo.UniqueId = attribute.InnerText;
                      break;
                    case "type":
                      itemInfo.Type = (BoFormItemTypes) Convert.ToInt32(attribute.InnerText);
                      break;
                    case "description":
                      // Remove accellerator "&"
                      itemInfo.Description = attribute.InnerText.Replace("&", string.Empty);
                      break;
                    case "linkto":
                      itemInfo.LinkTo = attribute.InnerText;
                      break;
                    case "enabled":
                      // Only the text "1" counts as true; any other value, including "true", gives
                      // false.
                      itemInfo.Enabled = (attribute.InnerText == "1");
                      break;
                    case "visible":
                      itemInfo.Visible = (attribute.InnerText == "1");
                      break;
                    case "left":
                      itemInfo.Left = Convert.ToInt32(attribute.InnerText);
                      break;
                    case "top":
                      itemInfo.Top = Convert.ToInt32(attribute.InnerText);
                      break;
                    case "from_pane":
                      itemInfo.FromPane = Convert.ToInt32(attribute.InnerText);
                      break;
                    case "to_pane":
                      itemInfo.ToPane = Convert.ToInt32(attribute.InnerText);
                      break;
                    case "width":
                      itemInfo.Width = Convert.ToInt32(attribute.InnerText);
                      break;
                    case "height":
                      itemInfo.Height = Convert.ToInt32(attribute.InnerText);
                      break;
                  }
                }
              }

              // Only these captioned item types get a caption; all other types keep the empty
              // string set above.
              switch (itemInfo.Type)
              {
                case BoFormItemTypes.it_STATIC:
                case BoFormItemTypes.it_BUTTON:
                case BoFormItemTypes.it_FOLDER:
                case BoFormItemTypes.it_BUTTON_COMBO:
                case BoFormItemTypes.it_CHECK_BOX:
                case BoFormItemTypes.it_OPTION_BUTTON:
                  itemInfo.Caption = ReadCaption(item);
                  break;
              }

              // Read Databinding
              foreach (System.Xml.XmlNode childNode in item.ChildNodes)
              {
                // Element names are compared upper-cased, so "specific" and "databind" match in
                // any case; if several databind elements occur, the values of the last one are
                // kept.
                if (childNode.Name.ToUpperInvariant() == "SPECIFIC")
                {
                  foreach (System.Xml.XmlNode grandChildNode in childNode.ChildNodes)
                  {
                    if (grandChildNode.Name.ToUpperInvariant() == "DATABIND")
                    {
                      // Missing attributes leave alias and table empty and DataBound false.
                      var alias = string.Empty;
                      var table = string.Empty;
                      var databound = false;
                      var attributes = grandChildNode.Attributes;

                      if (attributes != null)
                      {
                        foreach (System.Xml.XmlAttribute attribute in attributes)
                        {
                          switch (attribute.Name.ToUpperInvariant())
                          {
                            case "ALIAS":
                              alias = attribute.InnerText;
                              break;
                            case "TABLE":
                              table = attribute.InnerText;
                              break;
                            case "DATABOUND":
                              databound = attribute.InnerText == "1";
                              break;
                          }
                        }
                      }

                      itemInfo.DataBound = databound;
                      itemInfo.DataAlias = alias;
                      itemInfo.DataTable = table;
                    }
                  }
                }
              }

              result.Add(itemInfo);
            }
          }
        }
        catch (Exception ex)
        {
          var multiBranchEnabled = SBO.Businesslogic.B1CompanyInfo.GetCompanyInfo().MultiBranchEnabled;
          // The log entry records the company's multi-branch setting together with the exception
          // message.
          SBO.Logging.Log.WriteDefaultLogEntry("Could not gather IPT Data via XML so using Code mode instead [multiBranchEnabled: " + multiBranchEnabled + "]: " + ex.Message, SBO.Logging.LogEntryType.DebugWarning);
          // Items already parsed from the XML are discarded, so the list ends up holding only
          // collection-based entries.
          result.Clear();
          GatherDataViaItems(eventForm, result);
        }
      }

      return result;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Reads the same properties from the live item collection. Description is taken as it is,
    /// without removing "&amp;", and for captioned types the caption is the item's value. Data
    /// binding is not filled here.
    /// </summary>
    private static void GatherDataViaItems(B1Form eventForm, List<XmlItemInfo> result)
    {
      var items = eventForm.Items;
      for (var i = 0; i < items.Count; i++)
      {
        var itemFromCollection = items[i];
        var itemToAdd = new XmlItemInfo
        {
          Description = string.Empty,
          Caption = string.Empty
        };

        itemToAdd.UniqueId = itemFromCollection.UniqueID;
        itemToAdd.Type = (BoFormItemTypes) Convert.ToInt32(itemFromCollection.Type);
        itemToAdd.Description = itemFromCollection.Description;

        itemToAdd.LinkTo = itemFromCollection.InnerItem.LinkTo;
        itemToAdd.Enabled = itemFromCollection.Enabled;
        itemToAdd.Visible = itemFromCollection.Visible;
        itemToAdd.Left = itemFromCollection.Left;
        itemToAdd.Top = itemFromCollection.Top;
        itemToAdd.FromPane = itemFromCollection.FromPane;
        itemToAdd.ToPane = itemFromCollection.ToPane;
        itemToAdd.Width = itemFromCollection.Width;
        itemToAdd.Height = itemFromCollection.Height;

        switch (itemToAdd.Type)
        {
          case BoFormItemTypes.it_STATIC:
          case BoFormItemTypes.it_BUTTON:
          case BoFormItemTypes.it_FOLDER:
          case BoFormItemTypes.it_BUTTON_COMBO:
          case BoFormItemTypes.it_CHECK_BOX:
          case BoFormItemTypes.it_OPTION_BUTTON:
            itemToAdd.Caption = itemFromCollection.ItemValue;
            break;
        }

        result.Add(itemToAdd);
      }
    }

    /// <summary>
    /// Determines whether the specified item is a valid item group.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>
    ///   <c>true</c> if the specified item is a valid item group; otherwise, <c>false</c>.
    /// </returns>
    private static bool IsValidItemGroup(System.Xml.XmlNode item)
    {
      // True only when the node's parent is an action element carrying type="add"; items under any
      // other action, or with no such parent, are left out.
      var parent = item.ParentNode;

      if (parent != null && parent.Name == "action")
      {
        var attributes = parent.Attributes;
        if (attributes != null)
          return attributes.Cast<System.Xml.XmlAttribute>().Where(attribute => attribute.Name == "type").Any(attribute => attribute.Value == "add");
      }

      return false;
    }

    /// <summary>
    /// Reads the caption.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns></returns>
    private static string ReadCaption(System.Xml.XmlNode item)
    {
      var caption = string.Empty;

      // Only children named exactly "specific" are read, and if several carry a caption the last
      // one wins. The result stays empty when none does, and "&Save" becomes "Save".
      foreach (System.Xml.XmlNode childNode in item.ChildNodes.Cast<System.Xml.XmlNode>().Where(child => child.Name == "specific"))
      {
        var attributes = childNode.Attributes;
        if (attributes != null)
        {
          foreach (System.Xml.XmlAttribute attribute in attributes)
          {
            switch (attribute.Name)
            {
              case "caption":
                //Remove accellerator "&"
                caption = attribute.InnerText.Replace("&", string.Empty);
                break;
            }
          }
        }
      }

      return caption;
    }

    #endregion
  }
}
