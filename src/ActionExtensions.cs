using System;

/// <summary>
/// These extensions skip the call when the delegate is null, so an event with no subscribers can be
/// raised without its own check.
/// </summary>
public static class ActionExtensions
{
	// Action: typeless.
	public static void SafeInvoke(this Action action)
	{
		// Extension methods can be called on a null receiver, which is why this check works.
		if (null != action)
			action();
	}

	// Action: T type.
	public static void SafeInvoke<T>(this Action<T> action, T arg1)
	{
		if (null != action)
			action(arg1);
	}
	
	// Action: T, Z types.
	public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
	{
		if (null != action)
			action(arg1, arg2);
	}

	// Action: T, Z, J type.
	public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
	{
		if (null != action)
			action(arg1, arg2, arg3);
	}
}
