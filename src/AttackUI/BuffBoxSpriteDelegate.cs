/*
 * Callbacks for a buff box sprite's status change, with the prior status, and for its cooldown
 * percent.
 */
namespace AttackUI
{
    public interface BuffBoxSpriteDelegate
    {
        void BuffBoxSpriteUpdateStatus(BuffSkillBoxSprite boxSprite, BuffBoxSpriteStatus status, BuffBoxSpriteStatus prevStatus);

        void BuffBoxSpriteUpdateCooldown(float percent);
    }
}
