/*
 * Holds a group number and an index, both stored unchanged by the constructor.
 */
namespace GamePlay
{
    public class BossCounterSetIndexObject
    {
        public int group;
        public int index;

        public BossCounterSetIndexObject (int group, int index)
        {
            this.group = group;
            this.index = index;
        }
    }
}
