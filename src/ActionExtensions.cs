/*
 * Invokes an action, with or without one argument, only when it is not null.
 */
using System;

public static class ActionExtensions
{
    public static void SafetyInvoke<T>(Action<T> action, T value)
    {
        if (action != null)
        {
            action(value);
        }
    }

    public static void SafetyInvoke(Action action)
    {
        if (action != null)
        {
            action();
        }
    }
}
