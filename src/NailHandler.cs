/*
 * A nail that toggles between on and off at random intervals of 0.5 to 2 seconds. It shows the
 * matching sprite and enables its 24 by 24 collider only while on.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UI2DSprite))]
[RequireComponent(typeof(BoxCollider2D))]
public class NailHandler : MonoBehaviour {
    [SerializeField]
    public Sprite m_NailOn;
    [SerializeField]
    public Sprite m_NailOff;

    UI2DSprite m_image;
    BoxCollider2D m_collider;

    /// <summary>
    /// Nails start off, so coins pass through them until the first toggle.
    /// </summary>
    bool is_Nail_off = true;
    void Awake()
    {
        m_image = GetComponent<UI2DSprite>();
        m_image.depth = 1;
        m_collider = GetComponent<BoxCollider2D>();
        UpdateView();
        StartCoroutine(Handle());
        m_image.width = 24;
        m_image.height = 24;
        m_collider.size = new Vector2(24,24);

    }

    void Start()
    {
        // The view is refreshed again here because LineNails assigns the sprites after
        // AddComponent has already run Awake.
        UpdateView();
    }

    IEnumerator Handle()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(0.5f, 2f));
            is_Nail_off = !is_Nail_off;
            UpdateView();
        }
    }

    void UpdateView()
    {
        m_image.sprite2D = !is_Nail_off ? m_NailOn : m_NailOff;
        m_collider.enabled = !is_Nail_off;
    }
}
