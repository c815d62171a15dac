// Stand-in for UnityEngine.Resources (Unity engine, not rebuilt here): the assets of the Resources folders are the ones
// the host registers with Host.AddResource(path, asset).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly List<(string path, Object asset)> assets = new();

        /// <summary>Every asset of type T in the folder (and below); "" is every folder.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = path.Trim('/');
            return assets.Where(a => folder == "" || a.path.StartsWith(folder + "/")).Select(a => a.asset).OfType<T>().ToArray();
        }
    }
}
