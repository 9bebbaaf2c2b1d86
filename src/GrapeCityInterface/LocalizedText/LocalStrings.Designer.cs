// Strongly typed access to LocalStrings.resx, in the form the resource designer writes.
namespace GrapeCityInterface.LocalizedText {
    using System.Globalization;
    using System.Resources;

    public class LocalStrings {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        public static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("GrapeCityInterface.LocalizedText.LocalStrings", typeof(LocalStrings).Assembly);
                }
                return resourceMan;
            }
        }

        public static CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string ReportHadNoData {
            get { return ResourceManager.GetString("ReportHadNoData", resourceCulture); }
        }
    }
}
