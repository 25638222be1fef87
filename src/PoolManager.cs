/*
 * Name-keyed pool of CGameObject instances. Callers Add objects under a name and later ask
 * GetNotActive for one that is currently inactive, so being inactive is what marks an object as
 * free. HideAll frees every pooled object at once, and Dispose destroys them with a full unload
 * and empties the pool.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// pool管理器，，特点简单存储，，取得时检查活性
/// </summary>
public class PoolManager<T> where T : CGameObject {
    protected Dictionary<string, List<T>> m_pool;
    public PoolManager() {
        m_pool = new Dictionary<string, List<T>>();
    }

    public Dictionary<string, List<T>> data => m_pool;

    public virtual void Dispose() {
        foreach (KeyValuePair<string, List<T>> t in m_pool) {
            foreach (T v in t.Value) {
                if (v.GameObject != null) {
                    v.DestroyObject(eObjectDestroyType.UnloadAll);
                }
            }
        }
        m_pool.Clear();
    }

    public virtual void HideAll() {
        foreach (KeyValuePair<string, List<T>> t in m_pool) {
            foreach (T v in t.Value) {
                if (v.GameObject != null) {
                    v.GameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 取非活跃缓存对象，，如果取不到， 返回null
    /// </summary>
    public virtual T GetNotActive(string name) {
        List<T> list;
        if (m_pool.TryGetValue(name , out list)) {
            // Returns the first entry, in insertion order, whose GameObject exists and is inactive
            // in the hierarchy. Destroyed or still-active entries are skipped but stay in the
            // list.
            return list.FirstOrDefault(p => p != null && p.GameObject != null && p.GameObject.activeInHierarchy == false);
        }
        return null;
    }

    /// <summary>
    /// 存入对象池
    /// </summary>
    public virtual void Add(string name, T t) {
        if (!m_pool.ContainsKey(name)) {
            m_pool[name] = new List<T>();
        }
        // Duplicates are not checked, so adding the same instance twice stores it twice.
        m_pool[name].Add(t);
    }
}
