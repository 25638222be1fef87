/*
 * Caches atlas textures by path, and sprites cut from them by atlas path plus sprite name.
 * AddTexture registers a path as pending and SetTexture stores the loaded texture for a registered
 * path. GetSprite builds a sprite from that texture on the first request and reuses it afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureManager : System.IDisposable {
    public class TextureData {
        public Texture2D texture;
        public bool bLoaded;

        public TextureData() {
            texture = null;
            bLoaded = false;
        }
    }

    Dictionary<string , TextureData> m_TextureDict;
    Dictionary<string , Sprite> m_SpriteDict;

    public TextureManager() {
        m_TextureDict = new Dictionary<string , TextureData>();
        m_SpriteDict = new Dictionary<string , Sprite>();
    }

    public void Dispose() {
        foreach (KeyValuePair<string , TextureData> data in m_TextureDict) {
            data.Value.texture = null;
        }
        m_TextureDict.Clear();
        m_SpriteDict.Clear();
    }

    public void AddTexture(string atlasPath) {
        if (!m_TextureDict.ContainsKey(atlasPath)) {
            TextureData data = new TextureData();
            m_TextureDict[atlasPath] = data;
        }
    }

    public void SetTexture(string atlasPath , Texture2D tex) {
        // The path must already be registered through AddTexture; otherwise the dictionary indexer
        // throws KeyNotFoundException.
        m_TextureDict[atlasPath].bLoaded = true;
        m_TextureDict[atlasPath].texture = tex;
    }

    public Texture2D GetTexture(string atlasPath) {
        TextureData data;
        if (m_TextureDict.TryGetValue(atlasPath , out data)) {
            return data.texture;
        }
        return null;
    }

    /// <summary>
    /// 如果不制定border，， 图片会拉伸
    /// </summary>
    public Sprite GetSprite(string atlasPath , string spriteName , Vector2 pivot , Rect rect , Vector4 border) {
        // For example, atlas "UI/Common" with sprite "btn" is cached under "UI/Common/btn". Once a
        // sprite is cached, the rect, pivot and border of later calls are ignored.
        string path = atlasPath + "/" + spriteName;
        Sprite sprite;
        if (!m_SpriteDict.TryGetValue(path , out sprite)) {
            Texture2D texture = GetTexture(atlasPath);
            // If the texture has not been set yet, nothing is cached and null is returned, so a
            // later call can still create the sprite.
            if (texture != null) {
                // 100 pixels per unit, no extrusion and a tight mesh.
                sprite = Sprite.Create(texture , rect , pivot , 100 , 0 , SpriteMeshType.Tight , border);
                sprite.name = spriteName;
                m_SpriteDict[path] = sprite;
            }
        }
        return sprite;
    }
}
