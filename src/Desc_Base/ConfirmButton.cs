/*
 * A confirm button that can show a resource cost. Setting Status switches the m_status page.
 * ResourceType picks the gold, gem or energy icon, and any other value keeps the current icon.
 * Setting Cost or ResourceType re-runs Reload, which colors the title and count by whether the
 * held resource covers the cost. A resources-changed notification reloads it only outside the
 * normal status.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace Desc_Base
{
	using QuavoLin.NotificationCenter;
	using MiviZo;

	
	public class ConfirmButton : UI_ConfirmButton
	{
		/// <summary>
		/// Names of the m_status pages; the button starts in the normal page.
		/// </summary>
		public static String NormalStatus = "normal";
		public static String ResourceStatus = "resource";

		private string _status = NormalStatus;
		private string _resourceType;
		private int _cost;

		public ConfirmButton()
		{
		}

		public String Status 
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				m_status.selectedPage = _status;
			}
		}

		public String ResourceType
		{
			get
			{
				return _resourceType;
			}
			set
			{
				_resourceType = value;
				if (_resourceType != null)
				{
					// Matching is ordinal, so "Gold" leaves the icon unchanged.
					if (_resourceType.Equals ("gold", StringComparison.Ordinal))
					{
						m_resourceIcon.url = UIPackage.NormalizeURL ("ui://Resource_Base/GoldIcon");
					} else if (_resourceType.Equals ("gem", StringComparison.Ordinal))
					{
						m_resourceIcon.url = UIPackage.NormalizeURL ("ui://Resource_Base/GemIcon");
					}
					else if(_resourceType.Equals ("energy", StringComparison.Ordinal))
					{
						m_resourceIcon.url = UIPackage.NormalizeURL ("ui://Resource_Base/EnergyIcon");
					}
				}
				Reload ();
			}
		}

		public int Cost
		{
			get
			{
				return _cost;
			}
			set
			{
				_cost = value;
				m_countLabel.text = _cost.toString ();
				Reload ();
			}
		}

		public override void Dispose()
		{
			NotificationCenter.Default.RemoveRegister (this);
			base.Dispose ();
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			NotificationCenter.Default.Register ("ResourcesDataReloadNotification", this, delegate(NotificationMessage msg)
				{
					ResourcesDataReload();
				});
		}

		private void ResourcesDataReload()
		{
			// In normal status resource changes are ignored, so the colors keep their last state.
			if (_status.Equals (NormalStatus))
			{
				return;
			}
			Reload ();
		}

		public void Reload()
		{
			bool enough = true;
			// With no resource type the cost always counts as affordable. With "gold" held at 50
			// and a cost of 80, the check fails and both texts turn orange-red.
			if (_resourceType != null)
			{
				enough = DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetResourceCount (_resourceType) >= _cost;
			}
			// Both branches color m_titleText and m_countLabel.
			if (enough)
			{
				m_titleText.color = Color.white;
				m_countLabel.color = Color.white;
			} else
			{
				m_titleText.color = new Color (1f, 67f / 255f, 30f/255f);
				m_countLabel.color = new Color (1f, 67f / 255f, 30f/255f);
			}
		}
	}
}
