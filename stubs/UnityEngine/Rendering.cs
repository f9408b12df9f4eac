// Stand-in for the Unity engine: the main camera, renderers and what they see, global shader values and map textures.
using System;
using System.Collections.Generic;
using StbImageSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Camera() { main = this; }

        public static Camera main { get; private set; }

        public float fieldOfView = 60;
        public float aspect = 16f / 9;
        public float farClipPlane = 1000;
        const float nearClipPlane = 0.3f;

        /// <summary>Whether the view frustum holds each point, tested from one pose of the camera.</summary>
        internal Func<Vector3, bool> View()
        {
            Quaternion toView = Quaternion.Inverse(transform.rotation);
            Vector3 eye = transform.position;
            float slope = (float)Math.Tan(fieldOfView * Math.PI / 360);
            return point =>
            {
                Vector3 d = point - eye;
                if (d.sqrMagnitude >= farClipPlane * farClipPlane) return false;
                Vector3 p = toView * d;
                return p.z > nearClipPlane && Math.Abs(p.y) <= p.z * slope && Math.Abs(p.x) <= p.z * slope * aspect;
            };
        }
    }

    /// <summary>Visible while active and inside the main camera's view.</summary>
    public class Renderer : Component
    {
        bool visible;

        /// <summary>Sends OnBecameVisible or OnBecameInvisible to the object's behaviours on each change.</summary>
        internal static void CheckVisibility()
        {
            Camera camera = Camera.main;
            bool cameraOn = camera != null && camera.enabled && camera.gameObject.activeInHierarchy;
            Func<Vector3, bool> sees = cameraOn ? camera.View() : null;
            for (int i = 0, count = Host.renderers.Count; i < count; i++)
            {
                Renderer r = Host.renderers[i];
                bool active = r.gameObject.activeInHierarchy;
                bool now = cameraOn && active && sees(r.transform.position);
                if (now == r.visible) continue;
                r.visible = now;
                if (active) Host.SendToObject(r.gameObject, now ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }

    public static class Shader
    {
        static readonly Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();

        public static void SetGlobalVector(string name, Vector4 value) => globals[name] = value;

        public static Vector4 GetGlobalVector(string name) => globals.TryGetValue(name, out var v) ? v : default;
    }

    public class Texture2D : Object
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>Rows from the bottom up.</summary>
        public Color[] GetPixels() => (Color[])pixels.Clone();

        /// <summary>Reads a PNG (or another image format) and takes its size.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
                }
            return true;
        }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Only so that the namespace, which the scripts import, exists.</summary>
    public enum ShadowCastingMode { Off, On }
}
