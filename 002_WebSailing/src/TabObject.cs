/*
 * Exposes a BrowserTab to AliceScript as an object named browser, with navigation functions,
 * script-handled events, and address and title properties. The constructor wires each browser
 * event to a script handler, so the object must be built with the script whose handlers should
 * run. The function classes fix their behaviour through a flag given at construction, and each
 * calls into the BrowserTab instance it was built with.
 */
using AliceScript;
using System;
using System.Collections.Generic;



namespace WebSailing
{
    class BrowserObject : ObjectBase
    {
        public BrowserTab Browser;
        public BrowserObject(BrowserTab browser, ParsingScript script) : base("")
        {
    
            Name = "browser";
            Browser = browser;
            // One class serves three functions: true goes back, false reloads, and null goes
            // forward.
            Functions.Add("GoBack", new Browser_GoBackFowardFunctions(true, browser));
            Functions.Add("Reflesh", new Browser_GoBackFowardFunctions(false, browser));
            Functions.Add("GoFoward", new Browser_GoBackFowardFunctions(null, browser));
            // Go calls BrowserTab.Go, while Navigate loads the URL directly on the inner browser
            // control.
            Functions.Add("Go", new Browser_GoNavigateFunction(true, browser));
            Functions.Add("Navigate", new Browser_GoNavigateFunction(false, browser));

            var navigating = new EventBase("Navigating");
            browser.Navigating += (sender, e) =>
            {
                var args = new List<Variable>() { new Variable(e.Url), new Variable(e.ReferrerUrl) };
                // The handler gets the target URL and the referrer URL, and a true result cancels
                // the navigation.
                var res = navigating.Invoke(args, script, null);
                if (res.AsBool()) e.Cancel = true;
            };
            AddProperty(navigating);

            var loaded = new EventBase("Loaded");
            browser.Loaded += (sender, e) =>
            {
                var args = new List<Variable>() { };
                loaded.Invoke(args, script, null);
            };
            AddProperty(loaded);

            var urlchanged = new PropertyBase();
            // Holds a function-typed value that the AddressChanged handler reads at each event, so
            // a function assigned later from script is the one invoked, with the new address as
            // its only argument.
            urlchanged.Value = new Variable(Variable.VarType.FUNCTION);
            Properties.Add("AddressChanged", urlchanged );
            browser.browser.AddressChanged += (sender, e) =>
            {
                urlchanged.Value.Delegate.Invoke(new List<Variable>() { new Variable(e.Address) }, null, null);
            };
            var url = new PropertyBase();
            url.Name = "Address";
            url.CanSet = true;
            url.HandleEvents = true;
            // Reads the inner control's address on each access and navigates through the tab when
            // set, so no value is stored here.
            url.Getting += (sender, e) =>
            {
    
                e.Value = new Variable(browser.browser.Address);
            };
            url.Setting += (sender, e) =>
            {
               
                browser.Navigate(e.Value.AsString());
              
            };
            AddProperty(url);

            var title = new PropertyBase();
            title.Name = "Title";
            title.HandleEvents = true;
            // The title is read from the tab on each access.
            title.Getting += (sender, e) =>
            {
                
                e.Value = new Variable(browser.Title);
            };
            AddProperty(title);
        }

    
    }

    class Browser_GoNavigateFunction : FunctionBase
    {
        public bool Go;
        public BrowserTab Browser;
        public Browser_GoNavigateFunction(bool go, BrowserTab browser) : base()
        {
            Browser = browser;
            Go = go;
            // The single required argument is the URL, converted with AsString.
            MinimumArgCounts = 1;
            Run += Browser_GoNavigateFunction_Run;
        }

        private void Browser_GoNavigateFunction_Run(object sender, FunctionBaseEventArgs e)
        {
            if (Go)
            {
                Browser.Go(e.Args[0].AsString());
            }    
            else
            {
                Browser.browser.LoadUrl(e.Args[0].AsString());
            } 
        }
    }

    class Browser_GoBackFowardFunctions : FunctionBase
    {
        
        public BrowserTab Browser;
        
        /// <summary>
        /// The nullable flag picks the action both in the name given here and in Run, and the names
        /// match the keys BrowserObject registers.
        /// </summary>
        public Browser_GoBackFowardFunctions(bool? goback, BrowserTab browser) :base()

        {
            GoBack = goback;
            Browser = browser;
            Run += Browser_GoBackFowardFunctions_Run;
            if (goback == true) Name = "GoBack";
            else if (GoBack == false) Name = "Reflesh";
            else Name = "GoFoward";

        }

        private void Browser_GoBackFowardFunctions_Run(object sender, FunctionBaseEventArgs e)
        {
            if (GoBack == true)
            {
                Browser.GoBack();
            }
            else if(GoBack == false)
            {
                Browser.Reload();
            }
            else
            {
                Browser.GoForward();
            }
            
        }

        private bool? GoBack { get; set; }
    }


    /// <summary>
    /// Getting returns the tab's Url as a string, and setting navigates the tab.
    /// </summary>
    class Browser_Url_Property : PropertyBase
    {
        public BrowserTab Browser;
        public Browser_Url_Property(BrowserTab browser)
        {
            Name = "url";
            Browser = browser;
            HandleEvents = true;
            Getting += Browser_Url_Property_Getting;
            Setting += Browser_Url_Property_Setting;
        }

        private void Browser_Url_Property_Setting(object sender, PropertySettingEventArgs e)
        {
            Browser.Navigate(e.Value.AsString());
        }

        private void Browser_Url_Property_Getting(object sender, PropertyGettingEventArgs e)
        {
            e.Value = new Variable(Browser.Url.ToString());
        }
    }
}
