// Stand-in for Unity's immediate-mode GUI: each pass records what is drawn and answers the host's input.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine {

	public class GUIStyle {
		public string name;

		public GUIStyle(string name) {
			this.name = name;
		}

		// a string passed as a style names the skin's style
		public static implicit operator GUIStyle(string name) {
			return new GUIStyle(name);
		}
	}

	public class GUISkin : Object {
		public GUIStyle[] customStyles;
	}

	public class GUILayoutOption {}

	/// <summary>
	/// One recorded control; buttons, fields and sliders carry a number in drawing order.
	/// </summary>
	public class Drawn {
		public string kind;
		public string text;
		public int number;
		public bool hidden;
		public bool disabled;

		// the text as a reader sees it, without rich-text tags
		public string plain { get { return Regex.Replace(text ?? "", "<[^>]*>", "").Trim(); } }

		public override string ToString() {
			return (number > 0 ? "[" + number + "] " : "    ") + kind + " " + plain + (hidden ? " (hidden)" : "") + (disabled ? " (disabled)" : "");
		}
	}

	public static class GUI {
		public static GUISkin skin;
		public static Color color = new Color(1, 1, 1, 1);
		public static bool enabled = true;
		public static List<Drawn> screen = new List<Drawn>();
		static List<Drawn> drawing = new List<Drawn>();
		static string inputKind, inputTarget, inputValue;

		// Input waiting from the host: used by the control it names in the next pass
		public static void Input(string kind, string target, string value) {
			inputKind = kind;
			inputTarget = target;
			inputValue = value;
		}

		internal static void Pass(IEnumerable<MonoBehaviour> behaviours) {
			drawing = new List<Drawn>();
			foreach (MonoBehaviour b in behaviours) {
				skin = null;
				color = new Color(1, 1, 1, 1);
				enabled = true;
				Engine.Call(b, "OnGUI");
			}
			screen = drawing;
			inputKind = null;
		}

		// Records a control; true when the host's input is for it and it can be used
		static bool Record(string kind, string text, object[] options, bool numbered = true) {
			if (text == string.Empty) {
				GUIStyle style = options.OfType<GUIStyle>().FirstOrDefault();
				text = style != null ? style.name : text;
			}
			Drawn d = new Drawn { kind = kind, text = text, hidden = color.a <= 0, disabled = !enabled };
			if (numbered)
				d.number = drawing.Count(c => c.number > 0) + 1;
			drawing.Add(d);
			bool used = inputKind == kind && (inputTarget == d.number + "" || inputTarget == d.plain) && enabled;
			if (used)
				inputKind = null;
			return used;
		}

		public static bool Button(Rect position, string text, params object[] style) {
			return Record("button", text, style);
		}

		public static void Label(Rect position, string text, params object[] style) {
			Record("label", text, style, false);
		}

		public static void Box(Rect position, string text, params object[] style) {
			Record("box", text, style, false);
		}

		public static string TextField(Rect position, string text, int maxLength, params object[] style) {
			string typed = inputValue;
			if (Record("field", text, style))
				text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
			drawing.Last().text = text;
			return text;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			string moved = inputValue;
			if (Record("slider", value.ToString(), new object[0]))
				value = System.Math.Clamp(float.Parse(moved, System.Globalization.CultureInfo.InvariantCulture), leftValue, rightValue);
			drawing.Last().text = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
			return value;
		}

		public static void DrawTexture(Rect position, Texture image) {
			Record("texture", image != null ? image.name : "none", new object[0], false);
		}

		/// <summary>
		/// The name is not kept, unlike Unity, which gives it to the next control.
		/// </summary>
		public static void SetNextControlName(string name) {}

		/// <summary>
		/// The position comes back unchanged, so nothing scrolls here, while Unity returns the
		/// position the user scrolled to.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) {
			return scrollPosition;
		}

		public static void EndScrollView() {}
	}

	// Layout calls record nothing; the controls record as GUI's do
	public static class GUILayout {
		public static bool Button(string text, params object[] options) {
			return GUI.Button(new Rect(), text, options);
		}

		public static void Label(string text, params object[] options) {
			GUI.Label(new Rect(), text, options);
		}

		public static void Box(string text, params object[] options) {
			GUI.Box(new Rect(), text, options);
		}

		public static string TextField(string text, int maxLength, params object[] options) {
			return GUI.TextField(new Rect(), text, maxLength, options);
		}

		public static GUILayoutOption Width(float width) {
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height) {
			return new GUILayoutOption();
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) {
			return scrollPosition;
		}

		public static void BeginArea(Rect screenRect, params object[] content) {}
		public static void EndArea() {}
		public static void BeginHorizontal(params object[] options) {}
		public static void EndHorizontal() {}
		public static void BeginVertical() {}
		public static void EndVertical() {}
		public static void EndScrollView() {}
		public static void Space(float pixels) {}
		public static void FlexibleSpace() {}
	}

	public static class GUIUtility {
		/// <summary>
		/// Nothing is rotated here, unlike Unity, which turns the GUI matrix about the pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {}
	}
}
