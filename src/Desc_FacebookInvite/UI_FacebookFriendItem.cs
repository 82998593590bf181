/*
 * Represents one selectable friend row in the invite window. Its four children are bound by index
 * when built from XML. Toggling the select button flips isSelected, which updates the owning
 * window's select-all flag and selected count. Assigning FriendData moves the avatar-loaded
 * callback from the old friend data to the new one, so the avatar is drawn once its texture
 * arrives. Dispose clears both links so the callback is unregistered.
 */
namespace Desc_FacebookInvite
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class UI_FacebookFriendItem : GComponent
	{
		public static UI_FacebookFriendItem CreateInstance()
		{
			return (UI_FacebookFriendItem)UIPackage.CreateObject("Desc_FacebookInvite", "FacebookFriendItem");
		}
		
		public const string URL = "ui://hwv4xlj0q7vub";

		private bool _isSelected = false;
		public bool isSelected{ 
			get{ return _isSelected;} 
			set{ 
				_isSelected = value; 
				// On deselect, select-all is cleared and -1 is passed to the window's SelectedNum,
				// skipped when its total is already 0. On select, 1 is passed.
				// FacebookInviteWindow must be assigned before this setter runs.
				if(!_isSelected){
					this.FacebookInviteWindow.isSelectAll = false;
					if(this.FacebookInviteWindow.totalSelectedNum != 0){
						this.FacebookInviteWindow.SelectedNum = -1;
					}
				}else{
					this.FacebookInviteWindow.SelectedNum = 1;
				}
			}
		 }

		private FacebookInvitableFriendData _friendData = null;

		public string name;
		public FacebookInviteWindow FacebookInviteWindow;

		public FacebookInvitableFriendData FriendData{
			get{ return _friendData;}
			set{
				// Reassigning the same data returns early, so the same callback is never
				// registered twice.
				if(_friendData == value) return;

				if(_friendData != null){
					_friendData.RemoveAvatarCallback(this.LoadAvatarCallback);
				} 

				_friendData = value;
				if(_friendData != null) {
					_friendData.AddAvatarCallback(this.LoadAvatarCallback);
				}
			}
		}

		public void LoadAvatarCallback(UnityEngine.Texture texture)
		{
			Desc_Base.AvatarNode icon = m_friendIcon as Desc_Base.AvatarNode;
			// The NTexture covers the whole source texture, from (0,0) to its full width and
			// height.
			UnityEngine.Rect rect = new UnityEngine.Rect(0, 0, texture.width, texture.height);
			icon.m_icon.texture = new NTexture(texture, rect);
			icon.touchable = false;
		}
		
		public FairyGUI.GImage m_background;
		public FairyGUI.GButton m_friendIcon;
		public FairyGUI.GTextField m_nameLabel;
		public UI_SelectFriendButton m_selectButton;

		public override void Dispose() {
			this.FacebookInviteWindow = null;
			// Setting FriendData to null goes through the setter, which removes this row's avatar
			// callback from the old data.
			this.FriendData = null;
			base.Dispose();
		}

		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			m_selectButton.onClick.Add (OnSelectEvent);
		}

		public void OnSelectStatus(){
			m_selectButton.selected = isSelected;
		}

		public void OnSelectEvent(){
			isSelected = !isSelected;
			OnSelectStatus ();
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// The children are read by position, so their order must match the FairyGUI component
			// layout: background, icon, name and select button.
			m_background = (GImage)GetChildAt(0);
			m_friendIcon = (GButton)GetChildAt(1);
			m_nameLabel = (GTextField)GetChildAt(2);
			m_selectButton = (UI_SelectFriendButton)GetChildAt(3);
		}
	}
}
