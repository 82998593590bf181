/*
 * Builds a side menu of function buttons from a list of type/action dictionaries, renders them
 * into a FairyGUI list, and on click calls the private method of this class whose name is stored
 * under "action". ConstructFromResource builds the list once: email and setting in production,
 * plus debug otherwise. It inserts a daily entry when the daily reward system is unlocked and not
 * all rewards are taken. Two notifications reset numItems so the list re-renders, and the
 * daily-reward one first drops the daily entry if every reward is collected. Dispose removes the
 * registrations made for this object.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace Desc_EduMain {
    public class SideMainNode : UI_SideMainNode {
        /// <summary>
        /// Each entry holds a "type" string, used as the button's controller page, and an "action"
        /// string naming a handler method; list order is on-screen order.
        /// </summary>
        private List<Dictionary<string, object>> _buttonList = null;

		override public void Dispose () {
            NotificationCenter.Default.RemoveRegister(this);
			base.Dispose ();
		}

		override public void ConstructFromResource () {
			
			base.ConstructFromResource ();
            if (CommonConfig.IsProduction())
            {
                this._buttonList = new List<Dictionary<string, object>>() {
                    new Dictionary<string, object>(){{ "type", "email"}, {"action", "EmailEvent" }},
                    new Dictionary<string, object>(){{ "type", "setting"}, {"action", "SetEvent" }},
                };
            }
            else
            {
                this._buttonList = new List<Dictionary<string, object>>() {
                    new Dictionary<string, object>(){{ "type", "email"}, {"action", "EmailEvent" }},
                    new Dictionary<string, object>(){{ "type", "setting"}, {"action", "SetEvent" }},
                    new Dictionary<string, object>(){{ "type", "debug"}, {"action", "DebugEvent" }},
                };
            }
            bool isSystemUnlocked = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("dailyReward");
            if (isSystemUnlocked && !DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.IsGetAllReward)
            {
                // Index 1 puts daily right after email, e.g. the production list becomes email,
                // daily, setting.
                this._buttonList.Insert(1, new Dictionary<string, object>(){ { "type", "daily" }, { "action", "DailyEvent" } });
            }

            this.m_buttonList.itemRenderer = RenderListItem;
            // Setting numItems makes the list call RenderListItem for each index, so the renderer
            // must be assigned first.
            this.m_buttonList.numItems = this._buttonList.Count;
            this.m_buttonList.scrollPane.touchEffect = false;
            // Dragging the list is only enabled when more than ten buttons exist.
            if (this._buttonList.Count > 10)
            {
                this.m_buttonList.scrollPane.touchEffect = true;
            }

            NotificationCenter.Default.Register("EmailDataReloadNotification", this, (msg) =>
            {
                // Re-assigning the same count re-runs the renderer so the email new-mark is
                // recomputed.
                this.m_buttonList.numItems = this._buttonList.Count;
            });

            NotificationCenter.Default.Register("DailyDataGetDailyRewardNotification", this, (msg) =>
            {
                // The daily entry is removed before numItems is set so the list renders one button
                // fewer.
                this.UpdataDailyButton();
                this.m_buttonList.numItems = this._buttonList.Count;
            });
        }

        /// <summary>
        /// Removes every entry whose type is "daily" once all daily rewards are taken; otherwise
        /// the list is unchanged.
        /// </summary>
        private void UpdataDailyButton()
        {
            if (DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.IsGetAllReward)
            {
                this._buttonList.RemoveAll((x) =>
                {
                    return DictionaryConvert.stringValue(x, "type", null) == "daily";
                });
            }
        }

        /// <summary>
        /// Renders slot index: selects the controller page named by the entry's type, stores the
        /// entry in button.data for the click handler, and shows the new-mark for email when new
        /// mail exists or for daily when rewardStatus is false.
        /// </summary>
        private void RenderListItem(int index, GObject obj) {
            UI_SideFunctionButton button = (UI_SideFunctionButton)obj;
            Dictionary<string, object> data = ListConvert.dictionaryValue(this._buttonList, index);
            button.m_type.selectedPage = DictionaryConvert.stringValue(data, "type");
            button.onClick.Add(DispatchTouchEvent);
			button.data = data;
            // Hidden first because buttons are re-rendered; only the email and daily branches can
            // turn it back on.
            button.m_newIcon.visible = false;
            if (button.m_type.selectedPage.Equals("email"))
            {
                bool isNew = DataHandler<EmailDataHandler, Dictionary<string, object>>.Instance.CheckHadNewMail();
                button.m_newIcon.visible = isNew;
            }
            if (button.m_type.selectedPage.Equals("daily"))
            {
                bool showNew = !DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.rewardStatus;
                button.m_newIcon.visible = showNew;
            }
        }

		/// <summary>
		/// Reads the entry back from the sender's data and invokes the method named by "action" on
		/// this node with no arguments, e.g. "SetEvent" opens the settings window, so action
		/// strings must match method names here.
		/// </summary>
		private void DispatchTouchEvent (EventContext context) {
			GButton button = context.sender as GButton;
			Dictionary<string, object> data = ObjectConvert.toDictionary (button.data);
            string action = DictionaryConvert.stringValue(data, "action");
			ObjectConvert.invokeMethod(this, action, null);
		}

        private void EmailEvent()
        {
            // Each handler creates a new window instance and hands it to the popup handler to
            // show.
            EmailMainWindow emailMainWindow = new EmailMainWindow();
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(emailMainWindow);
        }

        private void AchievementEvent()
        {
            
        }

        private void DailyEvent()
        {
            DailyRewardWindow dailyWindow = new DailyRewardWindow();
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(dailyWindow);
        }

        private void SetEvent () {
            EduSettingWindow setWindow = new EduSettingWindow ();
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(setWindow);
		}

        private void DebugEvent()
        {
            TestWindow testWindow = new TestWindow();
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(testWindow);
        }

        private void DebugUIEvent()
        {
            AlertWindow window = new AlertWindow("www", "www", AlertWindowStatus.OkTitle, null, null);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
        }

    }
}
