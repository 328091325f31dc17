/*
 * Plain data holder pairing an integer level with two callback fields, without behavior.
 */
using UnityEngine;

public class ActivityGuidConfig {
	public int guidLevel;
	public CallBack_Void	OnGuid;
	public CallBack_Void_B	onFeedBack;
}
