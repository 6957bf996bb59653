// Stand-in for K2Video's VideoTexture: plain, no video is decoded; it keeps its pause state and
// playback position.
using UnityEngine;

namespace K2Video
{
    public class VideoTexture : MonoBehaviour
    {
        public bool isDebug;
        public bool IsPaused = true;
        public float PlaybackTime { get; private set; }

        void Update() { if (!IsPaused) PlaybackTime += Time.deltaTime; }
        public void returnToBeginning() { PlaybackTime = 0f; }
    }
}
