/*
 * Helpers for a perspective camera that give the height, width and vertical bounds of the visible
 * area on the plane at a world z, from the vertical field of view and the aspect ratio.
 */
using UnityEngine;

namespace TORVEVIK.UnityToolkit
{
    public class CameraUtils
    {
        public struct CamBounds
        {
            public float top;
            public float bottom;
        }

        public static CamBounds GetCamBounds(Camera cam, float z)
        {
            var height = GetFrustumHeightAtZ(cam, z);

            CamBounds result;
            // The bounds are centered on the camera's y, so they match the view only for a camera
            // that looks straight along z without tilt.
            result.top = cam.transform.position.y + height * 0.5f;
            result.bottom = cam.transform.position.y - height * 0.5f;

            return result;
        }

        public static float GetFrustumHeightAtZ(Camera cam, float z)
        {
            float distance = Mathf.Abs(cam.transform.position.z - z);
            // height = 2 · distance · tan(fov / 2); with a fov of 60 and a distance of 10 this
            // gives about 11.55.
            return 2.0f * distance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public static float GetFrustumWidthAtZ(Camera cam, float z)
        {
            var height = GetFrustumHeightAtZ(cam, z);
            var width = height * cam.aspect;
            return width;
        }

        public static float GetCamZForFrustumWidthAtZ(Camera cam, float z, float width)
        {
            // Solves the width formula for distance. For a fov of 60, aspect 1 and width 11.55,
            // delta is about 10, so the returned camera z is 10 units below z.
            var delta = width / (2f * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad) * cam.aspect);

            return z - delta;
        }

    }
}
