/*
 * Classifies the first touch or the mouse each frame as single tap, double tap, long tap or swipe,
 * and raises the matching static event. It also flags a phone shake from the accelerometer and
 * quits on a second Escape within two seconds. Update runs the touch path and then the Escape
 * check, and Instance exposes the latest object that ran Awake.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    public delegate void ShakePhoneHandler();

    public delegate void SingleTapHandler();

    public delegate void DoubleTapHandler();

    public delegate void LongTapHandler();

    public delegate void SwipeHandle();

    public delegate void UpTapHandle();

    public static event ShakePhoneHandler OnShakePhone;

    public static event SingleTapHandler OnSingleTap;

    public static event DoubleTapHandler OnDoubleTap;

    public static event LongTapHandler OnLongTap;

    public static event SwipeHandle OnSwipe;

    public static event UpTapHandle OnUpTap;

    /// <summary>
    /// Limit for each accelerometer axis; a reading past plus or minus this on any axis counts as a
    /// shake.
    /// </summary>
    public float shakeValue;

    public float doubleClickTime;

    public float longTapTime;

    public float swipeDis;

    private InputType touchType;

    private bool shakePhone;

    private float touchBeginTime;

    /// <summary>
    /// Start time of the first tap that could become a double tap. Values below 0.1 mean no first
    /// tap is waiting.
    /// </summary>
    private float doubleBeginTime;

    private Vector3 touchBeginPos;

    private Vector3 touchPos;

    private Vector3 swipeDir;

    public InputType TouchType
    {
        get { return this.touchType; }
    }

    public bool ShakePhone
    {
        get { return this.shakePhone; }
    }

    public Vector3 TouchPos
    {
        get { return this.touchPos; }
    }

    public Vector3 SwipeDir
    {
        get { return this.swipeDir; }
    }

    private static InputController instance;

    public static InputController Instance
    {
        get { return InputController.instance; }
    }

    // Use this for initialization
    private void Awake()
    {
        this.InitInput();
        this.touchBeginTime = 0f;
        // Starting at -doubleClickTime makes the double-tap window end at time 0, so the first tap
        // reads as a single tap.
        this.doubleBeginTime = -(this.doubleClickTime);
        this.touchBeginPos = Vector3.zero;
        this.shakePhone = false;
        InputController.instance = this;
    }

    // Update is called once per frame
    private void Update()
    {
        this.MobileInput();
        this.DoubleReturnExit();
    }

    private void InitInput()
    {
        this.touchType = InputType.Input_None;
        this.swipeDir = Vector3.zero;
    }

    /// <summary>
    /// When a touch is active, its isOverUI decides. Otherwise the hovered object counts as UI only
    /// if it is not the fall-through object and is on layer 5, Unity's built-in UI layer.
    /// </summary>
    public bool IsOverUI()
    {
        if (UICamera.currentTouch != null)
        {
            return UICamera.currentTouch.isOverUI;
        }
        if (UICamera.hoveredObject == null)
        {
            return false;
        }
        if (UICamera.hoveredObject == UICamera.fallThrough)
        {
            return false;
        }
        return UICamera.hoveredObject.layer == 5;
    }

    /// <summary>
    /// Mouse version of MobileInput. Button down, held and released play the roles of the touch
    /// phases.
    /// </summary>
    private void DesktopInput()
    {
        this.touchPos = Input.mousePosition;
        if (this.IsOverUI())
        {
            return;
        }
        // A first tap whose window has run out is dropped, so the next tap starts a new window.
        if (this.doubleBeginTime > 0.1f && this.doubleBeginTime + this.doubleClickTime < Time.time)
        {
            this.doubleBeginTime = 0f;
        }
        // With doubleClickTime 0.3, a tap at t = 5.0 is a single tap and opens the window at 5.0.
        // A tap at 5.2 is then a double tap, since 5.3 >= 5.2, and the window restarts at 5.2
        // because -0.3 is below 0.1.
        if (Input.GetMouseButtonDown(0))
        {
            this.touchType = InputType.Input_SingleTap;
            if (this.doubleBeginTime + this.doubleClickTime >= Time.time)
            {
                this.touchType = InputType.Input_DoubleTap;
                this.doubleBeginTime = -(this.doubleClickTime);
            }
            this.touchBeginTime = Time.time;
            this.touchBeginPos = this.touchPos;
            if (this.doubleBeginTime < 0.1f)
            {
                this.doubleBeginTime = this.touchBeginTime;
            }
        }
        else if (Input.GetMouseButton(0) && this.touchType != InputType.Input_None)
        {
            // A hold longer than longTapTime turns into a long tap unless a swipe is already in
            // progress.
            if (this.touchType != InputType.Input_Swipe && this.touchBeginTime + this.longTapTime < Time.time)
            {
                this.touchType = InputType.Input_LongTap;
            }
            if (this.touchType != InputType.Input_LongTap)
            {
                // Swipe is reported only on the first frame the pointer is more than swipeDis from
                // where it started. On the next held frame that is still that far away, the type
                // becomes LongTap.
                if ((this.touchBeginPos - this.touchPos).magnitude > this.swipeDis)
                {
                    if (this.touchType == InputType.Input_Swipe)
                    {
                        this.touchType = InputType.Input_LongTap;
                    }
                    else
                    {
                        this.touchType = InputType.Input_Swipe;
                        this.swipeDir = (this.touchPos - this.touchBeginPos).normalized;
                    }
                }
            }
        }
        else
        {
            // Release resets the gesture and raises OnUpTap.
            this.InitInput();
            if (OnUpTap != null)
            {
                OnUpTap();
            }
        }
        this.OnInputEvent();
    }

    private void MobileInput()
    {

        // With shakeValue 2, an acceleration of (0.1, -2.5, 0) counts as a shake because y is
        // below -2.
        if (Input.acceleration.x > this.shakeValue || Input.acceleration.x < -(this.shakeValue)
            || Input.acceleration.y > this.shakeValue || Input.acceleration.y < -(this.shakeValue)
            || Input.acceleration.z > this.shakeValue || Input.acceleration.z < -(this.shakeValue))
        {
            this.shakePhone = true;
        }
        else
        {
            this.shakePhone = false;
        }

        // The touch position comes from Input.mousePosition, not from the touch itself.
        this.touchPos = Input.mousePosition;
        if (this.IsOverUI())
        {
            return;
        }

        // With no touch, the gesture is cleared without raising OnUpTap.
        if (Input.touchCount < 1)
        {
            this.InitInput();
            return;
        }

        if (this.doubleBeginTime > 0.1f && this.doubleBeginTime + this.doubleClickTime < Time.time)
        {
            this.doubleBeginTime = 0f;
        }

        if (Input.touches[0].phase == TouchPhase.Began)
        {
            this.touchType = InputType.Input_SingleTap;
            if (this.doubleBeginTime + this.doubleClickTime >= Time.time)
            {
                this.touchType = InputType.Input_DoubleTap;
                this.doubleBeginTime = -(this.doubleClickTime);
            }
            this.touchBeginTime = Time.time;
            this.touchBeginPos = this.touchPos;
            if (this.doubleBeginTime < 0.1f)
            {
                this.doubleBeginTime = this.touchBeginTime;
            }
        }
        else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary)
        {
            // Same long-tap and swipe rules as in DesktopInput, applied to the first touch while
            // it is moving or held still.
            if (this.touchType != InputType.Input_Swipe && this.touchBeginTime + this.longTapTime < Time.time)
            {
                this.touchType = InputType.Input_LongTap;
            }
            if (this.touchType != InputType.Input_LongTap)
            {
                if ((this.touchBeginPos - this.touchPos).magnitude > this.swipeDis)
                {
                    if (this.touchType == InputType.Input_Swipe)
                    {
                        this.touchType = InputType.Input_LongTap;
                    }
                    else
                    {
                        this.touchType = InputType.Input_Swipe;
                        this.swipeDir = (this.touchPos - this.touchBeginPos).normalized;
                    }
                }
            }
        }
        else
        {
            // Ended or cancelled touches reset the gesture and raise OnUpTap.
            this.InitInput();
            if (OnUpTap != null)
            {
                OnUpTap();
            }
        }
        this.OnInputEvent();

    }

    /// <summary>
    /// Raises one event per frame for the current type, so a held single or double tap keeps firing
    /// until it becomes something else. Input_None raises nothing, and the shake event is raised
    /// separately.
    /// </summary>
    private void OnInputEvent()
    {
        switch (this.touchType)
        {
            case InputType.Input_SingleTap:
                if (OnSingleTap != null)
                {
                    OnSingleTap();
                }
                break;
            case InputType.Input_DoubleTap:
                if (OnDoubleTap != null)
                {
                    OnDoubleTap();
                }
                break;
            case InputType.Input_LongTap:
                if (OnLongTap != null)
                {
                    OnLongTap();
                }
                break;
            case InputType.Input_Swipe:
                if (OnSwipe != null)
                {
                    OnSwipe();
                }
                break;
        }
        if (this.shakePhone && OnShakePhone != null)
        {
            OnShakePhone();
        }
    }

    /// <summary>
    /// The static field is set before any instance field, so this starts at -2 and the first Escape
    /// is never read as the second.
    /// </summary>
    private float doubleReturnStart = -doubleReturnTime;
    private static float doubleReturnTime = 2f;
    /// <summary>
    /// The first Escape release shows notice text 80143 and starts a 2 s window. A release at t =
    /// 10 shows the notice, a second at 11.5 quits, and one at 12.5 shows the notice again.
    /// </summary>
    private void DoubleReturnExit()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Time.time - doubleReturnStart > doubleReturnTime)
            {
                doubleReturnStart = Time.time;
                if (NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80143), 0);
                }
            }
            else
            {
                Application.Quit();
            }
        }
    }
}
