/*
 * Loads and saves one user's dashboard views and their widgets. Each view is spread across a view
 * record, one record per widget, one record per widget data entry (a key with a typed value), and
 * a layout string kept in ExtendedDataStore under the view's code. GetAll seeds default views the
 * first time a user has none, then GetFromDatabase rebuilds the objects from those records. Save
 * reads the current state again and has GetSaveAndUpdateIntent diff it against the caller's list,
 * producing add, update or delete work per view and per widget; it then runs that work under a
 * process-wide lock. Every helper opens its own data-layer instance through GetDataLayerInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Dashboard.IXVONIX;
using B1Dashboard.Model;
using B1Dashboard.Model.Database;
using B1Dashboard.View.Widgets.CommonFunctionsWidget.Model;
using B1Dashboard.View.Widgets.OpenItemsWidget.Model;
using Elderix.Utilities;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DataAccess.AdoNet;
using SBO.DataAccess.DI;
using SBO.DataAccess.QueryProvider;
using Shared.Control;
using Shared.Model;

namespace B1Dashboard.Control
{
    /// <summary>
    /// Holds no state besides the username, so one instance serves one user; every read that lists
    /// views filters on that name.
    /// </summary>
    public class WidgetAreaViewController{
        /// <summary>
        /// Static, so Save calls from all instances of this class in the process run one at a time,
        /// not just calls on the same instance.
        /// </summary>
        private static readonly object SaveLock = new object();
        /// <summary>
        /// Used to filter views when reading and stamped on default views; UpdateView and
        /// RemoveView look rows up by Code alone and do not check it.
        /// </summary>
        private readonly String _username;
        /// <summary>
        /// Stores the name as given with no check, so a null or empty name simply becomes the
        /// filter value for every query.
        /// </summary>
        public WidgetAreaViewController(String username){
            _username = username;
        }
        /// <summary>
        /// Returns the user's views ordered by SortOrder, creating and persisting the default set
        /// first if the user owns no view row at all.
        /// </summary>
        public List<WidgetAreaView> GetAll(){
            var repo = GetDataLayerInstance().ObjectGenerator<DatabaseWidgetAreaView>();
            // Only the existence of at least one row is tested; a user who deleted some views but
            // kept one gets no defaults back.
            if (!repo.Any(x => x.Username == _username)){
                // If the user has access to none of the default dashboards, nothing is saved, so
                // this branch runs again on every later GetAll until a view exists.
                CreateDefaultViews();
            }
            // Reads back from the database even right after creating defaults, so the returned
            // views carry the codes that AddRecord assigned; Save matches views by those codes,
            // and views still holding the empty code would be added again.
            return GetFromDatabase();
        }

        /// <summary>
        /// Rebuilds the full object graph with one query for the views, one widget query per view,
        /// and one data query per widget; for example 2 views with 3 widgets each cost 1 + 2 + 6 =
        /// 9 queries plus 2 layout lookups.
        /// </summary>
        internal List<WidgetAreaView> GetFromDatabase(){
            var instance = GetDataLayerInstance();
            // ToList runs the query first, so the ordering by SortOrder happens in memory; views
            // with equal SortOrder keep the order the query returned them in.
            var dbViews = instance.ObjectGenerator<DatabaseWidgetAreaView>().Where(x => x.Username == _username).ToList().OrderBy(x => x.SortOrder);
            // Same store that SaveView and UpdateView write the layout strings into, keyed by the
            // view's database code.
            var extendedDataStore = new ExtendedDataStore();
            var result = new List<WidgetAreaView>();
            foreach (var dashboard in dbViews){
                // The layout is fetched by the view's code and handed to the view unchanged.
                var customLayout = extendedDataStore.GetData(dashboard.Code);
                // Widgets belong to a view through their Parent field, which holds the view's
                // database code.
                var dbWidgets = instance.ObjectGenerator<DatabaseWidget>()
                    .Where(x => x.Parent == dashboard.Code).ToList();
                var widgets = new List<Widget>();
                foreach (var widgetHeader in dbWidgets){
                    // Collect Widget Information
                    var additionalData = new WidgetAdditionalData();
                    // Data rows are linked to the widget's database Code, not to its layout GUID,
                    // matching how SaveAdditionalData writes them.
                    var dbAdditionalData = instance.ObjectGenerator<DatabaseWidgetAdditionalData>().Where(x => x.Parent == widgetHeader.Code);
                    foreach (var additional in dbAdditionalData){
                        // Each row stores its value in one typed column picked by DataType; this
                        // switch reads back the same column SaveAdditionalData filled, so the two
                        // switches must stay in step.
                        switch (additional.DataType){
                            case DatabaseWidgetAdditionalDataType.String:
                                // AddOrUpdate is called once per row, so when two rows share a
                                // key, the row read later is applied last.
                                additionalData.AddOrUpdate(additional.Key, additional.StringData);
                                break;
                            case DatabaseWidgetAdditionalDataType.Int:
                                additionalData.AddOrUpdate(additional.Key, additional.IntData);
                                break;
                            case DatabaseWidgetAdditionalDataType.Bool:
                                additionalData.AddOrUpdate(additional.Key, additional.BoolData);
                                break;
                            case DatabaseWidgetAdditionalDataType.Decimal:
                                additionalData.AddOrUpdate(additional.Key, additional.DecimalData);
                                break;
                            case DatabaseWidgetAdditionalDataType.DateTime:
                                additionalData.AddOrUpdate(additional.Key, additional.DateTimeData);
                                break;
                            default:
                                // One row with an unrecognised type aborts loading of all of the
                                // user's views, not just that widget.
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    // The stored UniqueIdentifier becomes the widget's layout GUID, which is the
                    // key GetSaveAndUpdateIntent and UpdateView use to match widgets.
                    var widget = new Widget(widgetHeader.UniqueIdentifier, widgetHeader.WidgetType, widgetHeader.WidgetIdentifier, additionalData);
                    widgets.Add(widget);
                }
                // The view keeps its database Code, which Save later uses to tell existing views
                // from new ones.
                var view = new WidgetAreaView(dashboard.Code, dashboard.Title, dashboard.Username, dashboard.SortOrder, customLayout, dashboard.RefreshRate, widgets);
                result.Add(view);
            }
            return result;
        }
        /// <summary>
        /// Makes the database match the given list for this user: listed views that are new are
        /// inserted, those already stored are updated, and stored views missing from the list are
        /// deleted with their widgets. Passing an empty list therefore removes all of the user's
        /// views.
        /// </summary>
        public void Save(List<WidgetAreaView> views){
            lock (SaveLock){
                // The current state is read inside the lock, so the diff is taken against a
                // snapshot that no other Save in this process can change while the intents run.
                var generator = GetSaveAndUpdateIntent(views, GetFromDatabase());
                // Intents run in list order: all view deletions first, then adds and updates in
                // the order of the caller's list.
                foreach (var intent in generator){
                    switch (intent.Intent){
                        case SaveAndUpdateType.Add:
                            SaveView(intent);
                            break;
                        case SaveAndUpdateType.Update:
                            UpdateView(intent);
                            break;
                        case SaveAndUpdateType.Delete:
                            RemoveView(intent);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }
        /// <summary>
        /// Applies an update intent: the view header and layout are rewritten only when
        /// UpdateWidget is set and the view row is found, while the per-widget actions always run.
        /// </summary>
        private void UpdateView(SaveWidgetAreaIntent intent)
        {
            var instance = GetDataLayerInstance();
            var view = intent.View;
            // Looks the view up by Code only; if it is gone, the header step is skipped without
            // error but the widget steps still run against that code.
            var dbView =
                instance.ObjectGenerator<DatabaseWidgetAreaView>().FirstOrDefault(x => x.Code == view.Code);
            if (intent.UpdateWidget && dbView != null)
            {
                // Title, refresh rate and sort order are the only header fields copied; Username
                // is left as stored.
                dbView.Title = view.Title;
                dbView.RefreshRate = view.RefreshRate;
                dbView.SortOrder = view.SortOrder;
                instance.UserTable.UpdateRecord(dbView);
                var extendedDataStore = new ExtendedDataStore();
                // The layout is rewritten only in this branch, so a layout change reaches the
                // database only when view.Equals(match) reported the views as different.
                extendedDataStore.AddOrUpdateData(dbView.Code, view.LayoutSerializedAsBase64);
            }
            // Pairs run in the order GetSaveAndUpdateIntent added them, so widgets removed from
            // the view are deleted before the remaining ones are updated or added.
            foreach (var intentPair in intent.Widgets)
            {
                var widget = intentPair.Value;
                var widgetAction = intentPair.Key;
                switch (widgetAction)
                {
                    case SaveAndUpdateType.Add:
                        // A widget new to an existing view gets a fresh database row under this
                        // view's code.
                        AddWidget(view.Code, widget);
                        break;
                    case SaveAndUpdateType.Update:
                        // Finds the stored widget by layout GUID within this view; First throws if
                        // no such row exists, which ends the Save partway through.
                        var dbWidget =
                            instance.ObjectGenerator<DatabaseWidget>()
                                .First(x => x.UniqueIdentifier == widget.LayoutGuid && x.Parent == view.Code);
                        // The data rows are replaced wholesale, deleting all of them and then
                        // inserting the current set, so keys dropped from the widget disappear;
                        // the widget row's type and identifier are not rewritten.
                        DeleteAdditionalData(dbWidget);
                        SaveAdditionalData(widget, dbWidget.Code);
                        break;
                    case SaveAndUpdateType.Delete:
                        // Looks the stored widget up the same way as an update and removes its
                        // data rows before the row itself.
                        RemoveWidget(instance.ObjectGenerator<DatabaseWidget>().First(
                                x => x.UniqueIdentifier == widget.LayoutGuid && x.Parent == view.Code)
                        );
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        /// <summary>
        /// Builds a new data-layer instance on each call, reading the database information again
        /// and testing the connection each time. A direct ADO.NET provider is used when CanConnect
        /// reports success; otherwise the recordset provider is used. Most helpers call this
        /// themselves, so one Save opens many instances.
        /// </summary>
        private static DataLayerInstance GetDataLayerInstance()
        {
            var databaseInfo = DatabaseInformationController.GetDatabaseInformation();
            var canConnect = DatabaseInformationController.CanConnect(databaseInfo);
            IDataLayerProvider provider;
            if (canConnect.CanConnect){
                provider = new AdoNetDataLayerProvider(databaseInfo.GetConnectionString());
            }
            else{
                provider = new B1RecordsetDataLayerProvider();
            }
            return new DataLayerInstance(provider);
        }

        /// <summary>
        /// Inserts a new view: the view row first, since its generated code is the key for the
        /// layout entry and the parent of every widget row.
        /// </summary>
        private void SaveView(SaveWidgetAreaIntent intent){
            var view = intent.View;
            var instance = GetDataLayerInstance();
            var extendedDataStore = new ExtendedDataStore();
            // view.Code is not used; default views pass an empty code, and the real code comes
            // from AddRecord.
            var databaseView = new DatabaseWidgetAreaView(view.Title, view.Username, view.SortOrder,view.RefreshRate);
            var addedCode = instance.UserTable.AddRecord(databaseView);
            // Layout is stored under the newly generated code, the same key GetFromDatabase reads
            // it back with.
            extendedDataStore.AddOrUpdateData(addedCode, view.LayoutSerializedAsBase64);
            // Every widget of the intent is inserted whatever its action key;
            // GetSaveAndUpdateIntent only marks them Add for new views anyway.
            foreach (var widget in intent.Widgets.Select(x => x.Value)){
                AddWidget(addedCode, widget);
            }
        }


        /// <summary>
        /// Inserts a widget row under the given view code and then its data rows, linked through
        /// the code AddRecord returns.
        /// </summary>
        private static void AddWidget(String parentViewCode, Widget widget){
            var instance = GetDataLayerInstance();
            var dbWidget = new DatabaseWidget
                (parentViewCode, widget.LayoutGuid, widget.WidgetType, widget.WidgetGuidIdentifier);
            // The database code returned here, not the layout GUID, is the parent value for the
            // widget's data rows.
            var addedDbCode = instance.UserTable.AddRecord(dbWidget);
            SaveAdditionalData(widget, addedDbCode);
        }

        /// <summary>
        /// Writes one data row per entry of the widget's data. The entry's DataType decides which
        /// typed column gets the value, read back through Get&lt;T&gt; with the matching type. Rows
        /// are inserted one at a time, so a failure partway leaves the earlier rows in place.
        /// </summary>
        private static void SaveAdditionalData(Widget widget, String parentCode){
            var instance = GetDataLayerInstance();
            foreach (var i in widget.AdditionalData.GetAllData()){
                // A fresh row per key; only the column matching DataType is set and the other
                // typed columns keep their defaults.
                var i1 = new DatabaseWidgetAdditionalData();
                i1.Parent = parentCode;
                i1.Key = i.Key;
                i1.DataType = i.Value.DataType;
                switch (i.Value.DataType){
                    case DatabaseWidgetAdditionalDataType.String:
                        i1.StringData = widget.AdditionalData.Get<String>(i.Key);
                        break;
                    case DatabaseWidgetAdditionalDataType.Int:
                        i1.IntData = widget.AdditionalData.Get<Int32>(i.Key);
                        break;
                    case DatabaseWidgetAdditionalDataType.Bool:
                        i1.BoolData = widget.AdditionalData.Get<Boolean>(i.Key);
                        break;
                    case DatabaseWidgetAdditionalDataType.Decimal:
                        // Only the decimal read passes an explicit fallback, default(Decimal),
                        // which is 0.
                        i1.DecimalData = widget.AdditionalData.Get<Decimal>(i.Key, default(Decimal));
                        break;
                    case DatabaseWidgetAdditionalDataType.DateTime:
                        i1.DateTimeData = widget.AdditionalData.Get<DateTime>(i.Key);
                        break;
                    default:
                        // An unknown type throws after the previous keys were already inserted for
                        // this widget.
                        throw new ArgumentOutOfRangeException();
                }
                instance.UserTable.AddRecord(i1);
            }
        }

        /// <summary>
        /// Deletes a view from the bottom up: each widget with its data, then the layout entry,
        /// then the view row. It uses only the view's Code and finds the widgets by querying, not
        /// from the intent's widget list.
        /// </summary>
        private void RemoveView(SaveWidgetAreaIntent intent){
            var code = intent.View.Code;
            var instance = GetDataLayerInstance();
            // Widgets are found by Parent equal to the view code, covering every stored widget of
            // the view, not only the ones the caller knew about.
            foreach (var widget in instance.ObjectGenerator<DatabaseWidget>()
                .Where(x => x.Parent == code)){
                RemoveWidget(widget);
            }
            // The layout entry is removed by the same code it was stored under.
            new ExtendedDataStore().RemoveData(code);

            // First throws if the view row is already gone, after its widgets and layout have been
            // removed.
            var dbView =
                instance.ObjectGenerator<DatabaseWidgetAreaView>()
                    .First(x => x.Code == code);
            instance.UserTable.RemoveRecord(dbView);
        }

        /// <summary>
        /// Removes the data rows before the widget row so that none are left pointing at a deleted
        /// widget code.
        /// </summary>
        private static void RemoveWidget(DatabaseWidget widget){
            var instance = GetDataLayerInstance();
            DeleteAdditionalData(widget);
            instance.UserTable.RemoveRecord(widget);
        }

        /// <summary>
        /// Deletes every data row whose Parent is the widget's database Code.
        /// </summary>
        private static void DeleteAdditionalData(DatabaseWidget widget){
            var instance = GetDataLayerInstance();
            var dbData =
                instance.ObjectGenerator<DatabaseWidgetAdditionalData>()
                    .Where(x => x.Parent == widget.Code);
            foreach (var widgetAdditionalData in dbData){
                instance.UserTable.RemoveRecord(widgetAdditionalData);
            }
        }


        /// <summary>
        /// Diffs the requested views against the stored ones, matching views by Code and widgets by
        /// layout GUID. Example: stored A(w1, w2) and B, requested A(w2, w3) and a new C with empty
        /// code: the result is Delete B (its widgets marked Delete), Update A (w1 Delete, w2
        /// Update, w3 Add), and Add C (all widgets Add).
        /// </summary>
        internal List<SaveWidgetAreaIntent> GetSaveAndUpdateIntent(List<WidgetAreaView> toUpdate,
            List<WidgetAreaView> existingDataInDatabase){
            var saveDataList = new List<SaveWidgetAreaIntent>();

            // Deletions are collected first, which is why Save runs them before any add or update.
            foreach (var existing in existingDataInDatabase){
                if (!toUpdate.Any(x => x.Code == existing.Code)){
                    //Remove
                    var d = new SaveWidgetAreaIntent(existing, SaveAndUpdateType.Delete, false);
                    foreach (var widget in existing.Widgets){
                        d.AddWidget(widget, SaveAndUpdateType.Delete);
                    }
                    saveDataList.Add(d);
                }
            }

            foreach (var view in toUpdate){
                //Find same view in existing
                var match = existingDataInDatabase.FirstOrDefault(x => x.Code == view.Code);
                if (match == null){
                    // UpdateWidget is set to true for new views, but SaveView does not read it.
                    var data = new SaveWidgetAreaIntent(view, SaveAndUpdateType.Add, true);
                    foreach (var widget in view.Widgets){
                        data.AddWidget(widget, SaveAndUpdateType.Add);
                    }
                    saveDataList.Add(data);
                }else{
                    // The header and layout are written only if WidgetAreaView.Equals reports a
                    // difference; the widget actions below are collected regardless.
                    var data = new SaveWidgetAreaIntent(view, SaveAndUpdateType.Update, !view.Equals(match));
                    foreach (var oldWidget in match.Widgets){
                        // A stored widget whose layout GUID is absent from the requested view is
                        // deleted.
                        if (!view.Widgets.Any(x => x.LayoutGuid == oldWidget.LayoutGuid)){
                            data.AddWidget(oldWidget, SaveAndUpdateType.Delete);
                        }
                    }
                    foreach (var widget in view.Widgets){
                        // Every widget still present is marked Update even when unchanged, so its
                        // data rows are deleted and rewritten on every save.
                        if (match.Widgets.FirstOrDefault(x => x.LayoutGuid == widget.LayoutGuid) != null){
                            data.AddWidget(widget, SaveAndUpdateType.Update);
                        }else{
                            // A layout GUID not found among the stored widgets means the widget is
                            // new to this view.
                            data.AddWidget(widget, SaveAndUpdateType.Add);
                        }
                    }
                    saveDataList.Add(data);
                }
            }
            return saveDataList;
        }

        /// <summary>
        /// Builds up to five default views, one per dashboard key the user can access, and saves
        /// them together. Sort orders are fixed at 1 to 5, so skipped views leave gaps: access to
        /// only Finance and Production gives sort orders 3 and 5.
        /// </summary>
        private void CreateDefaultViews(){
            var views = new List<WidgetAreaView>();
            // Each key is a fixed prefix plus a two-character suffix; the same key is used again
            // inside the matching Create method as the Dashboard widget's identifier and its
            // DashboardToLoadFromExtendedStorage value.
            if (HaveAccessToThisView("d9f1961d97b24beaaa658a031182" + "10")){
                CreateDefaultSalesView(views);
            }
            if (HaveAccessToThisView("d9f1961d97b24beaaa658a031182" + "11")){
                CreateDefaultPurchaseView(views);
            }
            if (HaveAccessToThisView("d9f1961d97b24beaaa658a031182" + "12")){
                CreateDefaultFinanceView(views);
            }
            if (HaveAccessToThisView("d9f1961d97b24beaaa658a031182" + "13")){
                CreateDefaultServiceView(views);
            }
            if (HaveAccessToThisView(("d9f1961d97b24beaaa658a031182" + "14"))){
                CreateDefaultProductionView(views);
            }
            // GetAll calls this only when the user has no views, so the diff finds nothing stored
            // and every view becomes an Add intent; with no accessible dashboards the list is
            // empty and nothing is written.
            Save(views);
        }

        /// <summary>
        /// Returns false when no dashboard exists for the key; otherwise the dashboard's user list
        /// and user setting decide. The user checked is the one from UsernameController, not the
        /// _username field.
        /// </summary>
        private Boolean HaveAccessToThisView(String dashboardKey){
            var dashboardFromKey = DashboardController.Instance.GetByCode(dashboardKey, true);
            if (dashboardFromKey == null){
                return false;
            }
            return UserController.IsRelevantForUser(UsernameController.GetUsername(), dashboardFromKey.Users,
                dashboardFromKey.UserSetting);
        }

        /// <summary>
        /// Adds the first default view with three widgets: an open-item list set to sales orders, a
        /// dashboard widget tied to key suffix 10, and a common-functions widget with sales
        /// shortcuts. The widgets' layout GUIDs are fixed literals.
        /// </summary>
        private void CreateDefaultSalesView(List<WidgetAreaView> views){
            var widgetList = new List<Widget>();
            { //Open Sales Orders
                var widgetAdditionalData = new WidgetAdditionalData();
                // The enum is converted to Int32 before storing, so the stored entry is an
                // integer, not the enum.
                widgetAdditionalData.AddOrUpdate("OpenItemType",
                    Convert.ToInt32(OpenItemListType.SalesOrder));
                // The second GUID is shared by the open-item widgets of all five default views,
                // while the first is different for each widget.
                widgetList.Add(new Widget("3acc668a-8ebe-401f-ab8a-caabef306f71", WidgetType.OpenItemList,
                    "792e9131-2fc4-4f62-9adc-44a599dc9823", widgetAdditionalData));
            }
            { //Updates
                var widgetAdditionalData = new WidgetAdditionalData();
                // The dashboard widget learns which dashboard to load from this data entry, which
                // holds the same key its access check used.
                widgetAdditionalData.AddOrUpdate("DashboardToLoadFromExtendedStorage",
                    "d9f1961d97b24beaaa658a031182" + "10");
                widgetList
                    .Add(new Widget("7d398b4e-3072-49cb-83a5-c1ef0fc26bfc", WidgetType.Dashboard,
                        "d9f1961d97b24beaaa658a031182" +
                        "10", widgetAdditionalData));
            }
            { //Common items
                var widgetAdditionalData = new WidgetAdditionalData();
                // The shortcuts are stored as one JSON string under the CommonItems key.
                widgetAdditionalData.AddOrUpdate("CommonItems",
                    GetCommonItemsForSalesView());
                widgetList.Add(new Widget("6035f5f5-280c-4cd8-8ed0-01eb1397556a",
                    WidgetType.CommonFunctions, "792e9131-2fc4-4f62-9adc-44a599dc9825", widgetAdditionalData));
            }
            // The empty Code marks the view as not yet saved, so the diff treats it as an Add. The
            // title goes through StringHelper.ShortenString with a limit of 254. The long string
            // fills the same constructor slot GetFromDatabase fills with the stored layout. Sort
            // order is 1 and refresh is never.
            views.Add(new WidgetAreaView("", StringHelper.ShortenString(Translation.Sales, 254), _username, 1,
                "cAcAAPIWoHfyAHfyAaB38gJ38gOhd/IEAPIAoXfyBQDyAKB38gbyAKF38gcA8gGhd/II8gDyAKF38gkA8gOgd/IKd/ILoHfyDHfyC6F38g3yAPIAoXfyDgDyAKB38g938gugd/IQd/ILoHfyEXfyC6B38hJ38gugd/ITd/IUoHfyFaGgd/IW8gCgd/IXd/ILoXfyGADyAKF38hkA8gChd/IaAPIAoXfyG/IU8hShd/IcAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyIQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iIA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IjAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iUA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/ImAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38igA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IpAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyKgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38isA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IsAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38i4A8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IvAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jEA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IyAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jTyFPIUoXfyHADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iEA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IiAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyIwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iQA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IlAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38icA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IoAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyKQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38ioA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IrAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38i0A8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IuAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jAA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IxAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jMA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/I18gPyA6F38hwA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPSQAaB38j3y86B38j6goHfyP/IAoHfyQPIPoHfyQfIFoHfyQvIFoXfyQwDyAKB38kSgoHfyRXfyRqB38kd38kigd/JJoKB38kp38kugd/JMd/JNoXfyIQDyEqB38jZ38jegd/I4AKB38jnyAKB38jp38jugd/I89JABoHfyPfTPAqB38j6goHfyP/IFoHfyQPIPoHfyQfIPoHfyQvIFoXfyQwDyAKB38kSgoHfyRXfyRqB38kd38kigd/JJoKB38kp38k6gd/JMd/JNoXfyIgDyEqB38jZ38jegd/I4AKB38jnyAKB38jp38jugd/I89FoEoHfyPfTtA6B38j6goHfyP/IAoHfyQPIAoHfyQfIUoHfyQvIPoXfyQwDyAKB38kSgoHfyRXfyRqB38kd38kigd/JJoKB38kp38k+gd/JMd/JN8lAOI0xheW91dFZlcnNpb24ACkxheW91dE1vZGULVGFibGVMYXlvdXQSRG9jdW1lbnRQcm9wZXJ0aWVzFFN0YWNrR3JvdXBQcm9wZXJ0aWVzD0RvY3VtZW50U3BhY2luZxRGbG93TGF5b3V0UHJvcGVydGllcw9GbG93TGF5b3V0SXRlbXMURnJlZUxheW91dFByb3BlcnRpZXMNSXRlbURyYWdTdHlsZQdEZWZhdWx0FUVuYWJsZVN0aWNreVNwbGl0dGVycw9GcmVlTGF5b3V0SXRlbXMbRG9jdW1lbnRBbmltYXRpb25Qcm9wZXJ0aWVzHEFsbG93RHJhZ0Ryb3BXb2JibGVBbmltYXRpb24hQWxsb3dEb2N1bWVudFN0YXRlQ2hhbmdlQW5pbWF0aW9uFUFsbG93U3RhcnR1cEFuaW1hdGlvbhRBbGxvd1Jlc2l6ZUFuaW1hdGlvbgtPcmllbnRhdGlvbghWZXJ0aWNhbCFBbGxvd0RvY3VtZW50Q2FwdGlvbkNvbG9yQmxlbmRpbmcZQ3VzdG9tUmVzaXplWm9uZVRoaWNrbmVzcxlGbG9hdGluZ0RvY3VtZW50Q29udGFpbmVyGkxvYWRpbmdJbmRpY2F0b3JQcm9wZXJ0aWVzGkRvY3VtZW50U2VsZWN0b3JQcm9wZXJ0aWVzF1dpbmRvd3NEaWFsb2dQcm9wZXJ0aWVzBFJvd3MFSXRlbTEGTGVuZ3RoCVVuaXRWYWx1ZQhVbml0VHlwZQRTdGFyBUl0ZW0yBUl0ZW0zBUl0ZW00BUl0ZW01BUl0ZW02BUl0ZW03BUl0ZW04BUl0ZW05Bkl0ZW0xMAZJdGVtMTEGSXRlbTEyBkl0ZW0xMwZJdGVtMTQGSXRlbTE1Bkl0ZW0xNgZJdGVtMTcGSXRlbTE4Bkl0ZW0xOQZJdGVtMjAHQ29sdW1ucwVJdGVtcwpQYXJlbnROYW1lEFRhYmxlTGF5b3V0R3JvdXAOU3RhY2tHcm91cE5hbWUFSW5kZXgLV2luZG93U3RhdGUGTm9ybWFsBVdpZHRoBkhlaWdodAlNYXhpbWl6ZWQIUm93SW5kZXgLQ29sdW1uSW5kZXgHUm93U3BhbgpDb2x1bW5TcGFuClByb3BlcnRpZXMKSXNGbG9hdGluZwhMb2NhdGlvbgxAMSxYPTBAMSxZPTAEU2l6ZRpANCxXaWR0aD0xNjA0QDMsSGVpZ2h0PTk2OAhJc0FjdGl2ZQROYW1lJDYwMzVmNWY1LTI4MGMtNGNkOC04ZWQwLTAxZWIxMzk3NTU2YQhUeXBlTmFtZQhEb2N1bWVudCQzYWNjNjY4YS04ZWJlLTQwMWYtYWI4YS1jYWFiZWYzMDZmNzEkN2QzOThiNGUtMzA3Mi00OWNiLTgzYTUtYzFlZjBmYzI2YmZj",
                DashboardRefreshRate.Never, widgetList));
        }

        /// <summary>
        /// Builds the ten sales shortcuts as menu-item targets with icon tokens and returns them as
        /// JSON. Post-increment hands out placements 0 to 9 in the order the items are added.
        /// </summary>
        private String GetCommonItemsForSalesView(){
            var commonItemList = new List<CommonItem>();
            var placementCounter = 0;
            // placementCounter++ passes the current value and then increments it, so the first
            // item gets placement 0.
            commonItemList.Add(new CommonItem(SboTranslation.BusinessPartners, placementCounter++,
                CommonItemTargetType.MenuItem, "2561", "*icon_businesspartner*"));
            commonItemList.Add(new CommonItem(SboTranslation.Items, placementCounter++,
                CommonItemTargetType.MenuItem, "3073", "*icon_products2*"));
            commonItemList.Add(new CommonItem(SboTranslation.Activity, placementCounter++,
                CommonItemTargetType.MenuItem, "2563", "*icon_notes*"));
            commonItemList.Add(new CommonItem(SboTranslation.Opportunity, placementCounter++,
                CommonItemTargetType.MenuItem, "2566", "*icon_newcontact*"));
            commonItemList.Add(new CommonItem(SboTranslation.Quotation, placementCounter++,
                CommonItemTargetType.MenuItem, "2049", "*icon_tag2*"));
            commonItemList.Add(new CommonItem(SboTranslation.SalesOrder, placementCounter++,
                CommonItemTargetType.MenuItem, "2050", "*icon_buy*"));
            commonItemList.Add(new CommonItem(SboTranslation.Delivery, placementCounter++,
                CommonItemTargetType.MenuItem, "2051", "*icon_sales*"));
            commonItemList.Add(new CommonItem(SboTranslation.ArInvoice, placementCounter++,
                CommonItemTargetType.MenuItem, "2053", "*icon_sale*"));
            commonItemList.Add(new CommonItem(SboTranslation.ArCreditMemo, placementCounter++,
                CommonItemTargetType.MenuItem, "2055", "*icon_change*"));
            commonItemList.Add(new CommonItem(SboTranslation.SalesAnalysis, placementCounter++,
                CommonItemTargetType.MenuItem, "12801", "*icon_chart12*"));
            // Serialized through JsonController so the list fits the single string value of the
            // CommonItems entry.
            return JsonController.CreateJsonFromObject(commonItemList);
        }

        /// <summary>
        /// Same shape as the sales list, with ten purchasing and inventory shortcuts at placements
        /// 0 to 9; the first two items match the sales list's first two.
        /// </summary>
        private String GetCommonItemsForPurchaseView(){
            var commonItemList = new List<CommonItem>();
            var placementCounter = 0;
            commonItemList.Add(new CommonItem(SboTranslation.BusinessPartners, placementCounter++,
                CommonItemTargetType.MenuItem, "2561", "*icon_businesspartner*"));
            commonItemList.Add(new CommonItem(SboTranslation.Items, placementCounter++,
                CommonItemTargetType.MenuItem, "3073", "*icon_products2*"));
            commonItemList.Add(new CommonItem(SboTranslation.PurchaseOrder, placementCounter++,
                CommonItemTargetType.MenuItem, "2305", "*icon_buy*"));
            commonItemList.Add(new CommonItem(SboTranslation.GoodsReceiptPo, placementCounter++,
                CommonItemTargetType.MenuItem, "2306", "*icon_salesanalysis*"));
            commonItemList.Add(new CommonItem(SboTranslation.GoodsReturn, placementCounter++,
                CommonItemTargetType.MenuItem, "2307", "*icon_sales*"));
            commonItemList.Add(new CommonItem(SboTranslation.ApInvoice, placementCounter++,
                CommonItemTargetType.MenuItem, "2308", "*icon_sale*"));
            commonItemList.Add(new CommonItem(SboTranslation.ApCreditMemo, placementCounter++,
                CommonItemTargetType.MenuItem, "2309", "*icon_change*"));
            commonItemList.Add(new CommonItem(SboTranslation.PurchaseAnalysis, placementCounter++,
                CommonItemTargetType.MenuItem, "12802", "*icon_chart12*"));
            commonItemList.Add(new CommonItem(SboTranslation.InventoryStatus, placementCounter++,
                CommonItemTargetType.MenuItem, "1763", "*icon_salesreport*"));
            commonItemList.Add(new CommonItem(SboTranslation.InventoryAuditReport, placementCounter++,
                CommonItemTargetType.MenuItem, "1549", "*icon_pivot*"));
            // Returned as JSON for the purchase view's common-functions widget.
            return JsonController.CreateJsonFromObject(commonItemList);
        }

        /// <summary>
        /// Ten finance shortcuts, placements 0 to 9; it shares only the first item with the sales
        /// list.
        /// </summary>
        private String GetCommonItemsForFinancialView(){
            var commonItemList = new List<CommonItem>();
            var placementCounter = 0;
            commonItemList.Add(new CommonItem(SboTranslation.BusinessPartners, placementCounter++,
                CommonItemTargetType.MenuItem, "2561", "*icon_businesspartner*"));
            commonItemList.Add(new CommonItem(SboTranslation.JournalEntry, placementCounter++,
                CommonItemTargetType.MenuItem, "1540", "*icon_calculate*"));
            commonItemList.Add(new CommonItem(SboTranslation.ChartOfAccount, placementCounter++,
                CommonItemTargetType.MenuItem, "1537", "*icon_star2*"));
            commonItemList.Add(new CommonItem(SboTranslation.DunningWizard, placementCounter++,
                CommonItemTargetType.MenuItem, "2063", "*icon_info*"));
            commonItemList.Add(new CommonItem(SboTranslation.GeneralLedger, placementCounter++,
                CommonItemTargetType.MenuItem, "13058", "*icon_chart10*"));
            commonItemList.Add(new CommonItem(SboTranslation.CustomerReceivablesAging, placementCounter++,
                CommonItemTargetType.MenuItem, "4098", "*icon_time*"));
            commonItemList.Add(new CommonItem(SboTranslation.BalanceSheet, placementCounter++,
                CommonItemTargetType.MenuItem, "9729", "*icon_chart13*"));
            commonItemList.Add(new CommonItem(SboTranslation.ProfitAndLoss, placementCounter++,
                CommonItemTargetType.MenuItem, "9731", "*icon_chart11*"));
            commonItemList.Add(new CommonItem(SboTranslation.IncomingPayments, placementCounter++,
                CommonItemTargetType.MenuItem, "2817", "*icon_currency2*"));
            commonItemList.Add(new CommonItem(SboTranslation.OutgoingPayments, placementCounter++,
                CommonItemTargetType.MenuItem, "2818", "*icon_currency*"));
            // Returned as JSON for the finance view's common-functions widget.
            return JsonController.CreateJsonFromObject(commonItemList);
        }

        /// <summary>
        /// Ten service shortcuts, placements 0 to 9; the counter has a different name but works the
        /// same way.
        /// </summary>
        private String GetCommonItemsForServiceView(){
            var commonItemList = new List<CommonItem>();
            var placement = 0;
            commonItemList.Add(new CommonItem(SboTranslation.BusinessPartners, placement++,
                CommonItemTargetType.MenuItem, "2561", "*icon_businesspartner*"));
            commonItemList.Add(new CommonItem(SboTranslation.Items, placement++,
                CommonItemTargetType.MenuItem, "3073", "*icon_products2*"));
            commonItemList.Add(new CommonItem(SboTranslation.ServiceCall, placement++,
                CommonItemTargetType.MenuItem, "3587", "*icon_insertcomment*"));
            commonItemList.Add(new CommonItem(SboTranslation.ServiceContract, placement++,
                CommonItemTargetType.MenuItem, "3585", "*icon_hands*"));
            commonItemList.Add(new CommonItem(SboTranslation.CustomerEquipmentCard, placement++,
                CommonItemTargetType.MenuItem, "3591", "*icon_card*"));
            commonItemList.Add(new CommonItem(SboTranslation.SolutionKnowledgebase, placement++,
                CommonItemTargetType.MenuItem, "3589", "*icon_support*"));
            commonItemList.Add(new CommonItem(SboTranslation.MyOpenServiceCalls, placement++,
                CommonItemTargetType.MenuItem, "7688", "*icon_status*"));
            commonItemList.Add(new CommonItem(SboTranslation.MyOverdueServiceCalls, placement++,
                CommonItemTargetType.MenuItem, "7690", "*icon_history*"));
            commonItemList.Add(new CommonItem(SboTranslation.ServiceMonitor, placement++,
                CommonItemTargetType.MenuItem, "7691", "*icon_gantt*"));
            commonItemList.Add(new CommonItem(SboTranslation.ResponseTimeByAssignedTo, placement++,
                CommonItemTargetType.MenuItem, "7699", "*icon_persondetails*"));
            // Returned as JSON for the service view's common-functions widget.
            return JsonController.CreateJsonFromObject(commonItemList);
        }

        /// <summary>
        /// Eight production shortcuts, so placements run 0 to 7; the last three repeat the purchase
        /// list's purchase order, goods receipt and goods return entries with the same targets and
        /// icons.
        /// </summary>
        private string GetCommonItemsForProductionView(){
            var commonItemList = new List<CommonItem>();
            var placement = 0;
            commonItemList.Add(new CommonItem(SboTranslation.Items, placement++,
                CommonItemTargetType.MenuItem, "3073", "*icon_products2*"));
            commonItemList.Add(new CommonItem(SboTranslation.BillOfMaterials, placement++,
                CommonItemTargetType.MenuItem, "4353", "*icon_copy2*"));
            commonItemList.Add(new CommonItem(SboTranslation.ProductionOrder, placement++,
                CommonItemTargetType.MenuItem, "4369", "*icon_newsales*"));
            commonItemList.Add(new CommonItem(SboTranslation.ReceiptFromProduction, placement++,
                CommonItemTargetType.MenuItem, "4370", "*icon_report*"));
            commonItemList.Add(new CommonItem(SboTranslation.IssueForProduction, placement++,
                CommonItemTargetType.MenuItem, "4371", "*icon_report2*"));
            commonItemList.Add(new CommonItem(SboTranslation.PurchaseOrder, placement++,
                CommonItemTargetType.MenuItem, "2305", "*icon_buy*"));
            commonItemList.Add(new CommonItem(SboTranslation.GoodsReceiptPo, placement++,
                CommonItemTargetType.MenuItem, "2306", "*icon_salesanalysis*"));
            commonItemList.Add(new CommonItem(SboTranslation.GoodsReturn, placement++,
                CommonItemTargetType.MenuItem, "2307", "*icon_sales*"));
            // Returned as JSON for the production view's common-functions widget.
            return JsonController.CreateJsonFromObject(commonItemList);
        }

        /// <summary>
        /// Second default view, sort order 2, built like the sales view but with purchase orders in
        /// the open-item widget, key suffix 11, and the purchase shortcuts.
        /// </summary>
        private void CreateDefaultPurchaseView(List<WidgetAreaView> views){
            var widgetList = new List<Widget>();
            { //Open purchase Orders
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("OpenItemType",
                    Convert.ToInt32(OpenItemListType.PurchaseOrder));
                widgetList.Add(new Widget("b2af9ea2-747c-47a5-96b7-df59df7d00dd", WidgetType.OpenItemList,
                    "792e9131-2fc4-4f62-9adc-44a599dc9823", widgetAdditionalData));
            }
            { //Updates
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("DashboardToLoadFromExtendedStorage",
                    "d9f1961d97b24beaaa658a031182" + "11");
                widgetList
                    .Add(new Widget("58626395-6540-413b-ad54-c70095a4dd23", WidgetType.Dashboard,
                        "d9f1961d97b24beaaa658a031182" +
                        "11", widgetAdditionalData));
            }
            { //Common items
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("CommonItems",
                    GetCommonItemsForPurchaseView());
                widgetList.Add(new Widget("ad7ba361-099d-406b-a07c-87be4a4324fe",
                    WidgetType.CommonFunctions, "792e9131-2fc4-4f62-9adc-44a599dc9825", widgetAdditionalData));
            }
            // Sort order 2; the layout string is a fixed literal of its own, passed in the same
            // slot as in the sales view.
            views.Add(new WidgetAreaView("", StringHelper.ShortenString(Translation.Purchase, 254), _username, 2,
                "cAcAAPIWoHfyAHfyAaB38gJ38gOhd/IEAPIAoXfyBQDyAKB38gbyAKF38gcA8gGhd/II8gDyAKF38gkA8gOgd/IKd/ILoHfyDHfyC6F38g3yAPIAoXfyDgDyAKB38g938gugd/IQd/ILoHfyEXfyC6B38hJ38gugd/ITd/IUoHfyFaGgd/IW8gCgd/IXd/ILoXfyGADyAKF38hkA8gChd/IaAPIAoXfyG/IU8hShd/IcAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyIQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iIA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IjAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iUA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/ImAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38igA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IpAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyKgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38isA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IsAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38i4A8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IvAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jEA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IyAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jTyFPIUoXfyHADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iEA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IiAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyIwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iQA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IlAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38icA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IoAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyKQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38ioA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IrAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38i0A8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IuAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jAA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IxAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jMA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/I18gPyA6F38hwA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPSQAaB38j30xAKgd/I+oKB38j/yBaB38kDyD6B38kHyD6B38kLyBaF38kMA8gCgd/JEoKB38kV38kagd/JHd/JIoHfySaCgd/JKd/JLoHfyTHfyTaF38iEA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPRIBKB38j307QOgd/I+oKB38j/yAKB38kDyAKB38kHyFKB38kLyD6F38kMA8gCgd/JEoKB38kV38kagd/JHd/JIoHfySaCgd/JKd/JOoHfyTHfyTaF38iIA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPSQAaB38j3y86B38j6goHfyP/IAoHfyQPIPoHfyQfIFoHfyQvIFoXfyQwDyAKB38kSgoHfyRXfyRqB38kd38kigd/JJoKB38kp38k+gd/JMd/JN8lAOI0xheW91dFZlcnNpb24ACkxheW91dE1vZGULVGFibGVMYXlvdXQSRG9jdW1lbnRQcm9wZXJ0aWVzFFN0YWNrR3JvdXBQcm9wZXJ0aWVzD0RvY3VtZW50U3BhY2luZxRGbG93TGF5b3V0UHJvcGVydGllcw9GbG93TGF5b3V0SXRlbXMURnJlZUxheW91dFByb3BlcnRpZXMNSXRlbURyYWdTdHlsZQdEZWZhdWx0FUVuYWJsZVN0aWNreVNwbGl0dGVycw9GcmVlTGF5b3V0SXRlbXMbRG9jdW1lbnRBbmltYXRpb25Qcm9wZXJ0aWVzHEFsbG93RHJhZ0Ryb3BXb2JibGVBbmltYXRpb24hQWxsb3dEb2N1bWVudFN0YXRlQ2hhbmdlQW5pbWF0aW9uFUFsbG93U3RhcnR1cEFuaW1hdGlvbhRBbGxvd1Jlc2l6ZUFuaW1hdGlvbgtPcmllbnRhdGlvbghWZXJ0aWNhbCFBbGxvd0RvY3VtZW50Q2FwdGlvbkNvbG9yQmxlbmRpbmcZQ3VzdG9tUmVzaXplWm9uZVRoaWNrbmVzcxlGbG9hdGluZ0RvY3VtZW50Q29udGFpbmVyGkxvYWRpbmdJbmRpY2F0b3JQcm9wZXJ0aWVzGkRvY3VtZW50U2VsZWN0b3JQcm9wZXJ0aWVzF1dpbmRvd3NEaWFsb2dQcm9wZXJ0aWVzBFJvd3MFSXRlbTEGTGVuZ3RoCVVuaXRWYWx1ZQhVbml0VHlwZQRTdGFyBUl0ZW0yBUl0ZW0zBUl0ZW00BUl0ZW01BUl0ZW02BUl0ZW03BUl0ZW04BUl0ZW05Bkl0ZW0xMAZJdGVtMTEGSXRlbTEyBkl0ZW0xMwZJdGVtMTQGSXRlbTE1Bkl0ZW0xNgZJdGVtMTcGSXRlbTE4Bkl0ZW0xOQZJdGVtMjAHQ29sdW1ucwVJdGVtcwpQYXJlbnROYW1lEFRhYmxlTGF5b3V0R3JvdXAOU3RhY2tHcm91cE5hbWUFSW5kZXgLV2luZG93U3RhdGUGTm9ybWFsBVdpZHRoBkhlaWdodAlNYXhpbWl6ZWQIUm93SW5kZXgLQ29sdW1uSW5kZXgHUm93U3BhbgpDb2x1bW5TcGFuClByb3BlcnRpZXMKSXNGbG9hdGluZwhMb2NhdGlvbgxAMSxYPTBAMSxZPTAEU2l6ZRpANCxXaWR0aD0xNjA0QDMsSGVpZ2h0PTk2OAhJc0FjdGl2ZQROYW1lJGIyYWY5ZWEyLTc0N2MtNDdhNS05NmI3LWRmNTlkZjdkMDBkZAhUeXBlTmFtZQhEb2N1bWVudCQ1ODYyNjM5NS02NTQwLTQxM2ItYWQ1NC1jNzAwOTVhNGRkMjMkYWQ3YmEzNjEtMDk5ZC00MDZiLWEwN2MtODdiZTRhNDMyNGZl",
                DashboardRefreshRate.Never, widgetList));
        }

        /// <summary>
        /// Third default view, sort order 3: open sales invoices, key suffix 12, and the finance
        /// shortcuts.
        /// </summary>
        private void CreateDefaultFinanceView(List<WidgetAreaView> views){
            var widgetList = new List<Widget>();
            { //Open sales invoices
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("OpenItemType",
                    Convert.ToInt32(OpenItemListType.SalesInvoice));
                widgetList.Add(new Widget("1c02ee3c-3d98-44de-944c-7c7111c13366", WidgetType.OpenItemList,
                    "792e9131-2fc4-4f62-9adc-44a599dc9823", widgetAdditionalData));
            }
            { //Updates
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("DashboardToLoadFromExtendedStorage",
                    "d9f1961d97b24beaaa658a031182" + "12");
                widgetList
                    .Add(new Widget("9564cbe3-650a-4d99-acf6-7e758ae5876a", WidgetType.Dashboard,
                        "d9f1961d97b24beaaa658a031182" +
                        "12", widgetAdditionalData));
            }
            { //Common items
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("CommonItems",
                    GetCommonItemsForFinancialView());
                widgetList.Add(new Widget("608d1ddc-3431-4fa1-af10-9aecb8ee1c62",
                    WidgetType.CommonFunctions, "792e9131-2fc4-4f62-9adc-44a599dc9825", widgetAdditionalData));
            }
            // Sort order 3; the layout string is a fixed literal of its own.
            views.Add(new WidgetAreaView("", StringHelper.ShortenString(Translation.Finance, 254), _username, 3,
                "cAcAAPIWoHfyAHfyAaB38gJ38gOhd/IEAPIAoXfyBQDyAKB38gbyAKF38gcA8gGhd/II8gDyAKF38gkA8gOgd/IKd/ILoHfyDHfyC6F38g3yAPIAoXfyDgDyAKB38g938gugd/IQd/ILoHfyEXfyC6B38hJ38gugd/ITd/IUoHfyFaGgd/IW8gCgd/IXd/ILoXfyGADyAKF38hkA8gChd/IaAPIAoXfyG/IU8hShd/IcAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyIQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iIA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IjAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iUA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/ImAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38igA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IpAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyKgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38isA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IsAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38i4A8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IvAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jEA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IyAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jTyFPIUoXfyHADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iEA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IiAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyIwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iQA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IlAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38icA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IoAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyKQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38ioA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IrAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38i0A8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IuAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jAA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IxAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jMA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/I18gPyA6F38hwA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPSQAaB38j300AKgd/I+oKB38j/yBaB38kDyD6B38kHyD6B38kLyBaF38kMA8gCgd/JEoKB38kV38kagd/JHd/JIoHfySaCgd/JKd/JLoHfyTHfyTaF38iEA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPS0BKB38j30yAOgd/I+oKB38j/yAKB38kDyAKB38kHyFKB38kLyD6F38kMA8gCgd/JEoKB38kV38kagd/JHd/JIoHfySaCgd/JKd/JOoHfyTHfyTaF38iIA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPSQAaB38j3y4qB38j6goHfyP/IAoHfyQPIPoHfyQfIFoHfyQvIFoXfyQwDyAKB38kSgoHfyRXfyRqB38kd38kigd/JJoKB38kp38k+gd/JMd/JN8lAOI0xheW91dFZlcnNpb24ACkxheW91dE1vZGULVGFibGVMYXlvdXQSRG9jdW1lbnRQcm9wZXJ0aWVzFFN0YWNrR3JvdXBQcm9wZXJ0aWVzD0RvY3VtZW50U3BhY2luZxRGbG93TGF5b3V0UHJvcGVydGllcw9GbG93TGF5b3V0SXRlbXMURnJlZUxheW91dFByb3BlcnRpZXMNSXRlbURyYWdTdHlsZQdEZWZhdWx0FUVuYWJsZVN0aWNreVNwbGl0dGVycw9GcmVlTGF5b3V0SXRlbXMbRG9jdW1lbnRBbmltYXRpb25Qcm9wZXJ0aWVzHEFsbG93RHJhZ0Ryb3BXb2JibGVBbmltYXRpb24hQWxsb3dEb2N1bWVudFN0YXRlQ2hhbmdlQW5pbWF0aW9uFUFsbG93U3RhcnR1cEFuaW1hdGlvbhRBbGxvd1Jlc2l6ZUFuaW1hdGlvbgtPcmllbnRhdGlvbghWZXJ0aWNhbCFBbGxvd0RvY3VtZW50Q2FwdGlvbkNvbG9yQmxlbmRpbmcZQ3VzdG9tUmVzaXplWm9uZVRoaWNrbmVzcxlGbG9hdGluZ0RvY3VtZW50Q29udGFpbmVyGkxvYWRpbmdJbmRpY2F0b3JQcm9wZXJ0aWVzGkRvY3VtZW50U2VsZWN0b3JQcm9wZXJ0aWVzF1dpbmRvd3NEaWFsb2dQcm9wZXJ0aWVzBFJvd3MFSXRlbTEGTGVuZ3RoCVVuaXRWYWx1ZQhVbml0VHlwZQRTdGFyBUl0ZW0yBUl0ZW0zBUl0ZW00BUl0ZW01BUl0ZW02BUl0ZW03BUl0ZW04BUl0ZW05Bkl0ZW0xMAZJdGVtMTEGSXRlbTEyBkl0ZW0xMwZJdGVtMTQGSXRlbTE1Bkl0ZW0xNgZJdGVtMTcGSXRlbTE4Bkl0ZW0xOQZJdGVtMjAHQ29sdW1ucwVJdGVtcwpQYXJlbnROYW1lEFRhYmxlTGF5b3V0R3JvdXAOU3RhY2tHcm91cE5hbWUFSW5kZXgLV2luZG93U3RhdGUGTm9ybWFsBVdpZHRoBkhlaWdodAlNYXhpbWl6ZWQIUm93SW5kZXgLQ29sdW1uSW5kZXgHUm93U3BhbgpDb2x1bW5TcGFuClByb3BlcnRpZXMKSXNGbG9hdGluZwhMb2NhdGlvbgxAMSxYPTBAMSxZPTAEU2l6ZRpANCxXaWR0aD0xNjA0QDMsSGVpZ2h0PTk2OAhJc0FjdGl2ZQROYW1lJDFjMDJlZTNjLTNkOTgtNDRkZS05NDRjLTdjNzExMWMxMzM2NghUeXBlTmFtZQhEb2N1bWVudCQ5NTY0Y2JlMy02NTBhLTRkOTktYWNmNi03ZTc1OGFlNTg3NmEkNjA4ZDFkZGMtMzQzMS00ZmExLWFmMTAtOWFlY2I4ZWUxYzYy",
                DashboardRefreshRate.Never, widgetList));
        }

        /// <summary>
        /// Fourth default view, sort order 4: open service calls, key suffix 13, and the service
        /// shortcuts.
        /// </summary>
        private void CreateDefaultServiceView(List<WidgetAreaView> views){
            var widgetList = new List<Widget>();
            { //Open service calls
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("OpenItemType",
                    Convert.ToInt32(OpenItemListType.ServiceCalls));
                widgetList.Add(new Widget("296131a8-1037-4010-9521-e869a9c5bd07", WidgetType.OpenItemList,
                    "792e9131-2fc4-4f62-9adc-44a599dc9823", widgetAdditionalData));
            }
            { //Updates
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("DashboardToLoadFromExtendedStorage",
                    "d9f1961d97b24beaaa658a031182" + "13");
                widgetList
                    .Add(new Widget("c5c71216-ce9c-424f-bf8f-c4d2fe84fc19", WidgetType.Dashboard,
                        "d9f1961d97b24beaaa658a031182" +
                        "13", widgetAdditionalData));
            }
            { //Common items
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("CommonItems",
                    GetCommonItemsForServiceView());
                widgetList.Add(new Widget("c99a28ae-2399-4f91-aca5-6218502b9746",
                    WidgetType.CommonFunctions, "792e9131-2fc4-4f62-9adc-44a599dc9825", widgetAdditionalData));
            }
            // Sort order 4; the layout string is a fixed literal of its own.
            views.Add(new WidgetAreaView("", StringHelper.ShortenString(Translation.Service, 254), _username, 4,
                "cAcAAPIWoHfyAHfyAaB38gJ38gOhd/IEAPIAoXfyBQDyAKB38gbyAKF38gcA8gGhd/II8gDyAKF38gkA8gOgd/IKd/ILoHfyDHfyC6F38g3yAPIAoXfyDgDyAKB38g938gugd/IQd/ILoHfyEXfyC6B38hJ38gugd/ITd/IUoHfyFaGgd/IW8gCgd/IXd/ILoXfyGADyAKF38hkA8gChd/IaAPIAoXfyG/IU8hShd/IcAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyIQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iIA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IjAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iUA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/ImAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38igA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IpAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyKgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38isA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IsAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38i4A8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IvAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jEA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IyAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jTyFPIUoXfyHADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iEA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IiAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyIwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iQA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IlAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38icA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IoAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyKQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38ioA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IrAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38i0A8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IuAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jAA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IxAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jMA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/I18gPyA6F38hwA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPSQAaB38j301QKgd/I+oKB38j/yBaB38kDyD6B38kHyD6B38kLyBaF38kMA8gCgd/JEoKB38kV38kagd/JHd/JIoHfySaCgd/JKd/JLoHfyTHfyTaF38iEA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPS0BKB38j30yAOgd/I+oKB38j/yAKB38kDyAKB38kHyFKB38kLyD6F38kMA8gCgd/JEoKB38kV38kagd/JHd/JIoHfySaCgd/JKd/JOoHfyTHfyTaF38iIA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPSQAaB38j3y86B38j6goHfyP/IAoHfyQPIPoHfyQfIFoHfyQvIFoXfyQwDyAKB38kSgoHfyRXfyRqB38kd38kigd/JJoKB38kp38k+gd/JMd/JN8lAOI0xheW91dFZlcnNpb24ACkxheW91dE1vZGULVGFibGVMYXlvdXQSRG9jdW1lbnRQcm9wZXJ0aWVzFFN0YWNrR3JvdXBQcm9wZXJ0aWVzD0RvY3VtZW50U3BhY2luZxRGbG93TGF5b3V0UHJvcGVydGllcw9GbG93TGF5b3V0SXRlbXMURnJlZUxheW91dFByb3BlcnRpZXMNSXRlbURyYWdTdHlsZQdEZWZhdWx0FUVuYWJsZVN0aWNreVNwbGl0dGVycw9GcmVlTGF5b3V0SXRlbXMbRG9jdW1lbnRBbmltYXRpb25Qcm9wZXJ0aWVzHEFsbG93RHJhZ0Ryb3BXb2JibGVBbmltYXRpb24hQWxsb3dEb2N1bWVudFN0YXRlQ2hhbmdlQW5pbWF0aW9uFUFsbG93U3RhcnR1cEFuaW1hdGlvbhRBbGxvd1Jlc2l6ZUFuaW1hdGlvbgtPcmllbnRhdGlvbghWZXJ0aWNhbCFBbGxvd0RvY3VtZW50Q2FwdGlvbkNvbG9yQmxlbmRpbmcZQ3VzdG9tUmVzaXplWm9uZVRoaWNrbmVzcxlGbG9hdGluZ0RvY3VtZW50Q29udGFpbmVyGkxvYWRpbmdJbmRpY2F0b3JQcm9wZXJ0aWVzGkRvY3VtZW50U2VsZWN0b3JQcm9wZXJ0aWVzF1dpbmRvd3NEaWFsb2dQcm9wZXJ0aWVzBFJvd3MFSXRlbTEGTGVuZ3RoCVVuaXRWYWx1ZQhVbml0VHlwZQRTdGFyBUl0ZW0yBUl0ZW0zBUl0ZW00BUl0ZW01BUl0ZW02BUl0ZW03BUl0ZW04BUl0ZW05Bkl0ZW0xMAZJdGVtMTEGSXRlbTEyBkl0ZW0xMwZJdGVtMTQGSXRlbTE1Bkl0ZW0xNgZJdGVtMTcGSXRlbTE4Bkl0ZW0xOQZJdGVtMjAHQ29sdW1ucwVJdGVtcwpQYXJlbnROYW1lEFRhYmxlTGF5b3V0R3JvdXAOU3RhY2tHcm91cE5hbWUFSW5kZXgLV2luZG93U3RhdGUGTm9ybWFsBVdpZHRoBkhlaWdodAlNYXhpbWl6ZWQIUm93SW5kZXgLQ29sdW1uSW5kZXgHUm93U3BhbgpDb2x1bW5TcGFuClByb3BlcnRpZXMKSXNGbG9hdGluZwhMb2NhdGlvbgxAMSxYPTBAMSxZPTAEU2l6ZRpANCxXaWR0aD0xNjA0QDMsSGVpZ2h0PTk2OAhJc0FjdGl2ZQROYW1lJDI5NjEzMWE4LTEwMzctNDAxMC05NTIxLWU4NjlhOWM1YmQwNwhUeXBlTmFtZQhEb2N1bWVudCRjNWM3MTIxNi1jZTljLTQyNGYtYmY4Zi1jNGQyZmU4NGZjMTkkYzk5YTI4YWUtMjM5OS00ZjkxLWFjYTUtNjIxODUwMmI5NzQ2",
                DashboardRefreshRate.Never, widgetList));
        }

        /// <summary>
        /// Fifth default view, sort order 5: open production orders, key suffix 14, and the
        /// production shortcuts.
        /// </summary>
        private void CreateDefaultProductionView(List<WidgetAreaView> views){
            var widgetList = new List<Widget>();
            { //Open production orders
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("OpenItemType",
                    Convert.ToInt32(OpenItemListType.ProductionOrders));
                widgetList.Add(new Widget("cdd192dc-2acf-4259-9150-0ee5c8599ea1", WidgetType.OpenItemList,
                    "792e9131-2fc4-4f62-9adc-44a599dc9823", widgetAdditionalData));
            }
            { //Updates
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("DashboardToLoadFromExtendedStorage",
                    "d9f1961d97b24beaaa658a031182" + "14");
                widgetList
                    .Add(new Widget("26f84ff1-385d-4f1d-9872-d4a49f4ae0d6", WidgetType.Dashboard,
                        "d9f1961d97b24beaaa658a031182" +
                        "14", widgetAdditionalData));
            }
            { //Common items
                var widgetAdditionalData = new WidgetAdditionalData();
                widgetAdditionalData.AddOrUpdate("CommonItems",
                    GetCommonItemsForProductionView());
                widgetList.Add(new Widget("64b3dcb8-3a6c-467b-9ba9-fb71d9f4d234",
                    WidgetType.CommonFunctions, "792e9131-2fc4-4f62-9adc-44a599dc9825", widgetAdditionalData));
            }
            // Sort order 5; the layout string is a fixed literal of its own.
            views.Add(new WidgetAreaView("", StringHelper.ShortenString(Translation.Production, 254), _username, 5,
                "cAcAAPIWoHfyAHfyAaB38gJ38gOhd/IEAPIAoXfyBQDyAKB38gbyAKF38gcA8gGhd/II8gDyAKF38gkA8gOgd/IKd/ILoHfyDHfyC6F38g3yAPIAoXfyDgDyAKB38g938gugd/IQd/ILoHfyEXfyC6B38hJ38gugd/ITd/IUoHfyFaGgd/IW8gCgd/IXd/ILoXfyGADyAKF38hkA8gChd/IaAPIAoXfyG/IU8hShd/IcAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyIQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iIA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IjAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iUA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/ImAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38igA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IpAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyKgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38isA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IsAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38i4A8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IvAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jEA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IyAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jTyFPIUoXfyHADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iEA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IiAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyIwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38iQA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IlAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyJgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38icA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IoAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyKQDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38ioA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IrAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLADyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38i0A8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IuAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyLwDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jAA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/IxAPIBoXfyHQDyAqB38h6qAAAAAAAA8D+gd/Ifd/IgoXfyMgDyAaF38h0A8gKgd/IeqgAAAAAAAPA/oHfyH3fyIKF38jMA8gGhd/IdAPICoHfyHqoAAAAAAADwP6B38h938iChd/I18gPyA6F38hwA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPRtBKB38j307QOgd/I+oKB38j/yAKB38kDyAKB38kHyFKB38kLyD6F38kMA8gCgd/JEoKB38kV38kagd/JHd/JIoHfySaCgd/JKd/JLoHfyTHfyTaF38iEA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPSQAaB38j30yAKgd/I+oKB38j/yBaB38kDyD6B38kHyD6B38kLyBaF38kMA8gCgd/JEoKB38kV38kagd/JHd/JIoHfySaCgd/JKd/JOoHfyTHfyTaF38iIA8hKgd/I2d/I3oHfyOACgd/I58gCgd/I6d/I7oHfyPPSQAaB38j3y86B38j6goHfyP/IAoHfyQPIPoHfyQfIFoHfyQvIFoXfyQwDyAKB38kSgoHfyRXfyRqB38kd38kigd/JJoKB38kp38k+gd/JMd/JN8lAOI0xheW91dFZlcnNpb24ACkxheW91dE1vZGULVGFibGVMYXlvdXQSRG9jdW1lbnRQcm9wZXJ0aWVzFFN0YWNrR3JvdXBQcm9wZXJ0aWVzD0RvY3VtZW50U3BhY2luZxRGbG93TGF5b3V0UHJvcGVydGllcw9GbG93TGF5b3V0SXRlbXMURnJlZUxheW91dFByb3BlcnRpZXMNSXRlbURyYWdTdHlsZQdEZWZhdWx0FUVuYWJsZVN0aWNreVNwbGl0dGVycw9GcmVlTGF5b3V0SXRlbXMbRG9jdW1lbnRBbmltYXRpb25Qcm9wZXJ0aWVzHEFsbG93RHJhZ0Ryb3BXb2JibGVBbmltYXRpb24hQWxsb3dEb2N1bWVudFN0YXRlQ2hhbmdlQW5pbWF0aW9uFUFsbG93U3RhcnR1cEFuaW1hdGlvbhRBbGxvd1Jlc2l6ZUFuaW1hdGlvbgtPcmllbnRhdGlvbghWZXJ0aWNhbCFBbGxvd0RvY3VtZW50Q2FwdGlvbkNvbG9yQmxlbmRpbmcZQ3VzdG9tUmVzaXplWm9uZVRoaWNrbmVzcxlGbG9hdGluZ0RvY3VtZW50Q29udGFpbmVyGkxvYWRpbmdJbmRpY2F0b3JQcm9wZXJ0aWVzGkRvY3VtZW50U2VsZWN0b3JQcm9wZXJ0aWVzF1dpbmRvd3NEaWFsb2dQcm9wZXJ0aWVzBFJvd3MFSXRlbTEGTGVuZ3RoCVVuaXRWYWx1ZQhVbml0VHlwZQRTdGFyBUl0ZW0yBUl0ZW0zBUl0ZW00BUl0ZW01BUl0ZW02BUl0ZW03BUl0ZW04BUl0ZW05Bkl0ZW0xMAZJdGVtMTEGSXRlbTEyBkl0ZW0xMwZJdGVtMTQGSXRlbTE1Bkl0ZW0xNgZJdGVtMTcGSXRlbTE4Bkl0ZW0xOQZJdGVtMjAHQ29sdW1ucwVJdGVtcwpQYXJlbnROYW1lEFRhYmxlTGF5b3V0R3JvdXAOU3RhY2tHcm91cE5hbWUFSW5kZXgLV2luZG93U3RhdGUGTm9ybWFsBVdpZHRoBkhlaWdodAlNYXhpbWl6ZWQIUm93SW5kZXgLQ29sdW1uSW5kZXgHUm93U3BhbgpDb2x1bW5TcGFuClByb3BlcnRpZXMKSXNGbG9hdGluZwhMb2NhdGlvbgxAMSxYPTBAMSxZPTAEU2l6ZRpANCxXaWR0aD0xNjA0QDMsSGVpZ2h0PTk2OAhJc0FjdGl2ZQROYW1lJDI2Zjg0ZmYxLTM4NWQtNGYxZC05ODcyLWQ0YTQ5ZjRhZTBkNghUeXBlTmFtZQhEb2N1bWVudCRjZGQxOTJkYy0yYWNmLTQyNTktOTE1MC0wZWU1Yzg1OTllYTEkNjRiM2RjYjgtM2E2Yy00NjdiLTliYTktZmI3MWQ5ZjRkMjM0",
                DashboardRefreshRate.Never, widgetList));
        }

        /// <summary>
        /// Values start at 1, so default(SaveAndUpdateType), which is 0, is not a member and would
        /// reach the throwing default branches in Save and UpdateView.
        /// </summary>
        internal enum SaveAndUpdateType{
            Add = 1,
            Update = 2,
            Delete = 3
        }

        /// <summary>
        /// One unit of work for Save: a view, what to do with it, whether its header and layout
        /// need rewriting, and an ordered list of actions for its widgets.
        /// </summary>
        internal class SaveWidgetAreaIntent{
            public WidgetAreaView View { get; set; }
            public SaveAndUpdateType Intent { get; set; }
            /// <summary>
            /// Read only by UpdateView; set from the Equals comparison for existing views.
            /// </summary>
            public bool UpdateWidget { get; set; }
            /// <summary>
            /// A list of pairs, not a dictionary, so insertion order is kept and decides the order
            /// UpdateView applies the actions in; the action comes first as the key.
            /// </summary>
            public List<KeyValuePair<SaveAndUpdateType, Widget>> Widgets { get; }

            public SaveWidgetAreaIntent(WidgetAreaView view, SaveAndUpdateType intent, bool updateWidget){
                View = view;
                Intent = intent;
                UpdateWidget = updateWidget;
                Widgets = new List<KeyValuePair<SaveAndUpdateType, Widget>>();
            }

            /// <summary>
            /// Appends the widget with its action; nothing stops the same widget being added twice.
            /// </summary>
            public void AddWidget(Widget widget, SaveAndUpdateType intent){
                Widgets.Add(new KeyValuePair<SaveAndUpdateType, Widget>(intent, widget));
            }
        }
    }
}
