// Strongly typed access to Properties/Resources.resx (images; each one a blank placeholder).
namespace B1Dashboard.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Resources()
        {}

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (ReferenceEquals(resourceMan, null))
                    resourceMan = new ResourceManager("B1Dashboard.Properties.Resources", typeof (Resources).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => resourceCulture;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => resourceCulture = value;
        }

        internal static Bitmap ArrowLeft {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("ArrowLeft", resourceCulture);
        }

        internal static Bitmap ArrowRight {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("ArrowRight", resourceCulture);
        }

        internal static Bitmap Gear {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("Gear", resourceCulture);
        }

        internal static Bitmap Tools {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("Tools", resourceCulture);
        }

        internal static Bitmap go_to_UF {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("go_to_UF", resourceCulture);
        }

        internal static Bitmap icon {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon", resourceCulture);
        }

        internal static Bitmap icon_attachment {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_attachment", resourceCulture);
        }

        internal static Bitmap icon_award {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_award", resourceCulture);
        }

        internal static Bitmap icon_barcode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_barcode", resourceCulture);
        }

        internal static Bitmap icon_brand {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_brand", resourceCulture);
        }

        internal static Bitmap icon_businesspartner {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_businesspartner", resourceCulture);
        }

        internal static Bitmap icon_buy {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_buy", resourceCulture);
        }

        internal static Bitmap icon_calculate {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_calculate", resourceCulture);
        }

        internal static Bitmap icon_calendar {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_calendar", resourceCulture);
        }

        internal static Bitmap icon_card {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_card", resourceCulture);
        }

        internal static Bitmap icon_cart {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_cart", resourceCulture);
        }

        internal static Bitmap icon_change {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_change", resourceCulture);
        }

        internal static Bitmap icon_chart {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart", resourceCulture);
        }

        internal static Bitmap icon_chart10 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart10", resourceCulture);
        }

        internal static Bitmap icon_chart11 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart11", resourceCulture);
        }

        internal static Bitmap icon_chart12 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart12", resourceCulture);
        }

        internal static Bitmap icon_chart13 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart13", resourceCulture);
        }

        internal static Bitmap icon_chart2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart2", resourceCulture);
        }

        internal static Bitmap icon_chart3 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart3", resourceCulture);
        }

        internal static Bitmap icon_chart4 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart4", resourceCulture);
        }

        internal static Bitmap icon_chart5 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart5", resourceCulture);
        }

        internal static Bitmap icon_chart6 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart6", resourceCulture);
        }

        internal static Bitmap icon_chart7 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart7", resourceCulture);
        }

        internal static Bitmap icon_chart8 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart8", resourceCulture);
        }

        internal static Bitmap icon_chart9 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart9", resourceCulture);
        }

        internal static Bitmap icon_chart_down {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_chart_down", resourceCulture);
        }

        internal static Bitmap icon_comment {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_comment", resourceCulture);
        }

        internal static Bitmap icon_contact {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_contact", resourceCulture);
        }

        internal static Bitmap icon_contact2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_contact2", resourceCulture);
        }

        internal static Bitmap icon_copy {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_copy", resourceCulture);
        }

        internal static Bitmap icon_copy2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_copy2", resourceCulture);
        }

        internal static Bitmap icon_copy3 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_copy3", resourceCulture);
        }

        internal static Bitmap icon_costanalysis {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_costanalysis", resourceCulture);
        }

        internal static Bitmap icon_country {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_country", resourceCulture);
        }

        internal static Bitmap icon_cube {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_cube", resourceCulture);
        }

        internal static Bitmap icon_currency {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_currency", resourceCulture);
        }

        internal static Bitmap icon_currency2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_currency2", resourceCulture);
        }

        internal static Bitmap icon_delete {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_delete", resourceCulture);
        }

        internal static Bitmap icon_delete2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_delete2", resourceCulture);
        }

        internal static Bitmap icon_delivery {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_delivery", resourceCulture);
        }

        internal static Bitmap icon_department {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_department", resourceCulture);
        }

        internal static Bitmap icon_document {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_document", resourceCulture);
        }

        internal static Bitmap icon_documentmap {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_documentmap", resourceCulture);
        }

        internal static Bitmap icon_employee {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_employee", resourceCulture);
        }

        internal static Bitmap icon_file {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_file", resourceCulture);
        }

        internal static Bitmap icon_formula {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_formula", resourceCulture);
        }

        internal static Bitmap icon_gantt {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_gantt", resourceCulture);
        }

        internal static Bitmap icon_gear {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_gear", resourceCulture);
        }

        internal static Bitmap icon_gear2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_gear2", resourceCulture);
        }

        internal static Bitmap icon_hands {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_hands", resourceCulture);
        }

        internal static Bitmap icon_help {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_help", resourceCulture);
        }

        internal static Bitmap icon_history {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_history", resourceCulture);
        }

        internal static Bitmap icon_info {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_info", resourceCulture);
        }

        internal static Bitmap icon_insertcomment {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_insertcomment", resourceCulture);
        }

        internal static Bitmap icon_kpi {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_kpi", resourceCulture);
        }

        internal static Bitmap icon_mail {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_mail", resourceCulture);
        }

        internal static Bitmap icon_mail2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_mail2", resourceCulture);
        }

        internal static Bitmap icon_mail3 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_mail3", resourceCulture);
        }

        internal static Bitmap icon_mailmerge {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_mailmerge", resourceCulture);
        }

        internal static Bitmap icon_map {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_map", resourceCulture);
        }

        internal static Bitmap icon_message {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_message", resourceCulture);
        }

        internal static Bitmap icon_navigation {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_navigation", resourceCulture);
        }

        internal static Bitmap icon_newcontact {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_newcontact", resourceCulture);
        }

        internal static Bitmap icon_newproduct {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_newproduct", resourceCulture);
        }

        internal static Bitmap icon_newsales {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_newsales", resourceCulture);
        }

        internal static Bitmap icon_newtask {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_newtask", resourceCulture);
        }

        internal static Bitmap icon_newtask2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_newtask2", resourceCulture);
        }

        internal static Bitmap icon_note {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_note", resourceCulture);
        }

        internal static Bitmap icon_notes {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_notes", resourceCulture);
        }

        internal static Bitmap icon_notes2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_notes2", resourceCulture);
        }

        internal static Bitmap icon_order {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_order", resourceCulture);
        }

        internal static Bitmap icon_order2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_order2", resourceCulture);
        }

        internal static Bitmap icon_permission {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_permission", resourceCulture);
        }

        internal static Bitmap icon_person {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_person", resourceCulture);
        }

        internal static Bitmap icon_persondetails {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_persondetails", resourceCulture);
        }

        internal static Bitmap icon_phone {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_phone", resourceCulture);
        }

        internal static Bitmap icon_phone2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_phone2", resourceCulture);
        }

        internal static Bitmap icon_phone3 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_phone3", resourceCulture);
        }

        internal static Bitmap icon_pivot {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_pivot", resourceCulture);
        }

        internal static Bitmap icon_print {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_print", resourceCulture);
        }

        internal static Bitmap icon_product {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_product", resourceCulture);
        }

        internal static Bitmap icon_product2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_product2", resourceCulture);
        }

        internal static Bitmap icon_products {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_products", resourceCulture);
        }

        internal static Bitmap icon_products2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_products2", resourceCulture);
        }

        internal static Bitmap icon_report {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_report", resourceCulture);
        }

        internal static Bitmap icon_report2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_report2", resourceCulture);
        }

        internal static Bitmap icon_rules {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_rules", resourceCulture);
        }

        internal static Bitmap icon_sale {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_sale", resourceCulture);
        }

        internal static Bitmap icon_saleitem {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_saleitem", resourceCulture);
        }

        internal static Bitmap icon_sales {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_sales", resourceCulture);
        }

        internal static Bitmap icon_salesanalysis {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_salesanalysis", resourceCulture);
        }

        internal static Bitmap icon_salesreport {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_salesreport", resourceCulture);
        }

        internal static Bitmap icon_schedule {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_schedule", resourceCulture);
        }

        internal static Bitmap icon_schedule2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_schedule2", resourceCulture);
        }

        internal static Bitmap icon_search {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_search", resourceCulture);
        }

        internal static Bitmap icon_settings {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_settings", resourceCulture);
        }

        internal static Bitmap icon_skype {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_skype", resourceCulture);
        }

        internal static Bitmap icon_star {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_star", resourceCulture);
        }

        internal static Bitmap icon_star2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_star2", resourceCulture);
        }

        internal static Bitmap icon_status {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_status", resourceCulture);
        }

        internal static Bitmap icon_status2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_status2", resourceCulture);
        }

        internal static Bitmap icon_suggestion {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_suggestion", resourceCulture);
        }

        internal static Bitmap icon_support {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_support", resourceCulture);
        }

        internal static Bitmap icon_tag {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_tag", resourceCulture);
        }

        internal static Bitmap icon_tag2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_tag2", resourceCulture);
        }

        internal static Bitmap icon_tag3 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_tag3", resourceCulture);
        }

        internal static Bitmap icon_task {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_task", resourceCulture);
        }

        internal static Bitmap icon_task2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_task2", resourceCulture);
        }

        internal static Bitmap icon_task3 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_task3", resourceCulture);
        }

        internal static Bitmap icon_task4 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_task4", resourceCulture);
        }

        internal static Bitmap icon_task5 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_task5", resourceCulture);
        }

        internal static Bitmap icon_text {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_text", resourceCulture);
        }

        internal static Bitmap icon_thumbsup {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_thumbsup", resourceCulture);
        }

        internal static Bitmap icon_time {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_time", resourceCulture);
        }

        internal static Bitmap icon_time2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_time2", resourceCulture);
        }

        internal static Bitmap icon_user {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_user", resourceCulture);
        }

        internal static Bitmap icon_world {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_world", resourceCulture);
        }

        internal static Bitmap icon_youtube {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("icon_youtube", resourceCulture);
        }

        internal static Bitmap mapCustomElementMoon_Image {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("mapCustomElementMoon_Image", resourceCulture);
        }

        internal static Bitmap mapCustomElementSun_Image {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("mapCustomElementSun_Image", resourceCulture);
        }

        internal static Bitmap plus {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("plus", resourceCulture);
        }

        internal static Bitmap refresh {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("refresh", resourceCulture);
        }

        internal static Bitmap reload {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("reload", resourceCulture);
        }

        internal static Bitmap userIconSmall {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Bitmap) ResourceManager.GetObject("userIconSmall", resourceCulture);
        }
    }
}
