/*
 * Friend-search panel: close calls RequestClose, while both back and friend call RequestBack.
 */
using President.Models;
using President.Views;
using Message;

public class PanelFriendSearch : BasicPanel
{
	public PanelFriendSearch ()
	{
	}
	
    void OnClose()
	{
		RequestClose();
	}

	void OnBack()
	{
		RequestBack();
	}

	void OnFriend()
	{
		RequestBack();
	}

}
