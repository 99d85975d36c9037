/*
 * Defines two queue entries typed "Speech" that run in the pet's bubble slot. Entering starts the
 * bubble view's timed show. Exiting resets the pet's bubble, which also ends a WaitSpeechState
 * waiting on it. ThoughtsState carries a sprite instead of text and uses the thought-bubble view.
 */
using UnityEngine;

namespace ObroMex.Meta
{
    public class SpeechState : IState
    {
        public string Message { get; private set; }
        public float Duration { get; private set; }

        public float Delay { get; private set; }
        public string Type { get; private set; }

        /// <summary>
        /// The 0.1 s default delay applies only to direct construction; PetView.Say and
        /// PetView.Think always pass their own delay.
        /// </summary>
        public SpeechState(string message, float duration = 3, float delay = 0.1f)
        {
            Type = "Speech";
            Message = message;
            Duration = duration;
            Delay = delay;
        }

        public void Enter(PetView pet)
        {
            pet.DogSpeech.StartShowSpeech(this);
        }

        public void Exit(PetView pet)
        {
            pet.ResetSpeech();
        }
    }
    
    public class ThoughtsState : IState
    {
        public Sprite Sprite { get; private set; }
        public float Duration { get; private set; }

        public float Delay { get; private set; }
        public string Type { get; private set; }

        public ThoughtsState(Sprite sprite, float duration = 3, float delay = 0.1f)
        {
            // Typed "Speech" so NextSpeech dequeues it into the same slot as spoken lines.
            Type = "Speech";
            Sprite = sprite;
            Duration = duration;
            Delay = delay;
        }

        public void Enter(PetView pet)
        {
            pet.DogThoughts.StartShowThoughts(this);
        }

        public void Exit(PetView pet)
        {
            pet.ResetThoughts();
        }
    }
}
