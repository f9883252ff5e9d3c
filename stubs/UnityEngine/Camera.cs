// Stand-in for Unity's UnityEngine.Camera (registry of cameras, simple screen projection) so the game runs under .NET.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? fixedAspect;
        public bool orthographic { get; set; }
        public bool isOrthoGraphic { get => orthographic; set => orthographic = value; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float aspect { get => fixedAspect ?? (float)Screen.width / Screen.height; set => fixedAspect = value; }

        public static Camera main
        {
            get
            {
                foreach (var o in Engine.FindAll(typeof(Camera))) if (o is Camera c && c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (var o in Engine.FindAll(typeof(Camera))) if (((Camera)o).enabled) list.Add((Camera)o);
                return list.ToArray();
            }
        }

        // Camera-space point (x right, y up, z forward) at depth z for a screen pixel.
        Vector3 Local(Vector3 screen, float z)
        {
            float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
            if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z);
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z;
            return new Vector3(nx * h * aspect, ny * h, z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * Local(position, position.z);

        /// <summary>
        /// The ray starts 0.3 in front of the camera, Unity's default near clip distance, since
        /// this stub has no nearClipPlane setting.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, 0.3f));
            Vector3 dir = orthographic ? transform.forward : near - transform.position;
            return new Ray(near, dir);
        }
    }
}
