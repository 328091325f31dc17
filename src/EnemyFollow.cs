using UnityEngine;

public class EnemyFollow : MonoBehaviour {
	Transform Self;
	public humansState EnemyState;
	public EnemyAnimSc enemyAnim;
	// Use this for initialization
	void Start () {
		Self = transform;
	}
	
	// Update is called once per frame
	void Update () {
		enemyAnim.PlayAnims();
	}	
}
