/*
 * Draws the smoothed frame rate as a small label near the bottom-left corner, enabled only in
 * debug builds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex
{
	// Debug FPS counter
	public class FPSMeter : View
	{
		private GUIStyle _style;
		private Rect _rootRect;

		private int _lastFps;
		private string _cachedFpsString;

		private void Awake()
		{
			enabled = Debug.isDebugBuild;

			_style = new GUIStyle
			{
				fontSize = 10
			};

			_rootRect = new Rect(5f, Screen.height - 15, 0f, 0f);
		}

		private void OnGUI()
		{
			var fpsToShow = (int) (1f / Time.smoothDeltaTime);
			if (fpsToShow != _lastFps)
			{
				_lastFps = fpsToShow;
				// The string is rebuilt only when the truncated value changes, so steady frames
				// reuse it.
				_cachedFpsString = _lastFps.ToString();
			}

			GUI.Label(_rootRect, _cachedFpsString, _style);
		}
	}
}
