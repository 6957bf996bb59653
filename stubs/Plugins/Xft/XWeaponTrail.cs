// Stand-in for Xft's XWeaponTrail: plain, it keeps whether the trail is showing and its colour.
using UnityEngine;

namespace Xft
{
    public class XWeaponTrail : MonoBehaviour
    {
        public Color MyColor = Color.white;
        public bool IsActive { get; private set; }

        public void Activate() { IsActive = true; }
        public void Deactivate() { IsActive = false; }
        public void StopSmoothly(float fadeTime) { IsActive = false; }
    }
}
