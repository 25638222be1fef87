/*
 * Creates and recycles named effects and reusable sprite objects, keeping them under an EffectRoot
 * object parented to Driver. Init must run first, because it builds the pools and the root that
 * Create and GetOrCreateSprite use. Create reuses an inactive pooled effect of the same name or
 * starts loading a new one; a positive lifetime hides it later through a coroutine, and the
 * callback receives the effect. The Create overload with a parent wraps the callback to reparent
 * the effect and set its local position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CEffectManager : Singleton<CEffectManager>
{
    private PoolManager<CEffect> m_PoolManager;
    private PoolGameObject m_PoolGameObject;
    private Transform m_pEffectRoot;

    public void Init()
    {
        if (m_PoolManager == null)
        {
            m_PoolManager = new PoolManager<CEffect>();
        }
        if (m_PoolGameObject == null)
        {
            m_PoolGameObject = new PoolGameObject();
        }
        m_pEffectRoot = new GameObject("EffectRoot").transform;
        m_pEffectRoot.SetParent(Driver.Instance.transform);
    }

    public void Create(string sName, Vector3 vPos, float fTimeToLife, bool bHide = false, System.Action<CEffect> callback = null)
    {
        // A non-null result is reused below instead of loading another instance.
        CEffect effect = m_PoolManager.GetNotActive(sName);
        if (effect == null)
        {
            effect = new CEffect(sName);
            // For a new effect, parenting, the lifetime timer and the caller's callback are
            // deferred to the load callback.
            effect.BornPosition = vPos;
            effect.CallBack = (go, args) =>
            {
                OnLoadEffectCompleted(go, args);
                if (fTimeToLife > 0f)
                {
                    Driver.Instance.StartCoroutine(DelayHide(effect, fTimeToLife));
                }
                if (callback != null)
                {
                    callback.Invoke(effect);
                }
            };
            effect.LoadObject();
            // The effect joins the pool right away, before its load completes.
            m_PoolManager.Add(sName, effect);
        }
        else
        {
            // A reused effect is moved and handed to the callback at once, with no load step.
            effect.Position = vPos;
            if (fTimeToLife > 0f)
            {
                Driver.Instance.StartCoroutine(DelayHide(effect, fTimeToLife));
            }
            if (callback != null)
            {
                callback.Invoke(effect);
            }
        }
        if (effect == null)
        {
            Debug.Log("***==== Create == null");
        }
        else
        {
            // Visibility is set immediately for both new and reused effects.
            if (bHide)
            {
                effect.SetActive(false);
            }
            else
            {
                effect.SetActive(true);
            }
        }
    }

    IEnumerator DelayHide(CEffect effect, float time)
    {
        yield return new WaitForSeconds(time);
        // The effect may have been destroyed during the wait, so its game object is checked before
        // hiding.
        if (effect != null && effect.GameObject != null)
        {
            effect.SetActive(false);
        }
    }

    public void Hide(CGameObject gameObject)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }

    public void Hide(string sName)
    {
        List<CEffect> effects;
        // Hides only the first active effect with this name; other active copies stay visible.
        CEffect effect = m_PoolManager.data.TryGetValue(sName, out effects) ? effects.Find(p => p.m_bActive) : null;
        if (effect != null)
        {
            effect.SetActive(false);
        }
    }

    public void HideAll()
    {
        m_PoolManager.HideAll();
    }

    private void OnLoadEffectCompleted(GameObject go, params object[] args)
    {
        go.transform.SetParent(m_pEffectRoot);
    }

    public SpriteRenderer GetOrCreateSprite(string spriteName, int sortingOrder)
    {
        // All dynamic sprites share one pool key, so any inactive one is reused and gets its
        // sprite and sorting order replaced.
        string name = "DynamicSprite";
        GameObject go = m_PoolGameObject.GetNotActive(name);
        if (go == null)
        {
            go = new GameObject(name);
            go.transform.SetParent(m_pEffectRoot);
            var sprite = go.AddComponent<SpriteRenderer>();
            sprite.sprite = CTextureDynamic.Instance.GetSprite(spriteName);
            sprite.sortingOrder = sortingOrder;
            m_PoolGameObject.Add(name, go);
        }
        else
        {
            go.SetActive(true);
            var sprite = go.GetComponent<SpriteRenderer>();
            sprite.sprite = CTextureDynamic.Instance.GetSprite(spriteName);
            sprite.sortingOrder = sortingOrder;
        }
        // Detaching moves the sprite to scene top level, and scale and rotation are reset so a
        // reused object doesn't keep a previous caller's transform.
        go.transform.SetParent(null);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;

        return go.GetComponent<SpriteRenderer>();
    }

    public void Create(string sName, Vector3 vPos, float fTimeToLife, Transform parent, bool bHide = false, System.Action<CEffect> callback = null)
    {
        Create(sName, vPos, fTimeToLife, bHide, (e) => 
        {
            // Passing false keeps the local transform, so vPos here is a position relative to
            // parent, overriding the world position set earlier.
            e.transform.SetParent(parent, false);
            e.transform.localPosition = vPos;
            if (callback != null)
            {
                callback.Invoke(e);
            }
        });
    }
}
