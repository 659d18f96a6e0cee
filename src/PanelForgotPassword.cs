/*
 * Declares a panel that adds nothing beyond BasicPanel.
 */
using President.Models;
using Message;

public class PanelForgotPassword : BasicPanel
{
	public PanelForgotPassword ()
	{
	}
}
