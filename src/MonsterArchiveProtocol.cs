/*
 * Holds two popups for the monster archive: a virtual list of every monster definition and a
 * detail window opened by clicking an entry. The list stores each `MonsterData` on its cell so the
 * click handler can pass it to the detail window. The detail window builds a level-1 instance from
 * that definition to produce its attribute rows and skill cooldown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Desc_Icon;
using Desc_EduHeroMonster;

// 怪物图鉴窗口
public class MonsterArchiveDetailMainWindow : PopupWindow
{
    //Private members
    private UI_MonsterArchiveDetailMain _mainNode;
    /// <summary>
    /// 怪兽数据
    /// </summary>
    private MonsterData _monsterData;
    /// <summary>
    /// 怪兽属性页签
    /// </summary>
    private List<Dictionary<string,object>> _attrubuteList;
    
    //Constructors
    public MonsterArchiveDetailMainWindow(MonsterData monsterData)
    {
        // Only keeps the definition; all rendering happens in `OnInit`.
        _monsterData = monsterData;
        this.PackageName = "Desc_EduHeroMonster";
        this.ResourceName = "MonsterArchiveDetailMain";
        // Both archive windows open without the shared top bar.
        this.HadTopUI = false;
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = this.contentPane as UI_MonsterArchiveDetailMain;
        //怪兽名称
        _mainNode.m_titleText.text = Common.LocalizedStringForKey(_monsterData.config.stringValue("name"),true);
        //品质
        GradeNode gradeNode = _mainNode.m_gradeNode as GradeNode;
        // Name, grade and big icon all come straight from the definition; the icon file name
        // includes `skinId`.
        gradeNode.Count = _monsterData.defaultGrade;
        //形象图片
        _mainNode.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("MonsterBigIcon{0}.png", _monsterData.skinId));

        _mainNode.m_attributeListNode.itemRenderer = RenderMonsterAttributeListItem;
        // Attributes are computed from an instance at default grade, level 1 and zero experience,
        // with an `instanceId` of -1.
        var monsterData = new MonsterInstanceData();
        monsterData.monsterId = _monsterData.monsterId;
        monsterData.monsterData = _monsterData;
        monsterData.instanceId = -1;
        monsterData.grade = _monsterData.defaultGrade;
        monsterData.isNew = false;
        monsterData.level = 1;
        monsterData.exp = 0;
        // Builds the single-skill map as JSON. For example, `skillId` 301 gives
        // {"301":{"level":1,"skillId":301}}.
        var skillString = "{\"" + _monsterData.skillId + "\":" +"{\"level\":1,"+ "\"" + "skillId\":" + _monsterData.skillId + "}"  +"}";
        monsterData.skills = JsonParse.DeserializeObject<Dictionary<string, object>>(skillString);
        _attrubuteList = monsterData.GetAttributeList();
        _mainNode.m_attributeListNode.numItems = _attrubuteList.Count;
        
        // The cooldown is read for the skill at level 1 and shown with an "S" suffix, for example
        // "2.5S".
        float skillCoolDown = DataHandler<MonsterDataHandler,Dictionary<string, object>>.Instance.GetMonsterSkillCoolDown(_monsterData.skillId,1);
        _mainNode.m_cdNode.m_title.text = string.Format("{0}S",skillCoolDown);

    }

    /// <summary>
    /// 渲染界面属性页签
    /// </summary>
    /// <param name="index"></param>
    /// <param name="listItem"></param>
    private void RenderMonsterAttributeListItem(int index, FairyGUI.GObject listItem)
    {
        UI_MonsterAttributeInfoNode item = listItem as UI_MonsterAttributeInfoNode;
        var attributeData = ObjectConvert.toDictionary(_attrubuteList[index], null);
        var key = attributeData.stringValue("key");
        var title = attributeData.stringValue("title");
        var value = attributeData.stringValue("value");
        // The row's controller page is named by the attribute's `key`.
        item.m_status.selectedPage = key;

        // A non-empty value is only written when a color is present; it then appears after the
        // title as an RGB color tag. For example, red and 120 give "[color=#FF0000]120[/color]".
        if (value != null && !value.Equals(string.Empty))
        {
            if (attributeData.containsKey("color"))
            {
                Color titleColor = (Color)attributeData["color"];
                var titleHtmlColor = ColorUtility.ToHtmlStringRGB(titleColor);
                var titleFullText = string.Format("{0}[color={1}{2}]{3}[/color]", title, "#", titleHtmlColor, value);
                item.m_title.text = titleFullText;
            }
        }else{
            // Rows without a value show the title alone.
            item.m_title.text = title;
        }
    }

}

// 怪物图鉴界面
public class MonsterArchiveMainWindow : PopupWindow
{
    //Private members
    private UI_MonsterArchiveMain _mainNode;
    /// <summary>
    /// Filled once in `OnInit` and indexed by both the renderer and `numItems`.
    /// </summary>
    private List<MonsterData> _monsterDatas;
    
    //Constructors
    public MonsterArchiveMainWindow()
    {
        this.PackageName = "Desc_EduHeroMonster";
        this.ResourceName = "MonsterArchiveMain";
        this.HadTopUI = false;
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = this.contentPane as UI_MonsterArchiveMain;
        // The renderer is assigned and the list made virtual before `numItems` triggers rendering.
        _mainNode.m_listNode.itemRenderer = RenderListItem;
        _mainNode.m_listNode.SetVirtual();
        _mainNode.m_listNode.onClickItem.Add(ClickItem);
        _monsterDatas = DataHandler<MonsterDataHandler,Dictionary<string, object>>.Instance.GetMonsterList();
        _mainNode.m_listNode.numItems = _monsterDatas.Count;
    }

    private void RenderListItem(int index, FairyGUI.GObject item)
    {
        UI_MonsterArchiveItemNode node = item as UI_MonsterArchiveItemNode;
        MonsterData monsterData = _monsterDatas[index];
        // The definition is stored on the cell so `ClickItem` can read it back from the clicked
        // button.
        item.data = monsterData;
        GradeNode gradeIcon = node.m_gradeIconList as GradeNode;
        gradeIcon.Count = monsterData.defaultGrade;
        node.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("MonsterBoxIcon{0}.png",monsterData.skinId));
    }

    private void ClickItem(FairyGUI.EventContext context)
    {
        // `context.data` is the clicked cell, which carries the `MonsterData` set by
        // `RenderListItem`.
        FairyGUI.GButton item = context.data as FairyGUI.GButton;
        MonsterData monsterData = item.data as MonsterData;
        MonsterArchiveDetailMainWindow window = new MonsterArchiveDetailMainWindow(monsterData);
        DataHandler<PopupDataHandler,Dictionary<string, object>>.Instance.ShowWindow(window);
    }
}
