/*
 * One tappable cell of the play field. On, Off and Goal keep its state and sprite in step. A click
 * is forwarded to the scene's PlayController together with this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class Circle : MonoBehaviour {
    public enum kStatus
    {
        Off,
        On,
        Goal
    }

    public Image mImage;
    public Sprite mSpriteOff;
    public Sprite mSpriteOn;
    public Sprite mSpriteGoal;
    /// <summary>
    /// Read-only from outside; only On, Off and Goal change it, and each one also swaps the sprite.
    /// </summary>
    private kStatus _mStatus;
    private int _mRow;
    private int _mLine;

    public kStatus Status
    {
        get { return _mStatus; }
    }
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

    /// <summary>
    /// Every circle starts On until the controller assigns its real state.
    /// </summary>
    void Awake () {
        On();
    }
	
	void Start () {
	}
	
	void Update () {
	}

    public void On()
    {
        _mStatus = kStatus.On;
        mImage.sprite = mSpriteOn;
    }
    public void Off()
    {
        _mStatus = kStatus.Off;
        mImage.sprite = mSpriteOff;
    }
    public void Goal()
    {
        _mStatus = kStatus.Goal;
        mImage.sprite = mSpriteGoal;
    }

    /// <summary>
    /// Looks up the PlayController on each click; OnSelectCircle decides whether the tap counts.
    /// </summary>
    public void OnClick()
    {
        PlayController controller = FindObjectOfType<PlayController>();
        controller.OnSelectCircle(gameObject);
    }
}
