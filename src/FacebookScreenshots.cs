/*
 * Saves the stage camera's view as a PNG when grab is set, then posts ScreenshotsNotification.
 * FacebookShareWindow adds the component, requests the capture and removes the component with
 * ClearSelf.
 */
using System.IO;
using System;
using UnityEngine;
using FairyGUI;

public class FacebookScreenshots : MonoBehaviour
{
	public bool grab = false;
	string _destination;
	string _picturePath;

	void OnRenderObject()
	{
		if (grab)
		{
			CaptureCamera(Stage.inst.GetRenderCamera());
			// grab is cleared so that one request yields one capture. The notification is posted
			// even if the capture stopped early on a folder error.
			grab = false;

			QuavoLin.NotificationCenter.NotificationCenter.Default.Post(FacebookShareWindow.ScreenshotsNotification, null);
		}
	}

	public void ClearSelf()
	{
		GameObject.Destroy(this);
	}

	void CaptureCamera(Camera camera)
	{
		DateTime dateTime = new DateTime();
		dateTime = DateTime.Now;

		// The fields are not zero-padded: day 3 at 14:05:09 gives Image31459.png. FileMode.Create
		// overwrites any file with the same name.
		string _pictureName = string.Format("Image{0}{1}{2}{3}.png", dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);

		_destination = CommonConfig.GetSaveShareImgUrl();
		_picturePath = _destination + "/" + _pictureName;
		Debug.Log("_picturePath" + _picturePath);

		try
		{
			if (!Directory.Exists(_destination))
			{
				Directory.CreateDirectory(_destination);
			}
		}
		catch (Exception e)
		{
			Debug.LogError("创建分享文件夹失败  error " + Convert.ToString(e));
			return;
		}

		int width = Screen.width;
		int height = Screen.height;
		Rect rect = new Rect(0, 0, width, height);
		RenderTexture renderTexture = new RenderTexture((int)rect.width, (int)rect.height, 0);
		camera.targetTexture = renderTexture;

		camera.Render();
		RenderTexture.active = renderTexture;
		Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		screenShot.ReadPixels(rect, 0, 0);
		screenShot.Apply();

		// Restoring these sends the camera and later pixel reads back to the screen.
		camera.targetTexture = null;
		RenderTexture.active = null;
		GameObject.Destroy(renderTexture);

		try
		{
			byte[] _image = screenShot.EncodeToPNG();

			FileStream _file = File.Open(_picturePath, FileMode.Create);
			var _writer = new BinaryWriter(_file);
			_writer.Write(_image);
			_file.Close();
		}
		catch (Exception e)
		{
			Debug.LogError("写入失败  error " + Convert.ToString(e));
		}
	}
}
