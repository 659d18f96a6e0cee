/*
 * Runs the inherited command whenever the sibling text-animation binder raises OnFinished; Set
 * replaces which command runs.
 */
using UnityEngine;


namespace President.Binders
{
    public class TextAnimationCommander : Commander
    {
        void Awake()
        {
            var textAniBinder = GetComponent<TextAnimationBinder>();
            textAniBinder.OnFinished += Invoke;
        }

        public void Set(string command)
        {
            m_command = command;
        }
    }
}
