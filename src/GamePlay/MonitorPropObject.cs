/*
 * Plain data holder with health, room, level, index and delay values plus a deleteLater flag.
 */
using System.Security.Cryptography;

namespace GamePlay
{
    class MonitorPropObject
    {
        public float health;
        public int room;
        public int level;
        public int index;
        public float delay;
        public bool deleteLater;
    }
}
