/*
 * Builds a catalog of bitmap file paths. Each path joins the add-on resource folder from
 * AddonData.GetAddonResourceFolder, reached through the static import of Addon, with a backslash
 * and an icon_ file name ending in .bmp. The struct holds no instance data, so callers read its
 * static readonly strings directly. The type's static initializer sets all fields together,
 * running the folder lookup once per field in declaration order before the first field value is
 * read. The results then stay fixed for the life of the application domain, and nothing here opens
 * or checks the files.
 */
using static SBO.QuariFen.Addon;



namespace SBO.ID
{
    /// <summary>
    /// Declared as a struct with only static members, so a default or new Icon value carries
    /// nothing and all use goes through the type name, as in Icon.Add.
    /// </summary>
    public struct Icon
    {
        /// <summary>
        /// Each path is plain string concatenation. If the folder value is C:\Res, Add becomes
        /// C:\Res\icon_add.bmp, and a folder value that already ends in a backslash yields two
        /// separators in a row. The backslash is hard-coded, so these paths follow Windows
        /// conventions only.
        /// </summary>
        public static readonly string Add = AddonData.GetAddonResourceFolder() + "\\icon_add.bmp";
        /// <summary>
        /// If GetAddonResourceFolder throws while these initializers run, the runtime wraps the
        /// error in a TypeInitializationException, and every later read of any Icon field fails the
        /// same way for the rest of the application domain.
        /// </summary>
        public static readonly string ArrowDown = AddonData.GetAddonResourceFolder() + "\\icon_arrow_down.bmp";
        public static readonly string ArrowLeft = AddonData.GetAddonResourceFolder() + "\\icon_arrow_left.bmp";
        public static readonly string ArrowRight = AddonData.GetAddonResourceFolder() + "\\icon_arrow_right.bmp";
        public static readonly string ArrowUp = AddonData.GetAddonResourceFolder() + "\\icon_arrow_up.bmp";
        public static readonly string BasketAdd = AddonData.GetAddonResourceFolder() + "\\icon_basket_add.bmp";
        public static readonly string Elderix = AddonData.GetAddonResourceFolder() + "\\icon_Elderix.bmp";
        public static readonly string Calculator = AddonData.GetAddonResourceFolder() + "\\icon_calculator.bmp";
        public static readonly string Calendar = AddonData.GetAddonResourceFolder() + "\\icon_calendar.bmp";
        public static readonly string Cancel = AddonData.GetAddonResourceFolder() + "\\icon_cancel.bmp";
        public static readonly string ChartBar = AddonData.GetAddonResourceFolder() + "\\icon_chart_bar.bmp";
        public static readonly string ChartCurve = AddonData.GetAddonResourceFolder() + "\\icon_chart_curve.bmp";
        public static readonly string ChartOrganisation = AddonData.GetAddonResourceFolder() + "\\icon_chart_organisation.bmp";
        public static readonly string ChartPie = AddonData.GetAddonResourceFolder() + "\\icon_chart_pie.bmp";
        public static readonly string Checkmark = AddonData.GetAddonResourceFolder() + "\\icon_checkmark.bmp";
        /// <summary>
        /// Numbered names such as Checkmark2 and Zoom2 point to separate files whose names add the
        /// digit after the base name, not to alternate paths for the same image.
        /// </summary>
        public static readonly string Checkmark2 = AddonData.GetAddonResourceFolder() + "\\icon_checkmark2.bmp";
        public static readonly string Clock = AddonData.GetAddonResourceFolder() + "\\icon_clock.bmp";
        public static readonly string Clouds = AddonData.GetAddonResourceFolder() + "\\icon_clouds.bmp";
        /// <summary>
        /// With no explicit static constructor, C# lets the runtime run these initializers at any
        /// point before the first field access, so the resource folder must already be obtainable
        /// by then, not only when an icon is first shown.
        /// </summary>
        public static readonly string Cog = AddonData.GetAddonResourceFolder() + "\\icon_cog.bmp";
        public static readonly string Coins = AddonData.GetAddonResourceFolder() + "\\icon_coins.bmp";
        public static readonly string Comment = AddonData.GetAddonResourceFolder() + "\\icon_comment.bmp";
        public static readonly string Computer = AddonData.GetAddonResourceFolder() + "\\icon_computer.bmp";
        public static readonly string Connect = AddonData.GetAddonResourceFolder() + "\\icon_connect.bmp";
        public static readonly string Cross = AddonData.GetAddonResourceFolder() + "\\icon_cross.bmp";
        public static readonly string Date = AddonData.GetAddonResourceFolder() + "\\icon_date.bmp";
        public static readonly string Delete = AddonData.GetAddonResourceFolder() + "\\icon_delete.bmp";
        public static readonly string Disconnect = AddonData.GetAddonResourceFolder() + "\\icon_disconnect.bmp";
        public static readonly string Error = AddonData.GetAddonResourceFolder() + "\\icon_error.bmp";
        public static readonly string Female = AddonData.GetAddonResourceFolder() + "\\icon_female.bmp";
        /// <summary>
        /// The four flag colors share one naming scheme, icon_flag_ plus the lowercase color, so
        /// adding another color means adding one more field of the same form; no lookup by color
        /// exists here.
        /// </summary>
        public static readonly string FlagBlue = AddonData.GetAddonResourceFolder() + "\\icon_flag_blue.bmp";
        public static readonly string FlagGreen = AddonData.GetAddonResourceFolder() + "\\icon_flag_green.bmp";
        public static readonly string FlagRed = AddonData.GetAddonResourceFolder() + "\\icon_flag_red.bmp";
        public static readonly string FlagYellow = AddonData.GetAddonResourceFolder() + "\\icon_flag_yellow.bmp";
        public static readonly string Folder = AddonData.GetAddonResourceFolder() + "\\icon_folder.bmp";
        public static readonly string Group = AddonData.GetAddonResourceFolder() + "\\icon_group.bmp";
        public static readonly string Heart = AddonData.GetAddonResourceFolder() + "\\icon_heart.bmp";
        public static readonly string Help = AddonData.GetAddonResourceFolder() + "\\icon_help.bmp";
        public static readonly string Hourglass = AddonData.GetAddonResourceFolder() + "\\icon_hourglass.bmp";
        public static readonly string Information = AddonData.GetAddonResourceFolder() + "\\icon_information.bmp";
        public static readonly string Key = AddonData.GetAddonResourceFolder() + "\\icon_key.bmp";
        public static readonly string Lightbulb = AddonData.GetAddonResourceFolder() + "\\icon_lightbulb.bmp";
        public static readonly string LightbulbOff = AddonData.GetAddonResourceFolder() + "\\icon_lightbulb_off.bmp";
        public static readonly string Lightning = AddonData.GetAddonResourceFolder() + "\\icon_lightning.bmp";
        public static readonly string Lock = AddonData.GetAddonResourceFolder() + "\\icon_lock.bmp";
        public static readonly string LockOpen = AddonData.GetAddonResourceFolder() + "\\icon_lock_open.bmp";
        public static readonly string Lorry = AddonData.GetAddonResourceFolder() + "\\icon_lorry.bmp";
        public static readonly string Male = AddonData.GetAddonResourceFolder() + "\\icon_male.bmp";
        public static readonly string Map = AddonData.GetAddonResourceFolder() + "\\icon_map.bmp";
        /// <summary>
        /// Money and its four currency variants are separate fields, and each variant's file name
        /// is the base name, an underscore and the currency word.
        /// </summary>
        public static readonly string Money = AddonData.GetAddonResourceFolder() + "\\icon_money.bmp";
        public static readonly string MoneyDollar = AddonData.GetAddonResourceFolder() + "\\icon_money_dollar.bmp";
        public static readonly string MoneyEuro = AddonData.GetAddonResourceFolder() + "\\icon_money_euro.bmp";
        public static readonly string MoneyPound = AddonData.GetAddonResourceFolder() + "\\icon_money_pound.bmp";
        public static readonly string MoneyYen = AddonData.GetAddonResourceFolder() + "\\icon_money_yen.bmp";
        public static readonly string Monitor = AddonData.GetAddonResourceFolder() + "\\icon_monitor.bmp";
        public static readonly string Newspaper = AddonData.GetAddonResourceFolder() + "\\icon_newspaper.bmp";
        public static readonly string Note = AddonData.GetAddonResourceFolder() + "\\icon_note.bmp";
        public static readonly string Pause = AddonData.GetAddonResourceFolder() + "\\icon_pause.bmp";
        /// <summary>
        /// Renaming a field does not change its file, because only the string literal decides which
        /// bitmap the path names; the two must be edited together to stay in step.
        /// </summary>
        public static readonly string Pencil = AddonData.GetAddonResourceFolder() + "\\icon_pencil.bmp";
        public static readonly string Phone = AddonData.GetAddonResourceFolder() + "\\icon_phone.bmp";
        public static readonly string Photo = AddonData.GetAddonResourceFolder() + "\\icon_photo.bmp";
        public static readonly string Photos = AddonData.GetAddonResourceFolder() + "\\icon_photos.bmp";
        public static readonly string Picture = AddonData.GetAddonResourceFolder() + "\\icon_picture.bmp";
        public static readonly string Pictures = AddonData.GetAddonResourceFolder() + "\\icon_pictures.bmp";
        public static readonly string Play = AddonData.GetAddonResourceFolder() + "\\icon_play.bmp";
        public static readonly string Printer = AddonData.GetAddonResourceFolder() + "\\icon_printer.bmp";
        public static readonly string Report = AddonData.GetAddonResourceFolder() + "\\icon_report.bmp";
        public static readonly string Smiley = AddonData.GetAddonResourceFolder() + "\\icon_smiley.bmp";
        public static readonly string Star = AddonData.GetAddonResourceFolder() + "\\icon_star.bmp";
        public static readonly string Stop = AddonData.GetAddonResourceFolder() + "\\icon_stop.bmp";
        public static readonly string StopRed = AddonData.GetAddonResourceFolder() + "\\icon_stop_red.bmp";
        public static readonly string Sum = AddonData.GetAddonResourceFolder() + "\\icon_sum.bmp";
        public static readonly string Table = AddonData.GetAddonResourceFolder() + "\\icon_table.bmp";
        public static readonly string Telephone = AddonData.GetAddonResourceFolder() + "\\icon_telephone.bmp";
        public static readonly string ThumbDown = AddonData.GetAddonResourceFolder() + "\\icon_thumb_down.bmp";
        public static readonly string ThumbUp = AddonData.GetAddonResourceFolder() + "\\icon_thumb_up.bmp";
        public static readonly string Time = AddonData.GetAddonResourceFolder() + "\\icon_time.bmp";
        public static readonly string User = AddonData.GetAddonResourceFolder() + "\\icon_user.bmp";
        public static readonly string Wand = AddonData.GetAddonResourceFolder() + "\\icon_wand.bmp";
        public static readonly string Warning = AddonData.GetAddonResourceFolder() + "\\icon_warning.bmp";
        public static readonly string World = AddonData.GetAddonResourceFolder() + "\\icon_world.bmp";
        public static readonly string Wrench = AddonData.GetAddonResourceFolder() + "\\icon_wrench.bmp";
        public static readonly string Zoom = AddonData.GetAddonResourceFolder() + "\\icon_zoom.bmp";
        public static readonly string Zoom2 = AddonData.GetAddonResourceFolder() + "\\icon_zoom2.bmp";
        /// <summary>
        /// Fields are initialized in textual order, so these last entries, from Xml on, are
        /// computed after all earlier ones; their position has no other effect.
        /// </summary>
        public static readonly string Xml = AddonData.GetAddonResourceFolder() + "\\icon_xml.bmp";
        public static readonly string Cut = AddonData.GetAddonResourceFolder() + "\\icon_cut.bmp";
        public static readonly string Copy = AddonData.GetAddonResourceFolder() + "\\icon_copy.bmp";
        public static readonly string Paste = AddonData.GetAddonResourceFolder() + "\\icon_paste.bmp";
        /// <summary>
        /// The DrawArrow group names its files icon_draw_arrow_ plus a direction word, separate
        /// from the ArrowUp, ArrowDown, ArrowLeft and ArrowRight files above, which use
        /// icon_arrow_.
        /// </summary>
        public static readonly string DrawArrowBack = AddonData.GetAddonResourceFolder() + "\\icon_draw_arrow_back.bmp";
        public static readonly string DrawArrowUp = AddonData.GetAddonResourceFolder() + "\\icon_draw_arrow_up.bmp";
        public static readonly string DrawArrowDown = AddonData.GetAddonResourceFolder() + "\\icon_draw_arrow_down.bmp";
        public static readonly string DrawArrowForward = AddonData.GetAddonResourceFolder() + "\\icon_draw_arrow_forward.bmp";
    }
}
