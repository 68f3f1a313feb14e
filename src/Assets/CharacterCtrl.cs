/*
 * Drives an animated character that wanders left and right, stops, crouches, picks up and throws
 * projectiles, and reacts to hits. Most of its state lives in Animator parameters: the properties
 * write and read them back, so Awake must fetch the Animator before any property is used. Update
 * runs a timer that every 2 to 4 seconds calls OnMoveState or OnStayState, depending on the
 * Animator's Ready flag, and also runs a cry-and-recover cycle driven by PP.Health, PP.Heart and
 * PP.CryTime. Collisions here and from CharacterHead reach OnDamage, triggers from CharacterFinder
 * reach pickup, and StartPickup, StartFall and StartThrow schedule their effects with Invoke.
 */
using UnityEngine;

public class CharacterCtrl : MonoBehaviour
{
    /// <summary>
    /// Only Stay, MoveLeft and MoveRight have side effects; other values are just stored.
    /// _lastRotate is stamped only on a real reversal, such as MoveRight to MoveLeft, and
    /// OnMoveState uses it to keep random turns at least 2.5 s apart.
    /// </summary>
    public CharacterState State
    {
        get { return _state; }
        set
        {
            switch (value)
            {
                case CharacterState.Stay:
                    Move = false;
                    break;
                case CharacterState.MoveLeft:
                    Move = true;
                    Direction = -1;
                    if (_state == CharacterState.MoveRight)
                        _lastRotate = Time.time;
                    break;
                case CharacterState.MoveRight:
                    Move = true;
                    Direction = 1;
                    if (_state == CharacterState.MoveLeft)
                        _lastRotate = Time.time;
                    break;
            }
            _state = value;
        }
    }
        
    /// <summary>
    /// Read from the Animator. Update uses it to choose the stay routine over the move routine, and
    /// Pickup grants ammo only while it is false.
    /// </summary>
    public bool IsReady
    {
        get { return Animator.GetBool("Ready"); }
    }

    public bool Move
    {
        get { return Animator.GetBool("Walk"); }
        set
        {
            Animator.SetBool("Walk", value);
            IsMove = value;
        }
    }
    public int Direction {
        get { return Animator.GetInteger("DirectionTarget"); }
        set
        {
            Animator.SetInteger("DirectionTarget", value);
        }
    }

    /// <summary>
    /// After any assignment exactly one of the two colliders is enabled: the crouch collider while
    /// crouching, the standard one otherwise.
    /// </summary>
    public bool Crouch
    {
        get { return Animator.GetBool("Crouch"); }
        set
        {
            Animator.SetBool("Crouch", value);
            StandartCollider.enabled = !value;
            CrouchCollider.enabled = value;
            IsCrouch = value;
        }
    }

    /// <summary>
    /// Starting a cry starts CharacterSounds.CryPlay, which re-schedules itself. Clearing it calls
    /// Stop, which cancels that loop.
    /// </summary>
    public bool Cry
    {
        get { return Animator.GetBool("Cry"); }
        set
        {
            Animator.SetBool("Cry", value);
            if (value)
            {
                Sounds.CryPlay();
            } else
            {
                Sounds.Stop();
            }
            
        }
    }

    public bool Bue
    {
        get { return Animator.GetBool("Bue"); }
        set
        {
            Animator.SetBool("Bue", value);
        }
    }

    public void Pickup()
    {
        Animator.SetTrigger("Pickup");
        if (!IsReady)
            Ammo = true;
    }

    /// <summary>
    /// Ammo is cleared at once. The projectile itself is spawned only when OnThrow runs through
    /// StartThrow.
    /// </summary>
    public void Throw()
    {
        Animator.SetTrigger("Throw");
        Ammo = false;
    }

    public void Fall()
    {
        Animator.SetTrigger("Fall");
    }

    public GameObject DamageEffect;
    public Animator Animator;
    public float MaxDistance;
    public Transform Pos;
    public Vector3 Target;
    public Vector3 Position;
    public bool Ammo;
    public ParticleSystem BueParticles;
    public ParticleSystem WaterParticles;
    public CharacterSounds Sounds;

    private Transform _transform;
    /// <summary>
    /// Time at which Update next runs the stay or move decision.
    /// </summary>
    private float _nextStateUpdate;
    /// <summary>
    /// Seconds accumulated in the current behaviour. OnMoveState and OnStayState compare it with
    /// their limits and reset it.
    /// </summary>
    private float _stateTime;
    private float _lastRotate;
    /// <summary>
    /// Earliest time a new random crouch decision may be made; decisions are spaced 15 s apart.
    /// </summary>
    private float _crouchTime;
    /// <summary>
    /// When nonzero, Update clears Bue once Time.time passes this value and then resets it to 0.
    /// </summary>
    public float _bueTime;
    /// <summary>
    /// Counts damaging hits. The tenth triggers Bue and the count restarts at 0.
    /// </summary>
    private int _hitCount;
    [SerializeField]
    private CharacterState _state;
    /// <summary>
    /// Projectile reserved for pickup. It is cleared on trigger exit or when OnPickup consumes it.
    /// </summary>
    private GameObject _bullet;
    public GameObject LeftHand;
    public GameObject Poop;

    public Collider StandartCollider;
    public Collider CrouchCollider;
    public GameObject PoopSprite;

    /// <summary>
    /// Only the first three values change anything in the State setter.
    /// </summary>
    public enum CharacterState
    {
        Stay,
        MoveLeft,
        MoveRight,
        Reset,
        Pickup,
        Throw
    }

    public bool IsMove;
    public bool IsCrouch;
    public float X;

    /// <summary>
    /// Sounds starts as a prefab reference. Awake instantiates a copy under this object and points
    /// Sounds at that copy, so each character plays audio on its own instance.
    /// </summary>
    public void Awake()
    {
        _transform = GetComponent<Transform>();
        Animator = GetComponent<Animator>();
        Animator.speed = 1.5f;
        var g = NGUITools.AddChild(gameObject, Sounds.gameObject);
        Sounds = g.GetComponent<CharacterSounds>();
    }

    public void Start()
    {
        // Half-width of the walking range, taken from Pos. For example, Pos at x = 4 gives bounds
        // of ±3.5.
        MaxDistance = Pos.position.x - 0.5f;
    }

    public void OnEnable()
    {
        // The int overload excludes its upper bound, so the first decision comes 2, 3 or 4 s after
        // enabling.
        _nextStateUpdate = Time.time + Random.Range(2, 5);
    }

    public void FixedUpdate()
    {

    }

    public void Update()
    {
        // When health has reached 0 and no cry is running, one heart is consumed, a cry starts and
        // the character stands still. The cry lasts 50 s after the last heart and 5 s otherwise.
        // The return skips the rest of the frame.
        if (PP.CryTime == 0 && PP.Health <= 0)
        {
            PP.Health = 0;
            PP.Heart--;
            Cry = true;
            Crouch = false;
            Move = false;
            if (PP.Heart == 0)
            {
                PP.CryTime = Time.time + 50;
            } else
            {
                PP.CryTime = Time.time + 5;
            }

            
            return;
        }
        // When the cry deadline passes, health returns to 100, and one heart is granted if none
        // were left. For example, Heart 1 at 0 health becomes Heart 0 with a 50 s cry, then Heart
        // 1 with health 100.
        if (PP.CryTime != 0 && Time.time > PP.CryTime)
        {
            PP.Health = 100;
            Cry = false;
            PP.CryTime = 0;
            if (PP.Heart == 0)
            {
                PP.Heart = 1;
            }
        }

        Position = _transform.localPosition;

        _stateTime += Time.deltaTime;
        if (_nextStateUpdate < Time.time )
        {
            _nextStateUpdate = Time.time + Random.Range(2, 5);
            if (!IsReady)
            {
                OnMoveState();
            } else
            {
                OnStayState();
            }
            
        }

        if (_bueTime != 0 && _bueTime < Time.time)
        {
            Bue = false;
            _bueTime = 0f;
        }

        // Outside either bound the state is forced again every frame until Position.x is back
        // inside.
        if (Position.x > MaxDistance)
            State = CharacterState.MoveRight;
        if (Position.x < -MaxDistance)
            State = CharacterState.MoveLeft;
        // Keeps the character at local y = 0, writing the position back only when it has drifted.
        if (Position.y != 0)
        {
            Position.y = 0f;
            _transform.localPosition = Position;
        }
        

    }

    private void OnDrawGizmos()
    {
        // Editor-only markers: one sphere per x value in Bullet.Points, at height 0.1.
        for (int i = 0; i < Bullet.Points.Count; i++)
        {
            Gizmos.DrawSphere(new Vector3(Bullet.Points[i], 0.1f, 0), 0.25f);
        }
    }

    /// <summary>
    /// Acts only while walking. After more than 10 s it stops. Otherwise there is a 50% chance to
    /// reverse, if 2.5 s have passed since the last reversal. Subtracting 2.5 delays the stop: 9 s
    /// becomes 6.5 s.
    /// </summary>
    private void OnMoveState()
    {
        if (!Move) return;
        if (_stateTime > 10)
        {
            State = CharacterState.Stay;
            _stateTime = 0f;
        }
        else
        {
            if (Random.Range(0, 2) == 0 && Time.time - _lastRotate >= 2.5f)
            {
                State = State == CharacterState.MoveLeft ? CharacterState.MoveRight : CharacterState.MoveLeft;
                _stateTime -= 2.5f;
            }
        }
    }

    /// <summary>
    /// Ammo is thrown at once. Otherwise nothing happens before 2.5 s. An expired crouch cooldown
    /// gives a random crouch or stand and returns without resetting the timer. Otherwise there is a
    /// 50% chance to walk in a random direction. Move and Direction are set directly, so _state and
    /// _lastRotate stay unchanged.
    /// </summary>
    private void OnStayState()
    {
        if (Ammo)
        {
            Throw();
            _stateTime = 0;
            return;
        }

        if (_stateTime < 2.5f) return;
        if (_crouchTime < Time.time)
        {
            Crouch = Random.Range(0, 2) == 0;
            _crouchTime = Time.time + 15;
            return;
        }
        else if (Random.Range(0, 2) == 0)
        {
            Move = true;
            Direction = Random.Range(0, 2) == 0 ? -1 : 1;
        }
        
        _stateTime = 0f;
    }

    /// <summary>
    /// isHead is passed as true, but OnDamage does not branch on it.
    /// </summary>
    public void OnHeadCollisionEnter(Collision collision)
    {
        Debug.Log("Headshoot!!!");
        var damage = collision.gameObject.GetComponent<Bullet>();
        OnDamage(damage, true);
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("Damage!");
        var damage = collision.gameObject.GetComponent<Bullet>();
        OnDamage(damage, false);
    }

    private void OnDamage(Bullet bullet, bool isHead)
    {
        // The decal is placed first and each contact effect is spawned at the bullet, stopped
        // after 2.5 s by ParticleDisabler and parented here so it follows the character.
        DecalHelper.Instance.SetDecalCharacter(transform, bullet.transform.position, bullet.DecalType, bullet.DecalSize);
        foreach (var effect in bullet.ContactEffects)
        {
            var eff = Instantiate(effect, bullet.transform.position, effect.transform.rotation) as GameObject;
            eff.AddComponent<ParticleDisabler>().Delay = 2.5f;
            eff.transform.parent = transform;
        }
        bullet.RemoveBullet();
        // The bullet is always removed, but health and money change only while health is above 0.
        // Money gained is the bullet's Money times PP.BonusMoney.
        if (PP.Health == 0)
            return;
        
        PP.Health -= bullet.Damage;
        PP.Money += bullet.Money * PP.BonusMoney;

        Sounds.ScreamPlay();

        _hitCount++;
        if (_hitCount >= 10)
        {
            Bue = true;
            _hitCount = 0;
            Move = false;
            Crouch = false;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // Only objects that have a Bullet component, carry the Poop tag and are not already
        // reserved are handled.
        if (_bullet == other.gameObject || other.gameObject.GetComponent<Bullet>() == null)
            return;

        if (other.gameObject.tag != "Poop")
            return;

        // Holding ammo, already reserving one, or crouching makes the projectile be removed
        // instead of picked up.
        if (Ammo || _bullet != null || Crouch)
            other.gameObject.GetComponent<Bullet>().RemoveBullet();
        else
        {
            _bullet = other.gameObject;
            Pickup();
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Releasing the reservation before OnPickup runs makes OnPickup do nothing.
        if (_bullet == other.gameObject)
            _bullet = null;
    }

    public void StartPickup(float time)
    {
        // Invoke finds the method by its name string, so these names must match the method names
        // exactly.
        Invoke("OnPickup", time);
    }

    void OnPickup()
    {
        // Consumes the reserved projectile and shows the Poop object in the hand.
        if (_bullet != null)
        {
            _bullet.gameObject.GetComponent<Bullet>().RemoveBullet();
            _bullet = null;
            Poop.SetActive(true);
        }
    }

    public void StartFall(float time)
    {
        Invoke("OnFall", time);
    }

    void OnFall()
    {
        PP.Health -= 5;
    }

    public void StartThrow(float time)
    {
        Invoke("OnThrow", time);
    }

    void OnThrow()
    {
        Debug.Log("Attack!");

        // The first Page1 item's prefab is used. The impulse points from the hand toward the main
        // camera, raised by 2 and halved. For example, hand (0,1,0) and camera (0,1,-10) give
        // (0,1.5,-5).
        var bullet = ShopContainer.Instance.Page1[0].Prefab;
        var obj = Instantiate(bullet, LeftHand.transform.position, bullet.transform.rotation) as GameObject;
        var rigidbody = obj.GetComponent<Rigidbody>();
        var force = Camera.main.transform.position - LeftHand.transform.position;
        force.y += 2f;
        force /= 2f;
        rigidbody.useGravity = true;
        rigidbody.AddForce(force, ForceMode.Impulse);
        Poop.SetActive(false);

        Invoke("ShowPoopSprite", 0.25f);
    }

    public void ShowPoopSprite()
    {
        PoopSprite.SetActive(true);
    }
}
