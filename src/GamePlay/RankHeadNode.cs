/*
 * Shows a player's avatar, name, score and rank in either a PVP or a DailyPVP layout. The
 * factories create the panel and set its type. onEnable builds the avatar UI, and the type setter
 * picks the layout page and caches the avatar and label references that the other setters write
 * to. Every setter skips work when its value is unchanged, and onDisable resets the cached values
 * so a reused panel applies everything again.
 */
using UnityEngine;
using FairyGUI;

namespace GamePlay
{
	public class RankHeadNode : CCPanel
	{	
		private AttackUI.UI_GoalAvatarNode _goalAvatarNode;
		private Desc_Base.AvatarNode _avatarNode;
		private GTextField _nameLabel;
		private GTextField _scoreLabel;
		
		/// <summary>
		/// The type setter uses _goalAvatarNode, so onEnable must have created it before type is
		/// set.
		/// </summary>
		public static RankHeadNode PVPankHeadNode(){
			RankHeadNode node = CCPanel.panel<RankHeadNode>("RankHeadNode");
			node.type = RankHeadNodeType.PVP;
			return node;
		}

		public static RankHeadNode DailyPVPRankHeadNode(){
			RankHeadNode node = CCPanel.panel<RankHeadNode>("RankHeadNode");
			node.type = RankHeadNodeType.DailyPVP;
			return node;
		}
		
		public override void onEnable ()
		{
			base.onEnable ();
			
			this._goalAvatarNode = AttackUI.UI_GoalAvatarNode.CreateInstance();
			base.ui.AddChild(this._goalAvatarNode);
			// The avatar UI is centered by offsetting it by half its width and height.
			this._goalAvatarNode.SetPosition(
				this._goalAvatarNode.actualWidth*-0.5f, 
				this._goalAvatarNode.actualHeight*-0.5f, 
				0
			);
		}
		
		public override void onDisable ()
		{
			this._goalAvatarNode = null;
			this._avatarNode = null;
			this._nameLabel = null;
			this._scoreLabel = null;
			
			this._userId = 0;
			this._headId = 0;
			this._vip = false;
			
			this._userName = null;
			this._userScore = 0;
			
			// Resetting to None makes the next type assignment pass the equality check.
			this._type = RankHeadNodeType.None;

			this._rank = 0;
			
			base.onDisable ();
		}
		
		private RankHeadNodeType _type;
		public RankHeadNodeType type{
			set
			{
				if(this._type == value)
				{
					return;
				}
				this._type = value;
				
				if(this._type == RankHeadNodeType.PVP)
				{
					// The PVP layout is controller page 0 and DailyPVP is page 1.
					this._goalAvatarNode.m_Node.selectedIndex = 0;
					this._avatarNode = (Desc_Base.AvatarNode)this._goalAvatarNode.m_PVPNode.m_AvatarNode;
					this._nameLabel = this._goalAvatarNode.m_PVPNode.m_NameLabel;
					this._scoreLabel = this._goalAvatarNode.m_PVPNode.m_ScoreLabel;
				}
				else if(this._type == RankHeadNodeType.DailyPVP)

				{
					this._goalAvatarNode.m_Node.selectedIndex = 1;
					this._avatarNode = (Desc_Base.AvatarNode)this._goalAvatarNode.m_DailyPVPNode.m_AvatarNode;
					this._nameLabel = this._goalAvatarNode.m_DailyPVPNode.m_NameLabel;
					this._scoreLabel = this._goalAvatarNode.m_DailyPVPNode.m_ScoreLabel;
				}
				// Example: a 100×120 avatar with a uiScale of 2 gives a content size of 200×240.
				this.contentSize = new Vector2(this._avatarNode.actualWidth, this._avatarNode.actualHeight) * SingletonData<Director>.Instance.uiScale;
			}
		}
		
		private string _userName;
		public string userName
		{
			set
			{
				if(this._userName == value)
				{
					return;
				}
				this._userName = value;
				// The label comes from the type setter, so type must be set before userName and
				// userScore.
				this._nameLabel.text = this._userName;
			}
		}
		
		private int _userScore;
		public int userScore
		{
			set
			{
				if(this._userScore == value)
				{
					return;
				}
				this._userScore = value;
				this._scoreLabel.text = ObjectConvert.toString(this._userScore);
			}
		}

		public override float opacity {
			get {
				return base.opacity;
			}
			set {
				base.opacity = value;
				this._goalAvatarNode.alpha = this.opacity;
			}
		}
		
		private int _userId;
		private int _headId;
		private bool _vip;
		public void updateAvatar(int headId, int userId, bool hasVIP)
		{
			// The avatar reloads only when the head id, the user id or the VIP flag has changed.
			if(this._headId == headId && this._userId == userId && this._vip == hasVIP)
			{
				return;
			}
			this._headId = headId;
			this._userId = userId;
			this._vip = hasVIP;
			this._avatarNode.Reload(this._userId, ObjectConvert.toString(this._headId),this._vip,false);
		}
		
		private int _rank;
		public int rank{
			get{
				return this._rank;
			}
			set{
				if(this._rank == value)
				{
					return;
				}
				this._rank = value;

				// The rank setter always writes to the DailyPVP page, whatever the type. Rank 7
				// shows "NO.7", a negative rank shows the blank page 4, and ranks 0 to 3 use the
				// page of that number with the icon MatchRankIcon plus the rank, for example
				// MatchRankIcon2.
				if(this._rank > 3)
				{
					this._goalAvatarNode.m_DailyPVPNode.m_status.selectedIndex = 0;		//NO
					this._goalAvatarNode.m_DailyPVPNode.m_RankLabel.text = string.Format(Common.LocalizedStringForKey("NO.{0}"),this._rank);
				}
				else if(rank < 0)
				{
					this._goalAvatarNode.m_DailyPVPNode.m_status.selectedIndex = 4;		//空白
				}
				else
				{
					this._goalAvatarNode.m_DailyPVPNode.m_status.selectedIndex = this._rank;
					this._goalAvatarNode.m_DailyPVPNode.m_RankIcon.texture = UIPackage.GetItemAsset("Resource_Base","MatchRankIcon" + this._rank) as NTexture;
				}
			}
		}

		public void dailyPVPMove()
		{
			// Rank -1 blanks the rank display before the state page is switched to 1.
			this.rank = -1;
			this._goalAvatarNode.m_DailyPVPNode.m_state.selectedIndex = 1;
		}

		public void PVPMove()
		{
			this._goalAvatarNode.m_PVPNode.m_ScoreIcon.visible = false;
			this._goalAvatarNode.m_PVPNode.m_ScoreLabel.visible = false;
		}
	}
}
