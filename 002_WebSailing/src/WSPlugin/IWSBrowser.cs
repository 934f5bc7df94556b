/*
 * Defines a tab as a plugin sees it: key, address and title events, its title, and the window
 * hosting it. The window interface itself exposes no members.
 */
using System;

namespace WSPlugin
{
    /// <summary>
    /// プラグインから見たタブ
    /// </summary>
    public interface IWSBrowser
    {
        event WSKeyEventHandler KeyDown;
        event WSKeyEventHandler KeyUp;
        event EventHandler AddressChanged;
        event EventHandler TitleChanged;
        string Title { get; }
        IWSPluginHost Host { get; }
    }

    /// <summary>
    /// プラグインから見たウィンドウ
    /// </summary>
    public interface IWSPluginHost
    {
    }
}
