/*
 * Looks up a resource key and returns its string form, or an empty string if the key is absent.
 */
using System.Windows;

namespace Zenledex.CylaTraUpdater.HelperTools
{
    public static class Lang
    {
        public static string GetText(string key)
        {
            object resource = Application.Current.TryFindResource(key);
            return resource != null ? resource.ToString() : "";
        }
    }
}
