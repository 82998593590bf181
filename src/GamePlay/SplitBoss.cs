/*
 * A secondary boss body that takes its identity from a main boss passed in the config and mirrors
 * its contacts to it. prepareCreate copies the main boss's indices, and activation defers to the
 * main boss. Every begin and end contact callback runs the base handler and then forwards the same
 * contact to the main boss's skill manager. On death it queues triggerDeath, which strips its
 * skills first, bossDie marks it for deletion, and deleteExtraParts drops the main-boss reference.
 */
using UnityEngine;

namespace GamePlay
{
    public class SplitBoss : Boss
    {
        public Boss mainBoss;

        protected override void prepareCreate()
        {
            // The config must hold a Boss under mainBoss, since its fields are read straight away;
            // the base prepareCreate is not called.
            mainBoss = DictionaryConvert.objectValue(_config, "mainBoss") as Boss;
            customIndex = mainBoss.customIndex;
            bossIndex = mainBoss.bossIndex;

            setIndex(mainBoss.index);
        }

        protected override void createExtraParts()
        {
            // There is no base call here: only fixture updates are enabled and the display is
            // loaded.
            needUpdateFixture = true;
            loadDisplay();
        }

        protected override void deleteExtraParts()
        {
            mainBoss = null;
            base.deleteExtraParts();
        }

        public override bool checkWhetherActivate()
        {
            return mainBoss.checkWhetherActivate();
        }

        public override void bossDeath()
        {
            base.bossDeath();
            addFixNextFunc("triggerDeath");
        }

        public override void bossDie()
        {
            base.bossDie();
            deleteLater = true;
        }

        public override void triggerDeath()
        {
            skillManager.removeAllSkills();
            base.triggerDeath();
        }

        #region contact proxy

        public override void beginContactWithHero(Contact contact)
        {
            base.beginContactWithHero(contact);
            mainBoss.skillManager.beginContactWithHero(contact);
        }
        public override void endContactWithHero(Contact contact)
        {
            base.endContactWithHero(contact);
            mainBoss.skillManager.endContactWithHero(contact);
        }

        public override void beginContactWithMonster(Contact contact)
        {
            base.beginContactWithMonster(contact);
            mainBoss.skillManager.beginContactWithMonster(contact);
        }
        public override void endContactWithMonster(Contact contact)
        {
            base.endContactWithMonster(contact);
            mainBoss.skillManager.endContactWithMonster(contact);
        }

        public override void beginContactWithShip(Contact contact)
        {
            base.beginContactWithShip(contact);
            mainBoss.skillManager.beginContactWithShip(contact);
        }
        public override void endContactWithShip(Contact contact)
        {
            base.endContactWithShip(contact);
            mainBoss.skillManager.endContactWithShip(contact);
        }

        public override void beginContactWithBoss(Contact contact)
        {
            base.beginContactWithBoss(contact);
            mainBoss.skillManager.beginContactWithBoss(contact);
        }
        public override void endContactWithBoss(Contact contact)
        {
            base.endContactWithBoss(contact);
            mainBoss.skillManager.endContactWithBoss(contact);
        }
        #endregion
    }
}
