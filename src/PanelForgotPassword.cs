using President.Models;
using President.Controllers;
using Message;

public class PanelForgotPassword : BasicPanel
{
	public PanelForgotPassword ()
	{
	}
}
