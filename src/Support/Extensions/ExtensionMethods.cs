using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Extension methods the games call; global, so that files in every namespace reach them
/// (Match3 with no using, FruitSalad through its using Support.Extensions).
/// </summary>
public static class ExtensionMethods
{
    public static void SetText(this Text text, string value)
    {
        text.text = value;
    }

    public static void SetText(this Text text, object value)
    {
        text.text = value == null ? string.Empty : value.ToString();
    }

    public static void SetImage(this Image image, Sprite sprite)
    {
        image.sprite = sprite;
    }

    // Invokes the delegate only when something is subscribed.
    public static void SafeInvoke(this Action action)
    {
        if (action != null) action();
    }

    public static void SafeInvoke<T1>(this Action<T1> action, T1 arg1)
    {
        if (action != null) action(arg1);
    }

    public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
    {
        if (action != null) action(arg1, arg2);
    }

    public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
    {
        if (action != null) action(arg1, arg2, arg3);
    }

    /// <summary>
    /// Runs action after delay seconds of scaled time. onTick runs every tickInterval seconds,
    /// the first at tickStartDelay, while the delay lasts. While predicate(true) holds (the game is
    /// paused) the time does not count.
    /// </summary>
    public static Coroutine InvokeAfter(this MonoBehaviour behaviour, Action action, float delay, Action onTick = null,
        float tickInterval = 1f, float tickStartDelay = 0f, Predicate<bool> predicate = null)
    {
        return behaviour.StartCoroutine(InvokeAfterRoutine(action, delay, onTick, tickInterval, tickStartDelay, predicate));
    }

    static IEnumerator InvokeAfterRoutine(Action action, float delay, Action onTick, float tickInterval,
        float tickStartDelay, Predicate<bool> predicate)
    {
        float elapsed = 0f;
        float nextTick = tickStartDelay;
        while (elapsed < delay - 1e-4f)
        {
            if (onTick != null && elapsed >= nextTick - 1e-4f)
            {
                onTick();
                nextTick += tickInterval;
            }
            yield return null;
            if (predicate == null || !predicate(true)) elapsed += Time.deltaTime;
        }
        action.SafeInvoke();
    }

    public static void Activate(this GameObject gameObject)
    {
        gameObject.SetActive(true);
    }

    public static void Deactivate(this GameObject gameObject)
    {
        gameObject.SetActive(false);
    }

    public static void Activate(this Component component)
    {
        component.gameObject.SetActive(true);
    }

    public static void Deactivate(this Component component)
    {
        component.gameObject.SetActive(false);
    }

    // False for a missing object as well as for one without the component.
    public static bool HasComponent<T>(this GameObject gameObject) where T : Component
    {
        return gameObject != null && gameObject.GetComponent<T>() != null;
    }

    public static T PickRandom<T>(this IList<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    // Picks count different elements (all of them when there are fewer) in random order.
    public static List<T> PickRandom<T>(this IList<T> list, int count)
    {
        var pool = new List<T>(list);
        var picked = new List<T>();
        while (picked.Count < count && pool.Count > 0)
        {
            int i = Random.Range(0, pool.Count);
            picked.Add(pool[i]);
            pool.RemoveAt(i);
        }
        return picked;
    }

    public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
    {
        foreach (var item in items) action(item);
    }

    // Milliseconds since the Unix epoch.
    public static double ToUnixTimeDouble(this DateTime dateTime)
    {
        return (dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
    }

    // Adds item unless the list holds it already (by comparer when one is given).
    public static bool AddUnique<T>(this List<T> list, T item, IEqualityComparer<T> comparer = null)
    {
        foreach (var existing in list)
            if (comparer != null ? comparer.Equals(existing, item) : Equals(existing, item)) return false;
        list.Add(item);
        return true;
    }

    // Shuffles the elements of a 2D array in place (Fisher-Yates over the flattened cells).
    public static void Shuffle<T>(this T[,] array)
    {
        int columns = array.GetLength(1);
        for (int i = array.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T tmp = array[i / columns, i % columns];
            array[i / columns, i % columns] = array[j / columns, j % columns];
            array[j / columns, j % columns] = tmp;
        }
    }

    // The index step places from index; with wrap it goes round the list, otherwise it stops at the ends.
    public static int IndexJumpBy<T>(this List<T> list, int index, int step, bool wrap)
    {
        int next = index + step;
        if (wrap) return ((next % list.Count) + list.Count) % list.Count;
        return Mathf.Clamp(next, 0, list.Count - 1);
    }
}
