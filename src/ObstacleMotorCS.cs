/*
 * Moves a child transform back and forth between this object's position and a point offset by
 * PointB in this object's rotation frame. The child turns smoothly toward the endpoint it is
 * moving away from. Movement runs only while the renderer is visible; while it is invisible, the
 * child is snapped back to this object's position each frame.
 */
using UnityEngine;

public class ObstacleMotorCS : MonoBehaviour
{
	public Transform child;

	private Transform Self;

	public Vector3 pointA;

	public Vector3 pointB;

	public Vector3 PointA = new Vector3(0f, 0f, 2f);

	public Vector3 PointB = new Vector3(0f, 0f, -2f);

	public float Speed = 3f;

	public float MinDis = 0.2f;

	public float RoationSmooth = 5f;

	/// <summary>
	/// False while the child heads to pointB and true while it heads back to pointA.
	/// </summary>
	private bool A_B;

	private float dis;

	private Vector3 TempPos;

	private Quaternion QTemp;

	private bool Enabled = true;

	private void OnDrawGizmos()
	{
		if (this.child)
		{
			UnityEngine.Debug.DrawLine(this.pointA, this.pointB, Color.yellow);
		}
	}

	private void Start()
	{
		this.Self = base.transform;
		if (this.child)
		{
			this.child.position = this.Self.position;
		}
	}

	private void LateUpdate()
	{
		if (this.Enabled && this.child)
		{
			// Both endpoints are recomputed every frame, so moving or rotating this object carries
			// the path with it. With identity rotation, PointB (0,0,-2) puts pointB 2 units along
			// -z.
			this.pointA = this.Self.position;
			this.pointB = this.Self.rotation * this.PointB + this.Self.position;
			if (!this.A_B)
			{
				this.child.Translate((this.pointB - this.child.position).normalized * this.Speed * Time.deltaTime, Space.World);
				this.dis = (this.pointB - this.child.position).sqrMagnitude;
				// Squared distances are compared, so no square root is needed. With MinDis 0.2 the
				// direction flips inside 0.04 squared units.
				if (this.dis < this.MinDis * this.MinDis)
				{
					this.A_B = true;
				}
			}
			else
			{
				this.child.Translate((this.pointA - this.child.position).normalized * this.Speed * Time.deltaTime, Space.World);
				this.dis = (this.pointA - this.child.position).sqrMagnitude;
				if (this.dis < this.MinDis * this.MinDis)
				{
					this.A_B = false;
				}
			}
			// Aims at the endpoint opposite the current target, which is pointA while heading to
			// pointB. The zero check keeps the previous QTemp, because LookRotation needs a
			// non-zero direction.
			this.TempPos = ((!this.A_B) ? this.pointA : this.pointB) - this.child.position;
			if (this.TempPos != Vector3.zero)
			{
				this.QTemp = Quaternion.LookRotation(this.TempPos.normalized);
			}
			// Each frame covers a fraction deltaTime*RoationSmooth of the remaining turn. For
			// example, 0.016*5 closes 8% of the turn.
			this.child.rotation = Quaternion.Lerp(this.child.rotation, this.QTemp, Time.deltaTime * this.RoationSmooth);
		}
		if (!this.Enabled)
		{
			this.child.position = this.Self.position;
		}
	}

	private void OnBecameVisible()
	{
		this.Enabled = true;
	}

	private void OnBecameInvisible()
	{
		this.Enabled = false;
	}
}
