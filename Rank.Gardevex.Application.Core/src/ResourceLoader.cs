/*
 * Opens an embedded resource by matching the end of its manifest name, ignoring letter case, and
 * throws unless exactly one name matches.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Rank.Gardevex.Application.Core
{
    /// <summary>
    /// Opens a resource embedded in an assembly by its file name, whatever folder it was embedded
    /// from.
    /// </summary>
    public static class ResourceLoader
    {
        public static Stream GetEmbeddedResourceStream(Assembly assembly, string resourceFileName)
        {
            // A suffix match also catches longer file names, so "logo.png" matches both
            // "Images.logo.png" and "Images.biglogo.png", which the duplicate check below rejects.
            var resourceNames = assembly.GetManifestResourceNames()
                .Where(name => name.EndsWith(resourceFileName, StringComparison.OrdinalIgnoreCase))
                .ToArray();

            if (resourceNames.Length == 0)
                throw new Exception(string.Format("Resource ending with {0} not found.", resourceFileName));

            // Listing every match in the message shows which names collide.
            if (resourceNames.Length > 1)
                throw new Exception(string.Format("Multiple resources ending with {0} found: {1}", resourceFileName, string.Join(", ", resourceNames)));

            return assembly.GetManifestResourceStream(resourceNames[0]);
        }
    }
}
