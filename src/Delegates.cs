/*
 * Delegates of the UI elements and of BaseObject's load callback.
 */
using UnityEngine;

public delegate void ClickDelegate();

public delegate void OnValueChangedDelegate(float value);

// Receives the loaded object (null when the load produced nothing) and the object's Args.
public delegate void LoadedCallback(GameObject obj, params object[] args);
