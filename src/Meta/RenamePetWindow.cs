/*
 * A window with a text field and a button for renaming the pet. The field is prefilled by the
 * mediator, and the button reports whatever the field holds at the moment of the click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    public class RenamePetWindow : Window
    {
        public event Action<string> RenamePetButtonClicked = delegate { };

        [SerializeField] private Button _renamePetButton;
        [SerializeField] private InputField _inputFieldPetName;

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);

            // The text is read when the button is pressed, so later edits count and an empty field
            // is passed on as an empty string.
            _renamePetButton.onClick.AddListener(() => { RenamePetButtonClicked(_inputFieldPetName.text); });
        }

        public void InitializeByMediator(string petName)
        {
            _inputFieldPetName.text = petName;
        }
    }
}
