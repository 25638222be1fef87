/*
 * Assets built for another platform carry shaders the device may not run; each material is given
 * the device's shader of the same name again (Shader.Find). Objects, the skybox and UI graphics
 * without a material, or whose shader is not found, are left as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicShader
{
    public static void ReplaceUnSupportShader(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Material[] materials = renderers[i].sharedMaterials;
            for (int j = 0; j < materials.Length; j++)
            {
                ReplaceShader(materials[j]);
            }
        }
    }

    public static void ReplaceUnSupportShaderSkybox()
    {
        ReplaceShader(RenderSettings.skybox);
    }

    public static void ReplaceUnSupportImageUIShader(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        Graphic[] graphics = obj.GetComponentsInChildren<Graphic>(true);
        for (int i = 0; i < graphics.Length; i++)
        {
            ReplaceShader(graphics[i].material);
        }
    }

    private static void ReplaceShader(Material material)
    {
        if (material == null || material.shader == null)
        {
            return;
        }
        Shader shader = Shader.Find(material.shader.name);
        if (shader != null)
        {
            material.shader = shader;
        }
    }
}
