/*
 * Picks one of two routes at a fork when the player enters the trigger, then points the road line,
 * the ground's start and end points and the boat's guide points at the chosen route.
 */
using UnityEngine;
using System;

public class RoadLineChoice : MonoBehaviour
{

    [Serializable]
    public class groundPoints
    {
        public Transform Point_A;
        public Transform Point_B;
    }
    public RoadLine roadLine;

    public ScenePoints ScenesPointA;
    public ScenePoints ScenesPointB;

    public bool A_B;


    public Ground ground;

    public groundPoints GroundPointA;
    public groundPoints GroundPointB;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// The context menu lets the current A_B choice be applied from the editor.
    /// </summary>
    [ContextMenu("ChoiceRoad")]
    void ChoiceRoad()
    {
        if (roadLine)
        {
            // A_B true selects set A everywhere; false selects set B.
            roadLine.ScenesPoint = A_B ? ScenesPointA : ScenesPointB;
            ground.StartPoint = A_B ? GroundPointA.Point_A : GroundPointB.Point_A;
            ground.EndPoint = A_B ? GroundPointA.Point_B : GroundPointB.Point_B;

            // The boat then steers along the chosen route's scene points.
            GameControl.instance.rowingBoatControl.GuidePoints = roadLine.ScenesPoint.Points;
            Debug.Log("ChoiceRoad:" + (A_B ? "A" : "B"));

        }

    }

    void OnTriggerEnter(Collider Boat)
    {
        if (Boat.CompareTag("Player"))
        {
            // At exactly x 0 the route is random, since Range(0, 2) on ints returns 0 or 1;
            // positive x picks A, negative x picks B.
            if (Boat.transform.localPosition.x == 0)
            {
                A_B = UnityEngine.Random.Range(0, 2) == 1 ? true : false;

            }
            else
            {
                A_B = Boat.transform.localPosition.x > 0 ? true : false;
            }
            ChoiceRoad();


        }
    }

}
