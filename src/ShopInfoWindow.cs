/*
 * Shows a blurred info popup for one shop product with no top bar and a single OK button. It looks
 * up the product's reward config, takes the first reward's key and reads that object's UI config
 * for title, type and description. A monster egg shows grade counts on an egg status page and lays
 * out a centred row of labels and icons; any other type shows a description, where the product's
 * own "desc" overrides the object's.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine;
using Spine.Unity;

public class ShopInfoWindow : PopupWindow
{
    #region Private Orivate Attributes
    private ShopProductData _productData;
    private Desc_Shop.UI_ShopInfoNode _mainNode;
    private ShopUISource _uiSource;
    #endregion

    #region Constructor
    /// <summary>
    /// The product's reward id drives every lookup in OnInit, so the data should be set before the
    /// window is shown.
    /// </summary>
    public ShopInfoWindow(ShopProductData data)
    {
        _uiSource = new ShopUISource();
        AddUISource(_uiSource);

        _productData = data;

        HadTopUI = false;
        PackageName = "Desc_Shop";
        ResourceName = "ShopInfoNode";
        HadGaussianBlur = true;
    }
    #endregion

    #region getter setter
    #endregion

    #region Public Methods
    public override void Dispose()
    {
        // The package is removed after the base class disposes.
        base.Dispose();
        _uiSource.RemovePackage();
    }
    #endregion

    #region Private Methods
    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_Shop.UI_ShopInfoNode;

        _mainNode.m_okButton.onClick.Add(this.CloseBtnEvent);

        Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(_productData.RewardId);
        List<object> rewards = rewardConfig.listValue("list");
        // Only the first entry of the reward rewards is used for the display.
        Dictionary<string, object> rewardInfo = rewards.dictionaryValue(0);
        string rewardKey = rewardInfo.stringValue("key");

        Dictionary<string, object> config = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(rewardKey);

        string title = config.stringValue("title");
        string desc = config.stringValue("desc", string.Empty);
        //如果商品里配制了desc 那么显示商品里的, 否则显示模块里的
        string descProduct = _productData.Config.stringValue("desc", string.Empty);
        if (descProduct != null && !descProduct.Equals(string.Empty))
        {
            desc = descProduct;
        }

        _mainNode.m_titleLabel.text = Common.LocalizedStringForKey(title);

        string type = config.stringValue("type");
        string fid = config.stringValue("fid");
        string loginText = string.Empty;
        if (type.Equals("monsterEgg"))
        {
            // The object's "fid" is read as the egg id; only the normal egg gets page
            // "monsterEgg1", every other egg id gets "monsterEgg2".
            MonsterEggId monsterEggId = (MonsterEggId)fid.toInt();
            MonsterEggData monsterEggData = DataHandler<MonsterEggDataHandler, Dictionary<string, object>>.Instance.GetMonsterEggData((int)monsterEggId);
            var grade1 = _mainNode.m_grade1 as Desc_Icon.GradeNode;
            grade1.Count = monsterEggData.grade1;
            var grade2 = _mainNode.m_grade2 as Desc_Icon.GradeNode;
            grade2.Count = monsterEggData.grade2;
            if (monsterEggId == MonsterEggId.EggIdNormal)
            {
                _mainNode.m_status.selectedPage = "monsterEgg1";
            }
            else
            {
                _mainNode.m_status.selectedPage = "monsterEgg2";
            }
            _mainNode.m_contentLabel.text = loginText;

            // Centres the row: with node 600, title1 100, grade1 60, wave 40, grade2 60, title2
            // 100, width is 400 and start 100, so the x values are 200, 240, 280, 360 and 400.
            float width = 40;
            width += _mainNode.m_title1.actualWidth + grade1.actualWidth + _mainNode.m_waveIcon.actualWidth + grade2.actualWidth + _mainNode.m_title2.actualWidth;
            float startXPos = (_mainNode.actualWidth - width) / 2;
            _mainNode.m_title1.x = startXPos + _mainNode.m_title1.actualWidth;
            grade1.x = _mainNode.m_title1.x + grade1.actualWidth / 2 + 10;
            _mainNode.m_waveIcon.x = grade1.x + grade1.actualWidth / 2 + 10;
            grade2.x = _mainNode.m_waveIcon.x + _mainNode.m_waveIcon.actualWidth + grade2.actualWidth / 2 + 10;
            _mainNode.m_title2.x = grade2.x + grade2.actualWidth / 2 + 10;
        }
        else
        {
            // Non-egg products use the plain page with the localized description as content.
            _mainNode.m_status.selectedPage = "normal";
            _mainNode.m_contentLabel.text = Common.LocalizedStringForKey(desc);
            if (!string.IsNullOrEmpty(loginText))
            {
                _mainNode.m_contentLabel.text = Common.LocalizedStringForKey(desc) + "\n" + loginText;
            }
        }
    }

    #endregion
}
