/*
 * A boss weapon hitbox tied to the boss's skeleton. It has a skeleton body named "weapon" in the
 * boss's group, its fixture is updated as it moves, and it deals continuous damage. It deletes
 * itself once the boss is waiting for deletion. Each contact check with space also posts the
 * collider name.
 */
using UnityEngine;

namespace GamePlay
{
    public class ToadKnightAttachBullet : BossBullet
    {
        private string _attachmentName = "weapon";

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            // The fixture must follow the boss's animated weapon, so it is refreshed on update.
            _needUpdateFixture = true;
            // 添加负载
            _skeletonBody.name = _attachmentName;
            Boss boss = (Boss)sourceUnit;
            _skeletonBody.addGroup(boss.sa);
            _damageObject.damageType = DamageType.Continue;
            _checkContactSpaceStrings = null;
            // 不比修正
            _fixAngleType = FixAngleType.None;
            // 不需要动画
            _deleteAnimeType = BulletDeleteAnimeType.None;
        }
        public override void update(float dt)
        {//override
            base.update(dt);
            // Follows the boss's lifetime: deletion is marked once the source is waiting for
            // deletion.
            if (sourceUnit.waitingDelete)
            {
                deleteLater = true;
            }
        }

        public override bool checkContactSpace(Contact contact)
        {//override
            string name = contact.otherColliderName;
            // Posts the contact collider's name, with the boss as sender, before the base decides
            // the result.
            noticeCenter.Post("ToadKnightAttackBulletContactSpaceNotification", sourceUnit, name);
            return base.checkContactSpace(contact);
        }

        public override void presolveContactWithSpace(Contact contact)
        {//override
            base.presolveContactWithSpace(contact);
            // After presolve, also runs the begin-contact handling for the same contact.
            beginContactWithSpace(contact);
        }
    }
}
