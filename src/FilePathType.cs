/// <summary>
/// Where a file of the FileStruct index lives; the number is the second column of the index.
/// </summary>
public enum FilePathType
{
    Resources = 0,
    StreamingAssets = 1,
    PersistentDataPath = 2,
    DataPath = 3,
    TemporaryCachePath = 4,
}
