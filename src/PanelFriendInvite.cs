/*
 * Friend-invite panel whose close and back handlers forward to RequestClose and RequestBack.
 */
using President.Models;
using President.Views;
using Message;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelFriendInvite : BasicPanel
{
	public PanelFriendInvite ()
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

}
