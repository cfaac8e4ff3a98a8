/*
 * Moves a camera toward its target with damping each physics step, leading in the direction the
 * target is moving horizontally, with optional manual up or down look and a decaying shake. The
 * field of view widens with the speed of the target's BaseBoatController. Start needs _target to
 * be set; it detaches the camera and fixes its depth offset. For a perspective camera the position
 * is then clamped or shifted and limited by clampPos values, where a zero limit means none; an
 * orthographic camera uses the damped position directly.
 */
using UnityEngine;

//CameraController.cs
[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour {
    public bool absoluteY;
    public float clampPosY;
    public float clampPosY_Down;
    public float clampPosX = -1;

    public Vector3 CameraOffset;

    public float HorizontalLookDistance = 3;
    private float LookAheadTrigger = 0.2f;
    private float ManualUpDownLookDistance = 3;
    [Tooltip("")]
    public float HorizontalOffsetRate = 40;
    private float ResetSpeed = 0.5f;


    public Camera camera2th;
    public Transform liquidWaterPlane;

    private float CameraSpeed = 0.3f;
    [Range(1, 20)]
    public float MinimumZoom = 5;
    [Range(1, 20)]
    public float MaximumZoom = 10;
    public float ZoomSpeed = 0.1f;
    public bool EnableEffectsOnMobile;
    public bool FollowsPlayer { get; set; }

    public Transform _target;
    protected BaseBoatController _targetController;
    protected Bounds _levelBounds;
    protected float _xMin;
    protected float _xMax;
    protected float _yMin;
    protected float _yMax;
    protected float _offsetZ;
    protected Vector3 _lastTargetPosition;
    protected Vector3 _currentVelocity;
    protected Vector3 _lookAheadPos;
    protected Vector3 _lookDirectionModifier = new Vector3(0f, 0f, 0f);
    protected float _shakeIntensity;
    protected float _shakeDecay;
    protected float _shakeDuration;
    protected float _currentZoom;
    protected float _zoomVelocity;
    protected Camera _camera;
    protected virtual void Start()
    {
        _camera = GetComponent<Camera>();
        _targetController = _target.GetComponent<BaseBoatController>();
        FollowsPlayer = true;
        _currentZoom = MinimumZoom;
        _lastTargetPosition = _target.position;
        // The depth gap is added back in aheadTargetPos on every step, so the camera keeps a
        // constant z distance from the target.
        _offsetZ = (transform.position - _target.position).z;
        // Once detached, the camera no longer inherits its parent's motion and moves only by
        // FixedUpdate.
        transform.parent = null;
        Zoom();
    }

    protected virtual void FixedUpdate()
    {
        if (!FollowsPlayer)
            return;
        Zoom();
        float targetDeltaX = _target.position.x - _lastTargetPosition.x;
        // Triggers when the target moved more than 0.2 units along x since the last physics step.
        bool _lookAheadTrigger = Mathf.Abs(targetDeltaX) > LookAheadTrigger;
        if (_lookAheadTrigger)
        {
            // Jumps straight to 3 units ahead in the direction of movement; SmoothDamp below
            // smooths the jump.
            _lookAheadPos = HorizontalLookDistance * Vector3.right * Mathf.Sign(targetDeltaX);
        }
        else
        {
            // While the target is slow, the lead eases back to zero at 0.5 units per second.
            _lookAheadPos = Vector3.MoveTowards(_lookAheadPos, Vector3.zero, Time.deltaTime * ResetSpeed);
        }

        Vector3 aheadTargetPos = _target.position + _lookAheadPos + Vector3.forward * _offsetZ + _lookDirectionModifier + CameraOffset;
        Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref _currentVelocity, CameraSpeed);

        Vector3 offset = new Vector3(0f, 0f, 0f);

        if (_shakeDuration > 0)
        {
            // The shake radius scales with the remaining duration, so it fades out; Shake((0.5, 1,
            // 2)) starts with a radius of up to 0.5 and ends after 0.5 seconds.
            offset = Random.insideUnitSphere * _shakeIntensity * _shakeDuration;
            _shakeDuration -= _shakeDecay * Time.deltaTime;
        }
        newPos += offset;
        if (!_camera.orthographic)
        {
            float newPosX = 0;
            float newPosY = 0;
            float xPlus = 0;
            // A zero-size _levelBounds selects the unclamped branch.
            if (_levelBounds.size != Vector3.zero)
            {
                newPosX = Mathf.Clamp(newPos.x, _xMin, _xMax);
                newPosY = Mathf.Clamp(newPos.y, _yMin, _yMax);
            }
            else
            {
                // With clampFactor 4 and HorizontalOffsetRate 40, the camera is pushed 0.1 units
                // right on each step.
                newPosX = newPos.x + UserInput.clampFactor / HorizontalOffsetRate;
                newPosY = newPos.y;
            }
            xPlus = newPos.z;
            if (absoluteY)
            {
                newPosY = transform.position.y;
            }

            // The lower limit is only checked when the upper one was not exceeded.
            if (clampPosY != 0 && newPosY > clampPosY)
            {
                newPosY = clampPosY;
            }
            else if (clampPosY_Down != 0 && newPosY < clampPosY_Down)
            {
                newPosY = clampPosY_Down;
            }
            // With the default of -1, the camera x never goes below -1 unless the value is set to
            // 0.
            if (clampPosX != 0 && newPosX < clampPosX)
                newPosX = clampPosX;
            transform.position = new Vector3(newPosX, newPosY, xPlus);
        }
        else
        {
            transform.position = newPos;
        }
        _lastTargetPosition = _target.position;
    }

    protected virtual void Zoom()
    {
        float speed = Mathf.Abs(_targetController.Speed);
        // Speed maps linearly onto the zoom range: 0 gives MinimumZoom and 5 gives MaximumZoom;
        // with 5 and 10, speed 2.5 gives 7.5, so the field of view is 77.5. Speeds above 5 go past
        // MaximumZoom.
        _currentZoom = Mathf.SmoothDamp(_currentZoom, speed / 5 * (MaximumZoom - MinimumZoom) + MinimumZoom, ref _zoomVelocity, ZoomSpeed);
        _camera.fieldOfView = 70 + _currentZoom;
        if (camera2th)
        {
            camera2th.fieldOfView = _camera.fieldOfView;
            // The water plane grows with the zoom so it keeps filling the second camera; at zoom
            // 10 it is 91 by 41, and a set camera2th needs liquidWaterPlane set too.
            liquidWaterPlane.localScale = new Vector3(82, 37, 1) + new Vector3(1.8f, 0.8f, 0) * (_currentZoom - 5);
        }
        GetLevelBounds();
    }
    protected virtual void GetLevelBounds()
    {
        // The bounds are inset by half the main camera's orthographic view size, so the view edges
        // stay inside the level.
        if (_levelBounds.size == Vector3.zero) return;
        var height = Camera.main.orthographicSize * 2;
        var width = height * Camera.main.aspect;
        _xMin = _levelBounds.min.x + width / 2;
        _xMax = _levelBounds.max.x - width / 2;
        _yMin = _levelBounds.min.y + height / 2;
        _yMax = _levelBounds.max.y - height / 2;
    }

    /// <summary>
    /// x is intensity, y is starting duration and z is how much duration is lost per second.
    /// </summary>
    public virtual void Shake(Vector3 shakeParameters)
    {
        _shakeIntensity = shakeParameters.x;
        _shakeDuration = shakeParameters.y;
        _shakeDecay = shakeParameters.z;
    }

    public virtual void LookUp()
    {
        _lookDirectionModifier = new Vector3(0f, ManualUpDownLookDistance, 0f);
    }

    public virtual void LookDown()
    {
        _lookDirectionModifier = new Vector3(0f, -ManualUpDownLookDistance, 0f);
    }

    public virtual void ResetLookUpDown()
    {
        _lookDirectionModifier = new Vector3(0f, 0f, 0f);
    }
}
