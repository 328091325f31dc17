/*
 * Moves its object along its own forward direction at a given speed each time Move is called;
 * Start must run first because Move relies on the transform cached there.
 */
using UnityEngine;



public class MoveAlongRoad : MonoBehaviour
{


    Transform[] GuidePoints;
    Transform Self;
    //赛艇控制器
    RowingBoatControl rowingBoatControl;

    Vector3 TargetPos;//目标点坐标
    Vector3 normalDirection;//移动方向

    Quaternion RotTemp;



    Vector3 preNormal;
    int ScenePointID;
    public bool Active = false;

    float dis;
    float MinSqrDis = 2f;//改是赛艇与场景点的最小距离

    void Start()
    {



        Self = transform;

    }

    public void Init()
    {
    }

    public void Move(float speed)
    {
        normalDirection = Self.forward;
        // Forward is converted to local space because Translate defaults to local axes, so the net
        // step is speed times deltaTime along forward.
        Self.Translate(Self.InverseTransformDirection(normalDirection.normalized) * Time.deltaTime * speed);
    }

    void UpdateScenePoint(Vector3 normalDirection)
    {
    }

}
