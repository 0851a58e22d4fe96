/*
 * Publishes the last awakened instance's sprite list through a static field, in edit mode too.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LinesTexturesCache : MonoBehaviour {

    public static LinesTexturesCache current;
    public List<Sprite> cache = new List<Sprite>();

    void Awake()
    {
        current = this;
    }
}
