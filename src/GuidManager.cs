/*
 * Runs a step-by-step guide over inspector-configured steps. On each step it moves a finger sprite
 * into a container and raises chosen widgets to step depths. Init records each widget's original
 * depth once, from Awake. ShowNextStep restores the previous step's widgets, applies the next
 * step, moves the finger and advances curStep until every step is used.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GuidStep
{
    /// <summary>
    /// Local position of the finger inside container.
    /// </summary>
    public Vector3 pos;
    public Transform container;
    public List<GuidStepItem> items;
}

[System.Serializable]
public class GuidStepItem
{
    public UIWidget widget;
    /// <summary>
    /// depth applies while the step is active; defaultDepth is restored afterwards. A value above 0
    /// set in the inspector is kept, while 0 or less is read from the widget in Init.
    /// </summary>
    public int depth;
    public int defaultDepth;
}

public class GuidManager : MonoBehaviour
{
    public UISprite spFinger;
    public GameObject rlContent;

    /// <summary>
    /// Index of the step ShowNextStep will show next.
    /// </summary>
    public int curStep = 0;
    public List<GuidStep> steps;
    /// <summary>
    /// Step shown last; its widgets go back to default depth on the next ShowNextStep.
    /// </summary>
    GuidStep curStepItme;


    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Fills missing defaults from current widget depths, e.g. depth 12 with defaultDepth 0 gives
    /// defaultDepth 12. Because Awake calls it, widget depths must be final by then.
    /// </summary>
    public void Init()
    {
        int length = steps.Count;
        GuidStep step;

        for (int i = 0; i < length; i++)
        {
            step = steps[i];
            for (int j = 0, count = step.items.Count; j < count; j++)
            {
                GuidStepItem item = step.items[j];
                if (item != null)
                {
                    if (item.defaultDepth <= 0)
                    {
                        if (item.widget != null)
                            item.defaultDepth = item.widget.depth;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true when a step was shown; once steps run out it hides rlContent and returns false.
    /// </summary>
    public bool ShowNextStep()
    {
        if (!isGuidFinished())
        {
            rlContent.SetActive(true);
           
            if (curStepItme != null)
            {
                // Restoring before applying means a widget in both steps ends at the new step's
                // depth.
                SetDepths(curStepItme, true);
            }

            curStepItme = steps[curStep];
            SetDepths(curStepItme, false);


            // Reparenting lets the finger follow the container; pos is then relative to it.
            spFinger.transform.parent = curStepItme.container;
            spFinger.transform.localPosition = curStepItme.pos;
            // Advancing after showing makes curStep equal steps.Count after the last step, so the
            // next call returns false.
            curStep++;
            
            return true;
        }
        else
        {
            rlContent.SetActive(false);
            return false;
        }
    }

    public bool isGuidFinished()
    {
        return steps.Count <= curStep;
    }

    /// <summary>
    /// Reads rlContent's active state, not curStep.
    /// </summary>
    public bool isGuiding()
    {
        return rlContent.activeSelf;
    }

    /// <summary>
    /// Moves the finger back under rlContent before hiding it, so the finger hides too; curStep and
    /// widget depths are left as they are.
    /// </summary>
    public void SetEnd()
    {
        spFinger.transform.parent = rlContent.transform;
        rlContent.SetActive(false);
    }

    /// <summary>
    /// true restores each defaultDepth and false applies each step depth; items without a widget
    /// are skipped.
    /// </summary>
    void SetDepths(GuidStep step, bool defaultDepth)
    {
        int length = step.items.Count;
        GuidStepItem item;
        for (int i = 0; i < length; i++)
        {
            item = step.items[i];
            if (item.widget != null)
            {
                if (defaultDepth)
                {
                    item.widget.depth = item.defaultDepth;
                }
                else
                {
                    item.widget.depth = item.depth;
                }
            }
        }


    }
}
