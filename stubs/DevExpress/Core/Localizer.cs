// Stand-in for the suite's localizer (DevExpress.Maui.Core): the string loaders UseDevExpress
// installs, each over a resource manager.
using System;
using System.Resources;
using DevExpress.Maui.Mvvm;

namespace DevExpress.Maui.Core {
    public class Localizer : ILocalizer {
        public interface IStringLoader { }

        public static IStringLoader DXStringLoader { get; set; }
        public static IStringLoader AppStringLoader { get; set; }
    }

    /// <summary>
    /// Without a resource manager of its own, it takes the default one made by the factory given to
    /// Init, when first needed.
    /// </summary>
    public class ResourceStringLoader : Localizer.IStringLoader {
        static Func<ResourceManager> createDefault;
        readonly Lazy<ResourceManager> resources;

        public ResourceStringLoader() {
            resources = new Lazy<ResourceManager>(() => createDefault());
        }
        public ResourceStringLoader(ResourceManager resourceManager) {
            resources = new Lazy<ResourceManager>(resourceManager);
        }
        public static void Init(Func<ResourceManager> createDefaultResourceManager) => createDefault = createDefaultResourceManager;
    }
}
