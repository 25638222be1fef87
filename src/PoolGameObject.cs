/*
 * Same name-keyed pooling as PoolManager, but over raw GameObjects: an inactive object counts as
 * available and GetNotActive hands it out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PoolGameObject {
    protected Dictionary<string, List<GameObject>> m_pool;
    public PoolGameObject() {
        m_pool = new Dictionary<string, List<GameObject>>();
    }

    public Dictionary<string, List<GameObject>> data => m_pool;

    public virtual void Dispose() {
        // Only empties the dictionary; the pooled GameObjects are not destroyed here.
        m_pool.Clear();
    }

    public virtual void HideAll() {
        foreach (KeyValuePair<string, List<GameObject>> t in m_pool) {
            foreach (GameObject v in t.Value) {
                if (v != null) {
                    v.SetActive(false);
                }
            }
        }
    }

    public virtual GameObject GetNotActive(string name) {
        List<GameObject> list;
        if (m_pool.TryGetValue(name , out list)) {
            // Unity's overloaded null check also skips pooled objects that were destroyed
            // elsewhere.
            return list.FirstOrDefault(p => p != null && p.activeInHierarchy == false);
        }
        return null;
    }

    public virtual void Add(string name, GameObject t) {
        if (!m_pool.ContainsKey(name)) {
            m_pool[name] = new List<GameObject>();
        }
        m_pool[name].Add(t);
    }
}
