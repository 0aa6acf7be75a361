/*
 * Component around an AudioSource that plays one sound. With autoDestroyOnEnd set it destroys its
 * GameObject when playback ends or when it is disabled. It can also raise the pitch by a number of
 * semitones or by steps taken from an interval table.
 */
using UnityEngine;

namespace TORVEVIK.UnityToolkit
{
    public class SFXInstance : MonoBehaviour
    {
        [SerializeField] public AudioSource audioSource;
        [SerializeField] public bool autoDestroyOnEnd = true;

        /// <summary>
        /// Interval tables in semitones; RisingPitchShiftingScale adds up the first count entries,
        /// wrapping around at the end of the table.
        /// </summary>
        public static readonly int[] majorScale = new int[] { 2, 2, 1, 2, 2, 2, 1 }; 
        public static readonly int[] majorScaleMirrored = new int[] { 2, 2, 1, 2, 2, 2, 1, -1, -2, -2, -2, -1, -2, -2 }; 
        public static readonly int[] majorScaleLoop = new int[] { 2, 2, 1, 2, 2, 2, -11 };
        public static readonly int[] test = new int[] { 2, 2, 1, -5, 0, 2, 2, 1, 2, -7 };

        private void Awake()
        {
            ComponentsUtils.GetRequiredComponent(this, ref audioSource);
        }

        private void Update()
        {
            // A missing source counts as finished, so the object is destroyed as well.
            if (autoDestroyOnEnd && (audioSource == null || !audioSource.isPlaying))
            {
                Destroy(gameObject);
            }
        }

        private void OnDisable()
        {
            // Disabling the component or its object also destroys it.
            if (autoDestroyOnEnd)
                Destroy(gameObject);
        }

        public void RisingPitchShiftingSemiTone(int semitoneCount)
        {
            // 12 semi-ton = 1 fois plus aigü (2 fois)
            var result = Mathf.Pow(1.06f, semitoneCount);
            // 1.06 is close to the twelfth root of 2 (about 1.0595), so 12 semitones give about
            // 2.01, and negative counts lower the pitch.
            audioSource.pitch = result;
        }

        public void RisingPitchShiftingScale(int[] scale, int count)
        {
            // 12 semi-ton = 1 fois plus aigü (2 fois)
            var totalSemitones = 0;
            for (int i = 0; i < count; i++)
            {
                // Example: majorScale with a count of 3 sums 2 + 2 + 1 = 5; a count of 9 wraps
                // around to 16; a count of 0 gives 0, which is pitch 1.
                totalSemitones += scale[i % scale.Length];
            }
            RisingPitchShiftingSemiTone(totalSemitones);
        }
    }
}
