/*
 * Builds flat four-vertex quad GameObjects whose mesh, normals, UVs and material are all set up in
 * code. TouchBound takes a screen-space rectangle, converts its corners to world space through the
 * given camera, and passes them to CreatPlane. CreatPlane then assembles the two-triangle mesh.
 * CreateNewPlane is an inspector context-menu entry that builds a fixed test quad.
 */
using UnityEngine;

public class CameraEffectPlane : MonoBehaviour
{
	public Camera Cam;
	public Transform MainCam;
	public GameObject WaterDroplet;
	public Material WaterDropletMat;
	public GameObject Spe;
	public Material SpeMat;


	void Awake()
	{
	}

	GameObject TouchBound(string Name, Rect Bound, int deep, Camera Cameras, Material mat)
	{
		// These are the rectangle's corners in screen pixels, and deep is the distance in front of
		// the camera used by ScreenToWorldPoint.
		Vector3 LB = new Vector3(Bound.x, Bound.y, deep);
		Vector3 LU = new Vector3(Bound.x, Bound.height + Bound.y, deep);
		Vector3 RU = new Vector3(Bound.width + Bound.x, Bound.height + Bound.y, deep);
		Vector3 RB = new Vector3(Bound.width + Bound.x, Bound.y, deep);

		// Only the converted x and y are kept, and the world z is overwritten with deep itself.
		Vector3 OLB = new Vector3(Cameras.ScreenToWorldPoint(LB).x, Cameras.ScreenToWorldPoint(LB).y, deep);
		Vector3 OLU = new Vector3(Cameras.ScreenToWorldPoint(LU).x, Cameras.ScreenToWorldPoint(LU).y, deep);
		Vector3 ORU = new Vector3(Cameras.ScreenToWorldPoint(RU).x, Cameras.ScreenToWorldPoint(RU).y, deep);
		Vector3 ORB = new Vector3(Cameras.ScreenToWorldPoint(RB).x, Cameras.ScreenToWorldPoint(RB).y, deep);

		return CreatPlane(Name, OLB, OLU, ORU, ORB, mat);
	}

	GameObject CreatPlane(string Name, Vector3 vertices1, Vector3 vertices2, Vector3 vertices3, Vector3 vertices4, Material mat)
	{
		GameObject Water = new GameObject();
		MeshFilter waternMeshFilter = Water.AddComponent<MeshFilter>();
		Water.AddComponent<MeshRenderer>();
		Water.name = Name;

		Mesh randomSurfaceMesh = new Mesh();
		waternMeshFilter.mesh = randomSurfaceMesh;

		Vector3[] vertices = new Vector3[4];

		// Vertex order is 0 bottom-left, 1 bottom-right, 2 top-left, 3 top-right, so the indices
		// form a 2x2 grid that matches the UVs below.
		vertices[0] = vertices1; // 四个顶点
		vertices[2] = vertices2;
		vertices[3] = vertices3;
		vertices[1] = vertices4;
		randomSurfaceMesh.vertices = vertices;

		int[] triangles = new int[6];

		triangles[0] = 0;

		// Triangles (0,2,1) and (1,2,3) wind clockwise when seen from negative z, which is the
		// side the back-facing normals point to.
		triangles[1] = 2;    // 2个三角面结构
		triangles[2] = 1;

		triangles[3] = 1;
		triangles[4] = 2;
		triangles[5] = 3;

		randomSurfaceMesh.triangles = triangles;

		Vector3[] normals = new Vector3[4];
		normals[0] = Vector3.back;
		normals[1] = Vector3.back;
		normals[2] = Vector3.back;
		normals[3] = Vector3.back;
		randomSurfaceMesh.normals = normals;

		Vector2[] uv = new Vector2[4];
		uv[0] = new Vector2(0, 0);
		uv[1] = new Vector2(1, 0);
		uv[2] = new Vector2(0, 1);
		uv[3] = new Vector2(1, 1);
		randomSurfaceMesh.uv = uv;
		Water.renderer.material = mat;
		return Water;
	}


	[ContextMenu("CreateNewPlane")]
	void CreateNewPlane()
	{
		// Vertices land as 0=(1,1), 2=(-1,1), 3=(-1,-1), 1=(1,-1), and the material is null.
		CreatPlane("NewPlane", Vector3.right + Vector3.up, Vector3.left + Vector3.up, Vector3.left + Vector3.down, Vector3.right + Vector3.down, null);
	}
}
