/*
 * Holds the anticipation settings of a spin. The JSON constructor overrides the defaults only for
 * keys present in the object. Timings given in milliseconds are scaled to seconds, while speed,
 * pixel offsets, counts and flags are taken as they are.
 */
using UnityEngine;

public class SpinAnticipation
{
    public float reelSpeed = 16f;
    public float addTimeRotation = 2f;

    public float bounceDuration = 0.2f;
    public float bounceImpositionPxl = 20f;

    /// <summary>
    /// Both arrays start empty, so without their keys no symbol or reel is listed.
    /// </summary>
    public int[] anticipationSymbols = new int[0];
    public int symbolsCount = 2;

    public bool activateSymbols = true;

    public int[] anticipationReels = new int[0];

    public SpinAnticipation()
    {

    }

    public SpinAnticipation(JSON json)
    {
        if (json.fields.ContainsKey("reelSpeed"))
        {
            reelSpeed = json.ToFloat("reelSpeed");
        }
        if (json.fields.ContainsKey("addTimeRotation"))
        {
            // Read as whole milliseconds and scaled, so 1500 becomes 1.5 seconds.
            addTimeRotation = json.ToInt("addTimeRotation") * 0.001f;
        }
        if (json.fields.ContainsKey("bounceDuration"))
        {
            bounceDuration = json.ToInt("bounceDuration") * 0.001f;
        }
        if (json.fields.ContainsKey("bounceImpositionPxl"))
        {
            bounceImpositionPxl = json.ToFloat("bounceImpositionPxl");
        }
        if (json.fields.ContainsKey("anticipationSymbols"))
        {
            anticipationSymbols = json.ToArray<int>("anticipationSymbols");
        }
        if (json.fields.ContainsKey("symbolsCount"))
        {
            symbolsCount = json.ToInt("symbolsCount");
        }
        if (json.fields.ContainsKey("activateSymbols"))
        {
            activateSymbols = json.ToBoolean("activateSymbols");
        }
        if (json.fields.ContainsKey("anticipationReels"))
        {
            anticipationReels = json.ToArray<int>("anticipationReels");
        }
    }
}
