/*
 * A blurred popup that lists monsters whose fosterage has ended. OnInit fills the pooled list with
 * one cell per entry of the handler's removed-fostering dictionary. It then tells the handler to
 * remove that data, so each batch is shown before it is cleared. Confirm just closes the window.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;

public class FosterageOverWindow : PopupWindow
{
    private FosterageUISource _uiSource;
    private Desc_Fosterage.UI_FosterOverPopupNode _mainNode;

    public FosterageOverWindow() : base()
    {
        _uiSource = new FosterageUISource();
        AddUISource(_uiSource);
        HadGaussianBlur = true;
        HadTopUI = false;
        PackageName = "Desc_Fosterage";
        ResourceName = "FosterOverPopupNode";
    }

    public override void Dispose()
    {
        base.Dispose();
        _uiSource.RemovePackage();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_Fosterage.UI_FosterOverPopupNode;

        _mainNode.m_confirmButton.onClick.Add(ConfirmBtnEvent);

        Dictionary<string, FosterageData> removedDataDic = DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.GetRemovedFosteringData;
        // Any earlier cells go back to the pool before the new ones are added.
        _mainNode.m_list.RemoveChildrenToPool();
        if (removedDataDic.Count > 0)
        {
            foreach (KeyValuePair<string, FosterageData> pair in removedDataDic)
            {
                FosterageData data = pair.Value;
                Desc_Fosterage.FosterOverCellNode cell = _mainNode.m_list.AddItemFromPool() as Desc_Fosterage.FosterOverCellNode;
                cell.Data = data;
            }
        }
        // This runs only after every cell has received its data, so the entries are displayed
        // before the handler is told to remove them.
        DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.RemoveFosteringData();
    }

    private void ConfirmBtnEvent()
    {
        CloseBtnEvent();
    }
}
