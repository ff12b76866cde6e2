/*
 * Holds inspector-assigned lists of UI Images and Texts, grouped by the role each plays in a level
 * group's palette. The SetupColors and SetupInvertedColors methods paint every non-null entry with
 * the matching LevelGroup colour. The normal and inverted passes touch different lists, so a
 * component that uses both palettes must call both methods. The list overloads apply the same
 * button colours to lists the caller supplies instead of to these fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorMonoBehaviour : MonoBehaviour
{
    /// <summary>
    /// Each Image list receives one LevelGroup colour in SetupColors. Every list must be non-null,
    /// because each loop reads Count without a null check.
    /// </summary>
    public List <Image> MainColorElements;
    public List <Image> BrightnessElements;
    public List <Image> ShadowStripeElements;
    public List <Image> DarkBackgroundElements;
    public List <Image> ButtonVolumeElements;
    public List <Image> ButtonSurfaceElements;
    public List <Image> ButtonIconElements;
    public List <Image> ButtonLevelBackgroundElements;
    public List <Image> PieceEmptySpacesElements;
    public List <Image> PieceCloudSurfaceColorElements;
    public List <Image> PieceStoneSurfaceColorElements;
    public List <Image> SwapButtonSurfaceColorElements;
    public List <Image> PieceDotsColorElements;

    /// <summary>
    /// Text lists mostly reuse the Image colour of the same role. For example,
    /// BrightnessTextElements gets BrightnessColor, and DarkBackgroundTextElements gets
    /// DarkBackgroundColor.
    /// </summary>
    public List <Text> MainColorTextElements;
    public List <Text> PieceCloudTextElements;
    public List <Text> BrightnessTextElements;
    public List <Text> ButtonSurfaceTextElements;
    public List <Text> ButtonIconTextElements;
    public List <Text> DarkBackgroundTextElements;
    public List <Text> ExtraTextColorElements;
    public List <Text> SwapButtonTextColorElements;

    /// <summary>
    /// These lists are used only by SetupInvertedColors, where the button surface and icon colours
    /// trade places.
    /// </summary>
    public List <Image> InvertedButtonSurfaceElements;
    public List <Image> InvertedButtonBackgroundElements;
    public List <Text> InvertedButtonIconTextElements;

    /// <summary>
    /// Walks each field list in turn and sets the colour of every live entry. If one Image appears
    /// in two lists, the later loop wins: an entry in both MainColorElements and
    /// PieceDotsColorElements ends with PieceDotsColor.
    /// </summary>
    public void SetupColors (LevelGroup levelGroup)
    {
        // A missing level group leaves every colour unchanged instead of throwing partway through
        // the lists.
        if (levelGroup == null) 
        {
            return;
        }

        for (int i = 0; i < MainColorElements.Count; i++) 
        {
            // Empty inspector slots and destroyed objects compare equal to null under Unity's
            // overloaded ==, so they are skipped rather than throwing.
            if (MainColorElements [i] == null) 
            {
                continue;
            }
            MainColorElements [i].color = levelGroup.MainColor;
        }

        for (int i = 0; i < BrightnessElements.Count; i++) 
        {
            if (BrightnessElements [i] == null) 
            {
                continue;
            }
            BrightnessElements [i].color = levelGroup.BrightnessColor;
        }

        for (int i = 0; i < ShadowStripeElements.Count; i++) 
        {
            if (ShadowStripeElements [i] == null) 
            {
                continue;
            }
            ShadowStripeElements [i].color = levelGroup.ShadowStripeColor;
        }

        for (int i = 0; i < DarkBackgroundElements.Count; i++) 
        {
            if (DarkBackgroundElements [i] == null) 
            {
                continue;
            }
            DarkBackgroundElements [i].color = levelGroup.DarkBackgroundColor;
        }

        for (int i = 0; i < ButtonVolumeElements.Count; i++) 
        {
            if (ButtonVolumeElements [i] == null) 
            {
                continue;
            }
            ButtonVolumeElements [i].color = levelGroup.ButtonVolumeColor;
        }

        for (int i = 0; i < ButtonSurfaceElements.Count; i++) 
        {
            if (ButtonSurfaceElements [i] == null) 
            {
                continue;
            }
            ButtonSurfaceElements [i].color = levelGroup.ButtonSurfaceColor;
        }

        for (int i = 0; i < ButtonIconElements.Count; i++) 
        {
            if (ButtonIconElements [i] == null) 
            {
                continue;
            }
            ButtonIconElements [i].color = levelGroup.ButtonIconColor;
        }

        for (int i = 0; i < ButtonLevelBackgroundElements.Count; i++) 
        {
            if (ButtonLevelBackgroundElements [i] == null) 
            {
                continue;
            }
            ButtonLevelBackgroundElements [i].color = levelGroup.ButtonLevelBackgroundColor;
        }

        for (int i = 0; i < PieceEmptySpacesElements.Count; i++) 
        {
            if (PieceEmptySpacesElements [i] == null) 
            {
                continue;
            }
            PieceEmptySpacesElements [i].color = levelGroup.PieceEmptySpacesColor;
        }

        for (int i = 0; i < PieceDotsColorElements.Count; i++) 
        {
            if (PieceDotsColorElements [i] == null) 
            {
                continue;
            }
            PieceDotsColorElements [i].color = levelGroup.PieceDotsColor;
        }

        for (int i = 0; i < PieceCloudTextElements.Count; i++) 
        {
            if (PieceCloudTextElements [i] == null) 
            {
                continue;
            }
            PieceCloudTextElements [i].color = levelGroup.PieceCloudTextColor;
        }

        // Brightness text shares the Image brightness colour; LevelGroup has no separate text
        // colour for this role.
        for (int i = 0; i < BrightnessTextElements.Count; i++) 
        {
            if (BrightnessTextElements [i] == null) 
            {
                continue;
            }
            BrightnessTextElements [i].color = levelGroup.BrightnessColor;
        }

        for (int i = 0; i < ButtonSurfaceTextElements.Count; i++) 
        {
            if (ButtonSurfaceTextElements [i] == null) 
            {
                continue;
            }
            ButtonSurfaceTextElements [i].color = levelGroup.ButtonSurfaceColor;
        }

        for (int i = 0; i < ButtonIconTextElements.Count; i++) 
        {
            if (ButtonIconTextElements [i] == null) 
            {
                continue;
            }
            ButtonIconTextElements [i].color = levelGroup.ButtonIconColor;
        }

        for (int i = 0; i < DarkBackgroundTextElements.Count; i++) 
        {
            if (DarkBackgroundTextElements [i] == null) 
            {
                continue;
            }
            DarkBackgroundTextElements [i].color = levelGroup.DarkBackgroundColor;
        }

        for (int i = 0; i < ExtraTextColorElements.Count; i++) 
        {
            if (ExtraTextColorElements [i] == null) 
            {
                continue;
            }
            ExtraTextColorElements [i].color = levelGroup.ExtraTextColor;
        }

        for (int i = 0; i < PieceCloudSurfaceColorElements.Count; i++) 
        {
            if (PieceCloudSurfaceColorElements [i] == null) 
            {
                continue;
            }
            PieceCloudSurfaceColorElements [i].color = levelGroup.PieceCloudSurfaceColor;
        }

        for (int i = 0; i < PieceStoneSurfaceColorElements.Count; i++) 
        {
            if (PieceStoneSurfaceColorElements [i] == null) 
            {
                continue;
            }
            PieceStoneSurfaceColorElements [i].color = levelGroup.PieceStoneSurfaceColor;
        }

        // Main-colour texts are painted last, after all Image lists and the other text lists.
        for (int i = 0; i < MainColorTextElements.Count; i++) 
        {
            if (MainColorTextElements [i] == null) 
            {
                continue;
            }
            MainColorTextElements [i].color = levelGroup.MainColor;
        }
    }

    /// <summary>
    /// Applies the normal button palette to lists the caller supplies: surfaces get
    /// ButtonSurfaceColor, volumes get ButtonVolumeColor, and texts get ButtonIconColor. There is
    /// no early return, so levelGroup must be non-null whenever any list holds a live entry.
    /// </summary>
    public void SetupColors (List <Image> volumes, List <Image> surfaces, List <Text> texts, LevelGroup levelGroup)
    {
        for (int i = 0; i < surfaces.Count; i++) 
        {
            if (surfaces [i] == null) 
            {
                continue;
            }
            surfaces [i].color = levelGroup.ButtonSurfaceColor;
        }

        for (int i = 0; i < volumes.Count; i++) 
        {
            if (volumes [i] == null) 
            {
                continue;
            }
            volumes [i].color = levelGroup.ButtonVolumeColor;
        }

        for (int i = 0; i < texts.Count; i++) 
        {
            if (texts [i] == null) 
            {
                continue;
            }
            texts [i].color = levelGroup.ButtonIconColor;
        }
    }

    /// <summary>
    /// Paints the inverted and swap-button lists. Unlike SetupColors it has no null guard, so
    /// levelGroup must be set.
    /// </summary>
    public void SetupInvertedColors (LevelGroup levelGroup)
    {
        for (int i = 0; i < InvertedButtonSurfaceElements.Count; i++) 
        {
            if (InvertedButtonSurfaceElements [i] == null) 
            {
                continue;
            }
            // The inversion swaps roles: surfaces take the icon colour here, and icon texts take
            // the surface colour further down.
            InvertedButtonSurfaceElements [i].color = levelGroup.ButtonIconColor;
        }

        for (int i = 0; i < SwapButtonSurfaceColorElements.Count; i++) 
        {
            if (SwapButtonSurfaceColorElements [i] == null) 
            {
                continue;
            }
            SwapButtonSurfaceColorElements [i].color = levelGroup.SwapButtonSurface;
        }

        for (int i = 0; i < InvertedButtonBackgroundElements.Count; i++) 
        {
            if (InvertedButtonBackgroundElements [i] == null) 
            {
                continue;
            }
            InvertedButtonBackgroundElements [i].color = levelGroup.ButtonLevelBackgroundColor;
        }

        for (int i = 0; i < InvertedButtonIconTextElements.Count; i++) 
        {
            if (InvertedButtonIconTextElements [i] == null) 
            {
                continue;
            }
            InvertedButtonIconTextElements [i].color = levelGroup.ButtonSurfaceColor;
        }

        for (int i = 0; i < SwapButtonTextColorElements.Count; i++) 
        {
            if (SwapButtonTextColorElements [i] == null) 
            {
                continue;
            }
            SwapButtonTextColorElements [i].color = levelGroup.SwapButtonTextColor;
        }
    }

    /// <summary>
    /// Inverted palette for caller-supplied lists. It uses the swap-button colours and the level
    /// background, not the surface and icon swap that the field-based SetupInvertedColors applies.
    /// </summary>
    public void SetupInvertedColors (List <Image> volumes, List <Image> surfaces, List <Text> texts, LevelGroup levelGroup)
    {
        for (int i = 0; i < surfaces.Count; i++) 
        {
            if (surfaces [i] == null) 
            {
                continue;
            }
            surfaces [i].color = levelGroup.SwapButtonSurface;
        }

        for (int i = 0; i < volumes.Count; i++) 
        {
            if (volumes [i] == null) 
            {
                continue;
            }
            volumes [i].color = levelGroup.ButtonLevelBackgroundColor;
        }

        for (int i = 0; i < texts.Count; i++) 
        {
            if (texts [i] == null) 
            {
                continue;
            }
            texts [i].color = levelGroup.SwapButtonTextColor;
        }
    }
}
