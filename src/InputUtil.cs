/*
 * Turns touch or left-mouse drags into a clamped target screen position that moves by the drag
 * delta rather than jumping to the pointer. Static fields keep the press point and the position at
 * last release across calls, and init makes the next press resample the starting position from the
 * caller's data.
 */
using UnityEngine;

public class InputUtil : MonoBehaviour {
	
	private static Vector2 lastPos=Vector2.zero;
	private static Vector2 pressPos=Vector2.zero;
	private static bool isInit=true;
	
	public static CharacterInputData getInputData(CharacterInputData data)
	{
		data.isMouseDown=false;
		
		if (Application.platform==RuntimePlatform.Android
		    ||Application.platform==RuntimePlatform.IPhonePlayer)
		{
			if (Input.touchCount>0) 
			{
				data.isMouseDown=true;
				Touch t=Input.GetTouch(0);
				
				Vector2 pos=t.position;
				// On mobile the horizontal finger movement is scaled by 1.3, so the target travels
				// farther sideways than the finger.
				pos.x=pos.x*1.3f;
				
				if (t.phase==TouchPhase.Began) 
				{
					if(isInit)
					{
						lastPos=data.targetScreenPos;
						isInit=false;
					}
					pressPos=pos;
				}
				else if(t.phase==TouchPhase.Moved)
				{
					data.targetScreenPos=pos-pressPos+lastPos;
					data.targetScreenPos=checkLimit(data.targetScreenPos);
				}
				else if(t.phase==TouchPhase.Ended)
				{
					lastPos=data.targetScreenPos;
				}
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				if(isInit)
				{
					lastPos=data.targetScreenPos;
					isInit=false;
				}
				
				pressPos=Input.mousePosition;
			}
			else if(Input.GetMouseButton(0))
			{
				data.isMouseDown=true;
				
				data.targetScreenPos=Input.mousePosition;
				// Example: press at (100,200), mouse now at (150,200), last release at (300,300)
				// gives (350,300), which is then clamped to the screen bounds.
				data.targetScreenPos=data.targetScreenPos-pressPos+lastPos;
				data.targetScreenPos=checkLimit(data.targetScreenPos);
			}
			else if(Input.GetMouseButtonUp(0))
			{
				lastPos=data.targetScreenPos;
			}
		}
		return data;
	}
	
	public static void init()
	{
		isInit=true;
	}
	
	private static Vector2 checkLimit(Vector2 pos)
	{
		if(pos.x<0)
			pos.x=0;
		else if(pos.x>Screen.width)
			pos.x=Screen.width;
		
		if(pos.y<0)
			pos.y=0;
		else if(pos.y>Screen.height)
			pos.y=Screen.height;
		
		return pos;
	}
}
