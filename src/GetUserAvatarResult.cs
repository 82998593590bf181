using UnityEngine;

/// <summary>
/// Gets a loaded avatar texture.
/// </summary>
public delegate void GetUserAvatarResult(Texture texture);
