/*
 * Sprites made from whole named textures (backgrounds, stage cards, jump effects), kept by name.
 * LoadTexture gives the kept sprite or loads textures/<name>.png first; AddSprite keeps a texture
 * that came another way (the asset server); GetSprite is null for a name not kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class CTextureDynamic : Singleton<CTextureDynamic>
{
    private Dictionary<string, Sprite> m_SpriteDict = new Dictionary<string, Sprite>();

    public void LoadTexture(string name, System.Action<Sprite> callback)
    {
        Sprite sprite = GetSprite(name);
        if (sprite == null)
        {
            string path = StreamingAssets_scenes_URL.Textures + name + ".png";
            LoadHelper.LoadObject(name, path, ThreadPriority.Normal, (interim, asset) =>
            {
                sprite = AddSprite(interim, asset as Texture2D);
            });
        }
        if (callback != null)
        {
            callback(sprite);
        }
    }

    public Sprite AddSprite(string name, Texture2D texture)
    {
        if (texture == null)
        {
            return null;
        }
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.Tight, Vector4.zero);
        sprite.name = name;
        m_SpriteDict[name] = sprite;
        return sprite;
    }

    public Sprite GetSprite(string name)
    {
        Sprite sprite;
        m_SpriteDict.TryGetValue(name, out sprite);
        return sprite;
    }
}
