/*
 * Fixed string values for login success, login failure and app request results.
 */
using System;
using UnityEngine;

using Facebook.Unity;

public class FacebookNotification
{
	public const String LoginSuccess = "LoginSuccess";
	public const String LoginFailed = "LoginFailed";
	public const String AppRequestResult = "AppRequestResult";
}
