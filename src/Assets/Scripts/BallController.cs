/*
 * Moves a 2D ball whose speed stays between MinSpeed and MaxSpeed; it restores that speed after
 * every collision exit and nudges near-flat or near-vertical travel away from those angles.
 * ChangeBall swaps the sprite, the trail look and the collider radius. The Fire type turns the
 * collider into a trigger, so bricks reach OnTriggerEnter2D and are killed outright instead of
 * bouncing the ball. Touching a Bottom-tagged object deactivates the ball. Damage and the death
 * sound follow only when no active Ball-tagged object remains.
 */
using UnityEngine;

public class BallController : MonoBehaviour, IController
{
    private Rigidbody2D _rigidbody;
    private CircleCollider2D _collider;
    private SpriteRenderer _spriteRenderer;

    private float _ballSpeed;
    private BallType _ballType;

    private ParticleSystem _ballBounceEffect;
    private ParticleSystem _fireballEffect;
    private ParticleSystem _ballTrailEffect;

    /// <summary>
    /// Trail start colours: grey for the Normal and Small types, orange for Fire.
    /// </summary>
    private Color32 _greyColor = new Color32(94, 90, 72, 255);
    private Color32 _orangeColor = new Color32(255, 64, 0, 255);

    public Sprite NormalBall;
    public Sprite SmallBall;
    public Sprite FireBall;

    public AudioClip BounceSound;
    public AudioClip DeathSound;

    public float DefaultSpeed = 5f;
    public float MaxSpeed = 7f;
    public float MinSpeed = 3f;

    /// <summary>
    /// CorrectVelocity uses DirectionMinHorizontal as the least allowed |y| of the velocity and
    /// DirectionMinVertical as the least allowed |x|.
    /// </summary>
    public float DirectionMinVertical = 0.25f;
    public float DirectionMinHorizontal = 0.25f;

    public int DeathDamage = 1;

    /// <summary>
    /// Clamps on assignment: with the defaults, setting 9 stores 7 and setting 1 stores 3. It does
    /// not touch the rigidbody; StartMoving or EnforceSpeed applies the new value.
    /// </summary>
    public float Speed
    {
        get
        {
            return _ballSpeed;
        }
        set
        {
            if (value > MaxSpeed)
            {
                _ballSpeed = MaxSpeed;
            }
            else if (value < MinSpeed)
            {
                _ballSpeed = MinSpeed;
            }
            else
            {
                _ballSpeed = value;
            }
        }
    }

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _collider = GetComponent<CircleCollider2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();

        // Each child named here must exist, because transform.Find returns null and .gameObject
        // would then throw.
        _ballBounceEffect = transform.Find("BallBounceEffect").gameObject.GetComponent<ParticleSystem>();
        _fireballEffect = transform.Find("FireballEffect").gameObject.GetComponent<ParticleSystem>();
        _ballTrailEffect = transform.Find("BallTrailEffect").gameObject.GetComponent<ParticleSystem>();

        Initialize();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!BottomCheck(collision.gameObject))
        {
            // A ball held still, such as one grabbed by the paddle, plays no bounce sound.
            if (_rigidbody.velocity.sqrMagnitude != 0)
            {
                if(collision.gameObject.tag == "Brick")
                {
                    _ballBounceEffect.transform.rotation = Quaternion.LookRotation(_rigidbody.velocity);
                    _ballBounceEffect.Play();
                }

                // A brick already at zero or less health gets the particle burst but no bounce
                // sound.
                if(collision.gameObject.tag == "Brick" && collision.gameObject.GetComponent<BrickController>().CurrentHealth <= 0)
                {
                    return;
                }

                SoundManager.Instance.PlayRandomSfx(new[] { BounceSound });
            }
        }
    }

    /// <summary>
    /// Re-enforcing speed after every exit keeps the physics response from changing the ball's
    /// speed. Angle correction is skipped for paddle and ball-to-ball contacts.
    /// </summary>
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag != "Player" && collision.gameObject.tag != "Ball")
        {
            CorrectVelocity();
        }

        EnforceSpeed();
    }

    /// <summary>
    /// Trigger contacts skip DestructibleObject's collision handler, so a fire ball awards the
    /// points and calls Kill itself. Bricks at zero health are already triggers and are ignored
    /// here.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        BottomCheck(collision.gameObject);

        if(_ballType == BallType.Fire && collision.gameObject.tag == "Brick" && collision.gameObject.GetComponent<BrickController>().CurrentHealth > 0)
        {
            var brick = collision.gameObject.GetComponent<BrickController>();
            GameManager.Instance.AddPoints(brick.DestructionPoints);
            brick.Kill();
            _fireballEffect.Play();
        }
    }

    public void Initialize()
    {
        StopMoving();
        ChangeBall(BallType.Normal);
        Speed = DefaultSpeed;
    }

    public void Kill()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// isTrigger is reset first so that only the Fire case leaves it on. The radius is read from
    /// the new sprite's half-width, so the Small ball gets a smaller collider.
    /// </summary>
    public void ChangeBall(BallType ballType)
    {
        _ballType = ballType;
        _collider.isTrigger = false;
        var ballTrailMain = _ballTrailEffect.main;

        switch (ballType)
        {
            case BallType.Normal:
                _spriteRenderer.sprite = NormalBall;
                ballTrailMain.startColor = new ParticleSystem.MinMaxGradient(_greyColor);
                ballTrailMain.startSize = new ParticleSystem.MinMaxCurve(0.33f);
                break;
            case BallType.Small:
                _spriteRenderer.sprite = SmallBall;
                ballTrailMain.startColor = new ParticleSystem.MinMaxGradient(_greyColor);
                ballTrailMain.startSize = new ParticleSystem.MinMaxCurve(0.21f);
                break;
            case BallType.Fire:
                _spriteRenderer.sprite = FireBall;
                ballTrailMain.startColor = new ParticleSystem.MinMaxGradient(_orangeColor);
                ballTrailMain.startSize = new ParticleSystem.MinMaxCurve(0.33f);
                _collider.isTrigger = true;
                break;
        }

        _collider.radius = _spriteRenderer.bounds.extents.x;
    }

    /// <summary>
    /// Normalizing makes the length of direction irrelevant; a zero vector leaves the ball stopped.
    /// </summary>
    public void StartMoving(Vector2 direction)
    {
        _rigidbody.velocity = direction.normalized * Speed;
    }

    public void StopMoving()
    {
        _rigidbody.velocity = Vector2.zero;
    }

    /// <summary>
    /// Keeps the current direction and rescales it to Speed; a stopped ball stays stopped.
    /// </summary>
    public void EnforceSpeed()
    {
        _rigidbody.velocity = _rigidbody.velocity.normalized * Speed;
    }

    private bool BottomCheck(GameObject collidedGameObject)
    {
        if (collidedGameObject.tag == "Bottom")
        {
            Kill();

            // Kill has already deactivated this ball, so it is not counted among the active
            // Ball-tagged objects found here.
            var balls = GameObject.FindGameObjectsWithTag("Ball");

            if (balls.Length <= 0)
            {
                SoundManager.Instance.PlaySfx(DeathSound);
                GameManager.Instance.TakeDamage(DeathDamage, gameObject);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares raw velocity components, not the normalized direction. At velocity (5, 0.1), y lies
    /// inside ±0.25, so the ball relaunches along (5, 0.25) at Speed. A y of exactly 0 takes the
    /// downward branch. The vertical check runs only when y is not near zero.
    /// </summary>
    private void CorrectVelocity()
    {
        if (_rigidbody.velocity.y < DirectionMinHorizontal && _rigidbody.velocity.y > -DirectionMinHorizontal)
        {
            Debug.Log("Correcting horizontal ball angle.");

            if (_rigidbody.velocity.y > 0)
            {
                StartMoving(new Vector2(_rigidbody.velocity.x, DirectionMinHorizontal));
            }
            else
            {
                StartMoving(new Vector2(_rigidbody.velocity.x, -DirectionMinHorizontal));
            }
        }
        else if (_rigidbody.velocity.x < DirectionMinVertical && _rigidbody.velocity.x > -DirectionMinVertical)
        {
            Debug.Log("Correcting vertical ball angle.");

            if (_rigidbody.velocity.x > 0)
            {
                StartMoving(new Vector2(DirectionMinVertical, _rigidbody.velocity.y));
            }
            else
            {
                StartMoving(new Vector2(-DirectionMinVertical, _rigidbody.velocity.y));
            }
        }
    }
}
