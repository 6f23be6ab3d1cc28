/*
 * Draws themed Windows parts with one shared static VisualStyleRenderer: push buttons, check
 * boxes, combo drop-down buttons, scroll bar arrows, thumbs and tracks, and spin buttons. Every
 * Draw method except DrawCheck, which forwards to DrawCheckBox, picks a VisualStyleElement from
 * its state flags and calls SetElement. It draws the element's background only when SetElement
 * returns true. The bool result tells the caller whether anything was painted, so false leaves
 * fallback drawing to the caller. SetElement first checks that visual styles are active and that
 * the theme defines the element. It then creates the renderer once and retargets it on later
 * calls, so the renderer always holds whichever element the latest successful SetElement chose.
 */
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.GridEX.Internal
{
    internal class JNSFC
    {
        /// <summary>
        /// Stays null until the first successful SetElement; after that the same instance is
        /// retargeted and never replaced.
        /// </summary>
        static internal VisualStyleRenderer renderer;

        /// <summary>
        /// When it returns false the renderer is left untouched and may still hold an older
        /// element, so callers draw only after a true result.
        /// </summary>
        internal static bool SetElement(VisualStyleElement element)
        {
            if (!IsVisualStyleEnabled())
            {
                return false;
            }
            // The active theme may lack a given part or state, and a renderer must not be built or
            // retargeted for one it does not define.
            if (!VisualStyleRenderer.IsElementDefined(element))
            {
                return false;
            }
            if (renderer == null)
            {
                renderer = new VisualStyleRenderer(element);
            }
            else
            {
                // Reusing the instance through SetParameters avoids building a new renderer for
                // every drawn part.
                renderer.SetParameters(element);
            }
            return true;
        }

        /// <summary>
        /// Returns true only when the user has styles on, the OS supports them, the application's
        /// VisualStyleState includes the client area, and VisualStyleRenderer.IsSupported holds;
        /// any exception gives false.
        /// </summary>
        public static bool IsVisualStyleEnabled()
        {
            try
            {
                bool enabled = VisualStyleInformation.IsEnabledByUser && VisualStyleInformation.IsSupportedByOS;
                // Only ClientAndNonClientAreasEnabled and ClientAreaEnabled pass; for example,
                // NonClientAreaEnabled or NoneEnabled makes the result false.
                enabled = enabled && (System.Windows.Forms.Application.VisualStyleState == System.Windows.Forms.VisualStyles.VisualStyleState.ClientAndNonClientAreasEnabled || System.Windows.Forms.Application.VisualStyleState == System.Windows.Forms.VisualStyles.VisualStyleState.ClientAreaEnabled);
                if (enabled)
                {
                    return VisualStyleRenderer.IsSupported;
                }
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// Priority runs disabled, then pressed, then hot, then normal; for example, disabled and
        /// pressed together give Disabled. Unlike the other Draw methods here, exceptions are
        /// caught and reported as false.
        /// </summary>
        public static bool DrawPushButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
        {
            try
            {
                VisualStyleElement element = VisualStyleElement.Button.PushButton.Normal;
                if (disabled)
                {
                    element = VisualStyleElement.Button.PushButton.Disabled;
                }
                else if (pressed)
                {
                    element = VisualStyleElement.Button.PushButton.Pressed;
                }
                else if (hot)
                {
                    element = VisualStyleElement.Button.PushButton.Hot;
                }
                if (SetElement(element))
                {
                    renderer.DrawBackground(graphics, bounds);
                    return true;
                }
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// Mixed wins over isChecked, and within each group the order is not enabled, then pressed,
        /// then hot, then normal. For example, mixed, checked and hot while enabled gives MixedHot.
        /// Note that this method takes an enabled flag, whereas the push button and scroll methods
        /// take a disabled flag.
        /// </summary>
        public static bool DrawCheckBox(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool mixed, bool isChecked, bool enabled)
        {
            VisualStyleElement element;
            if (mixed)
            {
                if (!enabled)
                {
                    element = VisualStyleElement.Button.CheckBox.MixedDisabled;
                }
                else if (pressed)
                {
                    element = VisualStyleElement.Button.CheckBox.MixedPressed;
                }
                else if (hot)
                {
                    element = VisualStyleElement.Button.CheckBox.MixedHot;
                }
                else
                {
                    element = VisualStyleElement.Button.CheckBox.MixedNormal;
                }
            }
            else if (isChecked)
            {
                if (!enabled)
                {
                    element = VisualStyleElement.Button.CheckBox.CheckedDisabled;
                }
                else if (pressed)
                {
                    element = VisualStyleElement.Button.CheckBox.CheckedPressed;
                }
                else if (hot)
                {
                    element = VisualStyleElement.Button.CheckBox.CheckedHot;
                }
                else
                {
                    element = VisualStyleElement.Button.CheckBox.CheckedNormal;
                }
            }
            else
            {
                if (!enabled)
                {
                    element = VisualStyleElement.Button.CheckBox.UncheckedDisabled;
                }
                else if (pressed)
                {
                    element = VisualStyleElement.Button.CheckBox.UncheckedPressed;
                }
                else if (hot)
                {
                    element = VisualStyleElement.Button.CheckBox.UncheckedHot;
                }
                else
                {
                    element = VisualStyleElement.Button.CheckBox.UncheckedNormal;
                }
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same result as DrawCheckBox with identical arguments.
        /// </summary>
        public static bool DrawCheck(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool mixed, bool isChecked, bool enabled)
        {
            return DrawCheckBox(graphics, bounds, hot, pressed, mixed, isChecked, enabled);
        }

        /// <summary>
        /// The order is not enabled, then pressed, then hot; with all three flags false except
        /// enabled, Normal is drawn.
        /// </summary>
        public static bool DrawComboDropDownButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool enabled)
        {
            VisualStyleElement element;
            if (!enabled)
            {
                element = VisualStyleElement.ComboBox.DropDownButton.Disabled;
            }
            else if (pressed)
            {
                element = VisualStyleElement.ComboBox.DropDownButton.Pressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.ComboBox.DropDownButton.Hot;
            }
            else
            {
                element = VisualStyleElement.ComboBox.DropDownButton.Normal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This takes a disabled flag, and the same disabled, pressed, hot, normal order is
        /// repeated by the other arrow and track methods below.
        /// </summary>
        public static bool DrawScrollUpArrow(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
        {
            VisualStyleElement element;
            if (disabled)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.UpDisabled;
            }
            else if (pressed)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.UpPressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.UpHot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.UpNormal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        public static bool DrawScrollDownArrow(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
        {
            VisualStyleElement element;
            if (disabled)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.DownDisabled;
            }
            else if (pressed)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.DownPressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.DownHot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.DownNormal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Thumbs have no disabled state, so only pressed, then hot, then normal are chosen.
        /// </summary>
        public static bool DrawVerticalThumb(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed)
        {
            VisualStyleElement element;
            if (pressed)
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonVertical.Pressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonVertical.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonVertical.Normal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                // The gripper is drawn over the thumb in the same bounds. If the theme lacks it,
                // the gripper is skipped and the method still returns true because the thumb was
                // drawn.
                if (SetElement(VisualStyleElement.ScrollBar.GripperVertical.Normal))
                {
                    renderer.DrawBackground(graphics, bounds);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The lower vertical track follows the same disabled, pressed, hot, normal order as the
        /// arrow methods.
        /// </summary>
        public static bool DrawLowerVerticalTrack(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
        {
            VisualStyleElement element;
            if (disabled)
            {
                element = VisualStyleElement.ScrollBar.LowerTrackVertical.Disabled;
            }
            else if (pressed)
            {
                element = VisualStyleElement.ScrollBar.LowerTrackVertical.Pressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.ScrollBar.LowerTrackVertical.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.LowerTrackVertical.Normal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The upper track is drawn through the same selection as the lower one, using the
        /// UpperTrackVertical parts.
        /// </summary>
        public static bool DrawUpperVerticalTrack(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
        {
            VisualStyleElement element;
            if (disabled)
            {
                element = VisualStyleElement.ScrollBar.UpperTrackVertical.Disabled;
            }
            else if (pressed)
            {
                element = VisualStyleElement.ScrollBar.UpperTrackVertical.Pressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.ScrollBar.UpperTrackVertical.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.UpperTrackVertical.Normal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The left arrow uses the same flag order as the up and down arrows.
        /// </summary>
        public static bool DrawScrollLeftArrow(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
        {
            VisualStyleElement element;
            if (disabled)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.LeftDisabled;
            }
            else if (pressed)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.LeftPressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.LeftHot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.LeftNormal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The right arrow uses the same flag order as the other arrows.
        /// </summary>
        public static bool DrawScrollRightArrow(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
        {
            VisualStyleElement element;
            if (disabled)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.RightDisabled;
            }
            else if (pressed)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.RightPressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.RightHot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ArrowButton.RightNormal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The horizontal thumb has the same logic as DrawVerticalThumb, with the horizontal thumb
        /// and gripper parts.
        /// </summary>
        public static bool DrawHorizontalThumb(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed)
        {
            VisualStyleElement element;
            if (pressed)
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Pressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Normal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                // The return value depends only on the thumb; a missing horizontal gripper does
                // not turn it false.
                if (SetElement(VisualStyleElement.ScrollBar.GripperHorizontal.Normal))
                {
                    renderer.DrawBackground(graphics, bounds);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The left horizontal track uses the same disabled, pressed, hot, normal order as the
        /// vertical tracks.
        /// </summary>
        public static bool DrawLeftHorizontalTrack(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
        {
            VisualStyleElement element;
            if (disabled)
            {
                element = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Disabled;
            }
            else if (pressed)
            {
                element = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Pressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Normal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The right horizontal track mirrors the left track method with the RightTrackHorizontal
        /// parts.
        /// </summary>
        public static bool DrawRightHorizontalTrack(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
        {
            VisualStyleElement element;
            if (disabled)
            {
                element = VisualStyleElement.ScrollBar.RightTrackHorizontal.Disabled;
            }
            else if (pressed)
            {
                element = VisualStyleElement.ScrollBar.RightTrackHorizontal.Pressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.ScrollBar.RightTrackHorizontal.Hot;
            }
            else
            {
                element = VisualStyleElement.ScrollBar.RightTrackHorizontal.Normal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The order is not enabled, then pressed, then hot, then normal.
        /// </summary>
        public static bool DrawSpinUp(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool enabled)
        {
            // Rectangle is a struct, so only the local copy grows and the caller's bounds are
            // unchanged. For example, a height of 10 is drawn as 11, and DrawSpinDown does not add
            // this pixel.
            bounds.Height += 1;
            VisualStyleElement element;
            if (!enabled)
            {
                element = VisualStyleElement.Spin.Up.Disabled;
            }
            else if (pressed)
            {
                element = VisualStyleElement.Spin.Up.Pressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.Spin.Up.Hot;
            }
            else
            {
                element = VisualStyleElement.Spin.Up.Normal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same selection as DrawSpinUp but with the Down parts, drawn in the bounds exactly as
        /// given.
        /// </summary>
        public static bool DrawSpinDown(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool enabled)
        {
            VisualStyleElement element;
            if (!enabled)
            {
                element = VisualStyleElement.Spin.Down.Disabled;
            }
            else if (pressed)
            {
                element = VisualStyleElement.Spin.Down.Pressed;
            }
            else if (hot)
            {
                element = VisualStyleElement.Spin.Down.Hot;
            }
            else
            {
                element = VisualStyleElement.Spin.Down.Normal;
            }
            if (SetElement(element))
            {
                renderer.DrawBackground(graphics, bounds);
                return true;
            }
            return false;
        }
    }
}
