/*
 * Sends its GameObject back to the pool once delay seconds have passed, counted in scaled or
 * unscaled time; OnReset restarts the countdown when the pooled object is reused.
 */
using UnityEngine;
using TORVEVIK.UnityToolkit.Pooling;

namespace TORVEVIK.UnityToolkit
{
    public class DelayedDestroy : MonoBehaviour, PooledObjectListener
    {
        public float delay;
        public bool unscaledTime;
        private float remainingDelay;

        public DelayedDestroy()
        {

        }

        public void OnRelease()
        {

        }

        public void OnReset()
        {
            remainingDelay = delay;
        }

        private void Start()
        {
            remainingDelay = delay;
        }

        // Update is called once per frame
        void Update()
        {
            // unscaledTime lets the countdown keep running while Time.timeScale is 0.
            remainingDelay -= unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (remainingDelay <= 0)
            {
                // The object goes back to PoolsManager instead of being destroyed.
                PoolsManager.ReleaseObject(gameObject);
            }
        }
    }
}
