/*
 * Callback telling a listener that an icon node changed its buff.
 */
namespace AttackUI
{
    public interface BuffSelectIconNodeDelegate
    {
        void BuffSelectIconNodeChangeBuff(BuffSelectIconNode iconNode);
    }
}
