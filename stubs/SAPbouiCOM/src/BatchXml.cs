// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): reads the batch XML the add-on sends
// (Application/forms/action/form with data sources, items, specifics, columns, valid values;
// Application/Menus/action/Menu) and applies it to the in-memory forms and menus. Failures are
// reported as <error> elements in the result, as GetLastBatchResults returns them.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;

namespace SAPbouiCOM
{
    /// <summary>
    /// Actions turns each collection into pairs of an action type and an element, so elements
    /// placed directly under a collection count as "add", and Apply, ApplyForm, ApplyMenu,
    /// ApplyItem and AddValidValues all walk their children through it. Apply handles every form
    /// before any menu, each in its own try block, so one failing element adds an error and the
    /// rest still run. Attributes that are absent or fail to parse leave the existing value
    /// unchanged. FormToXml writes a form back in the same shape that ApplyForm reads, so its
    /// output can be fed back through Apply.
    /// </summary>
    internal static class BatchXml
    {
        public static string Attr(XmlElement e, params string[] names)
        {
            foreach (string n in names)
            {
                if (e.HasAttribute(n)) return e.GetAttribute(n);
                foreach (XmlAttribute a in e.Attributes)
                {
                    if (string.Equals(a.Name.Trim(), n, StringComparison.OrdinalIgnoreCase)) return a.Value;
                }
            }

            return null;
        }

        private static int? Int(XmlElement e, params string[] names)
        {
            string v = Attr(e, names);
            return int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : (int?)null;
        }

        private static bool? Bool(XmlElement e, params string[] names)
        {
            string v = Attr(e, names);
            if (v == null) return null;
            return v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase) || v == "-1";
        }

        private static XmlDocument Load(string xml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml.TrimStart('\uFEFF'));
            return doc;
        }

        public static XmlElement FirstForm(string xml)
        {
            return Load(xml).GetElementsByTagName("form").Cast<XmlElement>().FirstOrDefault();
        }

        /// <summary>Children of e's child "name" that sit under an action of the given type (or directly under it).</summary>
        private static System.Collections.Generic.IEnumerable<(string action, XmlElement el)> Actions(XmlElement parent, string collection, string element)
        {
            XmlElement coll = parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => string.Equals(x.Name, collection, StringComparison.OrdinalIgnoreCase));
            if (coll == null) yield break;
            foreach (XmlElement child in coll.ChildNodes.OfType<XmlElement>())
            {
                if (child.Name == "action")
                {
                    string type = child.GetAttribute("type");
                    foreach (XmlElement e in child.ChildNodes.OfType<XmlElement>().Where(x => string.Equals(x.Name, element, StringComparison.OrdinalIgnoreCase)))
                    {
                        yield return (type, e);
                    }
                }
                else if (string.Equals(child.Name, element, StringComparison.OrdinalIgnoreCase))
                {
                    yield return ("add", child);
                }
            }
        }

        public static string Apply(Application app, string xml)
        {
            var errors = new StringBuilder();
            XmlDocument doc;
            try
            {
                doc = Load(xml);
            }
            catch (XmlException e)
            {
                return "<result><errors><error code=\"-1\" descr=\"" + Esc(e.Message) + "\"/></errors></result>";
            }

            XmlElement root = doc.DocumentElement;
            foreach (var (action, formEl) in Actions(root, "forms", "form"))
            {
                try
                {
                    string uid = Attr(formEl, "uid", "UniqueID");
                    Form form = app.Forms.Find(uid);
                    if (action == "add" || form == null)
                    {
                        if (form != null) throw Error.Com("Form - Already exists [" + uid + "]");
                        form = app.Forms.AddEx(new FormCreationParams { UniqueID = uid, FormType = Attr(formEl, "FormType", "type") ?? "" });
                    }

                    if (action == "delete")
                    {
                        form.Close();
                        continue;
                    }

                    ApplyForm(app, form, formEl);
                }
                catch (Exception e)
                {
                    errors.Append("<error code=\"-1\" descr=\"" + Esc(e.Message) + "\"/>");
                }
            }

            foreach (var (action, menuEl) in Actions(root, "Menus", "Menu"))
            {
                try
                {
                    ApplyMenu(app, action, menuEl, null);
                }
                catch (Exception e)
                {
                    errors.Append("<error code=\"-1\" descr=\"" + Esc(e.Message) + "\"/>");
                }
            }

            return errors.Length == 0 ? "<result/>" : "<result><errors>" + errors + "</errors></result>";
        }

        private static void ApplyMenu(Application app, string action, XmlElement e, string fatherFromNesting)
        {
            string uid = Attr(e, "UniqueID");
            if (action == "remove" || action == "delete")
            {
                if (app.Menus.Exists(uid)) app.Menus.RemoveEx(uid);
                return;
            }

            string father = Attr(e, "FatherUID") ?? fatherFromNesting;
            if (!app.Menus.Exists(uid))
            {
                Menus parent = string.IsNullOrEmpty(father) ? app.Menus : app.Menus.Item(father).SubMenus;
                parent.AddEx(new MenuCreationParams
                {
                    UniqueID = uid, String = Attr(e, "String") ?? "", Type = (BoMenuType)(Int(e, "Type") ?? (int)BoMenuType.mt_STRING),
                    Position = Int(e, "Position") ?? -1, Enabled = Bool(e, "Enabled") ?? true, Checked = Bool(e, "Checked") ?? false,
                    Image = Attr(e, "Image") ?? "",
                });
            }

            foreach (var (a, sub) in Actions(e, "Menus", "Menu")) ApplyMenu(app, a, sub, uid);
        }

        public static void ApplyForm(Application app, Form form, XmlElement e)
        {
            if (Attr(e, "title") is string title) form.Title = title;
            if (Int(e, "left") is int left) form.Left = left;
            if (Int(e, "top") is int top) form.Top = top;
            if (Int(e, "width") is int width) form.Width = width;
            if (Int(e, "height") is int height) form.Height = height;
            if (Int(e, "client_width") is int cw) form.ClientWidth = cw;
            if (Int(e, "client_height") is int ch) form.ClientHeight = ch;
            if (Int(e, "pane") is int pane) form.PaneLevel = pane;
            if (Int(e, "mode") is int mode) form.Mode = (BoFormMode)mode;
            if (Attr(e, "default_button") is string db) form.DefButton = db;
            if (Bool(e, "AutoManaged") is bool am) form.AutoManaged = am;
            if (Attr(e, "ObjectType") is string ot) form.BusinessObject.Type = ot;
            if (Attr(e, "BrowseBy") is string bb) form.DataBrowser.BrowseBy = bb;

            XmlElement ds = e.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == "datasources");
            if (ds != null)
            {
                foreach (var (_, d) in Actions(ds, "dbdatasources", "datasource")) form.DataSources.DBDataSources.Add(Attr(d, "tablename"));
                foreach (var (_, d) in Actions(ds, "userdatasources", "datasource"))
                {
                    string uid = Attr(d, "uid");
                    if (form.DataSources.UserDataSources.Find(uid) == null)
                    {
                        form.DataSources.UserDataSources.Add(uid, (BoDataType)(Int(d, "type") ?? (int)BoDataType.dt_SHORT_TEXT), Int(d, "size") ?? 0);
                    }
                }

                foreach (var (_, d) in Actions(ds, "DataTables", "DataTable"))
                {
                    DataTable table = form.DataSources.DataTables.Find(Attr(d, "Uid", "uid")) ?? form.DataSources.DataTables.Add(Attr(d, "Uid", "uid"));
                    foreach (XmlElement c in d.GetElementsByTagName("Column"))
                    {
                        if (table.Columns.Find(Attr(c, "Uid", "uid")) == null)
                        {
                            table.Columns.Add(Attr(c, "Uid", "uid"), (BoFieldsType)(Int(c, "Type") ?? 1), Int(c, "MaxLength") ?? 0);
                        }
                    }

                    XmlElement query = d.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == "Query");
                    if (query != null && query.InnerText.Trim().Length > 0) table.ExecuteQuery(query.InnerText);
                }
            }

            foreach (var (_, c) in Actions(e, "ChooseFromListCollection", "ChooseFromList"))
            {
                form.ChooseFromLists.Add(new ChooseFromListCreationParams
                {
                    UniqueID = Attr(c, "UniqueID"), ObjectType = Attr(c, "ObjectType") ?? "", MultiSelection = Bool(c, "MultiSelection") ?? false,
                });
            }

            foreach (var (action, itemEl) in Actions(e, "items", "item"))
            {
                if (action == "group") continue;
                string uid = Attr(itemEl, "uid");
                Item item = form.Items.Find(uid);
                if (action == "delete" || action == "remove")
                {
                    if (item != null) form.Items.Remove(uid);
                    continue;
                }

                if (item == null) item = form.Items.Add(uid, (BoFormItemTypes)(Int(itemEl, "type") ?? (int)BoFormItemTypes.it_STATIC));
                ApplyItem(form, item, itemEl);
            }

            if (Bool(e, "visible") == true) form.Visible = true;
        }

        private static void ApplyItem(Form form, Item item, XmlElement e)
        {
            if (Int(e, "left") is int left) item.Left = left;
            if (Int(e, "top") is int top) item.Top = top;
            if (Int(e, "width") is int width) item.Width = width;
            if (Int(e, "height") is int height) item.Height = height;
            if (Bool(e, "visible") is bool visible) item.Visible = visible;
            if (Bool(e, "enabled") is bool enabled) item.Enabled = enabled;
            if (Int(e, "from_pane") is int fp) item.FromPane = fp;
            if (Int(e, "to_pane") is int tp) item.ToPane = tp;
            if (Bool(e, "disp_desc") is bool dd) item.DisplayDesc = dd;
            if (Bool(e, "right_just") is bool rj) item.RightJustified = rj;
            if (Attr(e, "description") is string desc) item.Description = desc;
            if (Attr(e, "linkto") is string link) item.LinkTo = link;
            if (Int(e, "forecolor") is int fc) item.ForeColor = fc;
            if (Int(e, "backcolor") is int bc) item.BackColor = bc;
            if (Int(e, "text_style") is int ts) item.TextStyle = ts;
            if (Int(e, "font_size") is int fs) item.FontSize = fs;
            if (Bool(e, "AffectsFormMode") is bool afm) item.AffectsFormMode = afm;

            XmlElement s = e.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == "specific");
            if (s == null) return;
            object spec = item.Specific;
            string caption = Attr(s, "caption");
            XmlElement bind = s.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == "databind");
            if (spec is ItemSpecific specific && bind != null && Bool(bind, "databound") == true)
            {
                if (Bool(bind, "datatable") == true) specific.DataBind.Bind(Attr(bind, "table") ?? "", Attr(bind, "alias") ?? "");
                else specific.DataBind.SetBound(true, Attr(bind, "table") ?? "", Attr(bind, "alias") ?? "");
            }

            switch (spec)
            {
                case StaticText st when caption != null: st.Caption = caption; break;
                case Button b:
                    if (caption != null) b.Caption = caption;
                    if (Attr(s, "image") is string img) { b.Image = img; b.Type = BoButtonTypes.bt_Image; }
                    if (Attr(s, "ChooseFromListUID") is string bcfl) b.ChooseFromListUID = bcfl;
                    break;
                case CheckBox cb:
                    if (caption != null) cb.Caption = caption;
                    if (Attr(s, "val_on") is string on) cb.ValOn = on;
                    if (Attr(s, "val_off") is string off) cb.ValOff = off;
                    break;
                case Folder f:
                    if (caption != null) f.Caption = caption;
                    if (Int(s, "pane") is int pane) f.Pane = pane;
                    break;
                case OptionBtn o:
                    if (caption != null) o.Caption = caption;
                    if (Attr(s, "val_on") is string oon) o.ValOn = oon;
                    if (Attr(s, "val_off") is string ooff) o.ValOff = ooff;
                    break;
                case ButtonCombo bco when caption != null: bco.Caption = caption; break;
                case PictureBox pb when Attr(s, "Picture") is string pic: pb.Picture = pic; break;
                case EditText et:
                    if (Attr(s, "ChooseFromListUID") is string cfl) et.ChooseFromListUID = cfl;
                    if (Attr(s, "ChooseFromListAlias") is string cfla) et.ChooseFromListAlias = cfla;
                    if (Bool(s, "IsPassword") is bool pw) et.IsPassword = pw;
                    break;
                case LinkedButton lb:
                    if (Int(s, "linkedObject") is int lo) lb.LinkedObject = (BoLinkedObject)lo;
                    if (Attr(s, "LinkedObjectType") is string lot) lb.LinkedObjectType = lot;
                    break;
                case Grid g:
                    if (Int(s, "SelectionMode") is int gsm) g.SelectionMode = (BoMatrixSelect)gsm;
                    if (Attr(s, "DataTable") is string dtUid && dtUid.Length > 0) g.DataTable = form.DataSources.DataTables.Item(dtUid);
                    foreach (var (_, gc) in Actions(s, "GridColumns", "GridColumn"))
                    {
                        IGridColumn column = g.Columns.Item(Attr(gc, "UniqueID"));
                        if (Int(gc, "Type") is int gct && gct != (int)column.Type) column = SetGridColumnType(g, column, (BoGridColumnType)gct);
                        if (Attr(gc, "Title") is string gtitle) column.TitleObject.Caption = gtitle;
                        if (Attr(gc, "Description") is string gdesc) column.Description = gdesc;
                        if (Int(gc, "Width") is int gw) column.Width = gw;
                        if (Bool(gc, "Editable") is bool ge) column.Editable = ge;
                        if (Bool(gc, "Visible") is bool gv) column.Visible = gv;
                        if (Bool(gc, "RightJustified") is bool grj) column.RightJustified = grj;
                        if (column is ComboBoxColumn combo) AddValidValues(combo.ValidValues, gc);
                    }

                    break;
                case Matrix m:
                    if (Int(s, "SelectionMode") is int msm) m.SelectionMode = (BoMatrixSelect)msm;
                    if (Int(s, "layout") is int lay) m.Layout = (BoMatrixLayoutType)lay;
                    foreach (var (action, colEl) in Actions(s, "columns", "column"))
                    {
                        string uid = Attr(colEl, "uid");
                        Column col = m.Columns.List.FirstOrDefault(c => c.UniqueID == uid)
                                     ?? m.Columns.Add(uid, (BoFormItemTypes)(Int(colEl, "type") ?? (int)BoFormItemTypes.it_EDIT));
                        ApplyColumn(col, colEl);
                    }

                    break;
            }

            ValidValues values = (spec as ComboBox)?.ValidValues ?? (spec as ButtonCombo)?.ValidValues ?? (spec as PaneComboBox)?.ValidValues;
            if (values != null) AddValidValues(values, s);
        }

        private static IGridColumn SetGridColumnType(Grid g, IGridColumn column, BoGridColumnType type)
        {
            column.Type = type;
            return g.Columns.Item(column.UniqueID);
        }

        private static void ApplyColumn(Column col, XmlElement e)
        {
            if (Attr(e, "title") is string title) col.TitleObject.Caption = title;
            if (Attr(e, "description") is string desc) col.Description = desc;
            if (Bool(e, "visible") is bool v) col.Visible = v;
            if (Bool(e, "AffectsFormMode") is bool afm) col.AffectsFormMode = afm;
            if (Int(e, "width") is int w) col.Width = w;
            if (Bool(e, "disp_desc") is bool dd) col.DisplayDesc = dd;
            if (Bool(e, "editable") is bool ed) col.Editable = ed;
            if (Bool(e, "right_just") is bool rj) col.RightJustified = rj;
            if (Attr(e, "val_on") is string on) col.ValOn = on;
            if (Attr(e, "val_off") is string off) col.ValOff = off;
            XmlElement bind = e.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == "databind");
            if (bind != null && Bool(bind, "datatable") == true) col.DataBind.Bind(Attr(bind, "table") ?? "", Attr(bind, "alias") ?? "");
            else if (bind != null) col.DataBind.SetBound(Bool(bind, "databound") == true, Attr(bind, "table") ?? "", Attr(bind, "alias") ?? "");
            XmlElement ext = e.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == "ExtendedObject");
            if (ext != null && Int(ext, "linkedObject") is int lo) ((LinkedButton)col.ExtendedObject).LinkedObject = (BoLinkedObject)lo;
            AddValidValues(col.ValidValues, e);
        }

        private static void AddValidValues(ValidValues values, XmlElement parent)
        {
            foreach (var (action, v) in Actions(parent, "ValidValues", "ValidValue"))
            {
                string value = Attr(v, "value");
                if (action == "delete" || action == "remove")
                {
                    values.Remove(value);
                    continue;
                }

                if (values.Find(value, BoSearchKey.psk_ByValue) == null) values.Add(value, Attr(v, "description") ?? "");
            }
        }

        private static string Esc(string s) { return System.Security.SecurityElement.Escape(s ?? ""); }

        /// <summary>The form as batch XML, in the form this reader takes: everything ApplyForm reads comes back.</summary>
        public static string FormToXml(Form f)
        {
            var sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"UTF-16\"?><Application><forms><action type=\"add\">");
            sb.AppendFormat("<form appformnumber=\"{0}\" FormType=\"{0}\" type=\"{1}\" uid=\"{2}\" title=\"{3}\" visible=\"{4}\" left=\"{5}\" top=\"{6}\" width=\"{7}\" height=\"{8}\" client_width=\"{9}\" client_height=\"{10}\" pane=\"{11}\" mode=\"{12}\" default_button=\"{13}\" AutoManaged=\"{14}\" ObjectType=\"{15}\" BrowseBy=\"{16}\">",
                Esc(f.TypeEx), f.BorderStyle == BoFormBorderStyle.fbs_Fixed ? 0 : (int)f.BorderStyle, Esc(f.UniqueID), Esc(f.Title), f.Visible ? 1 : 0,
                f.Left, f.Top, f.Width, f.Height, f.ClientWidth, f.ClientHeight, f.PaneLevel, (int)f.Mode, Esc(f.DefButton),
                f.AutoManaged ? 1 : 0, Esc(f.BusinessObject.Type), Esc(f.DataBrowser.BrowseBy));
            sb.Append("<datasources><dbdatasources><action type=\"add\">");
            foreach (DBDataSource d in f.DataSources.DBDataSources) sb.AppendFormat("<datasource tablename=\"{0}\"/>", Esc(d.TableName));
            sb.Append("</action></dbdatasources><userdatasources><action type=\"add\">");
            foreach (UserDataSource u in f.DataSources.UserDataSources) sb.AppendFormat("<datasource uid=\"{0}\" type=\"{1}\" size=\"{2}\"/>", Esc(u.UID), (int)u.DataType, u.Length);
            sb.Append("</action></userdatasources><DataTables><action type=\"add\">");
            foreach (DataTable t in f.DataSources.DataTables) sb.Append(t.GetSchema());
            sb.Append("</action></DataTables></datasources><ChooseFromListCollection><action type=\"add\">");
            foreach (ChooseFromList c in f.ChooseFromLists)
            {
                sb.AppendFormat("<ChooseFromList UniqueID=\"{0}\" ObjectType=\"{1}\" MultiSelection=\"{2}\"/>", Esc(c.UniqueID), Esc(c.ObjectType), c.MultiSelection ? 1 : 0);
            }

            sb.Append("</action></ChooseFromListCollection><Menus/><items><action type=\"add\">");
            foreach (Item i in f.Items)
            {
                sb.AppendFormat("<item uid=\"{0}\" type=\"{1}\" left=\"{2}\" top=\"{3}\" width=\"{4}\" height=\"{5}\" visible=\"{6}\" enabled=\"{7}\" from_pane=\"{8}\" to_pane=\"{9}\" linkto=\"{10}\" description=\"{11}\"",
                    Esc(i.UniqueID), (int)i.Type, i.Left, i.Top, i.Width, i.Height, i.Visible ? 1 : 0, i.Enabled ? 1 : 0, i.FromPane, i.ToPane, Esc(i.LinkTo), Esc(i.Description));
                sb.AppendFormat(" disp_desc=\"{0}\" right_just=\"{1}\" forecolor=\"{2}\" backcolor=\"{3}\" text_style=\"{4}\" font_size=\"{5}\" AffectsFormMode=\"{6}\"><AutoManagedAttribute/>",
                    i.DisplayDesc ? 1 : 0, i.RightJustified ? 1 : 0, i.ForeColor, i.BackColor, i.TextStyle, i.FontSize, i.AffectsFormMode ? 1 : 0);
                sb.Append("<specific");
                switch (i.Specific)
                {
                    case StaticText st: sb.AppendFormat(" caption=\"{0}\"", Esc(st.Caption)); break;
                    case Button b:
                        sb.AppendFormat(" caption=\"{0}\" ChooseFromListUID=\"{1}\"", Esc(b.Caption), Esc(b.ChooseFromListUID));
                        if (b.Type == BoButtonTypes.bt_Image) sb.AppendFormat(" image=\"{0}\"", Esc(b.Image));
                        break;
                    case Folder fo: sb.AppendFormat(" caption=\"{0}\" pane=\"{1}\"", Esc(fo.Caption), fo.Pane); break;
                    case CheckBox cb: sb.AppendFormat(" caption=\"{0}\" val_on=\"{1}\" val_off=\"{2}\"", Esc(cb.Caption), Esc(cb.ValOn), Esc(cb.ValOff)); break;
                    case OptionBtn o: sb.AppendFormat(" caption=\"{0}\" val_on=\"{1}\" val_off=\"{2}\"", Esc(o.Caption), Esc(o.ValOn), Esc(o.ValOff)); break;
                    case ButtonCombo bc: sb.AppendFormat(" caption=\"{0}\"", Esc(bc.Caption)); break;
                    case PictureBox pb: sb.AppendFormat(" Picture=\"{0}\"", Esc(pb.Picture)); break;
                    case EditText et:
                        sb.AppendFormat(" ChooseFromListUID=\"{0}\" ChooseFromListAlias=\"{1}\" IsPassword=\"{2}\"", Esc(et.ChooseFromListUID), Esc(et.ChooseFromListAlias), et.IsPassword ? 1 : 0);
                        break;
                    case LinkedButton lb: sb.AppendFormat(" linkedObject=\"{0}\" LinkedObjectType=\"{1}\"", (int)lb.LinkedObject, Esc(lb.LinkedObjectType)); break;
                    case Grid g:
                        sb.AppendFormat(" SelectionMode=\"{0}\"", (int)g.SelectionMode);
                        if (g.DataTable != null) sb.AppendFormat(" DataTable=\"{0}\"", Esc(g.DataTable.UniqueID));
                        break;
                    case Matrix m: sb.AppendFormat(" SelectionMode=\"{0}\" layout=\"{1}\"", (int)m.SelectionMode, (int)m.Layout); break;
                }

                sb.Append(">");
                if (i.Specific is ItemSpecific s && s.DataBind.DataBound && !(s is Grid) && !(s is Matrix))
                {
                    sb.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\" datatable=\"{2}\"/>", Esc(s.DataBind.TableName), Esc(s.DataBind.Alias), s.DataBind.ToDataTable ? 1 : 0);
                }

                if (i.Specific is Matrix mx)
                {
                    sb.Append("<columns><action type=\"add\">");
                    foreach (Column c in mx.Columns)
                    {
                        sb.AppendFormat("<column uid=\"{0}\" type=\"{1}\" title=\"{2}\" description=\"{3}\" width=\"{4}\" editable=\"{5}\" visible=\"{6}\" disp_desc=\"{7}\" right_just=\"{8}\" AffectsFormMode=\"{9}\" val_on=\"{10}\" val_off=\"{11}\">",
                            Esc(c.UniqueID), (int)c.Type, Esc(c.TitleObject.Caption), Esc(c.Description), c.Width, c.Editable ? 1 : 0, c.Visible ? 1 : 0,
                            c.DisplayDesc ? 1 : 0, c.RightJustified ? 1 : 0, c.AffectsFormMode ? 1 : 0, Esc(c.ValOn), Esc(c.ValOff));
                        sb.AppendFormat("<databind databound=\"{0}\" table=\"{1}\" alias=\"{2}\" datatable=\"{3}\"/>", c.DataBind.DataBound ? 1 : 0, Esc(c.DataBind.TableName), Esc(c.DataBind.Alias), c.DataBind.ToDataTable ? 1 : 0);
                        if (c.Type == BoFormItemTypes.it_LINKED_BUTTON) sb.AppendFormat("<ExtendedObject linkedObject=\"{0}\"/>", (int)((LinkedButton)c.ExtendedObject).LinkedObject);
                        AppendValidValues(sb, c.ValidValues);
                        sb.Append("</column>");
                    }

                    sb.Append("</action></columns>");
                }

                if (i.Specific is Grid grid && grid.DataTable != null)
                {
                    sb.Append("<GridColumns>");
                    foreach (IGridColumn c in grid.Columns)
                    {
                        sb.AppendFormat("<GridColumn UniqueID=\"{0}\" Type=\"{1}\" Title=\"{2}\" Description=\"{3}\" Width=\"{4}\" Editable=\"{5}\" Visible=\"{6}\" RightJustified=\"{7}\">",
                            Esc(c.UniqueID), (int)c.Type, Esc(c.TitleObject.Caption), Esc(c.Description), c.Width, c.Editable ? 1 : 0, c.Visible ? 1 : 0, c.RightJustified ? 1 : 0);
                        AppendValidValues(sb, (c as ComboBoxColumn)?.ValidValues);
                        sb.Append("</GridColumn>");
                    }

                    sb.Append("</GridColumns>");
                }

                AppendValidValues(sb, (i.Specific as ComboBox)?.ValidValues ?? (i.Specific as ButtonCombo)?.ValidValues ?? (i.Specific as PaneComboBox)?.ValidValues);
                sb.Append("</specific></item>");
            }

            sb.Append("</action></items></form></action></forms></Application>");
            return sb.ToString();
        }

        private static void AppendValidValues(StringBuilder sb, ValidValues values)
        {
            if (values == null || values.Count == 0) return;
            sb.Append("<ValidValues><action type=\"add\">");
            foreach (ValidValue v in values) sb.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", Esc(v.Value), Esc(v.Description));
            sb.Append("</action></ValidValues>");
        }
    }
}
