/*
 * Option enums selecting how a time-of-day sky handles ambient light, reflections, color space and
 * range, fog, sky, mesh, star and cloud quality, and star and moon placement.
 */
using UnityEngine;

public enum TOD_AmbientType
{
    /// <summary>
    /// None is the first member, so an unset field of this type defaults to it.
    /// </summary>
    None,
    Color,
    Gradient,
    Spherical
}

public enum TOD_ReflectionType
{
    None,
    Cubemap
}

public enum TOD_ColorSpaceType
{
    Auto,
    Linear,
    Gamma
}

public enum TOD_ColorRangeType
{
    Auto,
    HDR,
    LDR
}

public enum TOD_ColorOutputType
{
    Raw,
    Dithered
}

public enum TOD_FogType
{
    None,
    Color,
    Directional
}

public enum TOD_SkyQualityType
{
    PerVertex,
    PerPixel
}

public enum TOD_StarsPositionType
{
    Static,
    Rotating
}

public enum TOD_MoonPositionType
{
    OppositeToSun,
    Realistic
}

public enum TOD_MeshQualityType
{
    Low,
    Medium,
    High
}

public enum TOD_StarQualityType
{
    Low,
    Medium,
    High
}

public enum TOD_CloudQualityType
{
    Low,
    Medium,
    High
}
