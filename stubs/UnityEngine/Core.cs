// Stand-in for Unity's core services (Time, Input, KeyCode, Debug, Application, LayerMask and the
// inspector attributes), for the game's scripts to run outside the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Frame time; deltaTime is the frame's seconds times timeScale.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// The keyboard as the host presses and releases keys between frames.
    /// </summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.up.Contains(key);
    }

    /// <summary>
    /// The keys that the game and the host name.
    /// </summary>
    public enum KeyCode
    {
        A, D, E, Q, S, W, Z, Space, LeftShift, Tab, Escape
    }

    /// <summary>
    /// Writes log lines; lines drawn in the scene view are not drawn.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    /// <summary>
    /// The running program; Quit tells the host to stop.
    /// </summary>
    public static class Application
    {
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    /// <summary>
    /// A layer number, named in the project's layer list.
    /// </summary>
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Held" };
        public int value;

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    /// <summary>
    /// Marks a private field that the scene sets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Inspector spacing; no effect here.
    /// </summary>
    public sealed class SpaceAttribute : Attribute
    {
    }

    /// <summary>
    /// Inspector slider bounds; no effect here.
    /// </summary>
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>
    /// Names a method as an editor command, run through Inspector.Command.
    /// </summary>
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    /// <summary>
    /// AddComponent adds the required component first when the object lacks it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredComponent;
        public RequireComponent(Type requiredComponent) { this.requiredComponent = requiredComponent; }
    }
}
