// Stand-in for the Unity engine (UnityEngine), which no registry serves and which is not rebuilt:
// only the members that src/game.cs calls. Nothing is drawn on a screen: GUI records what each
// call draws and takes the click that a host places, so that a host can run and print the frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public class GameObject
    {
        public bool activeSelf = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class GUISkin
    {
    }

    public class Texture2D
    {
        public string name;
    }

    public class AudioSource
    {
    }

    public class GUIStyle
    {
        public string name;

        public static implicit operator GUIStyle(string name)
        {
            return new GUIStyle { name = name };
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static Vector3 zero => new Vector3();
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    // Keeps the translation and scale of a TRS matrix; the GUI is never rotated.
    public struct Matrix4x4
    {
        public Vector3 position;
        public Vector3 scale;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            return new Matrix4x4 { position = pos, scale = s };
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    // Set by the host.
    public static class Screen
    {
        public static int width;
        public static int height;
    }

    // deltaTime is set by the host.
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static int GetInt(string key)
        {
            return ints.TryGetValue(key, out var value) ? value : 0;
        }
    }

    public static class Application
    {
        // The level asked for, for the host to act on.
        public static int? levelToLoad;

        public static void LoadLevel(int index)
        {
            levelToLoad = index;
        }

        // There is no browser: the address is printed.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3 { x = 1, y = 1, z = 1 });

        public static GUISkin skin;

        // What was drawn, one line a call; the host clears it before each OnGUI.
        public static readonly List<string> drawn = new List<string>();

        // A click in screen pixels, placed by the host; the first button under it takes it.
        public static (float x, float y)? click;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            drawn.Add(("label " + style.name + " " + text).Trim());
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            drawn.Add(("button " + style.name + " " + text).Trim());
            var left = matrix.position.x + position.x * matrix.scale.x;
            var top = matrix.position.y + position.y * matrix.scale.y;
            if (click is var (x, y) && x >= left && x < left + position.width * matrix.scale.x
                && y >= top && y < top + position.height * matrix.scale.y)
            {
                click = null;
                return true;
            }

            return false;
        }

        public static void DrawTexture(Rect position, Texture2D image)
        {
            drawn.Add("texture " + image.name);
        }
    }
}
