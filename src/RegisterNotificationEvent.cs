/// <summary>
/// Two parameterless void callback types, one for OK and one for cancel.
/// </summary>
public delegate void RegisterNotificationOkEvent();

public delegate void RegisterNotificationCancelEvent();
