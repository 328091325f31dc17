/*
 * Test component that exposes one field of each of many serializable kinds, each labelled through
 * UniName with a display name. InsTest and InsTest2 nest inside it to give deeper levels, with
 * only some of their fields labelled. Enabling the component sets a Mono environment variable for
 * the process.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class Inspectortest : MonoBehaviour
{
	[UniName(@"int类型", false)]
	public int intVal;
	[UniName(@"float类型", false)]
	public float floatVal;
	[UniName(@"bool类型", false)]
	public bool boolVal;
	[UniName( @"string类型", false)]
	public string stringVal;
	[UniName( @"color类型", false)]
	public Color colorVal;
	[UniName( @"GameObject物体", false)]
	public GameObject gameObjVal;
	[UniName(@"Monobehaviour对象", false)]
	public MonoBehaviour monoVal;
	[UniName( @"Layer类型", false)]
	public LayerMask layerVal;
	[UniName(@"枚举" , false)]
	public TriggerType enumVal;
	[UniName(@"Vector2类型" ,false)]
	public Vector2 v2Val;
	[UniName(@"Vector3类型", false)]
	public Vector3 v3Val;
	[UniName( @"Rect类型", false)]
	public Rect rectVal;
	[UniName(@"char类型", false)]
	public char charVal;
	[UniName(@"Quaternion类型", false)]
	public Quaternion quatVal;
	[UniName( @"动画", false)]
	public Animation aniVal;
	[UniName(@"动画曲线", false)]
	public AnimationCurve aniCurveVal;
	/// <summary>
	/// This is the only field here whose UniName second argument is true.
	/// </summary>
	[UniName(@"自定义类", true)]
	public InsTest classVal;
	[UniName(@"int数组", false)]
	public int[] intArrVal;
	[UniName(@"InsTest数组", false)]
	public InsTest[] classArrVal;
	[UniName(@"IntList数组", false)]
	public List<int> intListVal;
	[UniName(@"金币", false)]
	public CoinItem coin;



	/// <summary>
	/// This field has no UniName label, unlike the fields above it.
	/// </summary>
	public InsTest v2;

	void OnEnable()
	{
		// Sets the variable process-wide, and does so again each time the component is enabled.
		Environment.SetEnvironmentVariable ("MONO_REFLECTION_SERIALIZER", "yes");
	}
}

public class InsTest
{
	public string a;
	[UniName( @"自定类属性b" ,false)]
	public int b;
	/// <summary>
	/// This field is unlabelled, while b and insTest2 carry labels.
	/// </summary>
	public TriggerResult c;
	[UniName(@"自顶" , false)]
	public InsTest2 insTest2;
}

public class InsTest2
{
	[UniName( @"自定义类2属性a2", false)]
	public int a2;
	public int[] aa;
}
