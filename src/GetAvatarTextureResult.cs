using System.Collections.Generic;

/// <summary>
/// Gets the result of an avatar texture load.
/// </summary>
public delegate void GetAvatarTextureResult(Dictionary<string, object> results);
