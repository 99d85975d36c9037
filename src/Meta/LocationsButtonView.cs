/*
 * A button view that raises LocationsButtonClicked when the Button it requires is clicked. Awake
 * caches the Button, so Initialize must be called after Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
	[RequireComponent(typeof(Button))]
	public class LocationsButtonView : View
	{
		Button _button;

		public event Action LocationsButtonClicked = () => {};

		void Awake()
		{
			_button = GetComponent<Button>();
		}

		public void Initialize()
		{
			// Passing LocationsButtonClicked.Invoke binds the handlers subscribed at this moment.
			// Handlers added after Initialize are never called.
			_button.onClick.AddListener(LocationsButtonClicked.Invoke);
		}
	}
}
