/*
 * Runs a reward roulette: four loaders slide left across five fixed slots, cycling through the
 * current area's shuffled explore rewards, and stop on the reward passed to StopLoopSelect.
 * ReloadData fills the loaders and resets state, and PlayMoveAnimation starts fast 0.2 s steps
 * driven by a per-frame timer callback. StopLoopSelect switches to 0.5 s steps and feeds the
 * chosen reward in, so it lands in the enlarged middle slot. Each loader's data carries
 * loopAnimationIndex, its slot number, which every step shifts and which keeps _itemList in slot
 * order. When the chosen reward reaches the middle slot, the loader pulses and
 * ExploreFinishAnimationNotification is posted; MaskSkinEvent skips straight to that end.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using System.Collections.Generic;
using System;
using QuavoLin.NotificationCenter;


namespace Desc_AreaMap
{
    public class SelectModeNode : UI_SelectModeNode
    {
        /// <summary>
        /// The area's explore rewards, shuffled in place by ReloadData; PlayComplete walks through
        /// them with _itemIndex to refill the loader that wraps to the right end.
        /// </summary>
        private List<object> _rewards = null;
        /// <summary>
        /// Five slots from left to right. Slot 0 (x = -73) is where a loader leaves, slot 4 (x =
        /// 479) is where it reappears, and slot 2 (x = 204) is the selected slot. Between steps the
        /// loaders rest in slots 1 to 4.
        /// </summary>
        private List<Vector2> _posList = null;
        /// <summary>
        /// Index 0 is the normal loader size and index 1 the enlarged size used in slot 2.
        /// </summary>
        private List<Vector2> _sizeList = null;
        /// <summary>
        /// The four loaders, sorted by loopAnimationIndex so that between steps list position i
        /// sits in slot i + 1.
        /// </summary>
        private List<GLoader> _itemList = null;

        /// <summary>
        /// Gate for ItemLoopAnimation; no step starts while this is false.
        /// </summary>
        private bool _playItemLoopAnimation = false;
        /// <summary>
        /// True while a step is running, so a new step cannot start until PlayComplete clears it;
        /// steps never overlap.
        /// </summary>
        private bool _loopPlay = false;
        /// <summary>
        /// Index in _rewards of the reward most recently loaded into a loader; wraps to 0 past the
        /// end.
        /// </summary>
        private int _itemIndex = 0;
        /// <summary>
        /// Phase of the roulette: playNone after ReloadData, playing after PlayMoveAnimation,
        /// stoping once a selection is set, playEnd after the match, playskiping after
        /// MaskSkinEvent.
        /// </summary>
        public SelectModeAnimation PlayAnimationStatus;
        /// <summary>
        /// Reward chosen through StopLoopSelect, compared by key and count; while null, nothing can
        /// match.
        /// </summary>
        private Dictionary<string, object> _selectDict = null;

        /// <summary>
        /// Sequences are kept in fields so ReloadData and MaskSkinEvent can pause them; each
        /// targets this component.
        /// </summary>
        private Sequence _PVEStandbyAnimation = null;
        private Sequence _moveAnimation = null;
        private Sequence _moveSlowAnimation = null;
        private Sequence _loaderScaleAnimation = null;
        private Sequence _hiddenAnimation = null;

        /// <summary>
        /// Set once the chosen reward has been fed into the strip, so PlayComplete injects it a
        /// single time per round.
        /// </summary>
        private bool _setGetDataStatus = false;


        public override void Dispose()
        {
            // The callback was registered in ConstructFromResource; removing it stops Timers from
            // calling into a disposed component.
            Timers.inst.Remove(ItemLoopAnimation);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            _posList = new List<Vector2>();
            _posList.Add(new Vector2(-73, 80));
            _posList.Add(new Vector2(52, 80));
            _posList.Add(new Vector2(204, 80));
            _posList.Add(new Vector2(353, 80));
            _posList.Add(new Vector2(479, 80));
            _sizeList = new List<Vector2>();
            _sizeList.Add(new Vector2(83, 83));
            _sizeList.Add(new Vector2(135, 135));
            _itemList = new List<GLoader>();

            // ItemLoopAnimation now runs every frame; its own flags decide whether a step starts.
            Timers.inst.AddUpdate(ItemLoopAnimation);

            //待机动画
            _PVEStandbyAnimation = DOTween.Sequence();
            _PVEStandbyAnimation.SetTarget(this);
            Sequence subSequence = DOTween.Sequence();
            // A scale pulse to 1.4 then 1.2 runs alongside the rise-and-return below, each half
            // taking 0.5 s.
            subSequence.Append(m_moveIcon.TweenScale(new Vector2(1.4f, 1.4f), 0.5f).SetEase(Ease.OutBack));
            subSequence.Append(m_moveIcon.TweenScale(new Vector2(1.2f, 1.2f), 0.5f).SetEase(Ease.OutBack));
            _PVEStandbyAnimation.Join(subSequence);
            Sequence subSequence2 = DOTween.Sequence();
            // Targets use m_moveIcon's position at build time, so the icon bobs 10 pixels up and
            // back to that spot.
            subSequence2.Append(m_moveIcon.TweenMove(new Vector2(m_moveIcon.xy.x, m_moveIcon.xy.y - 10), 0.5f).SetEase(Ease.OutBack));
            subSequence2.Append(m_moveIcon.TweenMove(new Vector2(m_moveIcon.xy.x, m_moveIcon.xy.y), 0.5f).SetEase(Ease.OutBack));
            _PVEStandbyAnimation.Join(subSequence2);
            // Repeats without end but starts paused; ReloadData pauses it again each round.
            _PVEStandbyAnimation.SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).Pause();
        }

        /// <summary>
        /// Per-frame dispatcher: a slow step while stopping, a fast step while playing. Each step
        /// method returns at once if one is already running.
        /// </summary>
        private void ItemLoopAnimation(object param)
        {
            if (_playItemLoopAnimation == false)
            {
                return;
            }

            if (PlayAnimationStatus == SelectModeAnimation.stoping)
            {
                MoveSlowAnimation();
            }
            else if (PlayAnimationStatus == SelectModeAnimation.playing)
            {
                MoveAnimation();
            }
        }

        /// <summary>
        /// One fast step. Because _itemList is sorted, list[i] sits in slot i + 1 and tweens to
        /// slot i in 0.2 s, moving every loader one slot left.
        /// </summary>
        private void MoveAnimation()
        {
            if (_loopPlay == true)
            {
                return;
            }

            _loopPlay = true;
            Vector2 sizeNomalVector = _sizeList[0];
            Vector2 sizeSelectVector = _sizeList[1];

            _moveAnimation = DOTween.Sequence();
            _moveAnimation.SetTarget(this);
            for (int i = 0; i < _itemList.Count; i++)
            {
                GLoader node = _itemList[i];
                Dictionary<string, object> data = ObjectConvert.toDictionary(node.data, null);
                int loopAnimationIndex = DictionaryConvert.intValue(data, "loopAnimationIndex");

                Vector2 moveVector = _posList[i];
                // The loader entering slot 0 leaves the strip; when its move ends it jumps to slot
                // 4, and PlayComplete refills it and allows the next step.
                if (moveVector.x == -73)
                {
                    _moveAnimation.Join(node.TweenMove(moveVector, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                                    {
                                        Vector2 endMoveVector = _posList[4];
                                        node.x = endMoveVector.x;
                                        node.y = endMoveVector.y;
                                        PlayComplete();
                                    }));
                }
                else
                {
                    _moveAnimation.Join(node.TweenMove(moveVector, 0.2f).SetEase(Ease.Linear));
                }


                // The loader arriving at slot 2 grows to the selected size. Meanwhile the title
                // shrinks, switches to this loader's title at zero scale, and grows back.
                if (moveVector.x == 204)
                {
                    _moveAnimation.Join(node.TweenResize(sizeSelectVector, 0.2f).SetEase(Ease.OutBack));

                    //目标 放大动画
                    Sequence subSequence = DOTween.Sequence();
                    subSequence.Append(m_titleLabel.TweenScale(new Vector2(0, 0), 0.1f).SetDelay(0.1f).SetEase(Ease.OutBack)
                                                   .OnComplete(() =>
                                                               {
                                                                   ReloadShowViewTitle(node);
                                                               }));
                    subSequence.Append(m_titleLabel.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.OutBack));
                    _moveAnimation.Join(subSequence);
                }
                else
                {
                    _moveAnimation.Join(node.TweenResize(sizeNomalVector, 0.2f).SetEase(Ease.OutBack));
                }

                // Slot numbers shift down with the move, and slot 1 wraps to 4 because that loader
                // reappears on the right. Example: indices 1, 2, 3, 4 become 4, 1, 2, 3.
                loopAnimationIndex--;
                if (loopAnimationIndex == 0)
                {
                    loopAnimationIndex = 4;
                }
                // Written back so SortItemList and the next step see the new slot number.
                data["loopAnimationIndex"] = loopAnimationIndex;
                node.data = data;
            }
        }

        /// <summary>
        /// Same step as MoveAnimation but over 0.5 s, and the loader reaching slot 2 is checked
        /// against the selection. StopLoopSelect also calls it directly to begin the stop phase.
        /// </summary>
        private void MoveSlowAnimation()
        {
            if (_loopPlay == true)
            {
                return;
            }

            _loopPlay = true;
            this.PlayAnimationStatus = SelectModeAnimation.stoping;
            Vector2 sizeNomalVector = _sizeList[0];
            Vector2 sizeSelectVector = _sizeList[1];

            _moveSlowAnimation = DOTween.Sequence();
            _moveSlowAnimation.SetTarget(this);
            for (int i = 0; i < _itemList.Count; i++)
            {
                GLoader node = _itemList[i];
                Dictionary<string, object> data = ObjectConvert.toDictionary(node.data, null);
                int loopAnimationIndex = DictionaryConvert.intValue(data, "loopAnimationIndex");
                Vector2 moveVector = _posList[i];
                if (moveVector.x == -73)
                {
                    _moveSlowAnimation.Join(node.TweenMove(moveVector, 0.5f).SetEase(Ease.Linear)
                                    .OnComplete(() =>
                                                {
                                                    Vector2 endMoveVector = _posList[4];
                                                    node.x = endMoveVector.x;
                                                    node.y = endMoveVector.y;
                                                    PlayComplete();
                                                }));
                }
                else
                {
                    _moveSlowAnimation.Join(node.TweenMove(moveVector, 0.5f).SetEase(Ease.Linear));
                }

                if (moveVector.x == 204)
                {
                    // data is this loader's dictionary captured before the step. If its key and
                    // count equal _selectDict when the resize ends, the roulette stops here. Any
                    // equal reward qualifies, whether it is the injected copy or a matching entry
                    // from the shuffled list.
                    _moveSlowAnimation.Join(node.TweenResize(sizeSelectVector, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                                                                                                                      {
                                                                                                                          bool isSelect = CheckIsSelect(data);
                                                                                                                          if (isSelect == true)
                                                                                                                          {
                                                                                                                              StopConplete(node);
                                                                                                                          }
                                                                                                                      }));

                    //目标 放大动画
                    Sequence subSequence = DOTween.Sequence();
                    subSequence.Append(m_titleLabel.TweenScale(new Vector2(0, 0), 0.2f).SetDelay(0.2f).SetEase(Ease.OutBack)
                                                   .OnComplete(() =>
                                                               {
                                                                   ReloadShowViewTitle(node);
                                                               }));
                    subSequence.Append(m_titleLabel.TweenScale(new Vector2(1, 1), 0.2f).SetEase(Ease.OutBack));
                    _moveSlowAnimation.Join(subSequence);
                }
                else
                {
                    _moveSlowAnimation.Join(node.TweenResize(sizeNomalVector, 0.5f).SetEase(Ease.OutBack));
                }


                loopAnimationIndex--;
                if (loopAnimationIndex == 0)
                {
                    loopAnimationIndex = 4;
                }
                data["loopAnimationIndex"] = loopAnimationIndex;
                node.data = data;
            }

            _moveSlowAnimation.Play();
        }

        //播放姿态调整回调
        private void PlayComplete()
        {
            // Sorting first moves the wrapped loader, now index 4, to list position 3, which is
            // the loader refilled below.
            SortItemList();
            // Clearing the flag lets the next frame's callback start another step.
            _loopPlay = false;

            int itemCount = _rewards.Count;
            // Advance through the rewards with wraparound. Example: with 6 rewards and _itemIndex
            // at 5, the next index is 6, which wraps to 0. After ReloadData the index is 3, so the
            // first refill uses reward 4 when there are five or more.
            int newIndex = ++_itemIndex;
            if (newIndex >= itemCount)
            {
                newIndex = 0;
                _itemIndex = newIndex;
            }
            Dictionary<string, object> data1 = ListConvert.dictionaryValue(_rewards, newIndex);

            Common.Log("_itemIndex " + _itemIndex);
            Common.Log("allCount " + itemCount);
            // In the stop phase the chosen reward, copied, replaces the next reward once. From
            // slot 4 it needs two more steps to reach slot 2.
            if (_setGetDataStatus == false && this.PlayAnimationStatus == SelectModeAnimation.stoping && _selectDict != null)
            {
                data1 = DictionaryConvert.copy(_selectDict);
                _setGetDataStatus = true;
            }

            // The slot index is carried over to the new dictionary so sorting and stepping keep
            // working for the refilled loader.
            GLoader node1 = _itemList[3];
            Dictionary<string, object> data = ObjectConvert.toDictionary(node1.data, null);
            int loopAnimationIndex = DictionaryConvert.intValue(data, "loopAnimationIndex");
            data1["loopAnimationIndex"] = loopAnimationIndex;
            node1.data = data1;
            // Only the icon changes now; the title is set when this loader reaches slot 2.
            ReloadShowView(node1);
        }

        //停止播放回调
        private void StopConplete(GLoader loader)
        {
            // Only the first match ends the roulette; later calls return here.
            if (this.PlayAnimationStatus == SelectModeAnimation.playEnd)
            {
                return;
            }

            // Stops further steps, then pulses the loader to 1.25 and back twice (four 0.1 s
            // tweens) before the result is announced.
            _playItemLoopAnimation = false;
            this.PlayAnimationStatus = SelectModeAnimation.playEnd;
            _loaderScaleAnimation = DOTween.Sequence();
            _loaderScaleAnimation.SetTarget(this);
            _loaderScaleAnimation.Append(loader.TweenScale(new Vector2(1.25f, 1.25f), 0.1f).SetEase(Ease.OutBack))
                .Append(loader.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(Ease.OutBack))
                .Append(loader.TweenScale(new Vector2(1.25f, 1.25f), 0.1f).SetEase(Ease.OutBack))
                .Append(loader.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.OutBack))
                .OnComplete(() =>
                            {
                                StopPopupAnimation(loader);
                            });

        }



        //停止动画弹出回调
        private void StopPopupAnimation(GLoader loader)
        {
            // After a skip, MaskSkinEvent has already posted the finish notification, so nothing
            // is posted here.
            if (this.PlayAnimationStatus == SelectModeAnimation.playskiping)
            {
                return;
            }

            Dictionary<string, object> data = ObjectConvert.toDictionary(loader.data, null);
            string key = DictionaryConvert.stringValue(data, "key");
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // Results keyed "surprise" or "spaceShipDash" post only their key and leave the panel
            // visible. Any other reward fades the panel out and posts key "reward" with
            // _selectDict as data.
            if (key == "surprise" || key == "spaceShipDash")
            {
                dict.Add("key", key);
            }
            else
            {
                // A fade still in progress is paused and dropped before the new one replaces it.
                if (_hiddenAnimation != null)
                {
                    _hiddenAnimation.Pause();
                    _hiddenAnimation = null;
                }
                _hiddenAnimation = DOTween.Sequence();
                _hiddenAnimation.SetTarget(this);
                _hiddenAnimation.Append(m_background.TweenFade(0, 0.1f))
                                .Join(m_titleLabel.TweenFade(0, 0.1f))
                                .Join(m_listNode.TweenFade(0, 0.1f))
                                .OnComplete(() =>
                                            {
                                                _hiddenAnimation = null;
                                            });

                dict.Add("key", "reward");
                dict.Add("data", _selectDict);
            }

            NotificationCenter.Default.Post("ExploreFinishAnimationNotification", null, dict);
        }



        //重载图标
        private void ReloadShowView(GLoader loader)
        {
            // The two special keys use fixed icons from the Resource_Icon package; every other key
            // takes its icon URL from the object UI config.
            Dictionary<string, object> loaderData = ObjectConvert.toDictionary(loader.data, null);
            string key = DictionaryConvert.stringValue(loaderData, "key");
            if (key == "surprise")
            {
                loader.url = UIPackage.NormalizeURL("ui://Resource_Icon/SurpriseIcon");
            }
            else if (key == "spaceShipDash")
            {
                loader.url = UIPackage.NormalizeURL("ui://Resource_Icon/SpaceShipDashIcon");
            }
            else
            {
                Dictionary<string, object> itemData = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
                loader.url = DictionaryConvert.stringValue(itemData, "url");
            }
        }

        //重载标题
        private void ReloadShowViewTitle(GLoader loader)
        {
            Dictionary<string, object> loaderData = ObjectConvert.toDictionary(loader.data, null);
            string key = DictionaryConvert.stringValue(loaderData, "key");
            // Starts from the key's localized string, which the branches below replace. For config
            // items of type "resource" only the count is shown: count 50 gives the title "50".
            string title = Common.LocalizedStringForKey(key);

            if (key == "surprise")
            {
                title = Common.LocalizedStringForKey("其他飞船");
            }
            else if (key == "spaceShipDash")
            {
                title = Common.LocalizedStringForKey("DASH");
            }
            else
            {
                int count = DictionaryConvert.intValue(loaderData, "count");
                Dictionary<string, object> itemData = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
                string type = DictionaryConvert.stringValue(itemData, "type");
                title = Common.LocalizedStringForKey(DictionaryConvert.stringValue(itemData, "title"));
                if (type.Equals("resource"))
                {
                    title = string.Format("{0}", count);
                }
            }
            m_titleLabel.text = title;
        }

        //停止规则 检查是否进入规则
        public void StopLoopSelect(Dictionary<string, object> dict)
        {
            // Stored first because CheckIsSelect compares rewards against _selectDict.
            _selectDict = dict;
            // If no shuffled reward matches, the strip can never land on the selection. Instead
            // the finish notification is posted with no payload and an OK-only alert is shown.
            bool isSelectAll = CheckIsSelectAll();
            if (isSelectAll == false)
            {
                //结束动画
                NotificationCenter.Default.Post("ExploreFinishAnimationNotification", null, null);
                string alertStr = Common.LocalizedStringForKey("本地奖励与服务器不一致,请拉代码重新刷机");
                AlertWindow alertWindow = new AlertWindow(null, alertStr, AlertWindowStatus.OnlyOkBtn);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alertWindow);
            }
            else
            {
                // Switching to stoping makes the per-frame callback continue with slow steps. If a
                // fast step is still running, the direct call returns at once and the step after
                // PlayComplete is slow. A repeat call while already stopping only replaces
                // _selectDict.
                if (this.PlayAnimationStatus != SelectModeAnimation.stoping)
                {
                    this.PlayAnimationStatus = SelectModeAnimation.stoping;
                    MoveSlowAnimation();
                }
            }
        }

        //开始跑动
        public void PlayMoveAnimation()
        {
            // The next frame starts the first fast step. ReloadData has to run first so _rewards
            // and the loaders are set up.
            _playItemLoopAnimation = true;
            this.PlayAnimationStatus = SelectModeAnimation.playing;
        }

        //位置排序
        private void SortItemList()
        {
            // Ascending by loopAnimationIndex, so list order matches slot order left to right.
            // List.Sort is not stable, but the four indices are always distinct.
            _itemList.Sort((x, y) =>
                         {
                             Dictionary<string, object> xdata = ObjectConvert.toDictionary(x.data, null);
                             int xIndex = DictionaryConvert.intValue(xdata, "loopAnimationIndex");
                             Dictionary<string, object> ydata = ObjectConvert.toDictionary(y.data, null);
                             int yIndex = DictionaryConvert.intValue(ydata, "loopAnimationIndex");
                             if (xIndex > yIndex)
                             {
                                 return 1;
                             }
                             if (xIndex < yIndex)
                             {
                                 return -1;
                             }
                             return 0;
                         });
        }

        //重组数据
        public void ReloadData()
        {
            // Clearing these lets a new round start even if the last one ended mid-step or had
            // already injected a selection.
            _loopPlay = false;
            _selectDict = null;
            _setGetDataStatus = false;
            AreaData _areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
            _rewards = _areaData.ExploreRewards;

            Common.Log("_rewards json" + JsonParse.SerializeObject(_rewards));

            // Shuffle in place: itemCount times, two picked entries swap places, and a pick of the
            // same entry twice is skipped.
            int itemCount = _rewards.Count;
            for (int i = 0; i < itemCount; i++)
            {
                int randomIndex1 = IntConvert.toCCRandomIndex(itemCount);
                int randomIndex2 = IntConvert.toCCRandomIndex(itemCount);
                if (randomIndex1 != randomIndex2)
                {
                    object temp = _rewards[randomIndex1];
                    _rewards[randomIndex1] = _rewards[randomIndex2];
                    _rewards[randomIndex2] = temp;
                }
            }

            // The four loaders are rebuilt in fixed order each round.
            _itemList.Clear();
            _itemList.Add(m_listNode.m_item1);
            _itemList.Add(m_listNode.m_item2);
            _itemList.Add(m_listNode.m_item3);
            _itemList.Add(m_listNode.m_item4);
            Vector2 sizeNomalVector = _sizeList[0];
            Vector2 sizeSelectVector = _sizeList[1];

            int allItemCount = _rewards.Count;
            for (int i = 0; i < _itemList.Count; i++)
            {
                _itemIndex = i;
                // Rewards repeat cyclically when there are fewer than four, and at least one is
                // needed because the index is taken modulo the count. Example: with 3 rewards the
                // loaders get rewards 0, 1, 2, 0. _itemIndex ends at 3.
                int index = _itemIndex % allItemCount;
                int loopIndex = i + 1;
                Dictionary<string, object> data = ObjectConvert.toDictionary(_rewards[index], null);
                GLoader node = _itemList[i];
                node.visible = true;

                data["loopAnimationIndex"] = loopIndex;
                node.data = data;
                ReloadShowView(node);
                // Loader 1 goes to slot 2, the selected slot, so it gets the large size and sets
                // the title.
                if (i == 1)
                {
                    ReloadShowViewTitle(node);
                    node.size = sizeSelectVector;
                }
                else
                {
                    node.size = sizeNomalVector;
                }
                // Loader i is placed in slot i + 1, leaving slot 0 empty for the first step.
                Vector2 targetVector = _posList[loopIndex];
                node.xy = targetVector;
            }

            // Undoes a fade left by an earlier finish or skip so the panel is fully visible again.
            if (_hiddenAnimation != null)
            {
                _hiddenAnimation.Pause();
                _hiddenAnimation = null;
            }
            m_titleLabel.visible = true;
            m_background.alpha = 1f;
            m_titleLabel.alpha = 1f;
            m_titleLabel.scale = new Vector2(1, 1);
            m_listNode.alpha = 1f;
            m_status.selectedPage = "null";
            _PVEStandbyAnimation.Pause();
            // While playNone, MaskSkinEvent does nothing until PlayMoveAnimation runs.
            this.PlayAnimationStatus = SelectModeAnimation.playNone;
        }

        //检查是否选中
        private bool CheckIsSelect(Dictionary<string, object> data)
        {
            // A reward matches only when both key and count equal the selection's; with no
            // selection set, nothing matches.
            bool isSelect = false;
            string key = DictionaryConvert.stringValue(data, "key");
            int count = DictionaryConvert.intValue(data, "count");
            if (_selectDict != null)
            {
                string targetKey = DictionaryConvert.stringValue(_selectDict, "key");
                int targetCount = DictionaryConvert.intValue(_selectDict, "count");
                if (key.Equals(targetKey) && count == targetCount)
                {
                    isSelect = true;
                }
            }
            return isSelect;
        }

        //检查是否位数组中的数据作为服务器返回的选择数据
        private bool CheckIsSelectAll()
        {
            // Returns true at the first reward that matches the selection; an empty reward list
            // gives false.
            bool isSelectAll = false;
            for (int i = 0; i < _rewards.Count; i++)
            {
                Dictionary<string, object> data = ObjectConvert.toDictionary(_rewards[i], null);
                isSelectAll = CheckIsSelect(data);
                if (isSelectAll == true)
                {
                    return isSelectAll;
                }
            }
            return isSelectAll;
        }

        //屏蔽点击事件
        public void MaskSkinEvent(Dictionary<string, object> dict)
        {
            // Acts only while playing or stopping; before play, after the end, or after an earlier
            // skip it does nothing.
            if (this.PlayAnimationStatus != SelectModeAnimation.playskiping && this.PlayAnimationStatus != SelectModeAnimation.playEnd && this.PlayAnimationStatus != SelectModeAnimation.playNone)
            {
                // Setting playskiping first also makes StopPopupAnimation return, so the finish
                // notification is posted only by this method.
                this.PlayAnimationStatus = SelectModeAnimation.playskiping;
                if (_moveAnimation != null)
                {
                    _moveAnimation.Pause();
                }

                if (_moveSlowAnimation != null)
                {
                    _moveSlowAnimation.Pause();
                }
                if (_loaderScaleAnimation != null)
                {
                    _loaderScaleAnimation.Pause();
                }
                _playItemLoopAnimation = false;

                if (_hiddenAnimation != null)
                {
                    _hiddenAnimation.Pause();
                    _hiddenAnimation = null;
                }
                _hiddenAnimation = DOTween.Sequence();
                _hiddenAnimation.SetTarget(this);
                _hiddenAnimation.Append(m_background.TweenFade(0, 0.1f))
                                .Join(m_titleLabel.TweenFade(0, 0.1f))
                                .Join(m_listNode.TweenFade(0, 0.1f))
                                .OnComplete(() =>
                                            {
                                                _hiddenAnimation = null;
                                            });

                // dict must contain "key", since the indexer below throws KeyNotFoundException
                // otherwise. For results other than "reward", RecoverUpdateResource is called on
                // the AreaMapWindow popup when one is found.
                NotificationCenter.Default.Post("ExploreFinishAnimationNotification", null, dict);
                string key = ObjectConvert.toString(dict["key"]);
                if (key != null && key != "reward")
                {
                    AreaMapWindow areaMapWindow = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.GetPopupWindow<AreaMapWindow>("AreaMapPopupNode");
                    if (areaMapWindow != null)
                    {
                        areaMapWindow.RecoverUpdateResource();
                    }
                }
                // Posted on every skip, whatever the result key.
                NotificationCenter.Default.Post(@"ResourcesRefreshGuideCheckNotification");
            }
        }
    }
}
