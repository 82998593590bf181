/*
 * A static, non-sensor unit on the Space layer that builds the walls around the battle area. Awake
 * fixes its group and turns off animation, and the empty prepareCreate skips the base setup.
 * createFixture reads the space size into the battle data, places the body at half the width and
 * at spaceBox.y, and hands spaceBox to the rule manager with the map inset reset. It then destroys
 * every existing fixture and adds eight wall fixtures, an inner and an outer one on each side,
 * each with a side tag so collisions can tell them apart.
 */
using UnityEngine;
using XLua;

namespace GamePlay
{
    /// <summary>
    /// Space型积木
    /// </summary>
    [Hotfix]
    public class Space : Unit
    {
        /// <summary>
        /// A fixed size constant in MP units.
        /// </summary>
        public static Vector3 OriginSize = new Vector3(FloatConvert.toMP(26), FloatConvert.toMP(16.5f));

        public override string unitType
        {
            get { return "Space"; }
        }

        protected override bool sensor
        {
            get { return false; }
        }

        public override UnitLayer originLayer
        {
            get { return UnitLayer.Space; }
        }

        protected override string parentName
        {
            get { return ShowTag.BattleSpaceBackgroundNode; }
        }

        protected override void Awake()
        {
            base.Awake();
            this.group = UnitGroup.Space;
            // sourceGroup is copied from the Space group just set.
            this.sourceGroup = group;
            _animeType = UnitAnimeType.None;
        }



        /// <summary>
        /// Left empty so the base preparation does not run for this unit.
        /// </summary>
        protected override void prepareCreate()
        {
        }



        protected override void createFixture()
        {
            // The cast assumes the base node carries BattleData.
            BattleData data = (BattleData)(baseNode.baseData);
            Vector2 borderSize = GamePlayCommon.getSpaceSize();
            Vector2 size = borderSize;
            // The space size is written to the battle data before the walls are sized from it.
            data.spaceSize = borderSize;
            float x = size.x * 0.5f;
            float y = data.spaceBox.y;
            // Fixture offsets below are relative to this point: x is half the width, so a left
            // offset of -maxWidth - size.x * 0.5 puts that wall's centre at x -maxWidth.
            this.setBodyPosition(new Vector3(x, y));

            SpaceRuleUpdateObject updateObj = new SpaceRuleUpdateObject();
            updateObj.resetMapInset = true;
            updateObj.mapBox = data.spaceBox;
            // The rule manager gets the map box with resetMapInset set before the walls are
            // rebuilt.
            ruleMgr.updateSpace(updateObj);

            //必须销毁
            forceDestroyAllFixtures();

            float maxHeight = FloatConvert.toMP(50);
            float maxWidth = FloatConvert.toMP(50);
            PolygonCollider2DShape bottomShape = new PolygonCollider2DShape(
                borderSize.x * 2, maxHeight, new Vector2(0, -maxHeight)
            );
            // Offset by -maxHeight below the body; the top wall sits borderSize.y + maxHeight
            // above it.
            createFixture(bottomShape, Lowercase.Bottom);


            PolygonCollider2DShape leftShape = new PolygonCollider2DShape(
                maxWidth, borderSize.y * 2, new Vector2(-maxWidth - size.x * 0.5f, 0)
            );
            createFixture(leftShape, Lowercase.Left);


            PolygonCollider2DShape topShape = new PolygonCollider2DShape(
                borderSize.x * 2, maxHeight, new Vector2(0, borderSize.y + maxHeight)
            );
            createFixture(topShape, Lowercase.Top);

            PolygonCollider2DShape rightShape = new PolygonCollider2DShape(
                maxWidth, borderSize.y * 2, new Vector2(borderSize.x - size.x * 0.5f + maxWidth, 0)
            );
            // Its centre lands at x borderSize.x + maxWidth, the mirror of the left wall past the
            // far edge.
            createFixture(rightShape, Lowercase.Right);


            //额外碰撞器，外壁（红色）
            x = FloatConvert.toMP(4);
            // x and y are reused as a 4-unit gap, and half of it is passed as the thickness of
            // each outer wall.
            y = FloatConvert.toMP(4);
            float width = x * 0.5f;
            float height = y * 0.5f;
            PolygonCollider2DShape extraBottomShape = new PolygonCollider2DShape(
                borderSize.x * 2, height, new Vector2(0, -y)
            );
            createFixture(extraBottomShape, Lowercase.ExtraBottom);


            PolygonCollider2DShape extraLeftShape = new PolygonCollider2DShape(
                width, borderSize.y * 2, new Vector2(-x - size.x * 0.5f, 0)
            );
            createFixture(extraLeftShape, Lowercase.ExtraLeft);


            PolygonCollider2DShape extraTopShape = new PolygonCollider2DShape(
                borderSize.x * 2, height, new Vector2(0, borderSize.y + y)
            );
            createFixture(extraTopShape, Lowercase.ExtraTop);


            PolygonCollider2DShape extraRightShape = new PolygonCollider2DShape(
                width, borderSize.y * 2, new Vector2(borderSize.x - size.x * 0.5f + x, 0)
            );
            // The outer walls have centres at x -4 and borderSize.x + 4 and at 4 below and
            // borderSize.y + 4 above the body, inside the 50-unit walls.
            createFixture(extraRightShape, Lowercase.ExtraRight);
        }
    }
}
