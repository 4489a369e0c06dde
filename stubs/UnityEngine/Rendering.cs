// Stand-in for the Unity engine: cameras, renderers, textures, particles and immediate-mode
// drawing. Nothing is drawn; visibility is enabled-and-active, and Graphics records each
// DrawTexture of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool useOcclusionCulling = true;

        // Perspective projection through the camera: x, y in 0..1 across the view, z the distance
        // along the camera's forward.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanHalf = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            float aspect = (float)Screen.width / Screen.height;
            float vx = 0.5f + 0.5f * local.x / (local.z * tanHalf * aspect);
            float vy = 0.5f + 0.5f * local.y / (local.z * tanHalf);
            return new Vector3(vx, vy, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public static class Graphics
    {
        // The screen rectangles drawn this frame.
        public static List<Rect> Drawn = new List<Rect>();

        public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
        {
            Drawn.Add(screenRect);
        }

        internal static void NewFrame()
        {
            Drawn.Clear();
        }
    }

    public enum EventType
    {
        Repaint = 7
    }

    // The event OnGUI runs for; the Host sets its type.
    public class Event
    {
        public static Event current { get; internal set; } = new Event();

        public EventType type = EventType.Repaint;
    }
}
