/*
 * Lets a picture be dragged and pinch-zoomed with EasyTouch gestures, as long as it still covers a
 * screen-sized window centred on the world origin. Each handler acts only when the gesture picked
 * this GameObject. It calls Scope to refresh three shared permission flags, applies the move or
 * scale, and calls Scope again. If the result broke the bounds, it restores the saved position or
 * scale. Awake removes each handler before adding it, so one instance is not subscribed twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotoMve : MonoBehaviour {    

    private Vector3 deltaPosition;
    /// <summary>
    /// Only Scope writes these three flags, and it always sets all of them to the same value. The
    /// handlers read them right after calling it.
    /// </summary>
    private bool isCanPinchIn = false;//放大缩小
    private bool isCanPinchOut = false;
    private bool isCanDrag = false;//拖拽
    /// <summary>
    /// Needs at least two entries: Scope treats element 0 as the picture's top-left bound and
    /// element 1 as its bottom-right bound.
    /// </summary>
    public Transform[] ScopePos;

    private void Awake()
    {
        EasyTouch.On_PinchIn -= new EasyTouch.PinchInHandler(On_PinchIn);
        EasyTouch.On_PinchIn += new EasyTouch.PinchInHandler(On_PinchIn);
        EasyTouch.On_PinchOut -= new EasyTouch.PinchOutHandler(On_PinchOut);
        EasyTouch.On_PinchOut += new EasyTouch.PinchOutHandler(On_PinchOut);
        EasyTouch.On_DragStart -= new EasyTouch.DragStartHandler(On_DragStart);
        EasyTouch.On_DragStart += new EasyTouch.DragStartHandler(On_DragStart);
        EasyTouch.On_Drag -= new EasyTouch.DragHandler(On_Drag);
        EasyTouch.On_Drag += new EasyTouch.DragHandler(On_Drag);
    }
    

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    // Awake does not run again when the picture is enabled again, so the pinch handlers stay
    // subscribed through OnDisable and are released here.
    void OnDestroy()
    {
        EasyTouch.On_PinchIn -= new EasyTouch.PinchInHandler(On_PinchIn);
        EasyTouch.On_PinchOut -= new EasyTouch.PinchOutHandler(On_PinchOut);
    }

    void UnsubscribeEvent()
    {
        // On_DragStart records where the finger holds the picture, so a drag moves it by the
        // finger's movement without snapping it under the finger.
        EasyTouch.On_DragStart -= new EasyTouch.DragStartHandler(On_DragStart);
        EasyTouch.On_Drag -= new EasyTouch.DragHandler(On_Drag);
    }

    void On_DragStart(Gesture gesture)
    {
        if (gesture.pickObject == gameObject)
        {
            Vector3 touchPos = gesture.GetTouchToWordlPoint(5);
            deltaPosition = touchPos - transform.position;
        }
    }

    void On_Drag(Gesture gesture)
    {
        if (gesture.pickObject == gameObject)
        {
            Vector3 lastPos = this.transform.position;
            Vector3 touchPos = gesture.GetTouchToWordlPoint(5);
            // The move is applied before the check because Scope measures where the ScopePos
            // transforms are now. It is undone below if the window no longer fits.
            transform.position = touchPos - deltaPosition;
            Scope(true);
            if (!isCanDrag)
            {
                transform.position = lastPos;
            }
            float curAngle = gesture.GetSwipeOrDragAngle();
        }
    }
    void On_PinchIn(Gesture gesture)
    {
        Debug.Log("5555555"+ isCanPinchIn);
        Debug.Log(gesture.pickObject != null ? gesture.pickObject.name : "nothing picked");
        if (gesture.pickObject == gameObject)
        {
            // Scope first checks where the picture is now, so a pinch is tried whenever it lies
            // within bounds: before any drag, and after a pinch that was undone.
            Scope(true);
            if (isCanPinchIn == true)
            {
                Debug.Log("666666666");
                Vector3 lastScale = this.transform.localScale;
                // deltaScale is multiplied by Time.deltaTime and then divided by it again below,
                // so each axis shrinks by half of deltaPinch. For example, a deltaPinch of 0.4
                // takes a scale of 1 to 0.8, and then Scope decides whether that scale stays.
                float deltaScale = Time.deltaTime * gesture.deltaPinch;
                Vector3 scale = transform.localScale;
                Vector3 targetTrans = transform.localPosition;
                transform.localScale = new Vector3(scale.x - deltaScale / Time.deltaTime * 0.5f, scale.y - deltaScale / Time.deltaTime * 0.5f, scale.z - deltaScale / Time.deltaTime * 0.5f);
                Scope(true);
                if (!isCanPinchIn)
                {
                    transform.localScale = lastScale;
                }
            }
            
        }
    }

    void On_PinchOut(Gesture gesture)
    {
        Debug.Log("sssss  " +isCanPinchOut);
        if (gesture.pickObject == gameObject)
        {
            Scope(true);
            if (isCanPinchOut == true)
            {
                Debug.Log("0000000");
                Vector3 lastScale = this.transform.localScale;
                float deltaScale = Time.deltaTime * gesture.deltaPinch;
                Vector3 scale = transform.localScale;
                // The reverse of pinch-in: each axis grows by half of deltaPinch, so a deltaPinch
                // of 0.4 takes a scale of 1 to 1.2.
                transform.localScale = new Vector3(scale.x + deltaScale / Time.deltaTime * 0.5f, scale.y + deltaScale / Time.deltaTime * 0.5f, scale.z + deltaScale / Time.deltaTime * 0.5f);
                Scope(true);
                if (!isCanPinchOut)
                {
                    transform.localScale = lastScale;
                }
                
            }
        }
    }

    /// <summary>
    /// Projects ScopePos[0], ScopePos[1] and the world origin through UICamera.mainCamera. The
    /// check passes when a screen-sized rectangle centred on the origin's screen point lies inside
    /// the two bounds. On a 1920 by 1080 screen with the origin at (960, 540), that needs
    /// ScopePos[0] at x ≤ 0 and y ≥ 1080, and ScopePos[1] at x ≥ 1920 and y ≤ 0. Callers read the
    /// flags it sets.
    /// </summary>
    private bool Scope(bool scopeBool)
    {
        Vector3 outScreenPos = UICamera.mainCamera.WorldToScreenPoint(ScopePos[0].transform.position);
        Vector3 inScreenPos = UICamera.mainCamera.WorldToScreenPoint(ScopePos[1].transform.position);
        Vector3 centerScreenPos = UICamera.mainCamera.WorldToScreenPoint(Vector3.zero);
        int halfW = Screen.width / 2;
        int halfH = Screen.height / 2;
        if (centerScreenPos.x - halfW >= outScreenPos.x && centerScreenPos.x + halfW <= inScreenPos.x
                && centerScreenPos.y + halfH <= outScreenPos.y && centerScreenPos.y - halfH >= inScreenPos.y)
        {
            isCanPinchIn = true;
            isCanPinchOut = true;
            isCanDrag = true;
            Debug.Log(33333333);
        }
        else
        {
            isCanPinchIn = false;
            isCanPinchOut = false;
            isCanDrag = false;
            Debug.Log("0" + " " + outScreenPos.x + " " + outScreenPos.y);
        }
        return true;
    }
}
