/*
 * Shows one reward row. ReloadData keeps the reward dictionary, writes its count as "+n", and sets
 * the icon from the object UI config found by the reward key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;
using FairyGUI;

namespace Desc_GameOver
{
//PVP奖励列表节点
public  class PVPGoldItemNode : UI_PVPGoldItemNode
{
	private Dictionary<String, Object> _data;
	//【@】数据
	public Dictionary<String,Object> Data
	{
		get{return _data;}
	}
	public String ModelType;
	public PVPGoldItemNode()
	{
	}
	public override void ConstructFromResource()
	{
		base.ConstructFromResource();
	}
	//【@】reload数据
	public void ReloadData(Dictionary<String, Object> data)
	{
		// The dictionary is kept as given, so Data returns the same entries later, such as "count"
		// and "buffCount".
		_data = data;
		var key = DictionaryConvert.stringValue<String, Object>(_data, "key");
		var count = DictionaryConvert.intValue<String, Object>(_data, "count");
		m_countLabel.text = string.Format("+{0}", count);
		// A zero count hides the label, but the icon is still loaded from the key.
		m_countLabel.visible = !(count == 0);
		var uiData = DataHandler<ObjectDataHandler, Dictionary<String, Object>>.Instance.GetObjectUIConfig(key);
		m_icon.url = DictionaryConvert.stringValue<String, Object>(uiData, "url");
	}
}
}
