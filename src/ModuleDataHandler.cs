using System.Collections.Generic;
using QuavoLin.DataBase;

/// <summary>
/// Moves the user's data from the login reply into the local tables: the reply's userGameData
/// is { table name: table }, and each table given replaces the stored one (tables not given are
/// kept). GameLoadData then has every data handler read its table again.
/// </summary>
internal sealed class ModuleDataHandler : DataHandler<ModuleDataHandler, Dictionary<string, object>>
{
    public const string UserGameDataKey = "userGameData";

    public void ImportServerData(Dictionary<string, object> data)
    {
        Dictionary<string, object> userGameData = DictionaryConvert.dictionaryValue(data, UserGameDataKey);
        if (userGameData != null)
        {
            DatabaseManager.Instance.ImportValue(userGameData);
        }
    }

    /// <summary>
    /// The user comes first, as the other handlers read it.
    /// </summary>
    public void GameLoadData()
    {
        UserDataHandler.Instance.ReloadUserData();
        ResourceDataHandler.Instance.ReloadUserData();
        ItemDataHandler.Instance.ReloadUserData();
        HeroDataHandler.Instance.ReloadUserData();
        HeroPieceDataHandler.Instance.ReloadUserData();
        HeroPiecePackDataHandler.Instance.ReloadUserData();
        MonsterDataHandler.Instance.ReloadUserData();
        MonsterEggDataHandler.Instance.ReloadUserData();
        SpaceShipDataHandler.Instance.ReloadUserData();
        SpaceShipRewardDataHandler.Instance.ReloadUserData();
        AreaDataHandler.Instance.ReloadUserData();
        UnlockSystemDataHandler.Instance.ReloadUserData();
        BattleDataHandler.Instance.ReloadUserData();
        ShopDataHandler.Instance.ReloadUserData();
        FriendDataHandler.Instance.ReloadUserData();
        FosterageDataHandler.Instance.ReloadUserData();
        GiftPackDataHandler.Instance.ReloadUserData();
        CustomizeDataHandler.Instance.ReloadUserData();
        DailyDataHandler.Instance.ReloadUserData();
        EmailDataHandler.Instance.ReloadUserData();
        GuideDataHandler.Instance.ReloadUserData();
        BattlePrepareDataHandler.Instance.ReloadUserData();
        BuffDataHandler.Instance.ReloadUserData();
        SkillDataHandler.Instance.ReloadUserData();
        StageDataHandler.Instance.ReloadUserData();
        BattleProgressDataHandler.Instance.ReloadUserData();
        SurpriseDataHandler.Instance.ReloadUserData();
        FacebookManager.Instance.ReloadUserData();
        WeiXinManager.Instance.ReloadUserData();
        UserDefaultsData.Instance.ReloadUserData();
        MessageDataHandler.Instance.ReloadUserData();
    }
}
