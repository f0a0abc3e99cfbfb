/*
 * Each LateUpdate, places the main camera at the follow target plus an offset, either snapped or
 * eased, and optionally turns it toward a look-at target. LookClose slows game time for a span of
 * real time and can pull the offset in. LateUpdate restores time scale 1 when that span ends.
 */
using UnityEngine;

//主摄像机: 跟随目标, 击杀时慢镜头拉近, 剧情时看向某个目标
public class CameraController : MonoBehaviour {

    public Transform FollowTransform;
    public Vector3 followOffset = new Vector3(0f, 8f, -8f);
    public float followSpeed = 5f;
    [HideInInspector]
    public bool needFix = true;     //true: 紧贴跟随目标; false: 平滑跟随

    private Camera myCamera;
    private Transform lookAtTarget;
    private float closeEndTime = -1f;  //慢镜头结束的真实时间
    private bool isClose = false;

    void Awake()
    {
        myCamera = GetComponent<Camera>();
    }

    void Start()
    {
        if (FollowTransform == null)
        {
            GameObject player = GameObject.FindGameObjectWithTag(ObjectTags.player);
            if (player != null)
            {
                FollowTransform = player.transform;
            }
        }
    }

    void LateUpdate()
    {
        // Real time is used because Time.time slows with timeScale. A closeEndTime of -1 means no
        // slow motion is pending.
        if (closeEndTime >= 0f && Time.realtimeSinceStartup >= closeEndTime)
        {
            closeEndTime = -1f;
            isClose = false;
            Time.timeScale = 1f;
        }
        if (FollowTransform != null)
        {
            // Close-up shrinks the offset, so the default (0, 8, -8) becomes (0, 4.8, -4.8).
            Vector3 offset = isClose ? followOffset * 0.6f : followOffset;
            Vector3 dest = FollowTransform.position + offset;
            if (needFix)
            {
                transform.position = dest;
            }
            else
            {
                // The camera moves a fraction of the gap each frame: speed 5 at 0.02 s per frame
                // covers 10%. Because deltaTime is scaled, easing also slows during slow motion.
                float t = Mathf.Clamp01(followSpeed * Time.deltaTime);
                transform.position = transform.position + (dest - transform.position) * t;
            }
        }
        if (lookAtTarget != null)
        {
            transform.LookAt(lookAtTarget.position, Vector3.up);
        }
    }

    public void SetFollowTarget(Transform target)
    {
        FollowTransform = target;
        if (target != null)
        {
            // Snaps straight to the new target so the first frame does not ease in from the old
            // position.
            transform.position = target.position + followOffset;
        }
    }

    public void MoveTo(Transform target)
    {
        needFix = false;
        FollowTransform = target;
    }

    public void SetFieldOfView(float fov)
    {
        if (myCamera != null)
        {
            myCamera.fieldOfView = fov;
        }
    }

    public void LookAtX(Transform target)
    {
        lookAtTarget = target;
    }

    public void StopLookAtX()
    {
        lookAtTarget = null;
    }

    //慢镜头: time秒(真实时间)内游戏速度为timeScale, close时镜头拉近
    public void LookClose(float time, float timeScale, bool close = false)
    {
        Time.timeScale = timeScale;
        closeEndTime = Time.realtimeSinceStartup + time;
        isClose = close;
    }

    //短暂停顿(卡牌大招头像出现时)
    public void LookPause(float time, float timeScale, bool close)
    {
        LookClose(time, timeScale, close);
    }
}
