/*
 * Player paddle driven by the horizontal input axis and clamped inside ±ViewHalfWidth. While
 * GrabsLeft is above zero, balls touching it are stopped and held on its top edge, following it
 * each frame. Releasing Space launches every held ball upward at a random angle and uses one grab.
 * Otherwise balls hitting the top are redirected by how far from centre they land. ChangePaddle
 * swaps the sprite and effect width and resizes the collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour, IController
{
    private BoxCollider2D _collider;
    private SpriteRenderer _spriteRenderer;
    private ParticleSystem _paddleEffect;

    private float _viewHalfWidth;

    /// <summary>
    /// Counts releases, not balls: catching several balls and releasing them together costs one.
    /// </summary>
    public int GrabsLeft;

    public float Speed = 5f;

    public Sprite NormalPaddle;
    public Sprite SmallPaddle;
    public Sprite LargePaddle;

    public List<GameObject> GrabbedBalls = new List<GameObject>();

    private void Awake()
    {
        _collider = GetComponent<BoxCollider2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _paddleEffect = transform.Find("PaddleEffect").gameObject.GetComponent<ParticleSystem>();

        _viewHalfWidth = GameManager.Instance.ViewHalfWidth;

        Initialize();
    }

    /// <summary>
    /// Held balls are placed after clamping, so they follow the paddle's final position for the
    /// frame.
    /// </summary>
    private void Update()
    {
        MovePaddlePC();

        if (Input.GetKeyUp(KeyCode.Space))
        {
            ReleaseBalls();
        }

        CheckBounds();
        MoveGrabbedBalls();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Ball")
        {
            if(GrabsLeft > 0)
            {
                collision.gameObject.GetComponent<BallController>().StopMoving();
                GrabbedBalls.Add(collision.gameObject);
            }
            else
            {
                ReflectBall(collision);
            }
        }
    }

    public void Initialize()
    {
        ChangePaddle(PaddleSize.Normal);
        transform.position = new Vector3(0, transform.position.y);
    }

    public void Kill()
    {
    }

    /// <summary>
    /// Puts the ball's centre over the paddle, resting on its top: a top edge at 1.0 and ball
    /// extents 0.15 give y 1.15.
    /// </summary>
    public void CenterBall(GameObject ball)
    {
        var ballCollider = ball.GetComponent<Collider2D>();
        ball.transform.position = new Vector3(transform.position.x, _collider.bounds.max.y + ballCollider.bounds.extents.y);
    }

    public void LaunchBall(GameObject ball)
    {
        var ballController = ball.GetComponent<BallController>();

        // x in [-0.5, 0.5] with y 1 keeps the launch within about 26.6 degrees of straight up; the
        // 0.02 lift starts the ball just clear of the paddle.
        var releaseDirection = new Vector2(Random.Range(-0.5f, 0.5f), 1);
        ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y + 0.02f);

        ballController.StartMoving(releaseDirection);
    }

    public void ChangePaddle(PaddleSize paddleSize)
    {
        switch (paddleSize)
        {
            case PaddleSize.Normal:
                _spriteRenderer.sprite = NormalPaddle;
                _paddleEffect.transform.localScale = new Vector3(1, 1);
                break;
            case PaddleSize.Small:
                _spriteRenderer.sprite = SmallPaddle;
                _paddleEffect.transform.localScale = new Vector3(0.51f, 1);
                break;
            case PaddleSize.Large:
                _spriteRenderer.sprite = LargePaddle;
                _paddleEffect.transform.localScale = new Vector3(1.42f, 1);
                break;
        }

        // Copies the new sprite's bounds, so the collider always matches the visible paddle size.
        _collider.size = _spriteRenderer.bounds.size;
    }

    private void MovePaddlePC()
    {
        // The raw axis lies in [-1, 1], so with Speed 5 a held key moves 5 units per second.
        var x = Input.GetAxisRaw("Horizontal");
        var moveAmount = new Vector3(x, 0);
        transform.position += moveAmount * Speed * Time.deltaTime;
    }

    private void MovePaddleMobile()
    {
    }

    private void CheckBounds()
    {
        if(_collider.bounds.min.x < -_viewHalfWidth)
        {
            transform.position = new Vector3(_collider.bounds.extents.x - _viewHalfWidth, transform.position.y);
        }
        else if(_collider.bounds.max.x > _viewHalfWidth)
        {
            transform.position = new Vector3(_viewHalfWidth - _collider.bounds.extents.x, transform.position.y);
        }
    }

    private void ReleaseBalls()
    {
        if(GrabbedBalls.Count > 0)
        {
            foreach(var ball in GrabbedBalls)
            {
                LaunchBall(ball);
            }

            GrabbedBalls.Clear();

            // Guarded so the count never drops below zero.
            if(GrabsLeft > 0)
            {
                GrabsLeft--;
            }
        }
    }

    private void MoveGrabbedBalls()
    {
        foreach(var ball in GrabbedBalls)
        {
            CenterBall(ball);
        }
    }

    private void ReflectBall(Collision2D collision)
    {
        if(collision.contacts.Length > 0)
        {
            // Only contacts above the paddle's centre count. A hit 0.5 right of centre gives (0.5,
            // 1), about (0.447, 0.894), at the old speed; a centre hit goes straight up.
            if(collision.contacts[0].point.y > transform.position.y)
            {
                var oldSpeed = collision.rigidbody.velocity.magnitude;

                var dir = new Vector2(collision.contacts[0].point.x - transform.position.x, 1);

                collision.rigidbody.velocity = dir.normalized * oldSpeed;
            }
        }
    }
}
