/*
 * Queues damage and heal pop-ups for one unit and releases them one at a time. addTextDisplay
 * appends to _infos, and update shows the head entry once at least _interval seconds have passed
 * since the last one. Entries of type "sa" become a skeleton burst over the unit's head; every
 * other entry becomes a FairyGUI text label that scales, rises, fades and then removes itself. The
 * three lists come from DataUtils pools in initialize and go back in stop, so initialize must run
 * before any other call, and isDone stays false, so only stop ends the display.
 */
using System.Collections.Generic;

using DG.Tweening;
using FairyGUI;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 扣血表现
	/// </summary>
	public class BloodDisplay : SkillInterval
	{
		/// <summary>
		/// Pending entries in arrival order; index 0 is the next to be shown.
		/// </summary>
		private List<TextDisplayObject> _infos;
		private float _curElapsed;
		private float _interval;

		private ExtendList<INode> _sas;
		private ExtendList<GObject> _nodes;

		private int _saCount = 0;
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			this._infos = SingletonData<DataUtils>.Instance.popTextDisplayObject();

			this._curElapsed = 0;

			this._sas = SingletonData<DataUtils>.Instance.popINode();
			this._nodes = SingletonData<DataUtils>.Instance.popGObject();
			this._saCount = 0;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			// Normally 0.3 s between pop-ups; either skip option sets 0, which still shows at most
			// one entry per update call.
			this._interval = 0.3f;
			if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.FastForwardPass) > 0 ||
				(DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.QuicklyPass) > 0)
			{
				this._interval = 0;
			}
		}
		public override void update(float dt)
		{
			base.update(dt);
			this._curElapsed += dt;
			if (this._infos.Count > 0 && this._curElapsed >= this._interval)
			{
				// The timer restarts from 0 rather than subtracting the interval, so leftover time
				// is dropped; e.g. with a 0.3 s interval and 0.2 s frames, an entry appears every
				// second frame (0.4 s).
				this.createDisplay(this._infos[0]);
				this._curElapsed = 0;
				this._infos.RemoveAt(0);
			}

			// A label detaches itself when its hide sequence ends, and labels with a null parent
			// are dropped here. The first scan avoids calling RemoveAll on frames where nothing
			// detached.
			if (this._nodes.Count > 0)
			{
				bool anyDetached = false;
				foreach (var label in this._nodes.ToArray)
				{
					if (label.parent == null)
					{
						anyDetached = true;
					}
				}
				if (anyDetached)
				{
					this._nodes.RemoveAll(x => x.parent == null);
				}
			}

			// Bursts are pruned the same way once runRemoveActionByAnimation has detached them at
			// the end of their animation.
			if (this._sas.Count > 0)
			{
				bool anyDetached = false;
				foreach (var effect in this._sas.ToArray)
				{
					if (!effect.parentExist)
					{
						anyDetached = true;
					}
				}
				if (anyDetached)
				{
					this._sas.RemoveAll(x => !x.parentExist);
				}
			}
		}

		public override void stop()
		{
			// The fields are nulled because the pools own the lists after these calls.
			SingletonData<DataUtils>.Instance.pushGObject(this._nodes, true);
			this._nodes = null;

			SingletonData<DataUtils>.Instance.pushINode(this._sas, true);
			this._sas = null;
			SingletonData<DataUtils>.Instance.pushTextDisplayObject(this._infos, true);
			this._infos = null;
			
			base.stop();
		}
		public override bool isDone()
		{
			return false;
		}
		public override void addTextDisplay(TextDisplayObject obj)
		{
			this._infos.Add(obj);
		}

		private void createDisplay(TextDisplayObject parameters)
		{
			var type = parameters.type;

			if (type == "sa")
			{
				this._saCount++;
				var name = "eft_buff_15";
				var burstSa = this.cacheMgr.getSkeletonAnimationForKey(name, true);
				var parentName = ShowTag.BattleForeAnimateNode;
				var zOrder = this.animeMgr.getZOrder(parentName, name);
				this.unit.baseNode.getChild(parentName).addChild(burstSa, zOrder);

				burstSa.position = this.unit.getAnimateBodyHead();

				// The counter increments before use, so successive bursts play buff2, buff3,
				// buff1, buff2 and so on; the first has _saCount 1, giving 1 % 3 + 1 = 2.
				burstSa.runRemoveActionByAnimation("buff" + (this._saCount % 3 + 1));

				this._sas.Add(burstSa);
			}
			else
			{
				var fadeOutDelay = 0.5f;
				var duration = 1.5f;

				var beginScale = 0f;
				var endScale = 0f;

				Vector3 distance = Vector3.zero;
				Vector3 position = Vector3.zero;
				// Enemies get a larger pop-up (scale 3 to 1) that starts above the damage centre
				// by half the body height plus 1 and rises 40; heroes get 2 to 0.75 rising 20.
				// Other groups keep zero scale and offset unless the parameters supply them.
				if (this.unit.group == UnitGroup.Boss || this.unit.group == UnitGroup.Monster)
				{
					var damageCenter = this.unit.damageCenter;
					position = new Vector3(damageCenter.x, damageCenter.y + this.unit.getBodyCollisionSize().y * 0.5f + 1f);
					beginScale = 3f;
					endScale = 1f;
					distance = new Vector3(0, 40);
				}
				else if (this.unit.group == UnitGroup.Hero)
				{
					var hero = this.unit as Hero;
					position = hero.position + new Vector3(0, hero.getBodyCollisionSize().x / 2) * 3f;
					beginScale = 2f;
					endScale = 0.75f;
					distance = new Vector3(0, 20);
				}

				// Each parameter overrides the group default only when it is non-zero, so 0 cannot
				// be passed as a real value.
				if (!parameters.duration.isZero())
				{
					duration = parameters.duration;
				}
				if (!parameters.beginScale.isZero())
				{
					beginScale = parameters.beginScale;
				}
				if (!parameters.endScale.isZero())
				{
					endScale = parameters.endScale;
				}
				
				var label = new GTextField();
				label.singleLine = true;
				label.textFormat.size = 60;
				label.color = Color.white;
				label.stroke = 1;
				label.strokeColor = Color.black;
				this.ui.AddChild(label);

				var text = parameters.text;
				var color = parameters.color;
				
				// With a change value, mode picks the sign and a default colour (Sub gives "-" and
				// red, Add gives "+" and green), and the rounded amount is appended to any text;
				// e.g. text "" with Sub and 12.6 gives "-13". Other modes append no sign.
				if (!parameters.change.isZero())
				{
					ComputeMode? mode = parameters.mode;
					string sign = null;
					if (mode == ComputeMode.Sub)
					{
						if (color == null)
						{
							color = TextColor.Red;
						}
						sign = "-";
					}
					else if (mode == ComputeMode.Add)
					{
						if (color == null)
						{
							color = TextColor.Green;
						}
						sign = "+";
					}

					text += sign;
					text += Mathf.RoundToInt(parameters.change);
					// Green numbers are drawn at half size; e.g. an enemy heal scales from 1.5 to
					// 0.5.
					if (color == TextColor.Green)
					{
						beginScale *= 0.5f;
						endScale *= 0.5f;
					}
				}

				if (color == TextColor.Green)
				{
					label.color = Color.green;
				}
				else if (color == TextColor.Red)
				{
					label.color = Color.red;
				}
				else if (color == TextColor.Yellow)
				{
					label.color = Color.yellow;
				}
				label.SetPivot(0.5f, 0.5f, true);
				label.text = text;
				label.scale = new Vector2(beginScale, beginScale);

				if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.FastForwardPass) > 0 &&
					(DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.QuicklyPass) > 0)
				{
					label.position = new Vector2(position.x + -50f, position.y);
				}

				// The position, computed in the unit's parent space, is taken to world space and
				// then into the label's parent space.
				label.position = FairyGUIConvert.convertToNodeSpace(label.parent, this.unit.parent.convertToWorldSpace(position));

				
				// All timings are scaled by fadeOutDelay (0.5). With the default 1.5 s duration,
				// the label scales and moves over 0.75 s, starts fading at 0.5 s, reaches alpha 0
				// at 0.75 s and is removed at 0.75 s.
				var hideAction = DOTween.Sequence();
				hideAction.target = label;
				hideAction.AppendInterval(duration * fadeOutDelay);
				hideAction.AppendCallback(() =>
				{
					label.removeFromParent<GTextField>();
				});
				var scaleAction = label.TweenScale(new Vector2(endScale, endScale), duration * fadeOutDelay);
				// FairyGUI's y axis points down, so subtracting distance lifts the label; OutBack
				// with overshoot 2 makes it pass the target and settle back.
				var moveAction = label.TweenMove((Vector2)(label.position - distance), duration * fadeOutDelay).SetEase(Ease.OutBack, 2f);
				var fade = DOTween.Sequence();
				fade.target = label;
				fade.AppendInterval((duration - 0.5f) * fadeOutDelay);
				fade.Append(label.TweenFade(0, 0.5f * fadeOutDelay));
				this._nodes.Add(label);
			}
		}
	}
}
