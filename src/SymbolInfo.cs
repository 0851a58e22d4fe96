/*
 * Serializable description of one reel symbol: its id and type, its normal sprite, and its active
 * look as a sprite, frame settings, duration, or a prefab with scale and offset.
 */
using UnityEngine;

[System.Serializable]
public class SymbolInfo
{
    public int id;
    public ESymbolType symbolType;

    [Header("Normal")]
    public Sprite normalSprite;

    [Header("Active")]
    public Sprite activeSprite;
    public int activeFrameId;
    public EAnimationType activeAnimationType;
    public EAnimationType activeFrameType = EAnimationType.frame1;
    public float activeTime = 2f;
    public bool useActiveFrame = true;

    [Header("Active Animation")]
    public GameObject activePrefab;
    public Vector2 activePrefabScale;
    public Vector2 activePrefabPivot;
}
