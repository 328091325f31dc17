/*
 * Controls a pet's display extras: a delayed entrance effect that can be cancelled, and the extra
 * model parts shown for each evolution tier. The effect coroutine is started and stopped by its
 * string name, which lets HideEffect cancel a pending delay. Every referenced object may be left
 * unassigned, and each use is skipped when it is null.
 */
using UnityEngine;
using System.Collections;

public class PetUIEffect : MonoBehaviour
{
    [HowinInspectorLabel("宠物出场特效")]
    public GameObject Effect;

    [HowinInspectorLabel("特效播放延迟")]
    public float EffectDelayTime = 0;

    [HowinInspectorLabel("进化到2阶要显示的部分")]
    public GameObject EvoObjA;

    [HowinInspectorLabel("进化到3阶要显示的部分")]
    public GameObject EvoObjS;



    public void ShowEffect()
    {
        // With no effect assigned, the delay coroutine is never started.
        if (Effect != null)
        {
            StartCoroutine("showDelay");
        }
    }

    public void HideEffect()
    {
        // Stopping first means a delay still pending cannot switch the effect back on after it was
        // hidden.
        StopCoroutine("showDelay");
        if (Effect != null)
            Effect.SetActive(false);
    }
	
    IEnumerator showDelay()
    {
        yield return new WaitForSeconds(EffectDelayTime);
        if (Effect != null)
        {
            // Turning it off before on re-enables an effect that is already active, so it replays
            // instead of staying as it was.
            Effect.SetActive(false);
            Effect.SetActive(true);
        }
    }


    public void ShowEvoModel(PetEvoQuality quality)
    {
        // B hides both parts, A shows only EvoObjA, and S shows only EvoObjS.
        switch (quality)
        {
            case PetEvoQuality.B:
                if (EvoObjA != null)
                    EvoObjA.gameObject.SetActive(false);
                if (EvoObjS != null)
                    EvoObjS.gameObject.SetActive(false);
                break;
            case PetEvoQuality.A:
                if (EvoObjA != null)
                    EvoObjA.gameObject.SetActive(true);
                if (EvoObjS != null)
                    EvoObjS.gameObject.SetActive(false);
                break;
            case PetEvoQuality.S:
                if (EvoObjA != null)
                    EvoObjA.gameObject.SetActive(false);
                if (EvoObjS != null)
                    EvoObjS.gameObject.SetActive(true);
                break;
        }
    }
}
