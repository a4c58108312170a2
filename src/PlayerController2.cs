/*
 * Drives a rolling player ball with physics forces from keyboard, gamepad or touch input. Jump and
 * move presses arrive as GInput key events or a polled gamepad button, which arm a jump boost or
 * capture a touch; FixedUpdate then applies braking, horizontal force, a tapering upward boost and
 * moving-platform carry, and ends by raycasting to refresh the grounded state used on the next
 * step. Collisions play an impact sound scaled by speed and attach or detach moving platforms.
 * Input handlers subscribed in Start are removed in OnDestroy.
 */
using UnityEngine;

public class PlayerController2 : GameComponent {
    public enum State{
        Idle,
        Move,
        Jump
    }

    public string jumpKeyMapping = "Jump";
    public bool handleDesktopInput = true;
    public bool m_enabled = true;
    public AudioSource m_hitAudio;
    public float m_maxHitAudioVolume = 1.0f;
    private Vector3[] m_groundedTestVectors;
    public bool m_grounded ;
    private float m_lastGroundedTime;
    private float m_lastJumpTime;
    public float force = 1.0f;
    public static int PlayerColor{ get; private set;}
    public float m_diameter = 1.0f;
    public float m_diameterGroundedTolerance = 0.01f;
    public float m_jumpAcceleration = 20.0f;
    /// <summary>
    /// Fraction of the horizontal input force applied while airborne.
    /// </summary>
    private float m_ungroundedHorFrag = 0.45f;
    /// <summary>
    /// -100 means no jump is in progress; FixedUpdate boosts only while this is positive.
    /// </summary>
    public float m_jumpStartTime = -100.0f;
    /// <summary>
    /// Number of physics steps a jump boost lasts.
    /// </summary>
    public int m_maxJumpBoost = 15;
    private int m_jumpCnt;
    public MeshRenderer meshRenderer;
    /// <summary>
    /// Stays true for 0.1 s after the last ground hit, so a jump pressed just after rolling off an
    /// edge still counts.
    /// </summary>
    public bool IsGrounded{ 
        get{
            return m_grounded || m_lastGroundedTime + 0.1f > Time.time;
        }
    }

    private bool m_brakeOn;
    private Rigidbody m_movingPlatform;
    private Vector3 m_lastMovingPlatformPosition;

    private TouchInformation m_moveTouch;
    private TouchInformation m_jumpTouch;

    private void Start() {
        m_groundedTestVectors = new Vector3[3];
        m_groundedTestVectors[0] = Vector3.down;
        // These rays point 20 degrees either side of straight down in the XY plane, so slopes and
        // edges still count as ground.
        m_groundedTestVectors[1] = new Vector3(Mathf.Sin(160*Mathf.Deg2Rad), Mathf.Cos(160*Mathf.Deg2Rad), 0);
        m_groundedTestVectors[2] = new Vector3(Mathf.Sin(200 * Mathf.Deg2Rad), Mathf.Cos(200*Mathf.Deg2Rad), 0);
        
        GInput.OnKeyDown += HandleGInputOnKeyDown;
        GInput.OnKeyUp += HandleGInputOnKeyUp;
    }

    private void OnDrawGizmos(){
        if (m_grounded){
            Gizmos.color = Color.white;
        } else {
            Gizmos.color = Color.magenta;
        }
        if (m_groundedTestVectors != null){
            foreach (Vector3 dir in m_groundedTestVectors){
                Gizmos.DrawLine(transform.position, transform.position + dir);
            }
        }
    }

    private void HandleGInputOnKeyUp (string _keyMappingName){
        // Releasing jump zeroes the remaining boost, so holding the button longer gives a higher
        // jump.
        if (_keyMappingName == "Jump"){
            m_jumpCnt = 0;
            m_jumpStartTime = -100f;
        }

        if (_keyMappingName == "Move"){
            m_moveTouch = null;
        }
    }

    private void HandleGInputOnKeyDown (string _keyMappingName){
        // A jump needs grounding, including the 0.15 s... no, the 0.1 s grace window, and at least
        // 0.15 s since the last jump, so repeated presses cannot stack boosts.
        if (_keyMappingName == "Jump" && IsGrounded && Time.time - m_lastJumpTime > 0.15f){
            m_jumpCnt = m_maxJumpBoost;
            m_jumpStartTime = Time.time;
            m_lastJumpTime = Time.time;
        }

        if (_keyMappingName == "Move"){
            m_moveTouch = GInput.GetTouch(_keyMappingName);
        }
    }

    private bool jumpAlreadyPressed;
    private bool m_turnDetected;
    private bool m_rollOnDetected;
    private float m_lastInputDirection;

    /// <summary>
    /// Turns the held Fire1 button into a single key-down event per press; the key-up handler runs
    /// on every step the button is not held.
    /// </summary>
    private void UpdateOuyaJump(){
        bool pressedDown = (Input.GetButton("Fire1"));
        if (pressedDown){
            if( !jumpAlreadyPressed ){
                HandleGInputOnKeyDown(jumpKeyMapping);
                jumpAlreadyPressed = true;
            }
        } else {
            jumpAlreadyPressed = false;
            HandleGInputOnKeyUp(jumpKeyMapping);
        }
    }

    void OnDestroy(){
        GInput.OnKeyDown -= HandleGInputOnKeyDown;
        GInput.OnKeyUp -= HandleGInputOnKeyUp;
    }
    
    private void FixedUpdate() {
        // Braking pushes against velocity with a force scaled by mass and snaps velocity to zero
        // below 0.1; it runs even when input is disabled.
        if (m_brakeOn){
            if (rigidbody.velocity.magnitude > 0.1f){
                rigidbody.AddForce(-rigidbody.mass * rigidbody.velocity);
            } else {
                rigidbody.velocity = Vector3.zero;
            }
        }
        if (m_enabled == false) return;
        Vector3 v = Vector3.zero;

        float horizontal = 0.0f;

        if (GameInput.enableOuyaInput){
            horizontal = Input.GetAxis("Horizontal");
            // Dead zone: stick values under 0.1 are treated as zero.
            if (Mathf.Abs(horizontal) < 0.1f){
                horizontal = 0;
            }
            UpdateOuyaJump();
        } else if (handleDesktopInput){
            horizontal = GameInput.GetAxisRaw("Horizontal");
        }

        // An active move touch overrides keyboard and gamepad input.
        if (m_moveTouch != null){
            horizontal = m_moveTouch.GetHorizontalAxis();
        }

        UpdateLastInputDirectionChange(horizontal);
        m_turnDetected = UpdateTurnDetected(horizontal);

        // For 0.1 s after an input reversal while grounded, horizontal velocity is halved each
        // step so the ball turns sharply.
        if (m_turnDetected && IsGrounded){
            var targetvelocity = rigidbody.velocity;
            targetvelocity.x = Mathf.Lerp(targetvelocity.x, 0, 0.5f);
            rigidbody.velocity = targetvelocity;
        }

        m_rollOnDetected = UpdateRollOnDetected(horizontal);

        m_lastInputDirection = horizontal;

        if (m_rollOnDetected){
        }

        // Input is negated, so a positive axis value pushes toward negative x.
        v.x = -horizontal;
        if ( IsGrounded == false) v.x *= m_ungroundedHorFrag;

        // Each step adds upward velocity scaled by the boost left: with 15 steps the first adds
        // 14/15 of m_jumpAcceleration and the last none. Diameter 3 multiplies the boost by 1.2.
        if (m_jumpStartTime > 0 && m_jumpCnt > 0){
            m_jumpCnt--;
            float frag = (float)m_jumpCnt / m_maxJumpBoost;
            rigidbody.velocity += Vector3.up * m_jumpAcceleration * frag * (1 + (m_diameter-1)/5*0.5f);
        }
    
        //move player with moving platforms
        if (m_movingPlatform != null) {
            var currentMovingPlatformPosition = m_movingPlatform.position;
            var deltaPosition = currentMovingPlatformPosition - m_lastMovingPlatformPosition;
            // Copies the platform's horizontal motion and only its downward vertical motion;
            // upward motion is left to the physics contact.
            rigidbody.MovePosition(rigidbody.position + new Vector3(deltaPosition.x, deltaPosition.y <= 0? deltaPosition.y : 0, 0));
            m_lastMovingPlatformPosition = currentMovingPlatformPosition;
        }

        // A small constant downward push is added to the input before scaling by force.
        rigidbody.AddForce((v + new Vector3(0, -0.1f, 0)) * force);

        UpdateGroundedState();
    }

    /// <summary>
    /// Rays are tried in order and the loop stops at the first hit, so m_grounded ends true if any
    /// ray finds ground.
    /// </summary>
    private void UpdateGroundedState(){
        m_grounded = false;
        foreach (Vector3 dir in m_groundedTestVectors){
            m_grounded = TestGroundedState(dir);
            if (m_grounded){
                break;
            }
        }
    }

    private bool TestGroundedState(Vector3 _direction){
        var ray = new Ray(transform.position, _direction);
        RaycastHit hit;
        // The raycast itself is unlimited; a hit counts only within diameter plus tolerance from
        // the centre, and objects tagged Spring never count or refresh the grace window.
        float rayTestLength = m_diameter + m_diameterGroundedTolerance;
        if (Physics.Raycast(ray, out hit)){
            if (hit.distance <= rayTestLength){
                if (hit.collider.gameObject.tag == "Spring"){
                    return false;
                }
                m_lastGroundedTime = Time.time;
                return true;
            }
        }
        return false;
    }

    private void OnTriggerEnter(Collider _c) {
        if (_c.gameObject.tag == "Collectable"){
            var collectable = _c.gameObject.GetComponent<Collectable>();
            collectable.Collect();
        }
    }

    private void OnCollisionEnter(Collision _c){
        if (GOptions.IsSoundOn){
            // Impact strength is the larger of the absolute summed x and y parts of velocity and
            // impactForceSum; above 0.5 a sound plays, its volume rising linearly to full at 15.
            float velocity = Mathf.Abs(rigidbody.velocity.x + _c.impactForceSum.x);
            velocity = Mathf.Max(velocity, Mathf.Abs(rigidbody.velocity.y + _c.impactForceSum.y));
            if (velocity > 0.5f) {
                if (m_hitAudio){
                    float volume = Mathf.Clamp01(velocity / 15f);
                    m_hitAudio.volume = volume * m_maxHitAudioVolume;
                    m_hitAudio.Play();
                }
            }
        }

        GLogic.OnPlayerCollision(_c);
        if (_c.gameObject.tag == "Moving"){
            // Attaches to a Moving object only when the first contact normal points mostly up, so
            // the player must land on top of it.
            if (_c.contacts[0].normal.y > 0.5f){
                m_movingPlatform = _c.rigidbody;
                m_lastMovingPlatformPosition = m_movingPlatform.position;
            }
        }
    }

    /// <summary>
    /// Contacts with Moving objects are reported to GLogic on every step while touching; others
    /// only on enter.
    /// </summary>
    private void OnCollisionStay(Collision _c){
        if (_c.gameObject.tag == "Moving"){
            GLogic.OnPlayerCollision(_c);
        }
    }

    private void OnCollisionExit(Collision _c){
        if (_c.gameObject.tag == "Moving"){
            m_movingPlatform = null;
        }
    }

    public void Brake(bool _value){
        m_brakeOn = _value;
    }

    private float m_lastInputDirectionChangeTime;
    private void UpdateLastInputDirectionChange(float _horizontalDistance){
        bool directionChange = false;
        // Negated to match the force direction; a change is recorded when the input opposes the
        // current x velocity.
        _horizontalDistance = -_horizontalDistance;
        if (rigidbody.velocity.x < 0 && _horizontalDistance > 0){
            directionChange = true;
        } else if (rigidbody.velocity.x > 0 && _horizontalDistance < 0){
            directionChange = true;
        }
        if (directionChange){
            m_lastInputDirectionChangeTime = Time.time;
        }
    }

    private bool UpdateTurnDetected(float _InputDirection){
        if (IsGrounded){
            // A turn counts for 0.1 s after the last reversal, and only while grounded.
            return m_lastInputDirectionChangeTime + 0.1f > Time.time;
        } else {
            return false;
        }
    }

    private bool UpdateRollOnDetected(float _InputDirection){
        // Detects starting to roll from rest: grounded, exactly zero velocity, no input on the
        // previous step and some input now.
        if (IsGrounded && rigidbody.velocity == Vector3.zero && m_lastInputDirection == 0 && _InputDirection != 0){
            return true;
        }
        return false;
    }

    public float GetDiameter(){
        return m_diameter;
    }

    public void SetDiameter(float _value){
        m_diameter = _value;
        // Only the mesh renderer's object is rescaled here; the grounding rays read the new
        // m_diameter.
        meshRenderer.gameObject.transform.localScale = m_diameter * Vector3.one;
    }

    public ParticleController m_beamFX;
    public void ToggleBeamFX(bool _enable){
        m_beamFX.m_FXEnabled = _enable;
    }
}
