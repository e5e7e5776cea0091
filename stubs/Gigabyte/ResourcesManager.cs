/*
 * Plain stand-in for the maker's image pack, whose images are not here and which nothing in this
 * program looks up: applying a colour folder swaps one dictionary of its own in the application's
 * resources, holding only the folder's name.
 */
using System.Windows;

namespace Gigabyte.Resources.EasyTune
{
    public static class ResourcesManager
    {
        const string RES_FOLDER_NAME = "ResourcesFolderName";

        private static ResourceDictionary s_appliedResources;

        /// <summary>
        /// Applies the colour folder of that name: Blue, Green, Orange or Red.
        /// </summary>
        public static void ApplyResource(Application application, string folderName)
        {
            var resources = new ResourceDictionary();
            resources[RES_FOLDER_NAME] = folderName;
            application.Resources.MergedDictionaries.Remove(s_appliedResources);
            application.Resources.MergedDictionaries.Add(resources);
            s_appliedResources = resources;
        }
    }
}
