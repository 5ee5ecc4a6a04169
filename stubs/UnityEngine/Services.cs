// Stand-in for the Unity engine (not the engine itself): saved settings, time, input, immediate GUI,
// application and scene calls, coroutine yields and inspector attributes, as the scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Saved in memory for the run; an unset key, or one saved as another type, reads as the default.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> saved;

        static Dictionary<string, object> Saved { get { return saved ?? (saved = new Dictionary<string, object>()); } }

        static T Get<T>(string key, T default_value) { return Saved.TryGetValue(key, out object value) && value is T t ? t : default_value; }

        public static int GetInt(string key, int default_value = 0) { return Get(key, default_value); }
        public static float GetFloat(string key, float default_value = 0f) { return Get(key, default_value); }
        public static string GetString(string key, string default_value = "") { return Get(key, default_value); }
        public static void SetInt(string key, int value) { Saved[key] = value; }
        public static void SetFloat(string key, float value) { Saved[key] = value; }
        public static void SetString(string key, string value) { Saved[key] = value; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Space, Return, Escape, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keys_down.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    /// <summary>
    /// What was drawn this frame is kept in Host.Drawn.
    /// </summary>
    public static class GUI
    {
        public static void Box(Rect position, string text) { Host.Drawn.Add("Box " + text); }
        public static void Label(Rect position, string text) { Host.Drawn.Add("Label " + text); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Host.LoadedLevel; } }

        /// <summary>
        /// The load happens at the end of the frame, as in Unity.
        /// </summary>
        public static void LoadLevel(int index) { Host.RequestLoad(index, null); }

        public static void OpenURL(string url) { Host.Log("Open URL " + url); }

        public static void Quit()
        {
            Host.Log("Quit");
            Host.Quitting = true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int resume_frame;
        internal float resume_time;
        internal AsyncOperation operation;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.LoadedLevel }; }

        /// <summary>
        /// The scene replaces the current one at the end of the frame; the operation is then done.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int index)
        {
            AsyncOperation operation = new AsyncOperation();
            Host.RequestLoad(index, operation);
            return operation;
        }
    }
}
