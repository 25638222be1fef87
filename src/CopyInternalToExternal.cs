/*
 * Copies the files shipped inside the build to external storage on a device. Here the data is
 * read straight from Resources, so there is nothing to copy and nothing to release.
 */
public class CopyInternalToExternal : System.IDisposable
{
    public void Dispose()
    {
    }
}
