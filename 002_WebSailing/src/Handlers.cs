using CefSharp;
using CefSharp.WinForms;
using System.Collections.Generic;
using System.Windows.Forms;
using WSPlugin;

namespace WebSailing
{
    /// <summary>
    /// キー入力をタブのKeyDown/KeyUpに渡す
    /// </summary>
    public class KeyBoadHandler : IKeyboardHandler
    {
        public BrowserTab Tab;

        public KeyBoadHandler(BrowserTab tab)
        {
            Tab = tab;
        }

        public bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            bool handled = false;
            if (type == KeyType.RawKeyDown)
            {
                Tab.OfKeyDown((Keys)windowsKeyCode, (KeyEventFlags)modifiers, out handled);
            }
            else if (type == KeyType.KeyUp)
            {
                Tab.OfKeyUp((Keys)windowsKeyCode, (KeyEventFlags)modifiers, out handled);
            }
            return handled;
        }
    }

    public class DisplayHandler : IDisplayHandler
    {
        public BrowserTab Tab;

        public DisplayHandler(BrowserTab tab)
        {
            Tab = tab;
        }

        public void OnFaviconUrlChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IList<string> urls)
        {
            Tab.OnFaviconChange(urls);
        }

        public void OnFullscreenModeChange(IWebBrowser chromiumWebBrowser, IBrowser browser, bool fullscreen)
        {
            Tab.FullScreen(fullscreen);
        }
    }

    /// <summary>
    /// alertとconfirmをInvokeFormの上に表示する
    /// </summary>
    public class JSDialogHandler : IJsDialogHandler
    {
        public Form InvokeForm;

        public bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage)
        {
            if (dialogType == CefJsDialogType.Prompt)
            {
                return false;
            }
            InvokeForm.Invoke(new MethodInvoker(() =>
            {
                var buttons = dialogType == CefJsDialogType.Confirm ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
                callback.Continue(MessageBox.Show(InvokeForm, messageText, originUrl, buttons) == DialogResult.OK, "");
            }));
            return true;
        }
    }

    public class FindHandler : IFindHandler
    {
        public void OnFindResult(IWebBrowser chromiumWebBrowser, IBrowser browser, int identifier, int count, Rect selectionRect, int activeMatchOrdinal, bool finalUpdate)
        {
        }
    }

    public class LoadHandler : ILoadHandler
    {
        public BrowserTab Tab;

        public LoadHandler(BrowserTab tab)
        {
            Tab = tab;
        }

        public void OnFrameLoadStart(IWebBrowser chromiumWebBrowser, FrameLoadStartEventArgs frameLoadStartArgs)
        {
            Tab.LoadingUrl = frameLoadStartArgs.Url;
        }
    }

    public class ForcusHandler : IFocusHandler
    {
        public BrowserTab Tab;

        public ForcusHandler(BrowserTab tab)
        {
            Tab = tab;
        }

        public void OnGotFocus(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }
    }

    public class RenderProcessMessageHandler : IRenderProcessMessageHandler
    {
        public BrowserTab Tab;

        public RenderProcessMessageHandler(BrowserTab tab)
        {
            Tab = tab;
        }

        public void OnContextCreated(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
        {
        }
    }

    /// <summary>
    /// ページのスクリプトに公開するオブジェクト(websailing)
    /// </summary>
    public class WebSailingJSClass
    {
        public ChromiumWebBrowser Browser;
        public BrowserTab Tab;

        public WebSailingJSClass(ChromiumWebBrowser browser, BrowserTab tab)
        {
            Browser = browser;
            Tab = tab;
        }
    }

    /// <summary>
    /// ページのスクリプトに公開するオブジェクト(rpManager)
    /// </summary>
    public class RPManager
    {
        public BrowserTab Tab;

        public RPManager(BrowserTab tab)
        {
            Tab = tab;
        }
    }
}
