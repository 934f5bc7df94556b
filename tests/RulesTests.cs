/*
 * Tests check how LoadErrorSwitcher turns a CEF load error code into the message and flags shown
 * for a failed page, and how the config manager's safe readers fall back to defaults. Each switch
 * case goes through the Switch helper, which passes the code's enum name, a fixed caller text and
 * event args carrying a quoted failed address. The last test writes raw strings into the user
 * config and reads them back through the typed readers.
 */
using CefSharp;
using Xunit;

namespace WebSailing.Tests
{
    public class RulesTests : TestBase
    {
        /// <summary>
        /// The quotes make HTML encoding visible: encoded output shows &amp;quot;, while a field
        /// that keeps the raw address shows the quotes unchanged.
        /// </summary>
        const string Failed = "https://example.test/a?b=\"c\"";

        static LoadErrorSwitcherResult Switch(CefErrorCode code)
        {
            // The caller text "net::ERR" is what slow and unlisted codes are expected to hand back
            // untouched.
            return LoadErrorSwitcher.Switch(code.ToString(), "net::ERR", new LoadErrorEventArgs(null, null, code, "net::ERR", Failed));
        }

        [Fact]
        public void ListedCodeGetsItsMessageWithTheAddressEncoded()
        {
            var result = Switch(CefErrorCode.TimedOut);
            Assert.Equal("TimedOut", result.Error_Code);
            // A listed code gets the address, HTML-encoded, followed by the code's fixed message.
            Assert.Equal("https://example.test/a?b=&quot;c&quot;からの応答時間が長すぎます", result.Error_Dec);
            Assert.False(result.IsSlow);
            // OnetimeWhite stays empty here because only some certificate codes offer a one-time
            // continue.
            Assert.Equal("", result.OnetimeWhite);
        }

        [Theory]
        [InlineData(CefErrorCode.Aborted)]
        [InlineData(CefErrorCode.SslClientAuthCertNeeded)]
        [InlineData(CefErrorCode.ProxyAuthRequested)]
        [InlineData(CefErrorCode.SslClientAuthSignatureFailed)]
        public void SlowCodesKeepTheCallersText(CefErrorCode code)
        {
            var result = Switch(code);
            // These four codes set IsSlow and keep the caller's text instead of a built message.
            Assert.True(result.IsSlow);
            Assert.Equal("net::ERR", result.Error_Dec);
        }

        [Theory]
        [InlineData(CefErrorCode.CertCommonNameInvalid)]
        [InlineData(CefErrorCode.CertDateInvalid)]
        [InlineData(CefErrorCode.CertAuthorityInvalid)]
        public void CertificateCodesOfferToContinueOnce(CefErrorCode code)
        {
            var result = Switch(code);
            // OnetimeWhite holds the raw address, while the link inside the message uses the
            // encoded form.
            Assert.Equal(Failed, result.OnetimeWhite);
            Assert.Contains("<a href=\"https://example.test/a?b=&quot;c&quot;\">このリンクをクリック</a>", result.Error_Dec);
            // CertInvalid is a certificate code outside this group, so it gets no one-time pass.
            Assert.Equal("", Switch(CefErrorCode.CertInvalid).OnetimeWhite);
        }

        [Fact]
        public void UnlistedCodePassesTheCallersTextThrough()
        {
            var result = Switch(CefErrorCode.None);
            Assert.Equal("net::ERR", result.Error_Dec);
            Assert.Equal("None", result.Error_Code);
            Assert.False(result.IsSlow);
        }

        [Fact]
        public void ReadSafeGivesTheDefaultForMissingAndBadValues()
        {
            var config = WebSailingConfigManeger.m_config;
            config.Write("Test/Bool", "maybe", '/');
            config.Write("Test/Int", "12", '/');
            config.Write("Test/Uint", "-1", '/');
            config.Write("Test/Empty", "", '/');
            // "maybe" is not a bool, so the default true comes back.
            Assert.True(WebSailingConfigManeger.ReadSafeBool("Test/Bool", true));
            Assert.Equal(12, WebSailingConfigManeger.ReadSafeInt("Test/Int", 3));
            Assert.Equal(3, WebSailingConfigManeger.ReadSafeInt("Test/Missing", 3));
            // "-1" is not a valid uint, so the default 7 is returned.
            Assert.Equal(7u, WebSailingConfigManeger.ReadSafeUint("Test/Uint", 7));
            // An empty stored value is treated like a missing one.
            Assert.Equal("d", WebSailingConfigManeger.ReadSafeString("Test/Empty", "d"));
            // Test/Int was written only to the user config, so reading SystemConfig finds nothing
            // and gives the default.
            Assert.Equal("d", WebSailingConfigManeger.ReadSafeString("Test/Int", "d", WebSailingConfigManeger.SystemConfig));
            // The unreadable "maybe" falls back to the default false, which maps to Disabled.
            Assert.Equal(CefState.Disabled, WebSailingConfigManeger.GetCefStateConfig("Test/Bool", false));
        }
    }
}
