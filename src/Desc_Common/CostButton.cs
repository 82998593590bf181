/*
 * Shows a cost, given as a config with a "key" and a "count", as an icon and number. Setting
 * CostConfig redraws the button, and so do resource and item reload notifications. The text is
 * white when ObjectDataHandler reports the cost is affordable and red-orange otherwise.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Object = System.Object;
using DG.Tweening;
using QuavoLin.NotificationCenter;

namespace Desc_Common
{
	public class CostButton : UI_CostButton
	{
		Dictionary<String, Object> _costConfig;

		public CostButton()
		{
			
		}

		public Dictionary<String, Object> CostConfig
		{
			get
			{
				return _costConfig;
			}
			set
			{
				_costConfig = value;
				// Assigning the config redraws immediately, so callers need no separate Reload
				// call.
				Reload();
			}
		}

		public override void Dispose()
		{
			NotificationCenter.Default.RemoveRegister(this);
			base.Dispose();
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();



			NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, (NotificationMessage msg) =>
            {
                Reload();
            });

			NotificationCenter.Default.Register("ItemDataReloadNotification", this, (NotificationMessage msg) =>
            {
                Reload();
            });
		}

		public void Reload()
		{
			// Notifications arriving before CostConfig is set do nothing.
			if(_costConfig == null)
			{
				return;
			}

			String type = _costConfig.stringValue("key");
			Dictionary<String, Object> data = ObjectDataHandler.Instance.GetObjectUIConfig(type);
			// A missing count shows as 0.
			Int32 count = _costConfig.intValue("count", 0);

			m_costLabel.text = Common.simplifyNumber(count);
			m_resource.url = data.stringValue("url");

			// Affordability is checked for this single cost; only NoError counts as enough.
			ServerErrorCode result = ObjectDataHandler.Instance.CheckEnough(new List<Object>
			{ _costConfig });
			if(result == ServerErrorCode.NoError)
			{
				m_title.color = Color.white;
				m_costLabel.color = Color.white;
			}
			else
			{
				// RGB 255, 67, 30, scaled to Unity's 0–1 color range.
				m_title.color = new Color(255/255f, 67/255f, 30/255f);
				m_costLabel.color = new Color(255/255f, 67/255f, 30/255f);
			}
		}
	}
}
