/*
 * Describes how a tutorial step is presented: a blackout flag; a narrator with speech, screen
 * position, confirm text and image; a pointer at a named element with one of four orientations;
 * and pulled elements, each named and marked interactive or not.
 */
using UnityEngine;

namespace ObroMex
{
    public class TutorialOptions
    {
        public bool Blackout { get; set; }

        public NarratorData Narrator { get; set; }

        public ElementPointerData ElementPointer { get; set; }

        public PulledElementData[] PulledElements { get; set; }

        public class NarratorData
        {
            public string Speech { get; set; }
            public Vector2 Position { get; set; }
            public string ConfirmText { get; set; }
            public string Image { get; set; }
        }

        public class PulledElementData
        {
            public string Element { get; set; }
            public bool Interactive { get; set; }
        }

        public class ElementPointerData
        {
            public PointerOrientation Orientation { get; set; }
            public string Element { get; set; }
        }

        public enum PointerOrientation
        {
            Top,
            Right,
            Bottom,
            Left
        }
    }
}
