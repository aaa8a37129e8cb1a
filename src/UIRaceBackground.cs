using Managers;
using Modules;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints the race background image to match the current bike color. The tint is applied once at
/// Start and again on each canvas refresh in which the bike color has changed since the last apply.
/// The last applied color is cached so that refreshes with no change skip the work.
/// </summary>
public class UIRaceBackground : MonoBehaviour
{
    [SerializeField] RawImage background;

    UIGlobals.BikeColors previousBikeColor;
    Color tintBackground;

    void OnEnable()
    { CanvasManager.OnCanvasRefresh += OnCanvasRefresh; }

    void OnDisable()
    { CanvasManager.OnCanvasRefresh -= OnCanvasRefresh; }

    void Start()
    {
        // Default tint, kept when the current bike color matches none of the switch cases below.
        tintBackground = UIGlobals.UIColor32.LagendaOrangeBg;
        SetBackgroundColors();
    }

    /// <summary>
    /// Refresh canvas components.
    /// </summary>
    void OnCanvasRefresh()
    {
        // previousBikeColor is only updated inside SetBackgroundColors, so this recolors only on a
        // real change of bike color.
        if (previousBikeColor != Module.Stages.Data.CurrentBikeColor)
        { SetBackgroundColors(); }
    }

    /// <summary>
    /// Alter background tints based on color theme.
    /// </summary>
    void SetBackgroundColors()
    {
        switch (Module.Stages.Data.CurrentBikeColor)
        {
            case (UIGlobals.BikeColors.Lagenda_Orange):
                tintBackground = UIGlobals.UIColor32.LagendaOrangeBg;
                break;
            case (UIGlobals.BikeColors.Lagenda_Red):
                tintBackground = UIGlobals.UIColor32.LagendaRedBg;
                break;
            case (UIGlobals.BikeColors.Lagenda_White):
                tintBackground = UIGlobals.UIColor32.LagendaWhiteBg;
                break;
            case (UIGlobals.BikeColors.Lagenda_ZR):
                tintBackground = UIGlobals.UIColor32.LagendaBlueBg;
                break;
            case (UIGlobals.BikeColors.LC135_Black):
                tintBackground = UIGlobals.UIColor32.LC135BlackBg;
                break;
            case (UIGlobals.BikeColors.LC135_Blue):
                tintBackground = UIGlobals.UIColor32.LC135BlueBg;
                break;
            case (UIGlobals.BikeColors.LC135_Orange):
                tintBackground = UIGlobals.UIColor32.LC135OrangeBg;
                break;
            case (UIGlobals.BikeColors.Petronas):
                tintBackground = UIGlobals.UIColor32.ObrinorBg;
                break;
        }

        background.color = tintBackground;
        // Cached after the apply so the next refresh compares against the color actually shown. An
        // unlisted color is still cached here while the earlier tint stays on screen.
        previousBikeColor = Module.Stages.Data.CurrentBikeColor;
    }
}
