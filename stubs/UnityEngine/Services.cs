// Stand-in for Unity's yield instructions, attributes and services: WaitForSeconds,
// WaitForEndOfFrame, HideInInspector, SerializeField, RequireComponent, Range, Input (keys and taps
// that the host presses), PlayerPrefs (in memory), RenderSettings and Application. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }

    public enum KeyCode { Escape, UpArrow, DownArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static int tapFrame = -1;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetMouseButtonDown(int button) => button == 0 && tapFrame == Engine.frameCount;

        /// <summary>The host holds a key down or lets it go.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                held.Add(key);
            else
                held.Remove(key);
        }

        /// <summary>The host taps the screen: the button is down during the next frame.</summary>
        public static void Tap() => tapFrame = Engine.frameCount + 1;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static bool HasKey(string key) => strings.ContainsKey(key);
        public static string GetString(string key) => strings.TryGetValue(key, out var value) ? value : "";
        public static void SetString(string key, string value) => strings[key] = value;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public static class Application
    {
        /// <summary>Raised by Quit, so that the host can see it and end.</summary>
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}
