// Stand-in for the phone's launcher, compiled into the Android head as its entry point: it starts the
// activity marked [Activity(MainLauncher = true)], as tapping the app's icon does.
using System;
using System.Linq;
using System.Reflection;
using Android.App;

public static class Launcher
{
    public static void Main()
    {
        var type = Assembly.GetExecutingAssembly().GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        type.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(type), new object[] { null });
    }
}
