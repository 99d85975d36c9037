/*
 * A button view that raises MenuButtonClicked on click. Handlers must be subscribed before
 * Initialize, which binds them once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
	[RequireComponent(typeof(Button))]
	public class SettingsView : View
	{
		Button _button;

		public event Action MenuButtonClicked = () => {};

		void Awake()
		{
			_button = GetComponent<Button>();
		}

		public void Initialize()
		{
			_button.onClick.AddListener(MenuButtonClicked.Invoke);
		}
	}
}
