/*
 * Popup that plays the space ship evolve animation. When the node reports completion, the popup
 * closes itself and opens an area map unlock window. The packages from its UI source are released
 * on dispose.
 */
using UnityEngine;

public class SpaceShipEvolveAnimeWindow : PopupWindow
{

	SpaceShipUISource _uiSource;

	public SpaceShipEvolveAnimeWindow()
	{
		_uiSource = new SpaceShipUISource ();

		this.AddUISource (_uiSource);

		this.HadTopUI = false;

		this.PackageName = "Desc_SpaceShip";
		this.ResourceName = "SpaceShipEvolveNode";
	}

	public override void Dispose ()
	{
		base.Dispose ();

		_uiSource.RemovePackage ();
	}

	Desc_SpaceShip.SpaceShipEvolveNode _mainNode;

	protected override void OnInit ()
	{
		base.OnInit ();

		_mainNode = this.contentPane as Desc_SpaceShip.SpaceShipEvolveNode;

		// The handler is attached before PlayAnimation starts, so that call's completion is
		// observed.
		_mainNode.OnCompleted += CompleteEvolveAnimation;

		_mainNode.PlayAnimation ();
	}

	void CompleteEvolveAnimation ()
	{
		this.ClosePopupWindow (true, false);

		var areaMapUnlockWindow = new AreaMapUnlockWindow (true);

		PopupDataHandler.Instance.ShowWindow (areaMapUnlockWindow);
	}

}
