/*
 * Test window that sends an amount of experience for one hero or one monster instance through a
 * websocket request, then shows the result. Callers pick the target with ReloadHeroData or
 * ReloadMonsterData, which may run before OnInit; the labels fill only once the icon node exists.
 * The amount is parsed from the input field on Return, on focus loss and again on OK. When a reply
 * arrives, any changeObject data goes to the object data handler before a success alert is shown.
 */
using UnityEngine;
using System;
using FairyGUI;
using System.Collections.Generic;
using MiviZo;
using QuavoLin.NotificationCenter;

public class TestHeroMonsterAddExpWindow : PopupWindow
{
    private Desc_TestUI.UI_TestHeroMonsterAddExpNode _mainNode;

    /// <summary>
    /// At most one of these two is set, because each setter clears the other.
    /// </summary>
    private MonsterInstanceData _monsterData;
    private EduHeroData _heroData;

    private Desc_Icon.UnitIconNode _itemNode;

    /// <summary>
    /// Re-parsed from the input text inside OkButtonEvent, so a send never uses a value left over
    /// from an earlier keystroke.
    /// </summary>
    private int _exp;

    public TestHeroMonsterAddExpWindow()
    {
        // This window shows no top resource bar.
        HadTopUI = false;
        this.PackageName = "Desc_TestUI";
        this.ResourceName = "TestHeroMonsterAddExpNode";
    }

    protected override void OnInit()
    {
        base.OnInit();

        _mainNode = this.contentPane as Desc_TestUI.UI_TestHeroMonsterAddExpNode;
        _itemNode = _mainNode.m_iconNode as Desc_Icon.UnitIconNode;


        // Starts at 1000 experience.
        _mainNode.m_inputLabel.text = "1000";

        _mainNode.m_inputLabel.onKeyDown.Add(this.InputNameEvent);
        _mainNode.m_inputLabel.onFocusOut.Add(this.InputFocusOut);
        _mainNode.m_okButton.onClick.Add(this.OkButtonEvent);

        ReloadView();

        // Either notification refreshes the labels from whichever data object is held.
        NotificationCenter.Default.Register("ReloadMonsterDataNotification", this, msg => { ReloadView(); });
        NotificationCenter.Default.Register("ReloadHeroNotification", this, msg => { ReloadView(); });
    }

    public void ReloadHeroData(EduHeroData heroData)
    {
        _heroData = heroData;
        _monsterData = null;
        ReloadView();
    }

    public void ReloadMonsterData(MonsterInstanceData monsterData)
    {
        _heroData = null;
        _monsterData = monsterData;
        ReloadView();
    }

    private void ReloadView()
    {
        // ReloadHeroData and ReloadMonsterData can run before OnInit binds the icon node. This
        // check skips the update in that case, and OnInit calls ReloadView again later.
        if (_itemNode != null)
        {
            _itemNode.HeroData = _heroData;
            _itemNode.MonsterData = _monsterData;

             // Example: a hero at level 5 with 120 of 300 exp gets the localized Lv.{0} filled
             // with 5, and the label exp: 120/300.
             if (_heroData != null)
            {

                string lvTitle = Common.LocalizedStringForKey("Lv.{0}");
                lvTitle = string.Format(lvTitle, _heroData.level);
                _mainNode.m_levelLabel.text = lvTitle;

                _mainNode.m_expLabel.text = $"exp: {_heroData.exp}/{_heroData.maxExp}";

            }
            else if (_monsterData != null)
            {
                string lvTitle = Common.LocalizedStringForKey("Lv.{0}");
                lvTitle = string.Format(lvTitle, _monsterData.level);
                _mainNode.m_levelLabel.text = lvTitle;

                _mainNode.m_expLabel.text = $"exp: {_monsterData.exp}/{_monsterData.maxExp}";
            }


        }

    }

    private void InputNameEvent(EventContext context)
    {
        InputEvent e = context.inputEvent;
        var keyboardKey = e.keyCode;
        switch (keyboardKey)
        {
            case KeyCode.Return:
                _exp = ObjectConvert.toInt(_mainNode.m_inputLabel.text,0);
                break;
        }
        // Moves the caret to the end of the text after every key, not only after Return.
        _mainNode.m_inputLabel.caretPosition = _mainNode.m_inputLabel.text.Length;
    }

    private void InputFocusOut()
    {
        _exp = ObjectConvert.toInt(_mainNode.m_inputLabel.text, 0);
    }

    private void OkButtonEvent()
    {
        _exp = ObjectConvert.toInt(_mainNode.m_inputLabel.text, 0);

        // The monster target is checked first; with no target, an alert is shown and nothing is
        // sent.
        if (_monsterData != null)
        {
            TestAddMonsterExp();
        }
        else if (_heroData != null)
        {
            TestAddHeroExp();
        }
        else
        {
            AlertWindow window = new AlertWindow(null, "选择错误");
            DataHandler<PopupDataHandler, Dictionary<string, System.Object>>.Instance.ShowWindow(window);
        }


    }

    private void TestAddMonsterExp()
    {

        // Both requests hand their reply to TestExpHandler.
        MiviZo.WebSocketRequest request = new WebSocketRequest("test", "addMonsterExp", TestExpHandler);
        request.SetParams("instanceId", _monsterData.instanceId);
        request.SetParams("exp", _exp);
        request.RequestStart();

    }

    private void TestAddHeroExp()
    {
        MiviZo.WebSocketRequest request = new WebSocketRequest("test", "heroAddExp", TestExpHandler);
        request.SetParams("heroId", _heroData.heroId);
        request.SetParams("exp", _exp);
        request.RequestStart();
    }

    private void TestExpHandler(HTTPRequest request, HTTPMessage response)
    {
        // If the reply data does not convert to a dictionary, the handler ends with no alert.
        Dictionary<string, System.Object> result = ObjectConvert.toDictionary(response.Data);
        if (result == null)
        {
            return;
        }

        Dictionary<string, System.Object> changeObject = DictionaryConvert.dictionaryValue(result, "changeObject", null);
        if (changeObject != null)
        {
            // Applies the returned changes to the shared object data before the success alert
            // appears.
            DataHandler<ObjectDataHandler, Dictionary<string, System.Object>>.Instance.SetObjects(changeObject);
        }

        AlertWindow window = new AlertWindow(null, Common.LocalizedStringForKey( "success"), AlertWindowStatus.OkTitle);
        DataHandler<PopupDataHandler, Dictionary<string, System.Object>>.Instance.ShowWindow(window);
    }

}
