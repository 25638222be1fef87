/*
 * Shows a short-lived sprite above a character's head, either a fixed default image or one picked
 * at random from a list of tap images. Sprites are pooled by name under a JumpPastEffect root; an
 * inactive pooled one is reactivated, otherwise the texture is loaded asynchronously and a new
 * object is built. Each shown sprite is hidden four seconds later by a coroutine on Driver. Init
 * must run before creating sprites.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CJumpPastEffect : Singleton<CJumpPastEffect>
{
    const string JUMP_DEFAULT = "P_play_62";

    private string[] JUMP_TAPS = new string[] { "P_play_17", "P_play_20", "P_play_24", "P_play_26",
        "P_play_31", "P_play_33", "P_play_38", "P_play_41", "P_play_45", "P_play_47", "P_play_54", "P_play_59"};

    private PoolGameObject m_poolObject;
    private Transform m_Root;

    public void Init()
    {
        m_poolObject = new PoolGameObject();
        m_Root = new GameObject("JumpPastEffect").transform;
    }

    public void Dispose()
    {
        GameObject.Destroy(m_Root.gameObject);
        m_poolObject.Dispose();
        m_poolObject = null;
    }

    public void CreateDefault(CCharacter character)
    {
        Create(JUMP_DEFAULT, character, false);
    }

    public void CreateJump(CCharacter character)
    {
        // Integer Random.Range excludes the upper bound, so every index in the array can be
        // picked.
        string name = JUMP_TAPS[Random.Range(0, JUMP_TAPS.Length)];
        Create(name, character, true);
    }

    private void Create(string name, CCharacter character, bool bTap)
    {
        // Pooling by sprite name gives each image its own reusable objects.
        GameObject go = m_poolObject.GetNotActive(name);
        if (go == null)
        {
            Singleton<CTextureDynamic>.Instance.LoadTexture(name, (sprite) => 
            {
                OnLoadedSprite(name, sprite, character, bTap);
            });
        }
        else
        {
            go.SetActive(true);
            // Tap sprites sit 1 unit above the head, the default one 0.7.
            go.transform.position = character.headPosition + Vector3.up * (bTap ? 1f : 0.7f);
            Driver.Instance.StartCoroutine(Hide(go));
        }
    }

    private void OnLoadedSprite(string name, Sprite Sprite, CCharacter character, bool bTap)
    {
        GameObject go = new GameObject("JumpPast");
        var sprite = go.AddComponent<SpriteRenderer>();
        sprite.sprite = Sprite;
        go.transform.SetParent(m_Root);
        m_poolObject.Add(name, go);
        go.transform.position = character.headPosition + Vector3.up * (bTap ? 1f : 0.7f); 
        Driver.Instance.StartCoroutine(Hide(go));
    }

    IEnumerator Hide(GameObject go)
    {
        yield return new WaitForSeconds(4f);
        if (go != null)
        {
            go.SetActive(false);
        }
    }
}
