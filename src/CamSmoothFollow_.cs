/*
 * Moves the camera along world z behind the target's parent and adds up the distance travelled,
 * which it reports to GameManager each frame while the game state is 5. Mode 0 follows the car;
 * modes 1 and 2 advance the camera on their own. SetTractionMode stamps the switch time, and
 * Restart resets the distance and view.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityScript;

[Serializable]
public class CamSmoothFollow_ : MonoBehaviour
{
    [NonSerialized]
    public static float initPosZ = -31.4f;
    public float viewWidth = 480;
    public int viewHeight = 854;
    public Transform target;
    Vector3 dumyPos_ = Vector3.zero;
    /// <summary>
    /// Desired gap in world z between the car (target.parent) and the camera.
    /// </summary>
    int distance_ = 17;
    /// <summary>
    /// Total z travel since Restart; this value is what GetMoveOffset returns and what is reported
    /// to GameManager.
    /// </summary>
    public float moveRange_;
    int tractionMode = (int)Camera_Traction.RunCar;
    float autoMoveSpeed = 50.0f;
    float modeChangeTime;
    Vector3 moveSpeed = new Vector3(0.0f, 0.0f, 10.0f);
    float moveOffset_;
    /// <summary>
    /// Counts down once per active frame; the automatic modes cannot switch to 2 until it reaches
    /// zero.
    /// </summary>
    public int RoadCarCountDown = 4;
    int cameraMode_ = 0;

    public virtual void Start()
    {


    }
    public virtual void LateUpdate()
    {
        if (!target || GameManager.GetSingleton().getGameState() != (int)GAMESTATE.RUNNING)
            return;

        if (RoadCarCountDown > 0) RoadCarCountDown--;
        if (tractionMode == (int)Camera_Traction.Auto || tractionMode == (int)Camera_Traction.EngineCar)
        {
            // Holds still for half a second after SetTractionMode before auto-advancing.
            if (Time.time - modeChangeTime <= 0.5f)
                return;
            dumyPos_ = transform.position;
            // Advances at a fixed 50 units per second, independent of the car.
            dumyPos_.z += autoMoveSpeed * Time.smoothDeltaTime;
            moveSpeed.z = dumyPos_.z - transform.position.z;
            moveOffset_ += moveSpeed.z;
            moveRange_ += moveSpeed.z;
            transform.position = dumyPos_;
            // Once the countdown has expired and the camera is at least distance_ ahead of the car
            // that CarControl_ brought back behind it, the mode settles on 2.
            if (RoadCarCountDown <= 0 && transform.position.z - target.parent.position.z >= distance_)
            {
                if (tractionMode != (int)Camera_Traction.EngineCar)
                    tractionMode = (int)Camera_Traction.EngineCar;
            }
        }
        else if (tractionMode == (int)Camera_Traction.RunCar)
        {
            if (target.parent.position.z - transform.position.z > distance_)
            {
                // While the car is over distance_ ahead, the camera moves at the car's speed so
                // the gap does not grow.
                moveSpeed.z = GameManager.GetSingleton().GetCarMng().GetRacingCarSpeed() * Time.smoothDeltaTime;
                moveOffset_ += moveSpeed.z;
                moveRange_ += moveSpeed.z;
                transform.Translate(moveSpeed, Space.World);
            }

            dumyPos_.z = target.parent.position.z - transform.position.z;
            // Outside a ±1 band around distance_, the gap is eased back. E.g. at a gap of 20 with
            // distance 17, z lerps toward car z − 17 by 2 × smoothDeltaTime per frame.
            if (dumyPos_.z > distance_ + 1 || dumyPos_.z < distance_ - 1)
            {
                dumyPos_ = transform.position;
                dumyPos_.z = Mathf.Lerp(transform.position.z, target.parent.position.z - distance_, Time.smoothDeltaTime * 2);
                moveRange_ += dumyPos_.z - transform.position.z;
                transform.position = dumyPos_;
            }
        }
        GameManager.GetSingleton().UpdateMoveDist(moveRange_);
    }

    public virtual float GetMoveOffset()
    {
        return moveRange_;
    }
    public virtual int GetTractionMode()
    {
        return tractionMode;
    }

    public virtual void SetTractionMode(int tranMode)
    {
        tractionMode = tranMode;
        modeChangeTime = Time.time;
    }

    public virtual int GetConstDistance()
    {
        return distance_;
    }

    /// <summary>
    /// Gap beyond the desired distance; e.g. car z 100 and camera z 80 give 3, and with no target
    /// it is 0.
    /// </summary>
    public virtual float GetDistanceOffset()
    {
        return target == null ? 0 : target.parent.position.z - transform.position.z - distance_;
    }

    public virtual void ChangeCameraMode(int camMode)
    {
        // Repeating the current mode does nothing, so Restart clears cameraMode_ first to force
        // the mode-2 setup.
        if (cameraMode_ == camMode)
            return;
        cameraMode_ = camMode;
        Camera cam = GetComponent("Camera") as Camera;

        if (cameraMode_ == (int)CameraFocusMode.StartGame)
        {
            transform.position = new Vector3(0.0f, 53.6f, initPosZ);
            transform.eulerAngles = Vector3.zero;
            transform.Rotate(new Vector3(59.63733f, 0.0f, 0.0f));
            cam.fov = 76.372f;
            // viewWidth is a float, so 480/854 divides as floats rather than truncating to 0.
            cam.aspect = viewWidth / viewHeight;
            cam.backgroundColor = Color.gray;
        }
        else
        {
            transform.position = new Vector3(21.40381f, 18.13796f, -10.62504f);
            transform.eulerAngles = new Vector3(37.19997f, 296.4002f, 0.0f);
            cam.fov = 40.0f;
            cam.aspect = Screen.width * 1.0f / Screen.height;
            cam.backgroundColor = Color.gray;
        }
    }

    public virtual void Restart(Transform followTarget)
    {
        moveRange_ = 0;
        cameraMode_ = 0;
        ChangeCameraMode((int)CameraFocusMode.StartGame);
        target = followTarget;
        enabled = true;
        RoadCarCountDown = 4;
    }

    public virtual void Main()
    {
    }
}
