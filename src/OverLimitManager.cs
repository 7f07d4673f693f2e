/*
 * Starts or stops every background in bgObjs together by forwarding to each one's StartAni or
 * StopAni.
 */
using UnityEngine;

public class OverLimitManager : MonoBehaviour {
    public OverLimitBg[] bgObjs;
    
    public void Play()
    {
        for (int i = 0; i < bgObjs.Length; i++)
        {
            bgObjs[i].StartAni();
        }
    }

    public void Stop()
    {
        for (int i = 0; i < bgObjs.Length; i++)
        {
            bgObjs[i].StopAni();
        }
    }
}
