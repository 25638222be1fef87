/*
 * Base for scene controllers: Init registers listeners and Dispose removes them, and the other
 * hooks are empty for subclasses to override.
 */
using UnityEngine;

public abstract class BaseSceneController : IEventManager, System.IDisposable {
    public virtual void Init(uint sceneID) {
        AddListeners();
    }

    public virtual void Dispose() {
        RemoveListeners();
    }

    public virtual void LoadedAll() {

    }

    public virtual void Reload() {

    }

    public virtual void AddListeners() {

    }

    public virtual void RemoveListeners() {

    }
}
