/*
 * Shows a cost, read from a config dictionary that has a "key" and a "count", with its icon looked
 * up by key in the object UI config. Reload colors the label white when CheckEnough returns
 * NoError and orange-red otherwise. It reruns whenever the config is set and on resource or item
 * reload notifications.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace Desc_Base
{
	using QuavoLin.NotificationCenter;
	using MiviZo;

	
	public class CostBlueButton : UI_CostBlueButton
	{
		private Dictionary<string, object> _costConfig;
		public CostBlueButton ()
		{
		}

		public Dictionary<string, object> CostConfig
		{
			get
			{
				return _costConfig;
			}
			set
			{
				_costConfig = value;
				Reload ();
			}
		}

		public override void Dispose()
		{
			// Removes both notification registrations made in ConstructFromResource.
			NotificationCenter.Default.RemoveRegister (this);
			base.Dispose ();
		}

		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			NotificationCenter.Default.Register ("ResourcesDataReloadNotification", this, delegate(NotificationMessage msg)
				{
					Reload ();
				});
			NotificationCenter.Default.Register ("ItemDataReloadNotification", this, delegate(NotificationMessage msg)
				{
					Reload ();
				});
		}

		public void Reload()
		{
			// With no config yet, the label and icon stay as they are.
			if (_costConfig == null)
			{
				return;
			}
			string configKey = _costConfig.stringValue ("key");
			Dictionary<string, object> nConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig (configKey);
			int config_count = _costConfig.intValue("count");
			// The count is formatted with Common.simplifyNumber before display.
			m_costLabel.text = Common.simplifyNumber (config_count);
			m_resource.url = nConfig.stringValue ("url");
			// The whole config goes to CheckEnough as a single-element list.
			ServerErrorCode errCode = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough (new List<object> () { this._costConfig });
			if (errCode == ServerErrorCode.NoError)
			{
				m_costLabel.color = Color.white;
			} else
			{
				m_costLabel.color = new Color (1f, 67f / 255f, 30f/255f);
			}
		}
	}
}
