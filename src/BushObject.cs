/*
 * Makes a bush sway forever: the object drifts along local x and its first child along local y,
 * each with its own random amplitude and period. Each axis bounces between minus and plus its
 * amplitude, and every finished tween calls back to start the opposite leg.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class BushObject : MonoBehaviour
{
    float durationX, durationY;
    float movingX, movingY;

    Transform child;

    bool isRewindX = false;
    Tweener xTweener;

    bool isRewindY = false;
    Tweener yTweener;

    void Start()
    {
        // Needs at least one child, because the y sway moves that child rather than this
        // transform.
        this.child = this.transform.GetChild(0);

        this.movingX = UnityEngine.Random.Range(0.01f, 0.05f);
        this.movingY = UnityEngine.Random.Range(0.01f, 0.05f);
        this.durationX = UnityEngine.Random.Range(1.0f, 2.0f);
        this.durationY = UnityEngine.Random.Range(1.0f, 2.0f);

        TweenX();
        TweenY();
    }   

    void TweenX()
    {
        // Flipping the flag first makes the opening leg head to the negative side.
        isRewindX = !isRewindX;
        if (isRewindX)
        {  
            // The first leg runs from 0 to minus the amplitude in one period, while later legs
            // cover twice that distance in the same time, so they move twice as fast.
            this.transform.DOLocalMoveX(-this.movingX, this.durationX).SetEase(Ease.Linear).OnComplete(this.TweenX);
        }
        else
        {
            this.transform.DOLocalMoveX(this.movingX, this.durationX).SetEase(Ease.Linear).OnComplete(this.TweenX);
        }
    }
    
    void TweenY()
    {
        isRewindY = !isRewindY;
        if (isRewindY)
        {    
            this.child.DOLocalMoveY(-this.movingY, this.durationY).SetEase(Ease.Linear).OnComplete(this.TweenY);
        }
        else
        {
            this.child.DOLocalMoveY(this.movingY, this.durationY).SetEase(Ease.Linear).OnComplete(this.TweenY);
        }
    }
}
