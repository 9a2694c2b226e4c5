using System;
using UnityEngine;

/// <summary>
/// One row of SeasonController's seasonDataArray: the colours and brick texture of a season.
/// </summary>
[Serializable]
public class SeasonData
{
    public Season season;
    public Color bgColor;
    public Color cloudColor;
    public Texture brickTexture;
}
