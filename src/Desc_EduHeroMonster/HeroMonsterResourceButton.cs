/*
 * Shows the cost of one resource and colors it red or white depending on whether the player holds
 * enough of it. The result is kept in ResourceEnough. ReloadData sets the type, the status and
 * then the count, and setting the count triggers the check. A notification handler re-runs the
 * check whenever the listed resource keys change. The check only runs while the status is the
 * resource status.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Desc_Common;

namespace Desc_EduHeroMonster
{
	public class HeroMonsterResourceButton : UI_HeroMonsterResourceButton
	{
		/// <summary>
		/// Status values that double as page names for m_status.
		/// </summary>
		public static string 	ResourceStatus 	= "resource";
		public static string 	UnlockStatus 	= "unlock";
		public static string 	MaxStatus 		= "max";
		
		/// <summary>
		/// Holds the object config's "fid" string rather than the name given to the setter, so
		/// reload keys are compared against that fid.
		/// </summary>
		private string			_resourceType;
		private int				_count;
		/// <summary>
		/// Set only by UpdateStatusView; it keeps its previous value whenever the status is not
		/// "resource" or the key does not match.
		/// </summary>
		public 	bool 			ResourceEnough;
		private string			_status;
		
		public string ResourceType
		{
			set
			{
				Dictionary<string, object> objectData 	= DataHandler<ObjectDataHandler,Dictionary<string,object>>.Instance.GetObjectConfig(value);
				this._resourceType						= DictionaryConvert.stringValue<string, object>(objectData, "fid");
			}
			
			get
			{
				return this._resourceType;
			}
		}	
		
		public int Count
		{
			set
			{
				this._count								= value;
				this.m_countLabel.text	       			= Common.simplifyNumber(this._count);
				// ReloadData sets Status first, so this check sees the new status. The status
				// setter does not re-run it, so a status set on its own waits for the next Count or
				// resource reload.
				this.UpdateStatusView(this._resourceType);
			}
			get
			{
				return this._count;
			}
		}
		
		public string Status
		{
			set
			{
				this._status							= value;
				this.m_status.selectedPage				= this._status;
			}
			get
			{
				return this._status;
			}
		}

		public override void Dispose ()
		{
			NotificationCenter.Default.RemoveRegister(this);
			
			base.Dispose ();
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource ();
			
			// The user info must be a dictionary with a "resourceKeys" list. Each key is checked
			// on its own, and UpdateStatusView ignores every key except this button's type.
			NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, delegate(NotificationMessage msg) 
                {
                    if (msg.UserInfo != null)
                    {
                        Dictionary<string, object> userInfoDictionary       = ObjectConvert.toDictionary(msg.UserInfo);
                        if (userInfoDictionary != null)
                        {
                            List<object> reloadsKeys                        = DictionaryConvert.listValue<string, object>
                                (userInfoDictionary, "resourceKeys");
                            if (reloadsKeys != null)
                            {
                                foreach (object key in reloadsKeys)
                                {
                                    this.UpdateStatusView(ObjectConvert.toString(key));
                                }
                            }
                        }
                    }
			});
		}
		
		public void ReloadData(string resourceType, int count, string status)
		{
			this.ResourceType			= resourceType;
			this.Status					= status;
			this.Count					= count;
		}
		
		/// <summary>
		/// ResourceStatus.Equals is used so a null _status simply fails the test. Equal counts
		/// count as enough; for example, holding 100 against a cost of 100 gives white and true,
		/// and holding 99 gives red and false.
		/// </summary>
		private void UpdateStatusView(string key)
		{
			if (ResourceStatus.Equals(this._status) && key.Equals(this._resourceType))
			{
				int resourceCount		= DataHandler<ResourceDataHandler,Dictionary<string,object>>.Instance.GetResourceCount(key);
				
				if (resourceCount >= this._count)
				{
					this.UpdataTextColor(false);
					this.ResourceEnough = true;
				}
				else
				{
					this.UpdataTextColor(true);
					this.ResourceEnough = false;
				}
			}
		}
		
		/// <summary>
		/// Channels are divided by 255 because Unity's Color takes components in the 0 to 1 range.
		/// The title, title text and count are always recolored together.
		/// </summary>
		private void UpdataTextColor(bool isRed)
		{
			Color redColor      = new Color(255.0f / 255.0f, 67.0f / 255.0f, 30.0f / 255.0f);
			Color whiteColor    = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
			if (isRed)
			{
				this.m_title.color      = redColor;
				this.m_titleText.color  = redColor;
				this.m_countLabel.color = redColor;
			}
			else
			{
				this.m_title.color      = whiteColor;
				this.m_titleText.color  = whiteColor;
				this.m_countLabel.color = whiteColor;
			}
		}
	}
}
