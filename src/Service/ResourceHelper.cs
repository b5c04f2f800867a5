/*
 * Gives the service access to its own assembly's resources: localized strings by key from the
 * WebFigureResources table, and raw embedded files by full manifest name.
 */
using System.Text;
using System.Resources;
using System.Reflection;
using System.IO;

namespace MathWorks.MIDELOR.NET.WebFigures.Service {
    internal class ResourceHelper {

        readonly static ResourceManager resourceManager;
        readonly static Assembly assembly;

        static ResourceHelper() {
            // Unlike normal ResourceManager.GetExecutingAssembly(), we need to specifically name our assembly
            // as we are in our own webserver.
            assembly = Assembly.GetExecutingAssembly();        
            resourceManager = new ResourceManager("MathWorks.MIDELOR.NET.WebFigures.Service.WebFigureResources", assembly);        
        }

        public static string GetResource(string resourceName) {
            return resourceManager.GetString(resourceName);
        }

        public static Stream GetResourceStream(string resourceName) {
            // When no embedded resource has exactly this name, this returns null instead of
            // throwing, so callers get a null stream.
            return assembly.GetManifestResourceStream(resourceName);
        }

    }
}
