// Stand-in for the control suite's editor registration, xmlns mapping, enums and the small
// bindable-property helper the editors share.
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.Editors")]

namespace DevExpress.Maui {
    /// <summary>Nothing to register here; the call loads this assembly, so XAML loaded at run time finds its types under the xmlns URLs.</summary>
    public static class MauiAppBuilderExtensions_Editors {
        public static MauiAppBuilder UseDevExpressEditors(this MauiAppBuilder builder) => builder;
    }
}

// The grid's files import this namespace and use none of its types; a namespace needs a type to exist.
namespace DevExpress.Maui.Editors.Internal {
    static class NamespaceMarker { }
}

namespace DevExpress.Maui.Editors {
    public enum IconVisibility { Auto, Never }
    public enum CheckBoxPosition { Left }
    /// <summary>How a filtering combo box matches its items to the typed text.</summary>
    public enum FilterCondition { Contains }

    static class Bp {
        public static BindableProperty Create<TOwner, T>(string name, T defaultValue = default, BindingMode mode = BindingMode.OneWay,
            BindableProperty.BindingPropertyChangedDelegate changed = null, BindableProperty.CoerceValueDelegate coerce = null)
            => BindableProperty.Create(name, typeof(T), typeof(TOwner), defaultValue, mode, propertyChanged: changed, coerceValue: coerce);
    }
}
