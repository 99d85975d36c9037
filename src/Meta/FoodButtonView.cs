/*
 * A button that raises FoodButtonClicked when pressed and is shown only while active; when shown,
 * its icon animator is put into the Actioned state. Awake must run before Initialize, which uses
 * the cached Button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    [RequireComponent(typeof(Button))]
    public class FoodButtonView : View
    {
        [SerializeField] private Animator _iconAnimator;
        private Button _button;

        public event Action FoodButtonClicked = () => { };

        private void Awake()
        {
            _button = GetComponent<Button>();
        }

        public void Initialize(bool value)
        {
            // Binds the event's delegate as it is now, so handlers must be added before
            // Initialize.
            _button.onClick.AddListener(FoodButtonClicked.Invoke);
            UpdateActive(value);
        }

        public void UpdateActive(bool value)
        {
            gameObject.SetActive(value);

            if (value)
            {
                _iconAnimator.SetBool("Actioned", true);
                // Advances the animator by 4 s at once, so the icon is already that far into the
                // Actioned state when shown.
                _iconAnimator.Update(4);
            }
        }
    }
}
