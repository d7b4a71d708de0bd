using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

// The game keeps settings and flags in static fields for as long as its process runs (the control scheme, whether a
// pad was found): each test starts the program as a new process would, with those fields as they were at load.
static class Fresh
{
	static List<(FieldInfo Field, object Value)> AtLoad;

	[ModuleInitializer]
	internal static void Load()
	{
		AtLoad = typeof(SaveGameManager).Assembly.GetTypes().Where(T => !T.ContainsGenericParameters)
			.SelectMany(T => T.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(F => !F.IsLiteral && !F.IsInitOnly && (F.FieldType.IsValueType || F.FieldType == typeof(string)))
			.Select(F => (F, F.GetValue(null))).ToList();
	}

	public static void Statics()
	{
		foreach ((FieldInfo Field, object Value) S in AtLoad)
			S.Field.SetValue(null, S.Value);
	}
}
