// Stand-in for the control suite's registration calls and xmlns mapping for its controls, charts
// and collection view, and the bindable-property helpers the stand-ins share.
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.Controls")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.Charts")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.CollectionView")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/navigation", "DevExpress.Maui.Controls")]

namespace DevExpress.Maui {
    /// <summary>Nothing to register here; the call loads this assembly, so XAML loaded at run time finds its types under the xmlns URLs.</summary>
    public static class MauiAppBuilderExtensions_Controls {
        public static MauiAppBuilder UseDevExpressControls(this MauiAppBuilder builder) => builder;
        public static MauiAppBuilder UseDevExpressCharts(this MauiAppBuilder builder) => builder;
        public static MauiAppBuilder UseDevExpressTreeView(this MauiAppBuilder builder) => builder;
        public static MauiAppBuilder UseDevExpressCollectionView(this MauiAppBuilder builder) => builder;
        public static MauiAppBuilder UseDevExpressScheduler(this MauiAppBuilder builder) => builder;
    }
}

namespace DevExpress.Maui.Controls {
    static class Bp {
        public static BindableProperty Create<TOwner, T>(string name, T defaultValue = default, BindingMode mode = BindingMode.OneWay,
            BindableProperty.BindingPropertyChangedDelegate changed = null)
            => BindableProperty.Create(name, typeof(T), typeof(TOwner), defaultValue, mode, propertyChanged: changed);
        /// <summary>A property holding a part (series, axis, label...) that is the owner's logical child, so it gets the owner's binding context.</summary>
        public static BindableProperty Child<TOwner, T>(string name) where T : Element
            => Create<TOwner, T>(name, null, BindingMode.OneWay, (b, o, n) => {
                if(o is Element oe) ((Element)b).RemoveLogicalChild(oe);
                if(n is Element ne) ((Element)b).AddLogicalChild(ne);
            });
    }

    /// <summary>A collection of parts that are its owner's logical children.</summary>
    public class ElementCollection<T> : ObservableCollection<T> where T : Element {
        readonly Element owner;
        public ElementCollection(Element owner) => this.owner = owner;
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); owner.AddLogicalChild(item); }
        protected override void RemoveItem(int index) { owner.RemoveLogicalChild(this[index]); base.RemoveItem(index); }
    }
}

// The app's files import these namespaces and use none of their types; a namespace needs a type to exist.
namespace DevExpress.Maui.Scheduler { static class NamespaceMarker { } }
namespace DevExpress.Maui.DataForm { static class NamespaceMarker { } }
namespace DevExpress.Maui.Popup { static class NamespaceMarker { } }
