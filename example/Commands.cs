/*
 * Runs one typed line against the live scene. The words wait, key and show go straight to Host,
 * and any other line names an object, one of its members and that member's arguments. Run finds
 * objects through Named, or by a script's type name. On the object and on each of its components
 * it picks a method overload through Methods and Convert, or else it reads or sets a field or
 * property. TryConvert turns each text argument into the parameter's type, and Show prints the
 * values that are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part of a player's input: a typed line does what a tap, an animation event or a physics contact would.
/// </summary>
public static class Commands
{
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>Runs one command and returns what it prints.</summary>
	public static string Run(string line)
	{
		// A name with spaces is typed in double quotes.
		string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
		// A blank or all-space line prints nothing.
		if (words.Length == 0) return "";
		switch (words[0])
		{
			case "wait":
				// The seconds are read with the invariant culture, so 0.5 means half a second
				// whatever the machine's locale.
				Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				return "";
			case "key":
				// The key is typed as a KeyCode member name, and Enum.Parse matches it by case.
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				return "";
			case "show":
				return string.Join("\n", Host.ScreenText());
		}
		// A button holds its target, so a tap may reach an object that is hidden, as a button's SetActive does.
		// Where several objects share the name (an inventory slot is named after its item), the first that has the member is meant.
		GameObject[] named = Named(words[0]).OrderBy(o => !o.activeInHierarchy).ToArray();
		// A script's name reaches the object it is on.
		if (named.Length == 0) named = Resources.FindObjectsOfTypeAll<GameObject>().Where(o => o.GetComponents<Component>().Any(c => c.GetType().Name == words[0])).ToArray();
		if (named.Length == 0) return "No object named " + words[0];
		if (words.Length < 2) return "Say a member of " + words[0];
		// Active objects come first: OrderBy is stable and false sorts before true. Among
		// same-named objects, the first one holding a method, field or property of that name wins,
		// and the GameObject itself is checked before its components. When none has the member,
		// named[0] is used and the loop below reports it as missing.
		GameObject go = named.FirstOrDefault(o => o.GetComponents<Component>().Prepend<Object>(o).Any(c => Methods(c.GetType(), words[1]).Any()
			|| c.GetType().GetField(words[1], Members) != null || c.GetType().GetProperty(words[1], Members) != null)) ?? named[0];
		string[] values = words.Skip(2).ToArray();
		List<string> output = new List<string>();
		bool found = false;
		// Every component that has the member is used, not just the first. The GameObject comes
		// first, then the components in order, and a method call skips that component's field and
		// property check.
		foreach (Object component in go.GetComponents<Component>().Prepend<Object>(go))
		{
			Type type = component.GetType();
			// An overload is taken only when the argument count matches its parameters and each
			// value converts, so a two-parameter overload is passed over when one value is typed.
			MethodInfo method = Methods(type, words[1]).FirstOrDefault(m => Convert(m.GetParameters().Select(p => p.ParameterType), values) != null);
			if (method != null)
			{
				found = true;
				try
				{
					// A method that returns IEnumerator is started as a coroutine on that
					// component, not stepped through here.
					if (method.Invoke(component, Convert(method.GetParameters().Select(p => p.ParameterType), values)) is IEnumerator routine)
						((MonoBehaviour)component).StartCoroutine(routine);
				}
				catch (TargetInvocationException e)
				{
					// Invoke wraps the method's own exception, so the inner one is printed and the
					// remaining components still run.
					output.Add(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				}
				continue;
			}
			FieldInfo field = type.GetField(words[1], Members);
			PropertyInfo property = field == null ? type.GetProperty(words[1], Members) : null;
			if (field == null && property == null) continue;
			found = true;
			Type memberType = field?.FieldType ?? property.PropertyType;
			object[] value = Convert(new[] { memberType }, values);
			// With no values the member is read. With exactly one value that converts, it is set.
			// Any other count makes Convert return null, and the can't-take message is printed.
			if (values.Length == 0)
				output.Add(Show(field != null ? field.GetValue(component) : property.GetValue(component)));
			else if (value == null)
				output.Add(words[1] + " can't take " + string.Join(" ", values));
			else if (field != null)
				field.SetValue(component, value[0]);
			else
				property.SetValue(component, value[0]);
		}
		// Reached by every command that got as far as a named object's members, whether or not any
		// member matched.
		Host.EndOfFrame();
		if (!found) return words[0] + " has no member " + words[1] + (values.Length > 0 ? " taking " + string.Join(" ", values) : "");
		return string.Join("\n", output);
	}

	/// <summary>The objects a name reaches: a name alone, or led by the names of its parents (<c>BoxContents/Meat</c>).</summary>
	static IEnumerable<GameObject> Named(string path)
	{
		string[] names = path.Split('/');
		// FindObjectsOfTypeAll also returns inactive objects, so hidden panels and prefab
		// templates can be reached.
		return Resources.FindObjectsOfTypeAll<GameObject>().Where(o =>
		{
			Transform at = o.transform;
			// Names are matched from the object's own name upward through its parents. For
			// BoxContents/Meat, an object named Meat matches only if its parent is named
			// BoxContents. An object with fewer ancestors than names fails when at becomes null.
			// The leading name need not belong to a root object.
			for (int i = names.Length - 1; i >= 0; i--, at = at.parent)
				if (at == null || at.name != names[i]) return false;
			return true;
		});
	}

	static IEnumerable<MethodInfo> Methods(Type type, string name)
	{
		// Walks from the type up through its bases with DeclaredOnly, so private methods of base
		// classes are found and the most derived declarations come first. Open generic methods are
		// skipped because they can't be invoked as they stand.
		for (; type != null; type = type.BaseType)
			foreach (MethodInfo method in type.GetMethods(Members | BindingFlags.DeclaredOnly))
				if (method.Name == name && !method.ContainsGenericParameters) yield return method;
	}

	static object[] Convert(IEnumerable<Type> types, string[] values)
	{
		Type[] wanted = types.ToArray();
		// A count mismatch returns null, which every caller treats as "doesn't fit".
		if (wanted.Length != values.Length) return null;
		object[] result = new object[values.Length];
		for (int i = 0; i < values.Length; i++)
			if (!TryConvert(wanted[i], values[i], out result[i])) return null;
		return result;
	}

	static bool TryConvert(Type type, string text, out object value)
	{
		value = null;
		CultureInfo culture = CultureInfo.InvariantCulture;
		if (type == typeof(string)) value = text;
		else if (type == typeof(int) && int.TryParse(text, NumberStyles.Integer, culture, out int i)) value = i;
		else if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, culture, out float f)) value = f;
		else if (type == typeof(bool) && bool.TryParse(text, out bool b)) value = b;
		else if (type.IsEnum && Enum.GetNames(type).Contains(text)) value = Enum.Parse(type, text);
		else if (type == typeof(Vector3))
		{
			// A vector is typed as x,y,z without spaces, since spaces split words: 1,2,0.5 gives
			// (1, 2, 0.5).
			string[] xyz = text.Split(',');
			float[] v = new float[3];
			if (xyz.Length == 3 && xyz.Select((s, n) => float.TryParse(s, NumberStyles.Float, culture, out v[n])).All(ok => ok)) value = new Vector3(v[0], v[1], v[2]);
		}
		else if (typeof(Object).IsAssignableFrom(type) || type == typeof(Collision))
		{
			// An object-typed argument takes only an active object. A component type that this
			// object lacks gives null, and so a failed conversion.
			GameObject other = Named(text).FirstOrDefault(o => o.activeInHierarchy);
			if (other == null) return false;
			if (type == typeof(GameObject)) value = other;
			else if (type == typeof(Collision)) value = other.GetComponent<Collider>() is Collider c ? new Collision(c) : null;
			else value = other.GetComponent(type);
		}
		return value != null;
	}

	static string Show(object value)
	{
		// Numbers and enums implement IFormattable and print with the invariant culture.
		if (value is IFormattable number) return number.ToString(null, CultureInfo.InvariantCulture);
		// The == here is Unity's, so a destroyed object prints null rather than its name.
		if (value is Object obj) return obj == null ? "null" : obj.name;
		// Strings are kept out of the list case so they print whole. The items of a list are shown
		// one by one and joined with commas.
		if (value is IEnumerable items && !(value is string)) return string.Join(", ", items.Cast<object>().Select(Show));
		// A serializable class shows its fields, as the inspector does.
		if (value != null && value.GetType().IsClass && value.GetType().IsSerializable && !(value is string))
			return "{" + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + ": " + (f.GetValue(value) is IEnumerable list && !(list is string) ? "[" + Show(list) + "]" : Show(f.GetValue(value))))) + "}";
		return value == null ? "null" : value.ToString();
	}
}
