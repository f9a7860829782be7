/// <summary>
/// A JSON data file. LODManager declares one for a device list that nothing loads, so only the type
/// is needed; the JSON itself is read through MiniJSON where the game reads any.
/// </summary>
public class JSONFile
{
}
