using UnityEngine;

/// <summary>
/// The boat of the old rowing version: heads for the guide points of the current road one after
/// another at Speed_Move; a "Jump" message makes it airborne (IfJump) for jumpTime seconds.
/// </summary>
public class RowingBoatControl : MonoBehaviour
{
    private Transform[] guidePoints;
    /// <summary>A new road's points: the boat starts again from the first.</summary>
    public Transform[] GuidePoints { get { return guidePoints; } set { guidePoints = value; pointIndex = 0; } }
    public float Speed_Move = 20f;
    public bool IfJump;
    public float jumpTime = 1f;
    public Healthy healthy;
    public ShipsControl shipControl;

    private int pointIndex;
    private float jumpLeft;

    /// <summary>The guide point the boat heads for; the next one once it is within 1 unit.</summary>
    public Vector3 getTargetPosition()
    {
        if (GuidePoints == null || GuidePoints.Length == 0)
            return transform.position;
        if (pointIndex >= GuidePoints.Length)
            pointIndex = GuidePoints.Length - 1;
        if (Vector3.Distance(transform.position, GuidePoints[pointIndex].position) < 1f && pointIndex < GuidePoints.Length - 1)
            pointIndex++;
        return GuidePoints[pointIndex].position;
    }

    void Jump(string type)
    {
        IfJump = true;
        jumpLeft = jumpTime;
    }

    void Update()
    {
        if (IfJump)
        {
            jumpLeft -= Time.deltaTime;
            if (jumpLeft <= 0f)
                IfJump = false;
        }
        transform.position = Vector3.MoveTowards(transform.position, getTargetPosition(), Speed_Move * Time.deltaTime);
    }
}
