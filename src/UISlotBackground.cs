/*
 * Draws its sprite five times side by side across the widget's width, each copy one fifth wide and
 * full height, instead of stretching a single image.
 */
using UnityEngine;

public class UISlotBackground : UI2DSprite
{
    /// <summary>
    /// This is left empty so the widget keeps the size set on it rather than snapping to the
    /// sprite's native size.
    /// </summary>
    public override void MakePixelPerfect()
    {
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        float sw = width / 5f;
        var rect = new Rect(-width * 0.5f, -height * 0.5f, width / 5f, height);
        for (int i = 0; i < 5; i++)
        {
            verts.Add(new Vector3(rect.xMin, rect.yMin));
            verts.Add(new Vector3(rect.xMin, rect.yMax));
            verts.Add(new Vector3(rect.xMax, rect.yMax));
            verts.Add(new Vector3(rect.xMax, rect.yMin));
            cols.Add(color);
            cols.Add(color);
            cols.Add(color);
            cols.Add(color);
            uvs.Add(sprite2D.uv[2]);
            uvs.Add(sprite2D.uv[0]);
            uvs.Add(sprite2D.uv[1]);
            uvs.Add(sprite2D.uv[3]);
            rect.x += sw;
        }
    }
}
