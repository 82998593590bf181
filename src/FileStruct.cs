/// <summary>
/// One line of the VersionFiles/FileStruct index: a file's logical name, where it lives and its
/// path there.
/// </summary>
public struct FileStruct
{
	public string name;

	public FilePathType pathType;

	public string path;
}
