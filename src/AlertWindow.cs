/*
 * Builds a single-message alert window whose options carry the text and an optional submit
 * callback. Initialize copies the message into the label and hooks the button, and a click runs
 * the callback and then closes the window.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace ObroMex
{
    public class AlertWindowOptions : WindowOptions
    {
        public AlertWindowOptions()
        {
            Fixed = true;
        }

        public string Message { get; set; }
        public Action OnSubmit { get; set; }
    }

    public class AlertWindow : Window
    {
        [SerializeField] private Text _messageLabel;
        [SerializeField] private Button _submitButton;

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);
            
            // Throws InvalidCastException if the options are any other WindowOptions type.
            var alertOptions = (AlertWindowOptions) options;

            _messageLabel.text = alertOptions.Message;

            _submitButton.onClick.AddListener(OnSubmit);
        }

        private void OnSubmit()
        {
            var options = (AlertWindowOptions) Options;
            
            // The callback is optional, so a null OnSubmit only closes the window.
            options.OnSubmit?.Invoke();
            
            Close();
        }
    }
}
