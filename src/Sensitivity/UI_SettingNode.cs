/*
 * Edits control settings: hitbox visibility, left or right hand, and two movement rates. After
 * construction it copies the current values from OtherDataHandler into the controls and connects
 * each control so that any change is written back straight away. The reset button restores the
 * default rates and reads every value again. Each slider holds its rate minus 1, so a rate of 1.5
 * appears as a slider value of 0.5.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Sensitivity
{
	public class UI_SettingNode : GComponent
	{
		OtherDataHandler otherData;
		UI_HandButton left;
		UI_HandButton right;

		public Controller m_settingControl;
		public GTextField m_hitboxText;
		public GTextField m_handText;
		public GTextField m_moveText;
		public GTextField m_horTip;
		public GTextField m_verTip;
		public GTextField m_horiText;
		public GTextField m_verText;
		public UI_SensitivitySlider m_horiSlider;
		public UI_SensitivitySlider m_verSlider;
		public GList m_rightOrLeft;
		public UI_ResetButton m_resetButton;
		public UI_HitboxToggle m_hitboxToggle;
		public const string URL = "ui://m1ppnz1heja71b";

		public UI_SettingNode()
		{
		}

		public override void ConstructFromResource()
		{
            base.ConstructFromResource();
			otherData = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance;
			// The hand list's first child is the left button and its second is the right button;
			// only the right one is switched to its "right" page.
			left = m_rightOrLeft.GetChildren () [0] as UI_HandButton;
			right = m_rightOrLeft.GetChildren () [1] as UI_HandButton;
			right.m_handStatus.selectedPage = "right";
			InitButtonEvent ();
			InitSetting ();
		}

		void InitButtonEvent()
		{
			m_hitboxToggle.onClick.Add (HitBoxEvent);
			left.onClick.Add (ChooseHand);
			right.onClick.Add (ChooseHand);
			m_resetButton.onClick.Add (ResetButtonEvent);
			m_verSlider.onChanged.Add (ChangeVerSensitivity);
			m_horiSlider.onChanged.Add (ChangeHoriSensitivity);
		}

		void InitSetting()
		{
			m_hitboxToggle.selected = otherData.alwaysShowBody;
			right.selected = Common.getRightHandSwitch();
			// Left and right are set as a pair, so exactly one of them starts selected.
			left.selected = !right.selected;

			// The vertical slider and label are bound to xMoveRate, and the horizontal ones to
			// yMoveRate, both here and in the change handlers.
			m_verSlider.value = otherData.xMoveRate - 1;
			m_horiSlider.value = otherData.yMoveRate - 1;

			// F1 shows one decimal place, so a rate of 2 appears as "2.0".
			m_verText.text = otherData.xMoveRate.ToString ("F1");
			m_horiText.text = otherData.yMoveRate.ToString ("F1");
		}


		void ChooseHand()
		{
			// Saves the right button's current state as the right-hand switch, whichever button
			// was clicked.
			if (right.selected) {
				OtherDataHandler.updateRightHandSwtich (true, true);
			} else {
				OtherDataHandler.updateRightHandSwtich (false, true);
			}
		}

		void HitBoxEvent()
		{
			OtherDataHandler.updateAlwaysShowBody ( m_hitboxToggle.selected, false);
		}

		void ResetButtonEvent()
		{
			otherData.resetDefaultMoveRate ();
			// Reading again brings the sliders and labels back in step with the restored defaults.
			InitSetting ();
		}

		void ChangeVerSensitivity()
		{
			// Adds back the 1 that InitSetting subtracted, so a slider value of 0.5 becomes a rate
			// of 1.5.
			otherData.xMoveRate =  ObjectConvert.toFloat(m_verSlider.value + 1d, 0f);
			m_verText.text = otherData.xMoveRate.ToString ("F1");
		}

		void ChangeHoriSensitivity()
		{
			otherData.yMoveRate =  ObjectConvert.toFloat(m_horiSlider.value + 1d, 0f);
			m_horiText.text = otherData.yMoveRate.ToString ("F1");
		}

		public static UI_SettingNode CreateInstance()
		{
			return (UI_SettingNode)UIPackage.CreateObject("Sensitivity", "SettingNode");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);
			m_settingControl = GetControllerAt(0);
			m_hitboxText = (GTextField)GetChildAt(0);
			m_handText = (GTextField)GetChildAt(1);
			m_moveText = (GTextField)GetChildAt(2);
			m_horTip = (GTextField)GetChildAt(3);
			m_verTip = (GTextField)GetChildAt(4);
			m_horiText = (GTextField)GetChildAt(5);
			m_verText = (GTextField)GetChildAt(6);
			m_horiSlider = (UI_SensitivitySlider)GetChildAt(7);
			m_verSlider = (UI_SensitivitySlider)GetChildAt(8);
			m_rightOrLeft = (GList)GetChildAt(9);
			m_resetButton = (UI_ResetButton)GetChildAt(10);
			m_hitboxToggle = (UI_HitboxToggle)GetChildAt(11);
		}
	}
}
