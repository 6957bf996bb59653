// Stand-in for the Exploder plug-in: plain, nothing is cut into fragments. Explode reports the
// explosion as started at once and as finished on the next frame; ExploderUtils shows, hides and
// finds the centre of objects.
using System.Collections;
using UnityEngine;

namespace Exploder
{
    public class ExploderObject : MonoBehaviour
    {
        public enum ExplosionState { ExplosionStarted, ExplosionFinished }
        public delegate void OnExplosion(float timeMS, ExplosionState state);

        [System.Serializable]
        public class FragmentOption { public string Layer = "Default"; }

        public float Radius = 10f;
        public FragmentOption FragmentOptions = new FragmentOption();

        public void Explode() { Explode(null); }

        public void Explode(OnExplosion callback)
        {
            if (callback != null) callback(0f, ExplosionState.ExplosionStarted);
            StartCoroutine(Finish(callback, Time.realtimeSinceStartup));
        }

        IEnumerator Finish(OnExplosion callback, float started)
        {
            yield return null;
            if (callback != null) callback((Time.realtimeSinceStartup - started) * 1000f, ExplosionState.ExplosionFinished);
        }
    }

    public static class ExploderUtils
    {
        public static void SetActive(GameObject obj, bool status) { obj.SetActive(status); }

        public static void SetVisible(GameObject obj, bool status)
        {
            foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true)) r.enabled = status;
        }

        public static Vector3 GetCentroid(GameObject obj)
        {
            Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0) return obj.transform.position;
            Vector3 sum = Vector3.zero;
            foreach (Renderer r in renderers) sum += r.bounds.center;
            return sum / renderers.Length;
        }
    }
}
