/*
 * Builds the repeating background strip for a stage and tears it down. Create lays pieces every
 * 19.2 units from x = 0, and Dispose unloads each piece and drops the list, so the manager cannot
 * be reused after disposal.
 */
using System.Collections.Generic;
using UnityEngine;

public class CBackgroundManager : System.IDisposable
{
    private List<CBackground> m_BackgroundList;

    public CBackgroundManager()
    {
        m_BackgroundList = new List<CBackground>();
    }

    public void Dispose()
    {
        for (int i = 0; i < m_BackgroundList.Count; i++)
        {
            m_BackgroundList[i].DestroyObject(eObjectDestroyType.UnloadAll);
        }

        m_BackgroundList.Clear();
        m_BackgroundList = null;
    }

    public void Create(float size)
    {
        // One extra piece covers the remainder, e.g. size 40 gives (int)(40 / 19.2) + 1 = 3 pieces
        // at x = 0, 19.2 and 38.4.
        int count = (int) (size / 19.2f) + 1;
        for (int i = 0; i < count; i++)
        {
            CBackground back = new CBackground();
            back.SetTranform(Vector3.right * 19.2f * (i), Quaternion.identity);
            back.LoadObject();
            m_BackgroundList.Add(back);
        }
    }
}
