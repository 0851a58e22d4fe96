/*
 * A clickable coin that stays kinematic until clicked and then falls under physics. It reports
 * clicks, selection and collisions through static callbacks, and ResetCoin puts it back at the
 * local position captured in Awake.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class CoinObject : MonoBehaviour
{
    public static Action<GameObject> OnCoinClick;
    private Vector3 m_startPosition;
    private Rigidbody2D m_rigidbody;
    public bool interactable;
    public static Action onSelect;
    public static Action onCollision;

    private void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody2D>();
        // This position is captured once, so ResetCoin always returns the coin to where it sat
        // when it woke.
        m_startPosition = transform.localPosition;
    }

    public void ResetCoin()
    {
        transform.localPosition = m_startPosition;
        GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 1);
        m_rigidbody.isKinematic = true;
    }

    public void Stop()
    {
        m_rigidbody.velocity = Vector2.zero;
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (onCollision != null)
        {
            onCollision();
        }
    }

    public void OnClick()
    {
        if (!interactable)
        {
            return;
        }
        if (OnCoinClick != null)
        {
            OnCoinClick(gameObject);
        }
        // Turning off kinematic mode hands the coin to gravity; while interactable is false, the
        // click is ignored entirely.
        m_rigidbody.isKinematic = false;
        if (onSelect != null)
        {
            onSelect();
        }
    }
}
