/*
 * Declares private Play and Stop methods whose bodies are empty, so the component has no behavior.
 */
using UnityEngine;

public class MoviePlayer : MonoBehaviour
{
    private void Play()
    {

    }

    private void Stop()
    {

    }
}
