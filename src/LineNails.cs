/*
 * At Start, builds a horizontal row of m_Count nail children under this transform. Each nail is a
 * NailHandler rotated 45 degrees and handed this object's on and off sprites.
 */
using UnityEngine;

public class LineNails : MonoBehaviour {
    [SerializeField]
    public Sprite m_NailOn;
    [SerializeField]
    public Sprite m_NailOff;
    [SerializeField]
    float m_Offset = 64f;

    [SerializeField]
    float m_Count = 10f;

    void Start()
    {
        Create();
    }

    void Create()
    {
        // Only the NailHandler components are destroyed here, not their GameObjects.
        NailHandler[] components = transform.GetComponentsInChildren<NailHandler>();
        for (int i = components.Length - 1; i >= 0 ; i--)
        {
            Destroy(components[i]);
        }

        Vector3 pos = new Vector3(-m_Offset * m_Count /4, 0, 0);

        for (int id = 0; id < m_Count; id++) 
        {
            GameObject nailParent = new GameObject(gameObject.name + "_nail_" + id);
            nailParent.AddComponent<NailHandler>();
            // DialogCoinGame.current must exist by Start, because every nail copies its layer.
            nailParent.layer = DialogCoinGame.current.gameObject.layer;
            nailParent.transform.SetParent(transform);
            nailParent.transform.localScale = Vector3.one;
            nailParent.transform.Rotate(0f, 0f, 45f);
      
            float nailPosX = pos.x + id * m_Offset;
            // The start offset is applied twice. With the defaults, pos.x is -160, so x = -320 +
            // id * 64: the first nail sits at -320 and the tenth at 256.
            nailParent.transform.localPosition = pos + new Vector3(nailPosX, 0, 0);
            NailHandler nailObject = nailParent.GetComponent<NailHandler>();
            nailObject.m_NailOn = m_NailOn;
            nailObject.m_NailOff = m_NailOff;
        }
    }
}
