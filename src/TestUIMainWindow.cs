/*
 * Presents a debug menu whose buttons are built from _actions. Clicking a button finds its entry
 * and calls the method named by the entry's action on this window. The one entry opens the PVE
 * game-over window with fixed result data.
 */
using System.Collections.Generic;
using FairyGUI;
using QuavoLin;
using UnityEngine;

public class TestUIMainWindow : PopupWindow
{
	TestMainUISource _uiSource;

	/// <summary>
	/// Each entry gives a button title and an action naming a method of this class, which is called
	/// with null arguments.
	/// </summary>
	List<Dictionary<string, object>> _actions = new List<Dictionary<string, object>>{
		new Dictionary<string, object>{
			{"title","PVE结束界面"},
			{"action","PVEGameOverEvent"}
		}
	};

	public TestUIMainWindow ()
	{
		_uiSource = new TestMainUISource ();
		AddUISource (_uiSource);

		this.PackageName = "Desc_TestUI";
		this.ResourceName = "TestUIMainNode";
		this.HadTopUI = false;
	}
	public override void Dispose ()
	{
		base.Dispose ();
		_uiSource.RemovePackage ();
	}


	protected override void OnInit ()
	{
		base.OnInit ();

		GList list = this.contentPane.GetChild ("list").asList;
		// Setting numItems creates the buttons in _actions order, so child i takes its title from
		// entry i.
		list.numItems = _actions.Count;
		for (int i = 0; i < _actions.Count; i++) {
			Dictionary<string, object> atom = _actions [i];

			GButton listItem = list.GetChildAt (i).asButton;
			listItem.title = DictionaryConvert.stringValue (atom, "title");
			listItem.onClick.Add (DispatchTouchEvent);
		}

	}

	void DispatchTouchEvent (EventContext context)
	{
		GButton sender = context.sender as GButton;
		GList list = this.contentPane.GetChild ("list").asList;
		// The button's child index maps back to its _actions entry because both use the same
		// order.
		int touchIx = list.GetChildIndex (sender);
		Dictionary<string, object> data = _actions [touchIx];
		string action = DictionaryConvert.stringValue (data, "action");
		ObjectConvert.invokeMethod (this, action, null);
	}

	void PVEGameOverEvent ()
	{
		// Fixed JSON sample of a PVE battle result with rewards, changed objects and upload data.
		// It is parsed into a dictionary and passed to GameOverPVEWindow.
		string resultJson = "{\"rewards\":[{\"key\":\"resourceGold\",\"count\":17075},{\"key\":\"resourceHeroExp\",\"count\":160},{\"key\":\"resourceMonsterExp\",\"count\":160},{\"key\":\"heroPieceAstronaut\",\"count\":1}],\"detail\":{\"gold\":15,\"monsterAddGold\":0,\"scoreToGold\":2060},\"changeObject\":{\"resource\":{\"gold\":{\"count\":128375}},\"hero\":{\"heros\":{\"4\":{\"exp\":30,\"grade\":1,\"level\":3,\"heroId\":4,\"skills\":{\"4\":{\"level\":1,\"skillId\":4}},\"unlock\":true,\"isMaster\":true}}},\"heroPiece\":{\"list\":{\"4\":{\"count\":24,\"heroPieceId\":4}}}},\"battleTeam\":{\"heros\":[\"EduHeroData\"],\"monsters\":[]},\"uploadData\":{\"score\":2060,\"gold\":15,\"victory\":true,\"battleId\":\"239\",\"addition\":{\"addGold\":0,\"addGoldRate\":0},\"battleTeam\":{\"heros\":[{\"heroId\":4,\"level\":1,\"grade\":1}],\"monsters\":[]},\"originalScore\":0}}";

		Dictionary<string, object> resultData = JsonParse.DeserializeObject<Dictionary<string, object>> (resultJson);
		GameOverPVEWindow node = new GameOverPVEWindow (resultData);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (node);


	}
}
