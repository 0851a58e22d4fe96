/// <summary>
/// ONCE = 0 is the default for an unset field.
/// </summary>
public enum VideoPlayMode
{
    ONCE = 0,
    LOOP
}

/// <summary>
/// TEXTURE = 0 is the default for an unset field.
/// </summary>
public enum VideoShaderMode
{
    TEXTURE = 0,
    TRANSPARENT,
    ADDATIVE
}
