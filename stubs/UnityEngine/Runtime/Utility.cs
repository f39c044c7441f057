// Stand-in for UnityEngine (engine core): JsonUtility.ToJson over serialized fields, RectTransformUtility on stored rect values.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        /// <summary>
        /// prettyPrint is ignored and the output is always compact, unlike Unity, which indents
        /// when it is true.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, 0);
            return sb.ToString();
        }

        static void WriteObject(StringBuilder sb, object obj, int depth)
        {
            sb.Append('{');
            bool first = true;
            var chain = Enumerable.Empty<FieldInfo>();
            for (var k = obj.GetType(); k != null && k != typeof(object) && k != typeof(Object) && k != typeof(MonoBehaviour); k = k.BaseType)
                chain = k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Concat(chain);
            foreach (var f in chain.Where(EngineLoop.IsSerialized))
            {
                var sub = new StringBuilder();
                if (!WriteValue(sub, f.GetValue(obj), depth)) continue;
                if (!first) sb.Append(',');
                first = false;
                sb.Append('"').Append(f.Name).Append("\":").Append(sub);
            }
            sb.Append('}');
        }

        static bool WriteValue(StringBuilder sb, object v, int depth)
        {
            switch (v)
            {
                case null:
                    return false;
                case string s:
                    sb.Append('"').Append(s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n")).Append('"');
                    return true;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    return true;
                case Enum e:
                    sb.Append(Convert.ToInt64(e, CultureInfo.InvariantCulture));
                    return true;
                case Object o:
                    sb.Append("{\"instanceID\":").Append(o.GetInstanceID()).Append('}');
                    return true;
                case IConvertible c when v.GetType().IsPrimitive:
                    sb.Append(Convert.ToString(c, CultureInfo.InvariantCulture));
                    return true;
            }
            var t = v.GetType();
            if (v is IList list && (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)))
            {
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    if (!WriteValue(sb, list[i], depth + 1)) sb.Append("{}");
                }
                sb.Append(']');
                return true;
            }
            if (depth > 10 || (t.Attributes & TypeAttributes.Serializable) == 0 || (t.Namespace ?? "").StartsWith("System")) return false;
            WriteObject(sb, v, depth + 1);
            return true;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera is ignored and the rect's position and lossy scale are taken as screen space,
        /// while Unity projects through the camera for non-overlay canvases.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = default;
            if (rect == null) return false;
            var p = rect.position;
            var s = rect.lossyScale;
            localPoint = new Vector2((screenPoint.x - p.x) / (s.x == 0 ? 1 : s.x), (screenPoint.y - p.y) / (s.y == 0 ? 1 : s.y));
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);
    }
}
