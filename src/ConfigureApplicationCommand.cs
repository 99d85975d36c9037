/*
 * Sets Unity to a 60 fps frame-rate target with single-touch input, and assigns to T.Catalog a
 * "messages" NGettext catalog loaded from the Locale folder under StreamingAssets.
 */
using NGettext;
using System.IO;
using UnityEngine;
using Zenject;

namespace ObroMex
{
    /// <summary>
    /// Конфигурация платформы Unity.
    /// </summary>
    public class ConfigureApplicationCommand : ICommand
    {
        public void Execute()
        {
            Application.targetFrameRate = 60;
            Input.multiTouchEnabled = false;

            T.Catalog = new Catalog("messages", Path.Combine(Application.streamingAssetsPath, "Locale"));
        }
    }
}
