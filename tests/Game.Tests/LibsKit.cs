using System;
using System.Reflection;
using UnityEngine;

// Small helpers for the library-backed job tests: serialized private fields and running to a time.
internal static class LibsKit
{
	public static void Field(object o, string name, object value)
	{
		for (var t = o.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(o, value); return; }
		}
		throw new MissingFieldException(o.GetType().Name, name);
	}

	public static void RunTo(float time)
	{
		while (Time.time < time - 1e-4f) EngineLoop.Frame();
	}
}
