using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// 文本播放对象
    /// </summary>
    public class TextDisplayObject
    {
        // 当前变化数量
        public float change = 0f;
        // 计算方式
        public ComputeMode mode;
        // 颜色
        public string color;
        // 伤害类型
        public string type;
        // 文本
        public string text = string.Empty;
        // 描述时间
        public float duration = 0f;
        // 源阵营
        public UnitGroup sourceGroup = UnitGroup.None;
        // 开始缩放
        public float beginScale = 0f;
        // 结束缩放
        public float endScale = 0f;
        // 是否发光
        public bool lighting = false;
    }
}
