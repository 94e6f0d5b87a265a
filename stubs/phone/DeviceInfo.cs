// Stand-in for Plugin.DeviceInfo (not served): this machine plays the device, and its name is the device's id.
using System;

namespace Plugin.DeviceInfo
{
    public class CrossDeviceInfo
    {
        public static CrossDeviceInfo Current { get; } = new CrossDeviceInfo();
        public string Id => Environment.MachineName;
    }
}
