/*
 * Carries a received node's class id, id, name id and raw bytes.
 */
namespace GamePlay
{
    using UnityEngine;
    using QuavoLin;

    /// <summary>
    /// 接收的节点对象
    /// </summary>
    internal class ReceiveNodeObject
    {
        public byte classId;
        public ushort id;
        public ushort nameId;
        public byte[] bs;
    }

}
