/*
 * Sets up and tears down a battle. awake<T> creates the object pools, an orthographic camera, the
 * FairyGUI battle panel and a scene root of type T, in that order, and destroy releases them in
 * reverse and resets the time scale. The camera step sets viewSize, viewRect and viewCenter from
 * the screen size and scale. refreshZorder walks the scene's node chain to renumber sorting when
 * zOrderDirty is set.
 */
using System;
using FairyGUI;
using GamePlay;
using UnityEngine;

public class Director : SingletonData<Director>
{
	public static ushort INodeProtocolID = 1;

	public bool zOrderDirty;

	private Camera _battleCamera;

	private CCNode _battleScene;

	public OperateMode operateMode;

	public static bool battleStart = false;

	public Vector3 viewSize
	{
		get;
		private set;
	}

	public Rect viewRect
	{
		get;
		private set;
	}

	public Vector3 viewCenter
	{
		get;
		private set;
	}

	public float scale
	{
		get;
		private set;
	}

	public float uiScale
	{
		get;
		private set;
	}

	public UIPanel battleUIPanel
	{
		get;
		private set;
	}

	protected override void OnInit()
	{
		// scale is screen pixels per world unit and is also the sprite pixels-per-unit used by
		// CacheUtils; uiScale is its inverse.
		scale = 2f;
		uiScale = 1f / scale;
	}

	public void awake<T>() where T : CCNode
	{
		battleStart = true;
		awakeTrashMan();
		awakeBattleCamera();
		awakeBattleUI();
		awakeBattleScene<T>();
	}

	public void destroy()
	{
		destroyBattleScene();
		destroyBattleUI();
		destroyBattleCamera();
		destroyTrashMan();
		Time.timeScale = 1f;
		battleStart = false;
	}

	private void awakeTrashMan()
	{
		// Each node type gets its own recycle bin; plain nodes preallocate 10 instances and the
		// others take the default of 5.
		awakeTrashMan(GameObjectCreate.create<CCNode>("Node").gameObject, 10);
		awakeTrashMan(GameObjectCreate.create<CCSprite>("Sprite").gameObject);
		awakeTrashMan(GameObjectCreate.create<CCLabelTTF>("Label").gameObject);
		awakeTrashMan(GameObjectCreate.create<CCNodeColor>("NodeColor").gameObject);
		awakeTrashMan(GameObjectCreate.create<CCParticleSystem>("ParticleSystem").gameObject);
		awakeTrashMan(GameObjectCreate.create<CCPanel>("Panel").gameObject);
	}

	public void awakeTrashMan(GameObject go, int instancesToPreallocate = 5)
	{
		TrashManRecycleBin trashManRecycleBin = new TrashManRecycleBin
		{
			prefab = go
		};
		trashManRecycleBin.instancesToPreallocate = instancesToPreallocate;
		trashManRecycleBin.cullExcessPrefabs = true;
		TrashMan.manageRecycleBin(trashManRecycleBin);
	}

	private void awakeBattleScene<T>() where T : CCNode
	{
		// Each awake step is skipped if its object already exists, so repeated awake calls don't
		// create duplicates.
		if (!(_battleScene != null))
		{
			// The static counter restarts at 1 whenever a new scene root is created.
			INodeProtocolID = 1;
			GameObject gameObject = new GameObject("BattleScene");
			_battleScene = gameObject.AddComponent<T>();
			// The call is forced so the new scene gets sorting orders even when zOrderDirty is
			// false.
			refreshZorder(true);
		}
	}

	private void awakeBattleUI()
	{
		if (!(battleUIPanel != null))
		{
			battleUIPanel = GameObject.Find("UIPanel").GetComponent<UIPanel>();
			battleUIPanel.ui.SetSize(GRoot.inst.width, GRoot.inst.height);
		}
	}

	private void destroyBattleScene()
	{
		if (!(_battleScene == null))
		{
			_battleScene.removeAllChildren();
			UnityEngine.Object.DestroyImmediate(_battleScene);
			_battleScene = null;
		}
	}

	private void awakeBattleCamera()
	{
		if (!(_battleCamera != null))
		{
			GameObject gameObject = new GameObject("BattleCamera");
			Camera camera = gameObject.AddComponent<Camera>();
			camera.cameraType = CameraType.Game;
			camera.tag = "MainCamera";
			camera.enabled = true;
			camera.orthographic = true;
			camera.backgroundColor = Color.black;
			// World height is the screen height divided by scale, and the width keeps the screen's
			// aspect ratio. For example, a 1920x1080 screen with scale 2 gives a 960x540 view,
			// orthographicSize 270 and the camera at (480, 270, -10), so world (0, 0) is the
			// view's bottom-left corner.
			float viewHeight = Screen.height / scale;
			float viewWidth = Screen.width * viewHeight / Screen.height;
			camera.orthographicSize = viewHeight / 2f;
			camera.transform.position = new Vector3(viewWidth * 0.5f, viewHeight * 0.5f, -10f);
			viewSize = new Vector3(viewWidth, viewHeight);
			viewRect = new Rect(0f, 0f, viewWidth, viewHeight);
			viewCenter = new Vector3(viewWidth * 0.5f, viewHeight * 0.5f);
			_battleCamera = camera;
			StageCamera.CheckMainCamera();
		}
	}

	private void destroyBattleCamera()
	{
		if (!(_battleCamera == null))
		{
			UnityEngine.Object.DestroyImmediate(_battleCamera.gameObject);
			_battleCamera = null;
			viewSize = Vector2.zero;
			viewRect = Rect.zero;
		}
	}

	private void destroyBattleUI()
	{
		if (!(battleUIPanel == null))
		{
			battleUIPanel.ui.Dispose();
			battleUIPanel = null;
		}
	}

	private void destroyTrashMan()
	{
		if (!(TrashMan.instance == null))
		{
			UnityEngine.Object.Destroy(TrashMan.instance.gameObject);
			TrashMan.instance = null;
		}
	}

	public Vector2 locationInView(Vector2 position)
	{
		// Converts screen pixels to world units; with scale 2 the point (200, 100) maps to (100,
		// 50).
		return position / scale;
	}

	public Vector2 locationInScreen(Vector2 position)
	{
		return position * scale;
	}

	public Vector3 locationInView(Vector3 position)
	{
		return position / scale;
	}

	public Vector3 locationInScreen(Vector3 position)
	{
		return position * scale;
	}

	public void assimilateCamera(Camera camera)
	{
		camera.orthographic = true;
		// This must run after awake, because it copies from the battle camera, which is null until
		// then.
		camera.orthographicSize = _battleCamera.orthographicSize;
		camera.transform.position = _battleCamera.transform.position;
	}

	public void refreshZorder(bool force = false)
	{
		if (!(_battleScene == null) && (zOrderDirty || force))
		{
			zOrderDirty = false;
			// One counter is shared along the whole chain, starting at 1, so each node continues
			// numbering where the previous node stopped.
			int index = 1;
			INode next = _battleScene;
			while (next != null)
			{
				next.updateSortingList(ref index);
				next = next.next;
			}
		}
	}
}
