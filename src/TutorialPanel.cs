/*
 * Panel subclass whose private Close method hides the panel.
 */
using UnityEngine;
using President.Models;

using President.App;
using President.Views;

public class TutorialPanel : Panel
{
    private void Close()
    {
        Hide();
    }

}
