using CefSharp;

namespace WebSailing
{
    /// <summary>
    /// ページの右クリックメニュー
    /// </summary>
    public class MyCustomMenuHandler : IContextMenuHandler
    {
        public BrowserTab Host;
        public Form1 Form;
        const CefMenuCommand SavePage = CefMenuCommand.CustomFirst;
        const CefMenuCommand OpenLinkInNewTab = CefMenuCommand.CustomFirst + 1;
        const CefMenuCommand MenuItemsFirst = CefMenuCommand.CustomFirst + 2;

        public MyCustomMenuHandler(Form1 form)
        {
            Form = form;
        }

        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            model.Clear();
            model.AddItem(CefMenuCommand.Back, "戻る");
            model.AddItem(CefMenuCommand.Forward, "進む");
            model.AddItem(CefMenuCommand.Reload, "更新");
            model.AddSeparator();
            model.AddItem(SavePage, "ページを保存");
            model.AddItem(CefMenuCommand.Print, "印刷");
            if (!string.IsNullOrEmpty(parameters.LinkUrl))
            {
                model.AddItem(OpenLinkInNewTab, "新しいタブでリンクを開く");
            }
            if (Host.MenuItems.Count > 0)
            {
                model.AddSeparator();
            }
            for (int i = 0; i < Host.MenuItems.Count; i++)
            {
                model.AddItem(MenuItemsFirst + i, Host.MenuItems[i].Text);
            }
        }

        public bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            Form.RunUIThred(() =>
            {
                switch (commandId)
                {
                    case CefMenuCommand.Back:
                        Host.GoBack();
                        break;
                    case CefMenuCommand.Forward:
                        Host.GoForward();
                        break;
                    case CefMenuCommand.Reload:
                        Host.Reload();
                        break;
                    case SavePage:
                        Host.SavePage();
                        break;
                    case CefMenuCommand.Print:
                        Host.Print();
                        break;
                    case OpenLinkInNewTab:
                        Host.OnNewTab(parameters.LinkUrl);
                        break;
                    default:
                        Host.MenuItems[commandId - MenuItemsFirst].PerformClick();
                        break;
                }
            });
            return true;
        }
    }
}
