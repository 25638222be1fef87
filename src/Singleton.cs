/*
 * Lazy single instance: Instance makes the object with its public parameterless constructor on
 * first use and returns the same one afterwards. Subclasses reach it as X.Instance or
 * Singleton<X>.Instance alike.
 */
public class Singleton<T> where T : class, new()
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new T();
            }
            return m_Instance;
        }
    }
}
