using System.Collections;
using UnityEngine;

/// <summary>
/// Homing missile of the item race. It chases the racer one place ahead of its caster (buffReciever)
/// and hits it within 2 units; a target gone inactive is replaced by the racer now ahead. With no
/// target (caster first) it flies straight on. It is destroyed after lifeTime seconds.
/// </summary>
public class SeekerBombObj : MonoBehaviour
{
    public float speedMultiple = 3f;
    public float lifeTime = 5f;
    public float hitDistance = 2f;

    private Transform mTrans;
    private BuffPropInfo info;
    private bool isCanMove;

    void Awake()
    {
        mTrans = transform;
    }

    public void setBuffInfo(BuffPropInfo info)
    {
        this.info = info;
        isCanMove = true;
        if (info.buffCatser != null)
            mTrans.rotation = info.buffCatser.trans.rotation;
        StartCoroutine("doSeek");
        StartCoroutine("doCollect");
    }

    IEnumerator doCollect()
    {
        yield return new WaitForSeconds(lifeTime);
        isCanMove = false;
        GameObject.Destroy(gameObject);
    }

    IEnumerator doSeek()
    {
        while (isCanMove)
        {
            if (info.buffReciever != null && !info.buffReciever.gameObject.activeSelf)
                CharacterManager.Instance.resetSeekerTarget(ref info);
            // Flight speed follows the caster's current speed.
            float step = info.buffCatser.currentSpeed * speedMultiple * Time.deltaTime;
            if (info.buffReciever != null)
            {
                Vector3 target = info.buffReciever.trans.position + Vector3.up;
                if (Vector3.Distance(mTrans.position, target) < hitDistance)
                {
                    isCanMove = false;
                    CharacterManager.Instance.seekerBombHitCharacter(info);
                    GameObject.Destroy(gameObject);
                    yield break;
                }
                mTrans.LookAt(target);
            }
            mTrans.Translate(Vector3.forward * step);
            yield return null;
        }
    }
}
