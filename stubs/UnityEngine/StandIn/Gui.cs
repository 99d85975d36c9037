// Stand-in driver for Unity's immediate-mode GUI: lets the host and tests press buttons and set fields drawn in OnGUI.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Input queued for the next OnGUI pass. A row is the first GUILayout.Label drawn inside the
    /// enclosing BeginHorizontal/EndHorizontal group (null outside any group or before its first
    /// label). Each queued item is consumed by the first matching control drawn in the next
    /// frame's OnGUI pass; what that pass leaves is dropped. Engine.Reset drops everything.
    /// </summary>
    public static class Gui
    {
        private enum Kind
        {
            Press,
            Type,
            Check,
            Slide,
            Select
        }

        private sealed class Request
        {
            public Kind Kind;
            public string Key;
            public string Row;
            public object Value;
            public bool Armed;
        }

        private static readonly List<Request> s_Requests = new List<Request>();
        private static readonly List<string> s_Rows = new List<string>();

        static Gui()
        {
            Engine.Updated += NextPass;
            Engine.WasReset += Clear;
        }

        /// <summary>Presses the next button drawn with this label (GUILayout.Button or
        /// GUI.Button), in any row when row is null, else only in that row.</summary>
        public static void Press(string label, string row = null)
        {
            s_Requests.Add(new Request { Kind = Kind.Press, Key = label ?? string.Empty, Row = row });
        }

        /// <summary>The next GUILayout.TextField whose row label is key, or whose current text
        /// is key, returns text instead of its own text.</summary>
        public static void Type(string key, string text)
        {
            s_Requests.Add(new Request { Kind = Kind.Type, Key = key ?? string.Empty, Value = text ?? string.Empty });
        }

        /// <summary>The next GUILayout.Toggle in this row returns value.</summary>
        public static void Check(string row, bool value)
        {
            s_Requests.Add(new Request { Kind = Kind.Check, Row = row, Value = value });
        }

        /// <summary>The next GUILayout.HorizontalSlider in this row returns value (kept within
        /// the slider's bounds).</summary>
        public static void Slide(string row, float value)
        {
            s_Requests.Add(new Request { Kind = Kind.Slide, Row = row, Value = value });
        }

        /// <summary>The next GUILayout.Toolbar that shows this item returns the item's index.</summary>
        public static void Select(string item)
        {
            s_Requests.Add(new Request { Kind = Kind.Select, Key = item ?? string.Empty });
        }

        // Raised each frame before the OnGUI pass: what the last pass left is dropped, and what
        // was queued since is armed for this pass.
        private static void NextPass()
        {
            s_Rows.Clear();
            s_Requests.RemoveAll(r => r.Armed);
            foreach (var request in s_Requests)
            {
                request.Armed = true;
            }
        }

        private static void Clear()
        {
            s_Rows.Clear();
            s_Requests.Clear();
        }

        internal static void BeginRow()
        {
            s_Rows.Add(null);
        }

        internal static void EndRow()
        {
            s_Rows.RemoveAt(s_Rows.Count - 1);
        }

        private static string CurrentRow
        {
            get { return s_Rows.Count > 0 ? s_Rows[s_Rows.Count - 1] : null; }
        }

        private static Request Take(Kind kind, Func<Request, bool> match)
        {
            foreach (var request in s_Requests)
            {
                if (request.Kind == kind && match(request))
                {
                    s_Requests.Remove(request);
                    return request;
                }
            }

            return null;
        }

        // A label names the row it is drawn in when it is the row's first.
        internal static void Label(string text)
        {
            if (s_Rows.Count > 0 && s_Rows[s_Rows.Count - 1] == null)
            {
                s_Rows[s_Rows.Count - 1] = text;
            }
        }

        internal static bool Button(string text)
        {
            text = text ?? string.Empty;
            var row = CurrentRow;
            return Take(Kind.Press, r => r.Key == text && (r.Row == null || r.Row == row)) != null;
        }

        internal static string TextField(string text)
        {
            var row = CurrentRow;
            var current = text ?? string.Empty;
            var request = Take(Kind.Type, r => (row != null && r.Key == row) || r.Key == current);
            return request != null ? (string)request.Value : text;
        }

        internal static bool Toggle(bool value)
        {
            var row = CurrentRow;
            var request = Take(Kind.Check, r => r.Row == row);
            return request != null ? (bool)request.Value : value;
        }

        internal static float Slider(float value, float leftValue, float rightValue)
        {
            var row = CurrentRow;
            var request = Take(Kind.Slide, r => r.Row == row);
            return Math.Clamp(request != null ? (float)request.Value : value, leftValue, rightValue);
        }

        internal static int Toolbar(int selected, string[] texts)
        {
            var request = Take(Kind.Select, r => Array.IndexOf(texts, r.Key) >= 0);
            return request != null ? Array.IndexOf(texts, request.Key) : selected;
        }
    }
}
