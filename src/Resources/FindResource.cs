using System.Windows;

namespace medicine.Resources
{
    public static class FindResource
    {
        /// <summary>
        /// The application resource of that key (App.xaml).
        /// </summary>
        public static object Find(string key)
        {
            return Application.Current.FindResource(key);
        }
    }
}
