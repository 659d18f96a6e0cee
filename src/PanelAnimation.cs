using UnityEngine;

/// <summary>
/// Holds separate background and foreground settings so one asset can drive both layers of a panel;
/// each channel is switched on by its own Enable flag.
/// </summary>
public class PanelAnimation : ScriptableObject
{
    /// <summary>
    /// Background animation parameters.
    /// </summary>
    public PanelAnimationParameters Background;

    /// <summary>
    /// foreground animation parameters.
    /// </summary>
    public PanelAnimationParameters Foreground;
}

/// <summary>
/// Animation parameters a panel.
/// </summary>
[System.Serializable]
public class PanelAnimationParameters
{
    /// <summary>
    /// Color Enable
    /// </summary>
    public bool EnableColor;

    /// <summary>
    /// Color Start Color.
    /// </summary>
    public Color ColorFrom = new Color(1, 1, 1, 1);

    /// <summary>
    /// Color End Color.
    /// </summary>
    public Color ColorTo = new Color(1, 1, 1, 1);

    /// <summary>
    /// Color Time to complete animation.
    /// </summary>
    public float ColorTime;

    /// <summary>
    /// Color Delay before starting animation.
    /// </summary>
    public float ColorDelay;

    /// <summary>
    /// Color iTween Ease Type Enum.
    /// </summary>
    public iTween.EaseType ColorEaseType = iTween.EaseType.linear;

    /// <summary>
    /// Color Ignore Time Scale flag.
    /// </summary>
    public bool ColorIgnoreTimeScale;

    /// <summary>
    /// Color Recursively flag.
    /// </summary>
    public bool ColorRecursively;

    /// <summary>
    /// Move Enable
    /// </summary>
    public bool EnableMove;

    /// <summary>
    /// Move.
    /// </summary>
    public Vector3 MoveFrom;

    /// <summary>
    /// Move End.
    /// </summary>
    public Vector3 MoveTo;

    /// <summary>
    /// Move Time to complete animation.
    /// </summary>
    public float MoveTime;

    /// <summary>
    /// Move Delay before starting animation.
    /// </summary>
    public float MoveDelay;

    /// <summary>
    /// Move iTween Ease Type Enum.
    /// </summary>
    public iTween.EaseType MoveEaseType = iTween.EaseType.linear;

    /// <summary>
    /// Move Ignore Time Scale flag.
    /// </summary>
    public bool MoveIgnoreTimeScale;

    /// <summary>
    /// Scale Enable
    /// </summary>
    public bool EnableScale;

    /// <summary>
    /// Scale.
    /// </summary>
    public Vector3 ScaleFrom;

    /// <summary>
    /// Scale End.
    /// </summary>
    public Vector3 ScaleTo;

    /// <summary>
    /// Scale Time to complete animation.
    /// </summary>
    public float ScaleTime;

    /// <summary>
    /// Scale Delay before starting animation.
    /// </summary>
    public float ScaleDelay;

    /// <summary>
    /// Scale iTween Ease Type Enum.
    /// </summary>
    public iTween.EaseType ScaleEaseType = iTween.EaseType.linear;

    /// <summary>
    /// Scale Ignore Time Scale flag.
    /// </summary>
    public bool ScaleIgnoreTimeScale;

    /// <summary>
    /// Rotation Enable
    /// </summary>
    public bool EnableRotation;

    /// <summary>
    /// Rotation.
    /// </summary>
    public Vector3 RotationAmount;

    /// <summary>
    /// Rotation Time to complete animation.
    /// </summary>
    public float RotationTime;

    /// <summary>
    /// Rotation Delay before starting animation.
    /// </summary>
    public float RotationDelay;

    /// <summary>
    /// Rotation iTween Ease Type Enum.
    /// </summary>
    public iTween.EaseType RotationEaseType = iTween.EaseType.linear;

    /// <summary>
    /// Rotation Ignore Time Scale flag.
    /// </summary>
    public bool RotationIgnoreTimeScale;
}
