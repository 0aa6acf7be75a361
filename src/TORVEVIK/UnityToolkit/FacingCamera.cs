using UnityEngine;

namespace TORVEVIK.UnityToolkit
{
    /// <summary>
    /// Matches the main camera's rotation each frame so the object looks like a billboard. This
    /// needs a camera tagged MainCamera.
    /// </summary>
    public class FacingCamera : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            transform.rotation = Camera.main.transform.rotation;
        }
    }
}
