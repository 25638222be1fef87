/*
 * One asset a loading waits for: its path (a LoadHelper path), the interim value handed back, the
 * callback for the asset and whether it has arrived.
 */
public class ResourceInfo
{
    public string path;
    public string interim;
    public System.Action<string, UnityEngine.Object> callback;
    public bool bLoaded;
}
