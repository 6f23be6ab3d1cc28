/*
 * Exposes a plain DesignChange event for implementers to raise.
 */
using System;

namespace Janus.Windows.Common
{
    public interface INotifyDesignChange
    {
        event System.EventHandler DesignChange;
    }
}
