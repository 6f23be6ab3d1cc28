/*
 * Drop-down animation choices; Default is zero, distinct from None and System.
 */
namespace Janus.Windows.UI
{
    using System;

    public enum DropDownAnimation
    {
        Default,
        None,
        Unfold,
        Slide,
        Fade,
        Random,
        System
    }
}
