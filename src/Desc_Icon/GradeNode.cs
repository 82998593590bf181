/*
 * Shows a row of grade icons and plays their reveal animation. Setting Count stores the number and
 * calls Reload, which rebuilds the list m_grades with that many items and sizes it to fit them.
 * PlayAnimation works on the items that already exist: each icon grows from zero and, after a
 * delay that increases with its index, shrinks toward a compressed row near the centre. Every
 * sequence is targeted at this node, so DOTween.Kill(this) in Dispose stops them all together.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace Desc_Icon
{
    public class GradeNode : UI_GradeNode
    {

        private int _count;

        public GradeNode()
        {

        }

        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
                Reload();
            }
        }






        /// <summary>
        /// Tweens are killed before base disposal, so queued callbacks stop running against the
        /// grade children.
        /// </summary>
        public override void Dispose()
        {
            DOTween.Kill(this);
            base.Dispose();
        }

  

        /// <summary>
        /// Setting numItems creates or removes list items. ResizeToFit(_count) sizes the list for
        /// that many, and SetSize applies the resulting view size. For example, Count = 3 gives
        /// three items and a list exactly three icons wide.
        /// </summary>
        public void Reload()
        {
            m_grades.numItems = _count;
            m_grades.ResizeToFit(_count);
            m_grades.SetSize(m_grades.viewWidth, m_grades.viewHeight);
            m_grades.SetBoundsChangedFlag();
        }




        //播放获得英雄/宠物动画
        public void PlayAnimation()
        {

            // Reads the first item for the icon size, so at least one item must exist, meaning
            // Count was set above zero.
            GObject firstGrade = m_grades.GetChildAt(0);
            Vector2 gradeSize = firstGrade.size;

            Vector2 center = new Vector2(m_grades.size.x / 2, m_grades.size.y / 2);

            // Centre of the first slot: half an icon in from the left, at the list's vertical
            // middle.
            Vector2 start = new Vector2(gradeSize.x / 2, center.y);

            // Left end of the compressed row. With a 300-wide list and 60-wide icons: 150 - 50 +
            // 10 = 110.
            Vector2 newStart = new Vector2(center.x - m_grades.size.x / 6 + gradeSize.x / 6, center.y);


            for (int i = 0; i < m_grades.numItems; i++)
            {

                GObject grade = m_grades.GetChildAt(i);
                grade.SetPivot(0.5f, 0.5f);
                grade.scale = new Vector2(0, 0);



                Sequence sequence1 = DOTween.Sequence();
                Tweener tweener1 = grade.TweenScale(new Vector2(1.0f, 1.0f), 1.0f / 6);
                // The wait grows with the index (0.1s, 0.2s, …) after the 1/6s grow-in, so the
                // icons shrink one after another.
                sequence1.SetTarget(this).Append(tweener1)
                .AppendInterval(0.1f * (i + 1))
                .AppendCallback(() =>
           {
               //做出缩小的动作


               int index = m_grades.GetChildIndex(grade);
               // Passing true makes xy refer to the pivot (the centre). The next line therefore
               // places each icon's centre at its slot centre: start.x plus index times (icon
               // width + columnGap).
               grade.SetPivot(0.5f, 0.5f, true);
               grade.xy = new Vector2(start.x + index * (gradeSize.x + m_grades.columnGap), start.y);


               // Slot spacing is divided by 3 to match the final 1/3 scale. With newStart.x 110,
               // 60-wide icons and no gap, the targets are 110, 130 and 150.
               Vector2 to = new Vector2(newStart.x + index * (gradeSize.x + m_grades.columnGap) / 3, newStart.y);

               Sequence sequence21 = DOTween.Sequence();
               Sequence sequence22 = DOTween.Sequence();


               Tweener tweener21 = grade.TweenScale(new Vector2(0.3f, 0.3f), 0.1f);
               Tweener tweener22 = grade.TweenMove(to, 0.1f);

               // Scale to 0.3 and move together over 0.1s; tweener23 then settles the scale at
               // exactly 1/3.
               sequence21.Join(tweener21).Join(tweener22).SetTarget(this);
               sequence22.Append(sequence21);

               Tweener tweener23 = grade.TweenScale(new Vector2(1.0f / 3, 1.0f / 3), 0.1f);
               sequence22.Append(tweener23);
               sequence22.SetTarget(this);

           });

            }

        }


    }
}
