/*
 * Shows a loading screen while the game passes through a Transition scene to a target scene.
 * OnInit picks a status page, starts a looping spine animation on a graph and subscribes to
 * SceneManager events, which Dispose unsubscribes. The show animation calls OnShown, which loads
 * the Transition scene. When that scene reports loaded, caches are cleaned, unused assets unloaded
 * and the target scene loaded. The target scene's load then closes the window, after a 0.1 second
 * delay when the target is Game.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Desc_Loading;

public class LoadingWindow : PopupWindow
{
    private UI_LoadingMainNode _mainNode;
    private LoadingUISource _uiSource;
    private SceneManagerName _sceneName;
    private SkeletonAnimation _sa;
    private GGraph _graph;
    /// <summary>
    /// True when the target is the Game scene; it chooses between the battle pages and the
    /// OutBattle page.
    /// </summary>
    private bool _isFighting;
    public LoadingWindow():base()
    {
		_sceneName = SceneManagerName.Game;
		_uiSource = new LoadingUISource();
		AddUISource(_uiSource);
		HadTopUI = false;
		PackageName = "Desc_Loading";
		ResourceName = "LoadingMainNode";
		_isFighting = true;
    }

    public LoadingWindow(SceneManagerName sceneName = SceneManagerName.Game):base()
	{
		_sceneName = sceneName;
		_uiSource = new LoadingUISource();
		AddUISource(_uiSource);
		PackageName = "Desc_Loading";
		ResourceName = "LoadingMainNode";
		_isFighting = sceneName == SceneManagerName.Game;
	}

    public override void Dispose()
    {
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneUnloaded -= OnSceneUnloaded;
		SceneManager.activeSceneChanged -= OnActiveSceneChanged;
		base.Dispose();
		_uiSource.RemovePackage();
    }

    protected override void OnInit()
    {
        base.OnInit();

		_mainNode = contentPane as UI_LoadingMainNode;
		if (!_isFighting)
		{
			_graph = _mainNode.m_outBattleLoading.m_saNode.m_saGraph;
			_mainNode.m_status.selectedPage = "OutBattle";
		}
		else
		{
			_graph = _mainNode.m_saNode.m_saGraph;
			AreaData areaData = AreaDataHandler.Instance.GetCurrentAreaData();
			if (BattleDataHandler.Instance.stageType == "spaceShipDash")
			{
				// 飞行准备
				_mainNode.m_status.selectedPage = "Loading5";
				// Flight preparation uses Loading5, or Loading6 once the area id is above 3.
				if(areaData.AreaId > 3)
				{
					_mainNode.m_status.selectedPage = "Loading6";
				}
			}
			else
			{
				// The flight-shoot battle count alternates pages in areas 2 and 3: area 3 with
				// count 5 gives Loading4, area 2 with count 4 gives Loading3, and area 1 stays on
				// Loading1.
				int index = BattleDataHandler.Instance.GetFlightShootBattleCount();
				_mainNode.m_status.selectedPage = "Loading1";
				if(areaData.AreaId == 3)
				{
					int i = index % 2 == 0 ? 3 : 4;
					_mainNode.m_status.selectedPage = string.Format("Loading{0}", i);

				}
				else if(areaData.AreaId == 2)
				{
					int i = index % 2 == 0 ? 3 : 7;
					_mainNode.m_status.selectedPage = string.Format("Loading{0}", i);
				}
				else if(areaData.AreaId > 3)
				{
					_mainNode.m_status.selectedPage = string.Format("Loading{0}", 4);
				}
			}
		}

		_sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_122", 1.2f, _graph);
		_sa.setAnimationForTrack(0, "ui1", true);

		// The scene switch advances only through these handlers; Dispose removes the same three.
		SceneManager.sceneLoaded += OnSceneLoaded;//场景加载回调
		SceneManager.sceneUnloaded += OnSceneUnloaded;//场景卸载回调
		SceneManager.activeSceneChanged += OnActiveSceneChanged;//场景激活改变回调
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		var buildIndex = (SceneManagerName)scene.buildIndex;
		Debug.LogFormat("SceneLoaded buildIndex {0} mode {1}", buildIndex, mode);
		if (buildIndex == SceneManagerName.Transition)
		{
			// Caches are cleared and assets unloaded at the Transition scene, and the target scene
			// is loaded only after unloading finishes.
			SingletonData<CacheManager>.Instance.CleanCaches();
			GlobalController.Instance.UnloadUnusedAssets(() =>
			{
				GlobalController.Instance.LoadNewScene((int)_sceneName);
			});
		}
		else if (buildIndex == SceneManagerName.Game)
		{
			// For Game the close waits 0.1 seconds; the sequence is tagged with this window as its
			// DOTween target.
			Sequence s = DOTween.Sequence();
			s.SetTarget(this);
			s.AppendInterval(0.1f);
			s.OnComplete(() =>
			{
				ClosePopupWindow(true, true);
			});
		}
		else
		{
			ClosePopupWindow(true, true);
		}
	}

	void OnSceneUnloaded(Scene scene)
	{
		Debug.LogFormat("SceneUnloaded {0}", ((SceneManagerName)scene.buildIndex).ToString());
	}

	void OnActiveSceneChanged(Scene previousScene, Scene scene)
	{
		var buildIndex = (SceneManagerName)scene.buildIndex;
		Debug.LogFormat("ActiveSceneChanged from {0} to {1}", ((SceneManagerName)previousScene.buildIndex).ToString(), buildIndex);
	}

	protected override void OnShown()
	{
		base.OnShown();
		GlobalController.Instance.LoadNewScene((int)SceneManagerName.Transition);
	}

	protected override void DoShowAnimation()
	{
		_mainNode.m_background.alpha = 0.8f;
		_graph.visible = false;
		Sequence s = DOTween.Sequence();
		s.SetTarget(this);
		// OnShown runs only after the background tween and the graph show callback, so the
		// Transition load starts once the loading screen is displayed.
		s.Append(_mainNode.m_background.TweenFade(1.0f, 0.1f))
			.AppendCallback(_graph.showCallBack())
			.AppendCallback(() =>
			{
                OnShown();
			});
	}

	protected override void DoHideAnimation()
	{
		_mainNode.m_background.alpha = 1f;
		_graph.visible = false;
		Sequence s = DOTween.Sequence();
		s.SetTarget(this);
		s.Append(_mainNode.m_background.TweenFade(1.0f, 0.1f))
			.AppendCallback(() =>
			{
				CloseAndDispose();
			});
	}
}
