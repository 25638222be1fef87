/*
 * Turns touch and mouse input into static events that carry the 2D collider under the pointer, or
 * null if there is none, together with the screen position. Accessing Instance creates the
 * component on a new object parented to the driver, and from then on its Update polls touches each
 * frame. Subscribers such as the play states add and remove handlers on the static actions, so
 * those handlers outlive any single state unless removed.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class CInput : MonoBehaviour
{
    public static Action<GameObject, Vector3> OnMouseDown;
    public static Action<GameObject, Vector3> OnMouseMove;
    public static Action<GameObject, Vector3> OnMouseUp;
    public static Action<Vector3> OnStationary;
    public static Action<int, GameObject, Vector3> OnMultiTouch;
    static CInput m_Instance;

    int m_iInputID;

    /// <summary>
    /// Lazily created on first access; the object is placed under the driver's object.
    /// </summary>
    public static CInput Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject pObject = new GameObject("CInputManager");
                m_Instance = pObject.AddComponent<CInput>();
                pObject.transform.SetParent(Driver.Instance.gameObject.transform);
            }
            return m_Instance;
        }
    }

    public void Init()
    {
    }

    /// <summary>
    /// Only the touch path is polled each frame.
    /// </summary>
    void Update()
    {
        MobileUpdate();
    }

    public void EditorUpdate()
    {
        // Clicks over UI elements are ignored so they do not also reach the game.
        if (EventSystem.current.IsPointerOverGameObject(-1))
        {
            return;
        }

        // A press raises down, move and a multi-touch event with id 0 in the same frame.
        if (Input.GetMouseButtonDown(0))
        {
            HanldeMouseDown(Input.mousePosition);
            HanldeMouseMove(Input.mousePosition);
            HandleMultiTouch(0, Input.mousePosition);
        }

        if (Input.GetMouseButton(0))
        {
            HanldeMouseMove(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            HanldeMouseUp(Input.mousePosition);
        }
    }

    public void MobileUpdate()
    {
        //Handle native touch events
        bool bHasTouch = false;
        if (Input.touchCount > 0)
        {
            bHasTouch = true;
            Touch tTouch = Input.GetTouch(0);
            Vector3 mousePos = new Vector3(tTouch.position.x, tTouch.position.y, 0.0f);
            // If the first touch is over UI, no events are raised for that frame, multi-touch
            // included.
            if (EventSystem.current.IsPointerOverGameObject(tTouch.fingerId))
            {
                bHasTouch = false;
            }

            if (bHasTouch)
            {
                // Only the first touch drives down, move, up and stationary events.
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Began:
                        HanldeMouseDown(mousePos);
                        break;
                    case TouchPhase.Moved:
                        HanldeMouseMove(mousePos);
                        break;
                    case TouchPhase.Ended:
                        HanldeMouseUp(mousePos);
                        break;
                    case TouchPhase.Stationary:
                        if (OnStationary != null)
                        {
                            OnStationary(mousePos);
                        }
                        break;
                }

                if (OnMultiTouch != null)
                {
                    // Each touch that began this frame is reported with its index as the id.
                    for (int i = 0; i < Input.touchCount; ++i)
                    {
                        Touch touch = Input.GetTouch(i);
                        if (touch.phase == TouchPhase.Began)
                        {
                            HandleMultiTouch(i, touch.position);
                        }
                    }
                }
            }
        }
    }

    private GameObject GetRayCastObject(Vector3 mousePos)
    {
        if (Camera.main == null)
        {
            return null;
        }

        // A 2D raycast with a zero direction returns the collider overlapping the world point
        // under the pointer; without a main camera the result is null.
        Vector2 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
        RaycastHit2D hit = Physics2D.Raycast(worldPos, Vector2.zero, float.MaxValue);

        if (hit.collider != null)
        {
            return hit.collider.gameObject;
        }
        else
        {
            return null;
        }
    }

    private void HandleMultiTouch(int touchID, Vector3 mousePos)
    {
        GameObject obj = GetRayCastObject(mousePos);

        if (OnMultiTouch != null)
        {
            OnMultiTouch(touchID, obj, mousePos);
        }
    }

    private void HanldeMouseDown(Vector3 mousePos)
    {
        GameObject obj = GetRayCastObject(mousePos);

        if (OnMouseDown != null)
        {
            OnMouseDown(obj, mousePos);
        }
    }

    private void HanldeMouseMove(Vector3 mousePos)
    {
        GameObject obj = GetRayCastObject(mousePos);

        if (OnMouseMove != null)
        {
            OnMouseMove(obj, mousePos);
        }
    }

    private void HanldeMouseUp(Vector3 mousePos)
    {
        GameObject obj = GetRayCastObject(mousePos);

        if (OnMouseUp != null)
        {
            OnMouseUp(obj, mousePos);
        }
    }
}
