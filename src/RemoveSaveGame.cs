/*
 * Drives a bomb object used to delete a save game. It grows in with a creation clip, and a tap on
 * its collider, or the vertical axis held down when m_isOuya is set, lights a fuse that a second
 * request puts out. If the fuse burns for m_fuseTime seconds, the bomb explodes, raises
 * OnBombEnded and destroys itself. m_fuseStartTime is the shared state: LightFuse sets it,
 * StopFuse resets it, and Update compares it with the clock.
 */
using UnityEngine;

public class RemoveSaveGame : GameComponent
{
    public delegate void OnBombDelegate();
    public event OnBombDelegate OnBombEnded;

    public GUISkin m_skin;
    public string m_textStyle;
    public GameObject m_fuseParticles;
    public GameObject m_explosionParticles;
    public Transform m_fuseSpawn;
    private GameObject m_fuseParticleGO;
    
    public AudioSource m_screamAudioSource;
    public AudioSource m_fuseAudioSource;
    public float m_fuseTime = 15f;
    private float m_fuseStartTime = -1f; // -1 means not running.

    public string m_createClip;

    private float m_playAnimation;

    private LString m_removeTitleLbl;

    Ray r;
    private dfControl mRemoveSprite;
    private float mLastRemoveRequest;

	// Use this for initialization
	void Start()
    {
        transform.localScale = Vector3.zero;
        // Scale starts at zero, and Update starts the creation clip 0.8 s later, which grows the
        // object in.
        m_playAnimation = Time.time + 0.8f;

        animation[m_createClip].wrapMode = WrapMode.ClampForever;
        GInput.OnTapEvent += HandleGInputOnTapEvent;


        var screen = BaseScreen.GetScreen<UISaveGameSelectionScreen>("default");
        // The remove sprite comes from the save-game selection screen and stays hidden until the
        // creation clip starts on an m_isOuya license.
        mRemoveSprite = screen.mRemoveSprite;
        mRemoveSprite.Opacity = 0f;
    }

    void HandleGInputOnTapEvent(TouchInformation _ti)
    {
        if(IsPaused)
        {
            return;
        }

        r = Camera.mainCamera.ScreenPointToRay(_ti.m_endPosition);
        RaycastHit hit;
        
        // Only rays that hit this object's own collider within 100 units count.
        if(collider.Raycast(r, out hit, 100f))
        {            
            HandleRemoveRequest();
        }
    }

    private void HandleRemoveRequest()
    {
        // Requests less than 0.4 s apart are dropped, so a held axis or a double tap doesn't light
        // and put out the fuse in one go.
        if (mLastRemoveRequest + 0.4f < Time.time)
        {

            if (m_fuseStartTime < 0f)
            {
                LightFuse();
            }
            else
            {
                StopFuse();
            }

            mLastRemoveRequest = Time.time;
        }
    }

    void OnPauseGame(bool _value)
    {
        IsPaused = _value;    
    }

    void OnDestroy()
    {
        GInput.OnTapEvent -= HandleGInputOnTapEvent;
        mRemoveSprite.Opacity = 0f;
    }

    public void Remove()
    {
        // Plays the creation clip backward from its end to shrink the bomb, then adds a
        // TimedAutoDestroy set to 0.5 s.
        animation[m_createClip].time = animation[m_createClip].length;
        animation[m_createClip].speed = -1;
        animation.Play(m_createClip);
        TimedAutoDestroy t = gameObject.AddComponent<TimedAutoDestroy>();
        t.SetTimeToLive(0.5f);
    }

	// Update is called once per frame
	void Update ()
    {
        if (m_playAnimation > 0f && m_playAnimation < Time.time)
        {
            animation[m_createClip].speed = 1;
            animation.Play(m_createClip);
            // A negative value stops this block from running again.
            m_playAnimation = -100f;

            if(GLicense.currentLicense.m_isOuya)
            {
                mRemoveSprite.Opacity = 1f;
            }
        }

        if(m_fuseStartTime >= 0f && Time.time > m_fuseStartTime + m_fuseTime)
        {
            Explode();
        }

        Debug.DrawRay(r.origin, r.direction*100f);

        if(GLicense.currentLicense.m_isOuya)
        {

            if (mRemoveSprite != null)
            {
                Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
                // Screen coordinates are divided by the UI scale before conversion. The sprite is
                // offset by (80, -80) from the bomb and sized from its local scale: 64 units at
                // 0.5, 128 at 1.
                pos /= mRemoveSprite.GUIManager.UIScale;

                var p = mRemoveSprite.GUIManager.ScreenToGui(new Vector2(pos.x, pos.y));
                mRemoveSprite.RelativePosition = p + new Vector2(80, -80);
                mRemoveSprite.Width = transform.localScale.x / 0.5f * 64f;
                mRemoveSprite.Height = transform.localScale.y / 0.5f * 64f;
            }

            if(Input.GetAxis("Vertical") == -1f)
            {
                HandleRemoveRequest();
            }
        }
        
    }

    private void LightFuse()
    {
        if(GOptions.IsSoundOn)
        {
            m_screamAudioSource.Play();
        }
        if(GOptions.IsSoundOn)
        {
            m_fuseAudioSource.Play();
        }

        m_fuseParticleGO = Instantiate(m_fuseParticles) as GameObject;
        m_fuseParticleGO.transform.position = m_fuseSpawn.position;
        m_fuseParticleGO.transform.rotation = m_fuseSpawn.rotation;

        TimedAutoDestroy tad = m_fuseParticleGO.AddComponent<TimedAutoDestroy>();
        // The particles live exactly as long as the fuse takes to burn down.
        tad.SetTimeToLive(m_fuseTime);

        m_fuseStartTime = Time.time;
    }

    private void Explode()
    {
        StopFuse();
        Debug.Log("Explode");
        GameObject exp = Instantiate(m_explosionParticles) as GameObject;
        TimedAutoDestroy tad = exp.AddComponent<TimedAutoDestroy>();
        exp.transform.position = transform.position;
        tad.SetTimeToLive(6f);

        // Removed here as well as in OnDestroy; removing a handler that is no longer attached does
        // nothing.
        GInput.OnTapEvent -= HandleGInputOnTapEvent;

        if (OnBombEnded != null)
        {
            OnBombEnded.Invoke();
        }

        Destroy(gameObject);
    }

    private void StopFuse()
    {        
        m_screamAudioSource.Stop();
        m_fuseAudioSource.Stop();

        if (m_fuseParticleGO != null)
        { 
            Destroy(m_fuseParticleGO);
        }   

        m_fuseParticleGO = null;
        // Resetting to -1 marks the fuse as not running, so the next request lights it again and
        // Update stops checking for the explosion.
        m_fuseStartTime = -1f;
    }
}
