/*
 * Animates a face by swapping textures on one material each frame: eye frames go into _DecalTex1
 * and mouth frames into _DecalTex2, each cycling over time. A HumanFaceAnim with PlayID 1 blinks
 * the eyes, and an Animations component picks the mouth set.
 */
using UnityEngine;
//动态贴图路径：
//根据资源改变活动组件贴图路径 实现表情动态变化！
public class HumanFace : MonoBehaviour {

	public Material Mat;
	public int  EyeID;
	[System.Serializable]
	public class faceTex {
		
		public Texture2D[] texs2D;
		public int ID;
		public float PingPong = 0.5f;
	}
	//眼睛
	public faceTex[] Eye;
	public float CloseTimes = 3f;
	public float CloseTime = 0.15f;
	public Texture2D Eye_Close;
	//嘴巴
	public int MouthID;
	public faceTex[] Mouth;
	public Animations Anim;
	HumanFaceAnim faceAnim ;
	public int TexID;
	// Use this for initialization
	void Start () {
		faceAnim = GetComponent<HumanFaceAnim>();
	}
	// Update is called once per frame
	void Update () {
		EyeMotor();
		MouthMotor();
	}
	//眨眼睛
	void EyeMotor()
	{
		// With CloseTimes 3 and CloseTime 0.15, the eyes close for the first 0.15 s of every 3 s.
		if(faceAnim.PlayID==1 && Time.time%CloseTimes<=CloseTime)CloseEye();else OpenEye();
	}
	void OpenEye()
	{
		TexID = Eye[EyeID].ID ;
		Mat.SetTexture("_DecalTex1",Eye[EyeID].texs2D[TexID]);
		if(Eye[EyeID].texs2D.Length>1)Eye[EyeID].ID=PlayTex(Eye[EyeID].ID,Eye[EyeID].PingPong, Eye[EyeID].texs2D.Length);
	}
	void CloseEye()
	{
		Mat.SetTexture("_DecalTex1",Eye_Close);
	}
	//张嘴巴
	void MouthMotor()
	{
		if( MouthID<Mouth.Length) Mat.SetTexture("_DecalTex2",Mouth[MouthID].texs2D[ Mouth[MouthID].ID]);
		if( MouthID<Mouth.Length && Mouth[MouthID].texs2D.Length>1)Mouth[MouthID].ID=PlayTex(Mouth[MouthID].ID,Mouth[MouthID].PingPong, Mouth[MouthID].texs2D.Length);
		if(Anim)
		{
			if(Anim.AnimID==1)MouthID=1;
			if(Anim.AnimID==2)MouthID=0; 
		}
	}
	int PlayTex(int i=0,float time= 0,int len=1)
	{
		// The passed index is ignored: at 2.6 s with time 0.5 and len 3, 5 % 3 gives frame 2.
		i	= (int)(Time.time/time);
		i	%= len;
		return i;
	}	
}
