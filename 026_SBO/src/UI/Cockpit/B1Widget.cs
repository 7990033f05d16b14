/*
 * Wraps a SAPbouiCOM cockpit widget found by its UID and passes window actions, key/value storage
 * and identity reads straight through to it.
 */
using System.Runtime.CompilerServices;

namespace SBO.UI.Cockpit
{
    using SAPbouiCOM;

    public class B1Widget
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static B1Widget GetWidget(string uid) =>
            new B1Widget(Connection.SboApplication.Cockpits.GetWidget(uid));

        /// <summary>
        /// The constructor is private, so GetWidget is the only way to get an instance. The wrapped
        /// widget is whatever Cockpits.GetWidget returned for the UID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private B1Widget(Widget innerWidget)
        {
            InnerWidget = innerWidget;
        }

        /// <summary>
        /// Every forwarding member reads this property when it is called, so assigning a new widget
        /// through the public setter sends all later calls to that widget.
        /// </summary>
        public Widget InnerWidget { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Minimize() => InnerWidget.Minimize();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Restore() => InnerWidget.Restore();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close() => InnerWidget.Close();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string key) =>
            InnerWidget.GetValue(key);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(string key, string value) =>
            InnerWidget.SetValue(key, value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveKey(string key) =>
            InnerWidget.RemoveKey(key);

        public string WidgetUid { [MethodImpl(MethodImplOptions.NoInlining)] get => InnerWidget.WidgetUID; }

        public string WidgetType { [MethodImpl(MethodImplOptions.NoInlining)] get => InnerWidget.WidgetType; }

        /// <summary>
        /// Each read builds a new B1Form wrapper around the widget's current form.
        /// </summary>
        public B1Form B1Form { [MethodImpl(MethodImplOptions.NoInlining)] get => new B1Form(InnerWidget.Form); }
    }
}
