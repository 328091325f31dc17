/*
 * Animates a UISlider toward a logical value that can wrap past full. target holds the distance
 * still to travel, and realPbBarVal holds the value the bar should finish on. SetTarget and
 * AddTarget add distance, and Update moves the bar by speed each frame. Check wraps the bar to 0,
 * or holds it at 1, when it reaches the end, and OnDisable snaps it to the final value.
 */
using UnityEngine;
using System;

public class UISmoothProgressBar : MonoBehaviour {

    public float speed = 0.01f;
    public GameObject objForeground;
    float target = 0;
    public static UISmoothProgressBar instance;

    public UISlider pbBar;
    void Awake() {
        instance = this;
        if (pbBar == null) {
            Init();
        }
    }

    void Init() {
        pbBar = gameObject.GetComponent<UISlider>();
        realPbBarVal = 0;
        target = 0;
        pbBar.value = 0;

        //关闭高亮
        if (objForeground != null) {
            objForeground.SetActive(false);
        }
    }

    bool isFull = false;
    public void SetTarget(float value, bool isFull = false) {
        if (pbBar == null) {
            Init();
        }

        this.isFull = isFull;

        // A lower value is reached by wrapping: going from 0.8 to 0.3 adds (1 - 0.8) + 0.3 = 0.5
        // of travel, filling to the end and then moving 0.3 past zero.
        if (value < realPbBarVal) {
            target += 1 - realPbBarVal + value;
        } else if (value > realPbBarVal) {
            target += value - realPbBarVal;
        }

        if (target > 0 && objForeground != null) {
            objForeground.SetActive(true);
        }

        realPbBarVal = value;

        // An inactive object gets no Update calls, so at most one full sweep is kept pending.
        if (!gameObject.activeSelf) {
            target = Math.Min(target, 1f);
        }
    }

    public void SetFull() {
        SetTarget(1, true);
    }

    float realPbBarVal = 0;
    public void AddTarget(float addVal) {

        if (pbBar == null) {
            Init();
        }
        isFull = false;
        realPbBarVal += addVal;
        if (realPbBarVal > 1) {
            realPbBarVal--;
        }
        target += addVal;
        if (target > 0 && objForeground != null) {
            objForeground.SetActive(true);
        }
    }

    void Update() {
        if (target <= 0) {
            return;
        }

        // speed is a step per frame, and the step is cut at full so Check can wrap exactly at the
        // end.
        if ((1 - pbBar.value) < speed) {
            target -= (1 - pbBar.value);
            pbBar.value = 1;
        } else {
            target -= speed;
            pbBar.value += speed;
        }

        if (target <= 0.001f) {
            target = 0;
        }

        Check();

        // When travel is done, the bar settles on the logical value to absorb any rounding in the
        // steps.
        if (target <= 0) {
            pbBar.value = realPbBarVal;
        }
    }

    void Check() {
        if ((1 - pbBar.value) <= 0.001f) {
            if (isFull) {
                pbBar.value = 1;
                target = 0;
                if (objForeground != null) {
                    objForeground.SetActive(true);
                }
            } else {
                pbBar.value = 0;
                if (target <= 0 && objForeground != null) {
                    objForeground.SetActive(false);
                }
            }
        }
    }

    void OnDisable() {
        target = 0;
        pbBar.value = realPbBarVal;
    }
}
