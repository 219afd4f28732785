/*
 * Adds helpers for Unity objects: listing direct children or a component from each child, finding
 * the first inactive entry in a pool, picking a random entry, and coroutines that fade or blink a
 * UI Text by changing only its alpha.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class GameObjectExtensions
{
    public static List<GameObject> GetChildren(this GameObject gameObject)
    {
        List<GameObject> children = new List<GameObject>();

        foreach (Transform child in gameObject.transform)
        {
            children.Add(child.gameObject);
        }

        return children;
    }

    /// <summary>
    /// One entry per direct child in hierarchy order; a child without T gives a null entry, so the
    /// count always equals the child count.
    /// </summary>
    public static List<T> GetChildControllers<T>(this GameObject gameObject) where T : MonoBehaviour
    {
        List<T> childrenControllers = new List<T>();

        foreach (Transform child in gameObject.transform)
        {
            childrenControllers.Add(child.gameObject.GetComponent<T>());
        }

        return childrenControllers;
    }

    /// <summary>
    /// Checks activeSelf only, so an object under an inactive parent still counts as enabled;
    /// returns null when every object is active.
    /// </summary>
    public static GameObject GetFirstDisabled(this IEnumerable<GameObject> gameObjects)
    {
        foreach (GameObject gameObject in gameObjects)
        {
            if (!gameObject.activeSelf)
            {
                return gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Range with int bounds excludes the maximum, so the index is 0 to count - 1; an empty
    /// sequence makes ElementAt throw.
    /// </summary>
    public static GameObject GetRandom(this IEnumerable<GameObject> gameObjects)
    {
        int index = UnityEngine.Random.Range(0, gameObjects.Count());
        return gameObjects.ElementAt(index);
    }
}

public static class MonoBehaviourExtensions
{
    /// <summary>
    /// Looks on each direct child for the same type T as the script itself, giving null for
    /// children without it.
    /// </summary>
    public static List<T> GetChildren<T>(this T script) where T : MonoBehaviour
    {
        List<T> children = new List<T>();

        foreach (Transform child in script.gameObject.transform)
        {
            children.Add(child.gameObject.GetComponent<T>());
        }

        return children;
    }

    public static T GetFirstDisabled<T>(this IEnumerable<T> scripts) where T : MonoBehaviour
    {
        foreach (T script in scripts)
        {
            if (!script.gameObject.activeSelf)
            {
                return script;
            }
        }

        return null;
    }

    public static T GetRandom<T>(this IEnumerable<T> scripts) where T : MonoBehaviour
    {
        int index = UnityEngine.Random.Range(0, scripts.Count());
        return scripts.ElementAt(index);
    }
}

public static class TextExtensions
{
    /// <summary>
    /// With useUnscaledTime the fade keeps running while Time.timeScale is 0. Alpha rises as
    /// elapsed time over duration, e.g. 0.5 s at 0.02 s frames takes 25 frames; the last frame can
    /// overshoot, so alpha is set to exactly 1 at the end.
    /// </summary>
    public static System.Collections.IEnumerator FadeIn(this Text text, float secondsToFade, bool useUnscaledTime = false)
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0.0f);
        float time = 0.0f;

        while (time < secondsToFade)
        {
            float delta = useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            time += delta;

            text.color = new Color(text.color.r, text.color.g, text.color.b, time / secondsToFade);

            yield return null;
        }

        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
    }

    public static System.Collections.IEnumerator FadeOut(this Text text, float secondsToFade, bool useUnscaledTime = false)
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        float time = secondsToFade;

        while (time > 0.0f)
        {
            float delta = useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            time -= delta;

            text.color = new Color(text.color.r, text.color.g, text.color.b, time / secondsToFade);

            yield return null;
        }

        text.color = new Color(text.color.r, text.color.g, text.color.b, 0.0f);
    }

    /// <summary>
    /// Both fades use scaled time and WaitForSeconds waits in scaled time, so this stalls while the
    /// game is paused.
    /// </summary>
    public static System.Collections.IEnumerator FadeInAndOut(this Text text, float secondsToFade, float secondsToDisplay)
    {
        yield return FadeIn(text, secondsToFade);
        yield return new WaitForSeconds(secondsToDisplay);
        yield return FadeOut(text, secondsToFade);
    }

    public static System.Collections.IEnumerator Blink(this Text text, float secondsTotal, float secondsToFade = 0.05f,
                                                          float secondsToDisplay = 0.2f, float secondsToDelay = 0.2f)
    {
        // Whole cycles are fitted into the total time and the count is truncated: with defaults
        // one cycle is 0.05 * 2 + 0.2 + 0.2 = 0.5 s, so 2 s gives 4 blinks and 1.3 s gives 2.
        float iterations = secondsTotal / ((secondsToFade * 2) + secondsToDisplay + secondsToDelay);

        for (int i = 0; i < (int)iterations; i++)
        {
            yield return FadeInAndOut(text, secondsToFade, secondsToDisplay);
            yield return new WaitForSeconds(secondsToDelay);
        }
    }
}
