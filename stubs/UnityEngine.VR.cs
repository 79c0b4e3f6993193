// Stand-in for Unity's VR device settings (UnityEngine.VR): no headset, only the state the
// scripts set. Recenter makes the head's current direction forward. Not Unity's code.
namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static bool enabled;
        public static string loadedDeviceName { get; internal set; } = "";

        public static void LoadDeviceByName(string deviceName) => loadedDeviceName = deviceName;
    }

    public static class InputTracking
    {
        public static void Recenter()
        {
            if (Camera.main)
                Camera.main.transform.localRotation = Quaternion.identity;
        }
    }
}
