using BRIVONOR;
using UnityEngine;
using UnityEngine.UI;

public class InputManager : Singleton<InputManager> {

	[Header("Control properties")]
	public float tapRate;
	float tapCD;//tap delay time
	public float swipeRate;
	float swipeCD;//swipe delay time
    public float swipeMinDistance;//minimum distance between start and end after swipe that count is valid slide, if smaller perform tap action
	Vector3 startDragPosition;//position of cursor when start drag
    Plane gamePlane = new Plane(Vector3.up, Vector3.zero);
	
	void Update () {
		tapCD -= Time.deltaTime;
		swipeCD -= Time.deltaTime;
		// Runs every frame while held, so drag positions are broadcast each frame, not just on
		// change.
		if(Input.GetMouseButton(0)){//drag event is not supported, must call on update
			DragControl(Input.mousePosition);
		}
		// On release the swipe check runs first, so a release that counts as a swipe never also
		// fires a tap.
		if (Input.GetMouseButtonUp(0)){
			Messenger.Broadcast(GameEvent.Control_StopDrag);
			if(CheckSwipeControl(Input.mousePosition)){
				return;
			}
			// Tap only fires if released within tapRate seconds of the press.
			if(tapCD > 0){
				TapControl(Input.mousePosition);
			}
		}
		// Timers are reset after the release checks, so a press and release in the same frame are
		// judged by the previous timers.
		if (Input.GetMouseButtonDown(0)){
			tapCD = tapRate;
			swipeCD = swipeRate;
			startDragPosition = Input.mousePosition;
		}
	}

    /// <summary>
    /// check if swipe control is valid (when swipe time is faster than swipeRate and swipe distance > swipeMinDistance)
    /// </summary>
    bool CheckSwipeControl(Vector3 endDragPosition)
    {
        // Both ends are measured on the clamped field, so a drag beyond the field edge is
        // shortened before the distance check.
        Vector3 startPos = GetPositionOnGameField(startDragPosition);
        Vector3 endPos = GetPositionOnGameField(endDragPosition);
        if (Vector3.Distance(startPos, endPos) > swipeMinDistance && swipeCD > 0)
        {
            Messenger.Broadcast(GameEvent.Control_Swipe, (endPos - startPos).normalized);
            return true;
        }
        return false;
    }

    /// <summary>
    /// get the position of cursor 
    /// </summary>
    Vector3 GetPositionOnGameField(Vector3 screenPos)
    {
        Ray mouseRay = Camera.main.ScreenPointToRay(screenPos);
        float rayDistance;
        if (gamePlane.Raycast(mouseRay, out rayDistance))
        {
            Vector3 truePos = mouseRay.GetPoint(rayDistance);
            Rect gameField = GameManager.instance.gameField;
            return new Vector3(Mathf.Clamp(truePos.x, gameField.xMin, gameField.xMax),
                truePos.y, Mathf.Clamp(truePos.z, gameField.yMin, gameField.yMax));
        }
        // When the ray misses the plane the result is the origin, not a clamped field point.
        return Vector3.zero;
    }

	void DragControl(Vector3 dragPos){
		Messenger.Broadcast(GameEvent.Control_Drag, GetPositionOnGameField(dragPos));
	}

    void TapControl(Vector3 tapPos) {
        Messenger.Broadcast(GameEvent.Control_Tap, GetPositionOnGameField(tapPos));
    }

    public static void DeactiveControl()
    {
        instance.enabled = false;
    }

    public static void ActiveControl()
    {
        instance.enabled = true;
    }
}
