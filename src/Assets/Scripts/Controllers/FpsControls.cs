/*
 * Turns touch input, or a mouse pretending to be one touch, into first-person look and movement of
 * a CharacterController every frame. The left half of the screen acts as a movement stick held
 * relative to where the finger landed, and the right half as a look drag measured per frame.
 * Update runs a fixed chain: read input into LeftFingerInput and RightFingerInput, rotate, decide
 * whether the player is swimming, build MoveDirection on land or in water, add the carried jump
 * velocity, move, then play step sounds. Initialize has to run before the first unlocked Update,
 * because that chain uses the components it caches.
 */
using Assets.Scripts.Models;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
  public class FpsControls : MonoBehaviour
  {
    private Transform _cachedTransform;
    private PlayerViewController _playerViewController;
  
    private const float MoveTouchSensInPixels = 0.0f;  
    /// <summary>
    /// Multiplied by Screen.dpi in Initialize to give the drag length in pixels that equals an
    /// input of 1; at 300 dpi that is 900 pixels.
    /// </summary>
    private const float InchesPerFullRotation = 3; 
    /// <summary>
    /// Degrees of turn per unit of RightFingerInput, before the speed-up from GetMultipliers and
    /// SensivityMult are applied.
    /// </summary>
    private const float FullRotationValue = 60; 
    private const float RotationSpeedMultiplier = 7.0f;
    private const float MoveSpeedMultiplier = 10.0f;
    private const float JumpSpeed = 15;
    /// <summary>
    /// Pitch limits in degrees for RotationY, applied only when auto-aim is not steering the
    /// camera.
    /// </summary>
    private const int MinimumY = -50;
    private const int MaximumY = 50;
    private GameObject _skyCamera;
    /// <summary>
    /// Yaw at Initialize; RotationX is added to it, so RotationX is an offset rather than an
    /// absolute heading.
    /// </summary>
    private float _originalRotation;
    private float _pixelsPerFullRotation;
    /// <summary>
    /// Countdown in seconds to the next step or swim sound; it only ticks while the player pushes
    /// forward.
    /// </summary>
    private float _stepSoundTime;

    private bool _jumpEnabled = true;
    /// <summary>
    /// In PC mode, chooses between the mouse acting as a single touch and raw mouse-delta look in
    /// SetCurrentRotation.
    /// </summary>
    private bool _emulateTouches = true;
    private Vector2 _leftStickDelta;
    private Vector2 _rightStickDelta;
    private Vector3 _currentMousePos;
    private Vector3 _prevMousePos;
    /// <summary>
    /// Kept across frames and added to MoveDirection after it is rebuilt: gravity builds it up
    /// while airborne, and it is reset on landing.
    /// </summary>
    private Vector3 _jumpVelocity;

    public Transform CameraPivot;
    public CharacterController CharacterContr { get; private set; }

    [HideInInspector]
    public Vector3 MoveDirection;
    [HideInInspector]
    public Vector2 LeftFingerCenter;
    [HideInInspector]
    public Vector2 RightFingerCenter;
    [HideInInspector]
    public Vector2 LeftFingerInput;
    [HideInInspector]
    public Vector2 RightFingerInput;
    [HideInInspector]
    public float RotationX;
    [HideInInspector]
    public float RotationY;

    public bool PcControlsMode { get; set; }
    public bool Locked { get; set; }
    public bool RunMode { get; set; }
    public bool Jump { get; set; }
    public bool UnderWaterMode { get; set; }
    public bool InWaterMode { get; set; }
    public float Speed { get; set; }
    /// <summary>
    /// Extra scale added to 1 for both look and move input; 0 means no extra.
    /// </summary>
    public float SensivityMult { get; set; }
    private Vector3 _manualViewVector = new Vector3();
    /// <summary>
    /// -1 means no finger is tracked on that side.
    /// </summary>
    private int _rightFingerId = -1;
    private int _leftFingerId = -1;
    /// <summary>
    /// Set when submerged and kept while surfacing until the player is grounded, so swimming does
    /// not flicker at the water line.
    /// </summary>
    private bool _isSwimming;

    public void Initialize()
    {
      PcControlsMode = false;
      Locked = false;
      RunMode = false;
      Jump = false;
      UnderWaterMode = false;
      InWaterMode = false;
      Jump = false;
      Speed = 4.0f;
      SensivityMult = 0.0f;
      CharacterContr = GetComponent<CharacterController>();
      _playerViewController = GetComponent<PlayerViewController>();
      _cachedTransform = transform;
      _originalRotation = _cachedTransform.rotation.eulerAngles.y;
      // For example 3 × 326 dpi gives 978 pixels per unit of finger input.
      _pixelsPerFullRotation = InchesPerFullRotation * Screen.dpi;
      // Both mouse positions start equal, so the first raw mouse-look frame gets a zero delta.
      _prevMousePos = Input.mousePosition;
      _currentMousePos = Input.mousePosition;
    }

    private void Update()
    {      
      // A locked controller skips everything, including gravity, the move itself and clearing
      // Jump.
      if(Locked)
        return;

      if (!PcControlsMode)
        ProcessTouches();
      else if (_emulateTouches)
        EmulateProcessTouches();      

      // Run mode forces full forward input whatever the left finger does.
      if (RunMode)
        LeftFingerInput = new Vector2(0, 1);
      
      SetCurrentRotation();
      CheckSwimMode();

      if (!_isSwimming)
        MovePlayer();
      else
        MovePlayerInWater();
      
      // The jump or fall velocity goes on top of the mode-specific movement; underwater swimming
      // zeroes it first.
      MoveDirection += _jumpVelocity;

      var move = MoveDirection*Time.smoothDeltaTime;
      CharacterContr.Move(move);
      // Only the horizontal part of the requested move counts as distance walked, so falls and
      // jumps add nothing.
      _playerViewController.PlayerWalked += new Vector3(move.x, 0, move.z).magnitude;

      PlayMoveSounds();
      // Jump is a one-frame request; it is cleared after MovePlayer has had its chance to use it.
      Jump = false;
    }

    /// <summary>
    /// Treats mouse button 0 as a single touch with a fixed id of 1. Which half of the screen it is
    /// pressed on decides whether it drives movement or look, and releasing it clears both sides.
    /// </summary>
    private void EmulateProcessTouches()
    {
      if (Input.GetMouseButtonDown(0))
      {
        // Every press is handed to the item picker first, before it is classified as a stick.
        _playerViewController.TouchItemPicker.Touched(Input.mousePosition);
        if (Input.mousePosition.x < Screen.width/2f)
        {
          _leftFingerId = 1;
          LeftFingerCenter = Input.mousePosition;
        }
        else
        {
          _rightFingerId = 1;
          RightFingerCenter = Input.mousePosition;
        }
      }
      else if (Input.GetMouseButton(0))
      {
        if (_leftFingerId != -1)
        {
          if (!RunMode)
          {
            // Offset from the press point, for example 90 pixels up at 900 pixels per unit gives a
            // y of 0.1.
            _leftStickDelta = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - LeftFingerCenter;
            LeftFingerInput = _leftStickDelta / _pixelsPerFullRotation;
          }
          else
            LeftFingerInput = new Vector2(0, 1);
        }

        if (_rightFingerId != -1)
        {
          _rightStickDelta = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - RightFingerCenter;
          if (_rightStickDelta.sqrMagnitude > 0)
            RightFingerInput = _rightStickDelta / _pixelsPerFullRotation;
          else
            RightFingerInput = Vector2.zero;
          // Re-anchoring here makes the next frame read only the new drag.
          RightFingerCenter = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
      }
      else if (!Input.GetMouseButton(0))
      {
        if (_leftFingerId != -1)
        {
          _leftFingerId = -1;
          LeftFingerInput = new Vector2(0, 0);
        }

        if (_rightFingerId != -1)
        {
          _rightFingerId = -1;
          RightFingerInput = new Vector2(0, 0);
        }
      }
    }

    /// <summary>
    /// Does the same as the mouse emulation for real touches, matched by fingerId, so one finger
    /// can move while another looks. A new touch on a side replaces any finger already tracked
    /// there.
    /// </summary>
    private void ProcessTouches()
    {
      foreach (var t in Input.touches)
      {
        if (t.phase == TouchPhase.Began)
        { 
          _playerViewController.TouchItemPicker.Touched(t.position);
          if (t.position.x < Screen.width/2f)
          {
            _leftFingerId = t.fingerId;
            LeftFingerCenter = t.position;
          }
          else
          {
            _rightFingerId = t.fingerId;
            RightFingerCenter = t.position;
          }
        }
        else if (t.phase == TouchPhase.Moved)
        {
          if (t.fingerId == _leftFingerId)
          {
            if (!RunMode)
            {
              _leftStickDelta = t.position - LeftFingerCenter;
              LeftFingerInput = _leftStickDelta/_pixelsPerFullRotation;
            }
            else
              LeftFingerInput = new Vector2(0, 1);
          }

          if (t.fingerId == _rightFingerId)
          {
            _rightStickDelta = t.position - RightFingerCenter;
            if (_rightStickDelta.sqrMagnitude > 0)
              RightFingerInput = _rightStickDelta/_pixelsPerFullRotation;
            else 
              RightFingerInput = Vector2.zero;
            RightFingerCenter = t.position;
          }
        }
        else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
        {
          // The two checks are separate, so one finger id cannot stay stuck on either side.
          if (t.fingerId == _leftFingerId)
          {
            _leftFingerId = -1;
            LeftFingerInput = new Vector2(0, 0);
          }
          if (t.fingerId == _rightFingerId)
          {
            _rightFingerId = -1;
            RightFingerInput = new Vector2(0, 0);
          }
        }
      }
    }

    /// <summary>
    /// Raw mouse look turns 0.5 degrees per pixel. Touch look consumes RightFingerInput with a
    /// speed-up: an input x of 0.05 gives a multiplier of Lerp(1,7,0.05) = 1.3, so 0.05 × 60 × 1.3
    /// = 3.9 degrees when SensivityMult is 0.
    /// </summary>
    private void SetCurrentRotation()
    {
      if (PcControlsMode && !_emulateTouches)
      {
        _currentMousePos = Input.mousePosition;   
        var mouseDelta = _currentMousePos - _prevMousePos;

        RotationX += (mouseDelta.x * 0.5f);
        RotationY += (mouseDelta.y * 0.5f);
     
        _prevMousePos = _currentMousePos;      
      }
      else
      {       
        var multipliers = GetMultipliers(RightFingerInput);
        RotationX += RightFingerInput.x * FullRotationValue * Mathf.Lerp(1, RotationSpeedMultiplier, multipliers.x) * (1.0f + SensivityMult);
        RotationY += RightFingerInput.y * FullRotationValue * Mathf.Lerp(1, RotationSpeedMultiplier, multipliers.y) * (1.0f + SensivityMult);
        // Consumed so that a frame with no Moved event adds no further rotation.
        RightFingerInput = Vector2.zero;
      }

      // Non-zero only under auto-aim; the movement methods read it only under the same condition.
      _manualViewVector = Vector3.zero;

      // Auto-aim points the camera pivot straight at the target plus its Y offset and bypasses
      // RotationX and RotationY, which keep their values for later.
      if (_playerViewController.AutoAimMode && _playerViewController.NearAnimal != null)
      {
        var tPos = _playerViewController.NearAnimal.CachedTransform.position;
        tPos.y += _playerViewController.NearAnimal.AutoAimYOffset;

        _manualViewVector = tPos - CameraPivot.transform.position;
        _manualViewVector = Vector3.Normalize(_manualViewVector);
        CameraPivot.forward = _manualViewVector;
      }
      else
      {
        RotationY = Mathf.Clamp(RotationY, MinimumY, MaximumY);
        // A Slerp factor of 0.8 moves 80% of the remaining way to the target each frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, _originalRotation + RotationX, 0), 0.8f);
        // Pitch is negated, so a positive RotationY (dragging up) tilts the view up.
        CameraPivot.localRotation = Quaternion.Slerp(CameraPivot.localRotation, Quaternion.Euler(-RotationY, 0, 0), 0.8f);
      }
      
      RotateSkyCamera();
    }

    /// <summary>
    /// Gives each axis as an absolute value capped at 1, for use as a Lerp factor; for example
    /// (-1.5, 0.2) becomes (1, 0.2).
    /// </summary>
    private Vector2 GetMultipliers(Vector2 fingerInputOriginal)
    {
      var result = new Vector2(Mathf.Abs(fingerInputOriginal.x), Mathf.Abs(fingerInputOriginal.y));
      if (result.x > 1)
        result.x = 1;
      if (result.y > 1)
        result.y = 1;
      return result;
    }

    /// <summary>
    /// Fetches the sky camera lazily: the frame that finds it does not rotate it, and a null lookup
    /// is retried every frame.
    /// </summary>
    private void RotateSkyCamera()
    {
      if (_skyCamera != null)
        _skyCamera.transform.rotation = CameraPivot.transform.rotation;
      else
      {
        _skyCamera = _playerViewController.GameManager.LevelManager.WorldController.SkyTimeChangeController.SkyboxCamera;
      }
    }

    private void CheckSwimMode()
    {
      if (InWaterMode)
      {
        if (UnderWaterMode)
          _isSwimming = true;
        else if (_isSwimming && CharacterContr.isGrounded)
          _isSwimming = false;
      }
      else
        _isSwimming = false;
    }

    private void PlayMoveSounds()
    {
      // No sound without forward input above 0.1 or with a near-zero Speed.
      if(LeftFingerInput.y <= 0.1f || Speed <= 0.1f)
        return;

      if (_stepSoundTime <= 0)
      {
        if (UnderWaterMode)
          _stepSoundTime = Speed;
        else if (InWaterMode)
        {
          _playerViewController.GameManager.SoundManager.PlayGameFxForced("swim_" + Random.Range(1,4),0,1, false);
          // At Speed 4 this gives one sound every 0.75 seconds; the integer Random.Range excludes
          // its upper bound, so this picks from 1 to 3.
          _stepSoundTime = 3.0f/Speed;
        }
        else
        {
          if (CharacterContr.isGrounded)
            _playerViewController.GameManager.SoundManager.PlayGameFxForced("ground_step_" + Random.Range(0, 3), 0, 1, false);
          _stepSoundTime = 3.0f / Speed;
        }
      }
      else
        _stepSoundTime -= Time.deltaTime;
    }

    /// <summary>
    /// Scales each stick axis by Lerp(1,10,|axis|), so small drags stay fine and larger ones speed
    /// up: a y of 0.1 becomes 0.19. The result then gets SensivityMult and
    /// GameHelper.ConstrainToPlusMinusOne, is turned into world space, and is scaled by Speed.
    /// </summary>
    private void MovePlayer()
    {
      var multipliers = GetMultipliers(LeftFingerInput);
      var modifiedLeftStick = LeftFingerInput;
      modifiedLeftStick.x *= Mathf.Lerp(1, MoveSpeedMultiplier, multipliers.x);
      modifiedLeftStick.y *= Mathf.Lerp(1, MoveSpeedMultiplier, multipliers.y);

      modifiedLeftStick.x += modifiedLeftStick.x * SensivityMult;
      modifiedLeftStick.y += modifiedLeftStick.y * SensivityMult;

      modifiedLeftStick.x = GameHelper.ConstrainToPlusMinusOne(modifiedLeftStick.x);
      modifiedLeftStick.y = GameHelper.ConstrainToPlusMinusOne(modifiedLeftStick.y);

      if (_playerViewController.AutoAimMode && _playerViewController.NearAnimal != null)
        MoveDirection = _manualViewVector * modifiedLeftStick.y;
      else
        MoveDirection = _cachedTransform.TransformDirection(new Vector3(modifiedLeftStick.x, 0, modifiedLeftStick.y));
      
      MoveDirection *= Speed;

      if (InWaterMode)
        MoveDirection *= 0.3f;

      // Gravity is added as a constant speed that does not build up, keeping a downward push in
      // each Move call.
      MoveDirection += Physics.gravity;
      
      if (CharacterContr.isGrounded)
      {
        if (Jump && _jumpEnabled)
        {
          // A jump keeps a third of the current velocity and adds a fixed upward speed of 15.
          _jumpVelocity = CharacterContr.velocity/3.0f;
          _jumpVelocity.y = JumpSpeed;
        }
        else
        {
          if (_jumpVelocity.y < Physics.gravity.y * 0.75f)
          {
            // Landing damage: with gravity at -9.81, falls faster than about 7.36 units per second
            // hurt, and landing at -19.62 deals (-19.62 / -9.81) × 20 = 40.
            _playerViewController.MakeDamage((_jumpVelocity.y/Physics.gravity.y) * 20);
          }
          _jumpVelocity = new Vector3(0, 0, 0);
        }
      }
      else
      {
        _jumpVelocity.y += Physics.gravity.y * Time.smoothDeltaTime;
      }
    }

    /// <summary>
    /// Swims toward where the camera looks, at half of Speed times forward input, and cannot swim
    /// backward.
    /// </summary>
    private void MovePlayerInWater()
    {
      if (_playerViewController.AutoAimMode && _playerViewController.NearAnimal != null)
        MoveDirection = _manualViewVector;
      else
        MoveDirection = CameraPivot.transform.forward.normalized;

      if (!UnderWaterMode)
      {
        // At the surface, shallow downward looks are flattened so the player stays level; steeper
        // dives keep their y.
        if (MoveDirection.y > -0.2f)
          MoveDirection.y = 0.0f;
        MoveDirection.Normalize();
      }
      else
        _jumpVelocity = Vector3.zero;

      if (LeftFingerInput.y < 0)
        LeftFingerInput.y = 0;

      MoveDirection *= (Speed * 0.5f) * LeftFingerInput.y;
    }
  }
}
