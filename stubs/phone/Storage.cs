// Stand-in for the phone's storage behind Xamarin.Essentials' Preferences and SecureStorage: each value is a
// small file beside the program, so that it lasts across launches.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        public static string Get(string key, string defaultValue) => Read("Preferences." + key) ?? defaultValue;
        public static void Set(string key, string value) => Write("Preferences." + key, value);
        public static void Remove(string key) => File.Delete(PathOf("Preferences." + key));

        static string PathOf(string name) => Path.Combine(AppContext.BaseDirectory, "storage", name);

        internal static string Read(string name) => File.Exists(PathOf(name)) ? File.ReadAllText(PathOf(name)) : null;

        internal static void Write(string name, string value)
        {
            Directory.CreateDirectory(PathOf(""));
            File.WriteAllText(PathOf(name), value);
        }
    }

    public static class SecureStorage
    {
        public static Task<string> GetAsync(string key) => Task.FromResult(Preferences.Read("SecureStorage." + key));

        public static Task SetAsync(string key, string value)
        {
            Preferences.Write("SecureStorage." + key, value);
            return Task.CompletedTask;
        }
    }
}
