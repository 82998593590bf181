/*
 * Shows a virtual list of padding and content cells: a leading spacer, a 380-wide red marker,
 * eight 400-wide cells alternating white and black, and a trailing spacer. SizeUpdata works out
 * both spacer widths from the window and screen widths before numItems triggers rendering.
 * RenderListItem then styles each cell by its key.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using QuavoLin;

public class TestListWindow : PopupWindow
{
	TestMainUISource _uiSource;

	Desc_TestUI.UI_TestListMainNode _mainNode;
	GList _listNode;

	List<Dictionary<string, object>> _actions;
	float _w1;
	float _w2;

	public TestListWindow ()
	{
		_uiSource = new TestMainUISource ();
		AddUISource (_uiSource);

		this.PackageName = "Desc_TestUI";
		this.ResourceName = "TestListMainNode";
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
		_mainNode = this.contentPane as Desc_TestUI.UI_TestListMainNode;
		_mainNode.m_add.onClick.Add (AddEvent);
		_mainNode.m_sub.onClick.Add (SubEvent);
		_listNode = _mainNode.m_list;
		_listNode.itemRenderer = RenderListItem;
		_listNode.SetVirtual ();

		_actions = new List<Dictionary<string, object>> () {
			new Dictionary<string, object>(){
				{"key", "null"}
			}, new Dictionary<string, object>(){
				{"key", "null1"}
			}, new Dictionary<string, object>(){
				{"key", "1"}
			}, new Dictionary<string, object>(){
				{"key", "2"}
			}, new Dictionary<string, object>(){
				{"key", "3"}
			}, new Dictionary<string, object>(){
				{"key", "4"}
			}, new Dictionary<string, object>(){
				{"key", "5"}
			}, new Dictionary<string, object>(){
				{"key", "6"}
			}, new Dictionary<string, object>(){
				{"key", "7"}
			}, new Dictionary<string, object>(){
				{"key", "8"}
			}, new Dictionary<string, object>(){
				{"key", "null2"}
			}
		};

		// Must run before numItems is set, so the spacers have their computed widths when the
		// first cells render.
		SizeUpdata ();
		_listNode.numItems = _actions.Count;

	}

	void SizeUpdata ()
	{
		// Centers the marker in the window: the 380-wide marker starts at _w1, so its center falls
		// at actualWidth/2.
		_w1 = _mainNode.actualWidth / 2f - 190f;
		float w0 = 400f;
		float w = _w1 + 7 * w0 + 200f;
		Common.Log ("w " + w);
		float page = Mathf.Ceil (w / GRoot.inst.width);
		Common.Log ("page " + page);
		float aw = page * GRoot.inst.width;
		Common.Log ("aw " + aw);

		Vector2 point = new Vector2 (w, 0f);
		Vector2 pointA = _listNode.TransformPoint (point, _mainNode);
		Common.Log ("posInB " + pointA);
		// Worked example with root and window width both 1136: _w1 = 378, w = 3378, page = 3, aw =
		// 3408, so _w2 = 1136 - 30 = 1106.
		_w2 = GRoot.inst.width - (aw - w);
	}

	void RenderListItem (int index, GObject item)
	{
		Desc_TestUI.UI_TestUINode2 node = item as Desc_TestUI.UI_TestUINode2;
		Dictionary<string, object> action = ListConvert.dictionaryValue (_actions, index);
		string key = DictionaryConvert.stringValue (action, "key");
		node.m_white.visible = false;
		node.m_black.visible = false;
		node.m_red.visible = false;
		// Virtual lists reuse item objects, so every call resets visibility and width before the
		// key-specific settings.
		node.size = new Vector2 (400f, node.size.y);

		if (key == "null") {
			node.size = new Vector2 (_w1, node.size.y);
			node.m_white.visible = false;
			node.m_black.visible = false;
			node.m_red.visible = false;
		} else if (key == "null1") {
			node.size = new Vector2 (380f, node.size.y);
			node.m_white.visible = false;
			node.m_black.visible = false;
			node.m_red.visible = true;
		} else if (key == "null2") {
			node.size = new Vector2 (_w2, node.size.y);
			node.m_white.visible = false;
			node.m_black.visible = false;
			node.m_red.visible = false;
		} else {
			// Even numbers show white and odd numbers show black; for example, key 3 shows black.
			int data = ObjectConvert.toInt (key);
			bool showWhite = data % 2 == 0;
			node.m_white.visible = showWhite;
			node.m_black.visible = !showWhite;
			node.m_red.visible = false;
		}

	}

	void AddEvent ()
	{
	}

	void SubEvent ()
	{
	}



}
