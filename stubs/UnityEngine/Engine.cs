// Stand-in for the Unity engine: its static services, set by the host (the example) where Unity would set them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float unscaledDeltaTime { get; set; }
        public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
    }

    public static class Application
    {
        public static int loadedLevel { get; private set; }

        /// <summary>
        /// Only records the index, and loadedLevel reports it at once; Unity loads the scene and
        /// updates loadedLevel only after loading has finished.
        /// </summary>
        public static void LoadLevel(int index)
        {
            loadedLevel = index;
        }
    }

    // Kept in memory; Save makes what was set the saved state.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> mValues = new Dictionary<string, int>();

        public static readonly Dictionary<string, int> saved = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            mValues[key] = value;
        }

        public static void Save()
        {
            foreach (KeyValuePair<string, int> pair in mValues)
            {
                saved[pair.Key] = pair.Value;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        private static readonly System.Random mRandom = new System.Random();

        public static int Range(int min, int max)
        {
            return mRandom.Next(min, max);
        }
    }

    // The stand-in has no colliders: a ray hits nothing.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    // Draws nothing: it records each texture with its rect and the GUI matrix's rotation, for the host to print.
    public static class GUI
    {
        public static Matrix4x4 matrix { get; set; }
        public static readonly List<(Texture texture, Rect rect, float rotation)> drawn = new List<(Texture, Rect, float)>();

        public static void DrawTexture(Rect position, Texture image)
        {
            drawn.Add((image, position, matrix.rotation));
        }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// The pivot is ignored and only the angle is added to the matrix's rotation, whereas Unity
        /// rotates the GUI matrix about that point.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            GUI.matrix = new Matrix4x4 { rotation = GUI.matrix.rotation + angle };
        }
    }
}
