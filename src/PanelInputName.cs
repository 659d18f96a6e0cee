/*
 * Opens the Keyboard on the pressed button with a callback that does nothing with the result or
 * text.
 */
using System;
using UnityEngine;
using President.Views;
using President.ViewModels;

public class PanelInputName : BasicPanel
{
    void OnKeyboard(Button b)
    {
        Keyboard k = b.gameObject.GetComponent<Keyboard>();

        Action<Keyboard.RESULT, string> act = (result, text) =>
        {
        };
        k.Open(act);
    }
}
