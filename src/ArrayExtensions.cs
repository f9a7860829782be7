using System;

/// <summary>
/// List-style ForEach for arrays, such as the component arrays GetComponentsInChildren returns.
/// </summary>
public static class ArrayExtensions
{
    public static void ForEach<T>(this T[] array, Action<T> action)
    {
        for (int i = 0; i < array.Length; i++)
        {
            action(array[i]);
        }
    }
}
