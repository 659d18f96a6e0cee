/*
 * Shows the serial code list panel from a model parsed out of an inline JSON literal, and returns
 * to SetUpState when the panel or the back key asks to close.
 */
using UnityEngine;
using President.Models;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates
{
public class SerialCodeState : Base
{
	SerialListModel m_model;

	public SerialCodeState()
	{
	}

	protected override void EnterImpl ()
	{
		// The model comes from the literal below, not from a server call; each entry maps onto
		// SerialModel through its id, name and endDate keys.
		m_model = Serializer.jsonSerializer.Deserialize<SerialListModel>(@"
{
""serials"":[
    {
    ""id"":1,
    ""name"":""test1"",
    ""endDate"":1417781022
    },
    {
    ""id"":2,
    ""name"":""test2"",
    ""endDate"":1417791022
    },
    {
    ""id"":3,
    ""name"":""test3"",
    ""endDate"":1417761022
    },
    {
    ""id"":4,
    ""name"":""test4"",
    ""endDate"":1417861022
    },
    {
    ""id"":5,
    ""name"":""test5"",
    ""endDate"":1417961022
    },
    {
    ""id"":6,
    ""name"":""test6"",
    ""endDate"":1418761022
    },
  ]
}"
		);

		var viewModel = new SerialListViewModel (m_model);
		viewModel.OnRequestBack += OnRequestClose;
		viewModel.OnRequestClose += OnRequestClose;
		viewModel.OnSelect += OnSend;
		panels.Show<BasicPanel> ("SerialCodePanel", viewModel);
	}

	public override void OnBack ()
	{
		Close ();
	}
	
	void OnSend (SerialModel serial, string code)
	{
		if (!string.IsNullOrEmpty(code))
		{
		}
	}
	
	void OnRequestClose ()
	{
		Close();
	}

	/// <summary>
	/// The panel's back and close events and OnBack all end here.
	/// </summary>
	void Close ()
	{
		this.Enter<SetUpState>();
	}

}

}
