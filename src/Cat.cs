/*
 * Drives the cat sprite's visuals: walking poses with a facing, a hop-and-shake jump, and a
 * fade-out. Facing is set by mirroring the local x scale, so only left-facing Animator triggers
 * are ever fired. The jump is a chain of callbacks. AnimationJump saves the start position and
 * AnimationJumpUp tweens upward. DidAnimationJumpUp shakes sideways through delayed coroutines,
 * AnimationJumpDown tweens back, and DidAnimationJumpDown snaps to the saved start. Row and Line
 * hold the cat's grid cell, which the play controller reads and writes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class Cat : MonoBehaviour {
    private int _mRow;
    private int _mLine;
    /// <summary>
    /// Position captured when a jump starts; the last step of the jump restores it.
    /// </summary>
    private Vector3 _mCurrentPos;

    public int Row
    {
        get { return _mRow; }
        set { _mRow = value; }
    }
    public int Line
    {
        get { return _mLine; }
        set { _mLine = value; }
    }

    void Start () {
    }
	
	void Update () {
	}

    public void AnimationStay(bool left)
    {
        Animation("Left", left);
    }
    public void AnimationUp(bool left)
    {
        Animation("LeftUp", left);
    }
    public void AnimationDown(bool left)
    {
        Animation("LeftDown", left);
    }

    /// <summary>
    /// Shared by the three walk methods: it sets the facing first, then fires the trigger on the
    /// Animator of this same object.
    /// </summary>
    void Animation(string trigger, bool left)
    {
        Vector3 scale = transform.localScale;
        // 1 keeps the left-facing art, while -1 mirrors it to face right.
        scale.x = left == true ? 1 : -1;
        transform.localScale = scale;

        GetComponent<Animator>().SetTrigger(trigger);
    }

    public void AnimationJump()
    {
        _mCurrentPos = gameObject.transform.localPosition;
        AnimationJumpUp();
    }
    void AnimationJumpUp()
    {
        // Tweens 0 to 10 over 0.05 s. SetPosYValue adds each update's value to y, so the rise
        // builds up over the frames; DidAnimationJumpUp runs when it ends.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f,
                                               "to", 10.0f,
                                               "time", 0.05f,
                                               "onupdate", "SetPosYValue",
                                               "oncomplete", "DidAnimationJumpUp",
                                               "oncompletetarget", gameObject));
    }
    void DidAnimationJumpUp()
    {
        int count = 5;
        Vector3 pos = gameObject.transform.localPosition;

        // Six steps spaced 0.03 s apart. Steps 0 to 4 shift x from the peak position by +5 on even
        // steps and -5 on odd ones. Step 5, at 0.15 s, puts the cat back and starts the descent.
        for (int i = 0; i <= count; i++)
        {
            // Copied so each closure keeps its own step number, because the for variable is shared
            // across iterations.
            int index = i;
            StartCoroutine(DelayMethod(0.03f * i, () => {
                if (count == index)
                {
                    gameObject.transform.localPosition = pos;
                    AnimationJumpDown();
                }
                else
                {
                    Vector3 mod = pos;
                    mod.x += 5 * (index % 2 == 0 ? 1 : -1);
                    gameObject.transform.localPosition = mod;
                }
            }));
        }
    }
    void AnimationJumpDown()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f,
                                               "to", -10.0f,
                                               "time", 0.05f,
                                               "onupdate", "SetPosYValue",
                                               "oncomplete", "DidAnimationJumpDown",
                                               "oncompletetarget", gameObject));
    }
    void DidAnimationJumpDown()
    {
        // Snaps back to the position saved in AnimationJump, so the added rise and fall leave no
        // offset.
        gameObject.transform.localPosition = _mCurrentPos;
    }
    void SetPosYValue(float value)
    {
        Vector3 pos = gameObject.transform.localPosition;
        pos.y += value;
        gameObject.transform.localPosition = pos;
    }

    public void FadeOut()
    {
        // Fades alpha from 1 to 0 over 0.1 s and has no completion callback.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f,
                                               "to", 0.0f,
                                               "time", 0.1f,
                                               "onupdate", "SetAlphaValue"));
    }

    // animation
    void SetAlphaValue(float value)
    {
        Image image = gameObject.GetComponent<Image>();
        Color color = image.color;
        color.a = value;
        image.color = color;
    }

    // util
    IEnumerator DelayMethod(float waitTime, Action action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }
}
