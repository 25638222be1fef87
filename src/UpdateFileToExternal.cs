/*
 * Writes updated files to external storage on a device. The server's updates go through
 * CServerFileManager here, so there is nothing to write and nothing to release.
 */
public class UpdateFileToExternal : System.IDisposable
{
    public void Dispose()
    {
    }
}
