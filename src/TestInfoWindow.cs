/*
 * Shows a read-only dump of Unity SystemInfo device, graphics, CPU and capability values in the
 * infoLabel text field of the TestInfoMainNode component.
 */
using FairyGUI;
using QuavoLin;
using UnityEngine;

public class TestInfoWindow : PopupWindow
{
	public TestInfoWindow ()
	{
		this.HadTopUI = false;
		this.PackageName = "Desc_TestUI";
		this.ResourceName = "TestInfoMainNode";
	}

	protected override void OnInit ()
	{
		base.OnInit ();


		// Builds one labelled line per property after a tab-indented title line. Each value is
		// appended in its default string form, so booleans print as True or False and enums print
		// by name.
		var str = "\tTitle:当前系统基础信息：\n" 
			+ "设备模型：" + SystemInfo.deviceModel
			+ "\n设备名称：" + SystemInfo.deviceName
			+ "\n设备类型：" + SystemInfo.deviceType
			+ "\n设备唯一标识符：" + SystemInfo.deviceUniqueIdentifier
			+ "\n显卡标识符：" + SystemInfo.graphicsDeviceID
			+ "\n显卡设备名称：" + SystemInfo.graphicsDeviceName
			+ "\n显卡厂商：" + SystemInfo.graphicsDeviceVendor
			+ "\n显卡厂商ID:" + SystemInfo.graphicsDeviceVendorID
			+ "\n显卡支持版本:" + SystemInfo.graphicsDeviceVersion
			+ "\n显存（M）：" + SystemInfo.graphicsMemorySize
			+ "\n显卡像素填充率(百万像素/秒)，-1未知填充率：" + SystemInfo.graphicsPixelFillrate
			+ "\n显卡支持Shader层级：" + SystemInfo.graphicsShaderLevel
			+ "\n支持最大图片尺寸：" + SystemInfo.maxTextureSize
			+ "\nnpotSupport：" + SystemInfo.npotSupport
			+ "\n操作系统：" + SystemInfo.operatingSystem
			+ "\nCPU处理核数：" + SystemInfo.processorCount
			+ "\nCPU类型：" + SystemInfo.processorType
			+ "\nsupportedRenderTargetCount：" + SystemInfo.supportedRenderTargetCount
			+ "\nsupports3DTextures：" + SystemInfo.supports3DTextures
			+ "\nsupportsAccelerometer：" + SystemInfo.supportsAccelerometer
			+ "\nsupportsComputeShaders：" + SystemInfo.supportsComputeShaders
			+ "\nsupportsGyroscope：" + SystemInfo.supportsGyroscope
			+ "\nsupportsImageEffects：" + SystemInfo.supportsImageEffects
			+ "\nsupportsInstancing：" + SystemInfo.supportsInstancing
			+ "\nsupportsLocationService：" + SystemInfo.supportsLocationService
			+ "\nsupportsRenderTextures：" + SystemInfo.supportsRenderTextures
			+ "\nsupportsRenderToCubemap：" + SystemInfo.supportsRenderToCubemap
			+ "\nsupportsShadows：" + SystemInfo.supportsShadows
			+ "\nsupportsSparseTextures：" + SystemInfo.supportsSparseTextures
			+ "\nsupportsStencil：" + SystemInfo.supportsStencil
			+ "\nsupportsVertexPrograms：" + SystemInfo.supportsVertexPrograms
			+ "\nsupportsVibration：" + SystemInfo.supportsVibration
			+ "\n内存大小：" + SystemInfo.systemMemorySize;

		// Finds the child named infoLabel in the loaded component. Its text is set once, at init,
		// so the values do not refresh while the window stays open.
		GTextField infoLabel = this.contentPane.GetChild ("infoLabel").asTextField;
		infoLabel.text = str;
	}

}
