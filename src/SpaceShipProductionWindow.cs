/*
 * Popup for space ship production. Its UI source supplies the Desc_SpaceShip packages. On init,
 * the embedded production node is taken from the content pane and told to reload. The packages are
 * removed on dispose.
 */
using UnityEngine;

public class SpaceShipProductionWindow : PopupWindow
{

	SpaceShipUISource _uiSource;

	public SpaceShipProductionWindow()
	{
		_uiSource = new SpaceShipUISource ();

		this.AddUISource (_uiSource);

		this.HadTopUI = false;

		this.PackageName = "Desc_SpaceShip";
		this.ResourceName = "SpaceShipProductionPopupNode";
	}

	public override void Dispose ()
	{
		base.Dispose ();

		_uiSource.RemovePackage ();
	}

	Desc_SpaceShip.UI_SpaceShipProductionPopupNode _mainNode;

	protected override void OnInit ()
	{
		base.OnInit ();

		_mainNode = this.contentPane as Desc_SpaceShip.UI_SpaceShipProductionPopupNode;

		var spaceShipNode = _mainNode.m_spaceShipNode as Desc_SpaceShip.SpaceShipProductionNode;

		spaceShipNode.Reload ();
	}
}
