/*
 * AI paddle that each frame slides at a fixed Speed toward the closest active ball, then is
 * clamped inside ±ViewHalfWidth. ChangePaddle sets its sprite and activates it for Crazy, Speed
 * and Ultimate, and deactivates it for any other type. A ball striking its underside is sent
 * downward at its old speed. The Speed type aims by hit offset, while Crazy and Ultimate use a
 * random angle. Speed and Ultimate also add 1 to the ball's clamped speed.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour, IController
{
    private BoxCollider2D _collider;
    private SpriteRenderer _spriteRenderer;

    private float _viewHalfWidth;

    private EnemyPaddleType _paddleType;

    public Sprite CrazyPaddle;
    public Sprite SpeedPaddle;
    public Sprite UltimatePaddle;

    public float Speed = 6f;

    private void Awake()
    {
        _collider = GetComponent<BoxCollider2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();

        // Read once here, so GameManager must already hold the view width when this paddle wakes.
        _viewHalfWidth = GameManager.Instance.ViewHalfWidth;

        Initialize();
    }

    private void Update()
    {
        // Clamping after moving keeps the paddle from ending a frame past the screen edge.
        UpdatePosition();
        CheckBounds();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Ball")
        {
            ReflectBall(collision);
        }
    }

    public void Initialize()
    {
        transform.position = new Vector3(0, transform.position.y);
    }

    public void Kill()
    {
    }

    public void ChangePaddle(EnemyPaddleType paddleType)
    {
        _paddleType = paddleType;

        switch(paddleType)
        {
            case EnemyPaddleType.Crazy:
                _spriteRenderer.sprite = CrazyPaddle;
                gameObject.SetActive(true);
                break;
            case EnemyPaddleType.Speed:
                _spriteRenderer.sprite = SpeedPaddle;
                gameObject.SetActive(true);
                break;
            case EnemyPaddleType.Ultimate:
                _spriteRenderer.sprite = UltimatePaddle;
                gameObject.SetActive(true);
                break;
            default:
                gameObject.SetActive(false);
                break;
        }
    }

    private void UpdatePosition()
    {
        var ball = GetClosestBall();

        if(ball == null)
        {
            return;
        }
        
        // The 0.25 dead zone stops jitter: with the paddle at x 0, a ball at 0.2 causes no move,
        // but one at -1 moves it left by Speed * deltaTime.
        if(ball.transform.position.x < transform.position.x - 0.25f)
        {
            MovePaddle(-1);
        }
        else if(ball.transform.position.x > transform.position.x + 0.25f)
        {
            MovePaddle(1);
        }
    }

    /// <summary>
    /// Skips inactive balls and returns null when none is active. Distance includes y, so a ball
    /// directly below can beat one off to the side.
    /// </summary>
    private BallController GetClosestBall()
    {
        BallController closestBall = null;
        float shortestDistance = float.MaxValue;

        foreach (var ball in GameManager.Instance.Balls)
        {
            if (ball.gameObject.activeSelf)
            {
                var distance = Vector3.Distance(transform.position, ball.transform.position);

                if (distance < shortestDistance)
                {
                    closestBall = ball;
                    shortestDistance = distance;
                }
            }
        }

        return closestBall;
    }

    private void MovePaddle(float dir)
    {
        var moveAmount = new Vector3(dir, 0);
        transform.position += moveAmount * Speed * Time.deltaTime;
    }

    /// <summary>
    /// Assumes the collider is centred on the transform. With half-width 4 and extents.x 1, a
    /// paddle poking past -4 is set to x -3.
    /// </summary>
    private void CheckBounds()
    {
        if (_collider.bounds.min.x < -_viewHalfWidth)
        {
            transform.position = new Vector3(_collider.bounds.extents.x - _viewHalfWidth, transform.position.y);
        }
        else if (_collider.bounds.max.x > _viewHalfWidth)
        {
            transform.position = new Vector3(_viewHalfWidth - _collider.bounds.extents.x, transform.position.y);
        }
    }

    private void ReflectBall(Collision2D collision)
    {
        if(collision.contacts.Length > 0)
        {
            // Only hits below the centre are redirected; top contacts are left to the physics
            // bounce.
            if(collision.contacts[0].point.y < transform.position.y)
            {
                var oldSpeed = collision.rigidbody.velocity.magnitude;

                var dir = new Vector2();

                if (_paddleType == EnemyPaddleType.Speed)
                {
                    // A hit 0.5 right of centre gives (0.5, -1), about (0.447, -0.894) once
                    // normalized, then scaled by the old speed.
                    dir = new Vector2(collision.contacts[0].point.x - transform.position.x, -1);
                }
                else if(_paddleType == EnemyPaddleType.Crazy || _paddleType == EnemyPaddleType.Ultimate)
                {
                    dir = new Vector2(Random.Range(-0.5f, 0.5f), -1);
                }

                collision.rigidbody.velocity = dir.normalized * oldSpeed;

                if(_paddleType == EnemyPaddleType.Speed || _paddleType == EnemyPaddleType.Ultimate)
                {
                    var ballController = collision.gameObject.GetComponent<BallController>();
                    // The Speed setter caps this at MaxSpeed, and EnforceSpeed rescales the
                    // velocity just assigned.
                    ballController.Speed += 1;
                    ballController.EnforceSpeed();
                }
            }
        }
    }
}
