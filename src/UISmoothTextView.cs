/*
 * Counts a UILabel's number toward a target by a fixed step each frame. Warp attaches the
 * component to a label, or reuses one already there, and binds it. SetTarget picks the step from
 * the distance, and Update moves current and prints it.
 */
using UnityEngine;

public class UISmoothTextView : MonoBehaviour {
    public int speed = 10;
    UILabel labText;

    public static UISmoothTextView Warp(UILabel label) {
        UISmoothTextView obj = label.GetComponent<UISmoothTextView>();
        if (obj == null) {
            obj = label.gameObject.AddComponent<UISmoothTextView>();
        }
        obj.labText = label;
        return obj;
    }

    int target = 0;
    int current = 0;
    public void SetTarget(int target) {
        this.target = target;
        // The step grows with distance: under 30 it is 1, under 100 it is 2, under 1000 it is 50,
        // and otherwise it is a hundredth of the distance with a floor of 10, so counting from 0
        // to 5000 takes 100 frames.
        int differ = Mathf.Abs(current - target);
        if (differ < 30) {
            speed = 1;
        } else if (differ < 100) {
            speed = 2;
        } else if (differ < 1000) {
            speed = 50;
        } else {
            speed = differ / 100;
            speed = Mathf.Max(10, speed);
        }
        // Update writes the label only while the values differ, so an unchanged target is printed
        // here instead.
        if (current == target) {
            labText.text = "" + current;
        }
    }

	// Update is called once per frame
	void Update () {
        if (current != target) {
            if (current > target) {
                current -= speed;
                if (current < target) {
                    current = target;
                }
            } else if (current < target) {
                current += speed;
                if (current > target) {
                    current = target;
                }
            }
            labText.text = "" + current;
        }
	}
}
