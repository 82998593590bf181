/*
 * Stores small customer-specific flags in the "customize" user table, setting them in a batch or
 * one at a time and reloading user data afterwards.
 */
using System.Collections.Generic;

/// <summary>
/// 客户需求数据处理
/// </summary>
public class CustomizeDataHandler : DataHandler<CustomizeDataHandler, Dictionary<string, object>>
{
    public const string CustomizeFinishOpenCG = "finishOpenCG";

    public CustomizeDataHandler()
    {
        _tableName = "customize";
    }

    public void UpdateData(Dictionary<string, object> data)
    {
        foreach (var item in data)
        {
            SetUserData(item.Key, item.Value, false);
        }
        SaveUserData();
        ReloadUserData();
    }

    // 更新播放完开场动画的状态
    public void UpdateFinishOpenCG(bool finishOpenCG)
    {
        SetUserData(CustomizeFinishOpenCG, true, true);
        ReloadUserData();
    }

    // 获取是否播放过开场动画
    public bool GetFinishOpenCG()
    {
        // A missing key reads as false, so a new user counts as not having seen the opening
        // animation.
        return DictionaryConvert.boolValue(_userData, CustomizeFinishOpenCG, false);
    }
}
