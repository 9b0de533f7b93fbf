/*
 * Slides a UI element between its start local position and an offset position beyond one screen
 * edge. On the first Update it records the start and, if startOutside is set, jumps to the offset.
 * After that, isInside decides the direction, and each frame moves the element at moveSpeed units
 * per second. Once it passes the end point it snaps there and updates state.
 */
using UnityEngine;

public enum MenuItemMoveState{
	Inside,
    Moving,
	Outside
}

public enum ScreenOrientation{
	Left,
	Right,
	Top,
	Bottom
}

public class UIMover : MonoBehaviour {

    /// <summary>
    /// Sets the target side, and changing it starts a move.
    /// </summary>
    [HideInInspector]
    public bool isInside = true;
	[HideInInspector]
    public MenuItemMoveState state;
    public float moveSpeed = 1000f;
    public float customMoveHorizontal = 500f;
    /// <summary>
    /// These replace the default offsets of 500 horizontal and 200 vertical only when
    /// hasCustomMovement is set.
    /// </summary>
    public float customMoveVertical = 200f;
    public bool hasCustomMovement;

	Transform trans;
	Vector3 startPosition = Vector3.zero;
	bool isInitialized;
	public ScreenOrientation screenOrientation;
	public bool startOutside;
	

	Vector3 upVec = new Vector3(0,1,0);	
	Vector3 moveUpVec = new Vector3(0,200,0);	
	Vector3 rightVec = new Vector3(1,0,0);	
	Vector3 moveRightVec = new Vector3(500,0,0);	
	
	void Start () {
		trans = transform;
        if (hasCustomMovement)
        {
            moveUpVec.y = customMoveVertical;
            moveRightVec.x = customMoveHorizontal;
        }
	}
	
	void Update () {
		
		// The start position is captured only once, and every later move is measured from it.
		if(!isInitialized){
			startPosition = trans.localPosition;
			
			// Left and Bottom use the negative offset, Right and Top the positive one. With the
			// defaults, a Left mover starting at x 0 begins at x -500.
			if(startOutside){
				switch(screenOrientation){
				case ScreenOrientation.Left:
					trans.localPosition = startPosition - moveRightVec;
					break;
				case ScreenOrientation.Right:
					trans.localPosition = startPosition + moveRightVec;
					break;
				case ScreenOrientation.Top:
					trans.localPosition = startPosition + moveUpVec;
					break;
				case ScreenOrientation.Bottom:
					trans.localPosition = startPosition - moveUpVec;
					break;
				}
				state = MenuItemMoveState.Outside;
			}

			isInitialized = true;
		}

		if(isInside){
			
			// A mover that has not left stays Inside, so nothing happens here until isInside is
			// cleared.
			if(state != MenuItemMoveState.Inside){
                state = MenuItemMoveState.Moving;

				switch(screenOrientation){
				case ScreenOrientation.Left:
					// At 1000 units per second and 60 frames per second each step is about 16.7
					// units, so the default 500 offset takes about half a second. Any overshoot on
					// the last step is removed by snapping to startPosition.
					trans.Translate(rightVec * moveSpeed * Time.deltaTime);
					if(trans.localPosition.x >= startPosition.x){
						trans.localPosition = startPosition;
						state = MenuItemMoveState.Inside;
					}
					break;
				case ScreenOrientation.Right:
					trans.Translate(-rightVec * moveSpeed * Time.deltaTime);
					if(trans.localPosition.x <= startPosition.x){
						trans.localPosition = startPosition;
						state = MenuItemMoveState.Inside;
					}
					break;
				case ScreenOrientation.Top:
					trans.Translate(-upVec * moveSpeed * Time.deltaTime);
					if(trans.localPosition.y <= startPosition.y){
						trans.localPosition = startPosition;
						state = MenuItemMoveState.Inside;
					}
					break;
				case ScreenOrientation.Bottom:
					trans.Translate(upVec * moveSpeed * Time.deltaTime);
					if(trans.localPosition.y >= startPosition.y){
						trans.localPosition = startPosition;
						state = MenuItemMoveState.Inside;
					}
					break;
				}
			}
			
		}else if(state != MenuItemMoveState.Outside){
			
            state = MenuItemMoveState.Moving;
			
			switch(screenOrientation){
			case ScreenOrientation.Left:
				trans.Translate(-rightVec * moveSpeed * Time.deltaTime);
				// Outward moves stop at the same offset that startOutside uses, so leaving and
				// returning cover the same distance.
				if(trans.localPosition.x <= startPosition.x - moveRightVec.x){
					trans.localPosition = startPosition - moveRightVec;
					state = MenuItemMoveState.Outside;
				}
				break;
			case ScreenOrientation.Right:
				trans.Translate(rightVec * moveSpeed * Time.deltaTime);
				if(trans.localPosition.x >= startPosition.x + moveRightVec.x){
					trans.localPosition = startPosition + moveRightVec;
					state = MenuItemMoveState.Outside;
				}
				break;
			case ScreenOrientation.Top:
				trans.Translate(upVec * moveSpeed * Time.deltaTime);
				if(trans.localPosition.y >= startPosition.y + moveUpVec.y){
					trans.localPosition = startPosition + moveUpVec;
					state = MenuItemMoveState.Outside;
				}
				break;
			case ScreenOrientation.Bottom:
				trans.Translate(-upVec * moveSpeed * Time.deltaTime);
				if(trans.localPosition.y <= startPosition.y - moveUpVec.y){
					trans.localPosition = startPosition - moveUpVec;
					state = MenuItemMoveState.Outside;
				}
				break;
			}
		}
	}
}
