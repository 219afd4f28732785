/*
 * Base for objects that lose one health on each collision with a Ball-tagged object unless
 * Indestructible. The subclass hears TookDamage with the new health first; then, at zero or less,
 * points are added and Kill is called. Initialize refills health to MaxHealth before OnInitialize
 * runs, so subclasses can read CurrentHealth there.
 */
using UnityEngine;

public abstract class DestructibleObject : MonoBehaviour, IController
{
    public int MaxHealth = 1;
    public int DestructionPoints;

    public bool Indestructible;

    public int CurrentHealth { get; set; }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!Indestructible && collision.gameObject.tag == "Ball")
        {
            CurrentHealth--;

            TookDamage(collision, CurrentHealth);

            if (CurrentHealth <= 0)
            {
                GameManager.Instance.AddPoints(DestructionPoints);
                Kill();
            }
        }
    }

    public void Initialize()
    {
        CurrentHealth = MaxHealth;

        OnInitialize();
    }

    protected abstract void OnInitialize();
    public abstract void Kill();
    protected abstract void TookDamage(Collision2D collision, int currentHealth);
}
