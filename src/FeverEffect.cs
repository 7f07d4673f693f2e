/*
 * Starts and stops a group of FeverEffectObject animations together. The isStart flag turns
 * repeated StartEffect calls into no-ops until OverEffect clears it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FeverEffect : MonoBehaviour {

    public FeverEffectObject[] objs;
    private bool isStart = false;

    public void StartEffect() {
        if(isStart) {
            return;
        }
        isStart = true;
        gameObject.SetActive(true);
        for(int i = 0; i < objs.Length; i++) {
            objs[i].gameObject.SetActive(true);
            objs[i].StartTween();
        }
    }

    IEnumerator StartObj(float delay, FeverEffectObject obj) {
        yield return new WaitForSeconds(delay);
        obj.gameObject.SetActive(true);
        obj.StartTween();
    }

    public void OverEffect() {
        isStart = false;
        for(int i = 0; i < objs.Length; i++) {
            // Each object's tweens and pending restart are stopped before it is deactivated.
            objs[i].OverTween();
            objs[i].gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }
}
