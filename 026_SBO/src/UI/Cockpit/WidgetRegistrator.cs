/*
 * Registers a widget type with the cockpit. It fills a WidgetRegParams object created through the
 * application and passes it to Cockpits.RegisterWidget.
 */
using System.Runtime.CompilerServices;

namespace SBO.UI.Cockpit
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using SAPbouiCOM;

    public static class WidgetRegistrator
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterWidget(string name,
            string type,
            CockpitColumns defaultNumberOfCockpitColumns,
            CockpitRows defaultNumberOfCockpitRows,
            string imagePath = null,
            string category = "Northwind widgets")
        {
            var widgetRegParams =
                (WidgetRegParams)
                Connection.SboApplication.CreateObject(
                    BoCreatableObjectType.cot_WidgetRegParams);
            widgetRegParams.WidgetType = type;
            widgetRegParams.WidgetName = name;
            // The column and row enums are passed as their underlying integer values, and these
            // become the widget's default width and height.
            widgetRegParams.Width = (int) defaultNumberOfCockpitColumns;
            widgetRegParams.Height = (int) defaultNumberOfCockpitRows;
            widgetRegParams.CategoryUID = category;
            // The image path is applied only when one is given and the file exists on disk.
            // Otherwise ImagePath is left unset and registration still goes ahead.
            if (!String.IsNullOrEmpty(imagePath) &&
                System.IO.File.Exists(imagePath))
                widgetRegParams.ImagePath = imagePath;
            Connection.SboApplication.Cockpits.RegisterWidget(
                widgetRegParams);
        }
    }
}
