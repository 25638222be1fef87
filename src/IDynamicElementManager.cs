/*
 * Keeps the prefabs of the UI's dynamic components (list items) and makes instances of them.
 */
using UnityEngine;

public interface IDynamicElementManager
{
    void Init();

    GameObject GetPrefabInstance(string name);

    void ReleaseResources();
}
