/*
 * A popup that shows the squad-preparation screen for one flight-shoot stage. When its go button
 * is pressed, it stores the stage type and id in the battle data handler, hides every popup and
 * reloads the game scene. The stage id is fixed at construction and read only in the go handler.
 * OnInit wires that handler after the squad node is loaded. Dispose unloads the shared packages
 * and drops this window's notification registrations.
 */
using DG.Tweening;
using FairyGUI;
using FlightShootUI;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;

public class FlightShootStartWindow : PopupWindow
{
    private FlightShootUISource _uiSource;
    private UI_FlightShootPrepareMainNode _mainNode;
    private int _flightShootStageId;

    public FlightShootStartWindow(int flightShootStageId) : base()
    {
        _uiSource = new FlightShootUISource();
        AddUISource(_uiSource);
        PackageName = "FlightShootUI";
        ResourceName = "FlightShootPrepareMainNode";
        HadTopUI = false;
        _flightShootStageId = flightShootStageId;
    }

    public UI_FlightShootPrepareMainNode MainNode
    {
        get { return _mainNode; }
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        NotificationCenter.Default.RemoveRegister(this);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        // The content pane is cast with as, so it is null unless the resource named in the
        // constructor builds this node type.
        _mainNode = contentPane as UI_FlightShootPrepareMainNode;

        _mainNode.m_squadNode.UploadData("flightShoot", false);

        _mainNode.m_squadNode.m_goBtn.onClick.Add(GoBattleEvent);
    }

    private void GoBattleEvent()
    {
        NotificationCenter.Default.Post("GuideStepInTouchFlightShootInBattleNotification");
        // Stage type and id are written before HideAllWindow and the scene reload, so the battle
        // handler already holds the chosen stage when the transition is requested.
        DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType = "flightShoot";
        DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageId = _flightShootStageId;
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.HideAllWindow();
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.Game);
    }
}
