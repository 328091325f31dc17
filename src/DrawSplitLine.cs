/*
 * Draws an evenly spaced grid of vertical and horizontal lines over the screen each OnGUI pass,
 * using ShooterGameManager.screenSplitCount.
 */
using UnityEngine;

public class DrawSplitLine:MonoBehaviour {
	public Color color=Color.grey;

	void OnGUI(){

		// Starting at i = 0 puts the first lines on the left and top edges. For a width of 800 and
		// a count of 4, the vertical lines sit at x 0, 200, 400 and 600.
		for(int i=0;i<ShooterGameManager.instance.screenSplitCount;i++){
			Drawing.DrawLine(new Vector2(Screen.width/ShooterGameManager.instance.screenSplitCount*i,0),new Vector2(Screen.width/ShooterGameManager.instance.screenSplitCount*i,Screen.height)
			                 ,color,1);
			Drawing.DrawLine(new Vector2(0,Screen.height/ShooterGameManager.instance.screenSplitCount*i),new Vector2(Screen.width*2,Screen.height/ShooterGameManager.instance.screenSplitCount*i)
			                 ,color,1);

		}
	}
}//class end
