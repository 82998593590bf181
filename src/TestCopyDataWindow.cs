/*
 * Lets a tester enter a user id and ask the server to copy game data for it. OnInit pre-fills the
 * input with the current user's id when that id is nonzero. Return or loss of focus parses the
 * text into _userId. The OK button either shows an alert for 0 or sends a copyUserGameData
 * WebSocket request, and the reply is shown as a message.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using QuavoLin;
using UnityEngine;
using MiviZo;

public class TestCopyDataWindow : PopupWindow
{
	TestMainUISource _uiSource;
	/// <summary>
	/// 0 means no id. The value changes only on pre-fill, Return or focus loss, so OK sends the
	/// last committed value.
	/// </summary>
	int _userId;

	Desc_TestUI.UI_TestCopyDataNode _mainNode;


	public TestCopyDataWindow ()
	{
		_uiSource = new TestMainUISource ();
		AddUISource (_uiSource);

		this.PackageName = "Desc_TestUI";
		this.ResourceName = "TestCopyDataNode";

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

		base.OnInit ();
		_mainNode = this.contentPane as Desc_TestUI.UI_TestCopyDataNode;
		_mainNode.m_okButton.onClick.Add (OkButtonEvent);


		var UserId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserId ();
		if (UserId != 0) {
			_userId = UserId;
			_mainNode.m_inputLabel.text = ObjectConvert.toString (UserId);
		} 
		_mainNode.m_inputLabel.keyboardInput = true;
		_mainNode.m_inputLabel.onKeyDown.Add (InputNameEvent);
		_mainNode.m_inputLabel.onFocusOut.Add (InputFocusOut);
	}

	void InputNameEvent (EventContext context)
	{
		var inputEvent = context.inputEvent;
		KeyCode keyCode = inputEvent.keyCode;

		switch (keyCode) {
		case KeyCode.Return:
			{
				string tempUserName = _mainNode.m_inputLabel.text;
				CheckUserId (tempUserName);

				break;
			}
		}
		// Runs after every key, not only Return, and keeps the caret at the end of the text.
		_mainNode.m_inputLabel.caretPosition = _mainNode.m_inputLabel.text.Length;
	}

	void InputFocusOut ()
	{
		string tempUserName = _mainNode.m_inputLabel.text;
		CheckUserId (tempUserName);
	}

	void CheckUserId (string userName)
	{
		_userId = ObjectConvert.toInt (userName.Trim ());
	}

	void OkButtonEvent ()
	{
		if (_userId == 0) {
			AlertWindow window = new AlertWindow (null, Common.LocalizedStringForKey ("请输入正确的用户id", true), AlertWindowStatus.OnlyOkBtn, null, null);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);

			return;
		}

		WebSocketRequest request = new WebSocketRequest ("test", "copyUserGameData", TestCopyDataHandler);
		request.SetParams ("saveUserId", _userId);
		request.RequestStart ();
	}

	void TestCopyDataHandler (HTTPRequest request, HTTPMessage response)
	{
		if (response.ErrorCode == ServerErrorCode.NoError) {
			ShowInformation (Common.LocalizedStringForKey ("success", true), 80, true);
		} else {
			// A failure shows the error code's text, looked up as a localization key.
			ShowInformation (Common.LocalizedStringForKey (ObjectConvert.toString(response.ErrorCode), true), 80, true);
		}
	}


}
