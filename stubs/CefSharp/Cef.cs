// Stand-in for CefSharp (the Chromium engine): it renders nothing. Only the members that
// WebSailing calls are here, under CefSharp's own names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CefSharp
{
    public static class Cef
    {
        internal static readonly Dictionary<string, ISchemeHandlerFactory> Schemes = new Dictionary<string, ISchemeHandlerFactory>(StringComparer.OrdinalIgnoreCase);
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// This stub returns fixed text, while CefSharp's ChromiumVersion gives the version of the
        /// bundled Chromium.
        /// </summary>
        public static string ChromiumVersion { get { return "0.0.0.0 (stand-in, renders nothing)"; } }

        /// <summary>Registers the settings' schemes; a second call changes nothing and returns false.</summary>
        public static bool Initialize(CefSettings settings)
        {
            if (IsInitialized) return false;
            foreach (var scheme in settings.CefCustomSchemes)
            {
                Schemes[scheme.SchemeName] = scheme.SchemeHandlerFactory;
            }
            IsInitialized = true;
            return true;
        }

        /// <summary>
        /// An empty body in this stub, unlike CefSharp, whose Shutdown shuts the Chromium engine
        /// down.
        /// </summary>
        public static void Shutdown()
        {
        }

        public static uint ColorSetARGB(uint a, uint r, uint g, uint b)
        {
            return (a << 24) | (r << 16) | (g << 8) | b;
        }
    }

    public class CefSettings
    {
        public string CachePath { get; set; }
        public List<CefCustomScheme> CefCustomSchemes { get; } = new List<CefCustomScheme>();
        public void RegisterScheme(CefCustomScheme scheme)
        {
            CefCustomSchemes.Add(scheme);
        }
    }

    public class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public interface ISchemeHandlerFactory
    {
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    public interface IResourceHandler
    {
        Stream Stream { get; }
        string MimeType { get; }
    }

    public class ResourceHandler : IResourceHandler
    {
        public Stream Stream { get; set; }
        public string MimeType { get; set; }

        public static ResourceHandler FromString(string text, string fileExtension = null)
        {
            return new ResourceHandler { Stream = new MemoryStream(Encoding.UTF8.GetBytes(text)), MimeType = fileExtension == null || fileExtension == ".html" ? "text/html" : "text/plain" };
        }
    }

    public enum CefState { Default, Enabled, Disabled }
    public enum WindowOpenDisposition { Unknown, CurrentTab, SingletonTab, NewForegroundTab, NewBackgroundTab, NewPopup, NewWindow }
    public enum KeyType { RawKeyDown, KeyDown, KeyUp, Char }
    [Flags]
    public enum CefEventFlags { None = 0, ShiftDown = 2, ControlDown = 4, AltDown = 8 }
    public enum TransitionType { Link = 0, Explicit = 1, FormSubmit = 7, Reload = 8 }
    public enum ResourceType { MainFrame, SubFrame, Stylesheet, Script, Image }
    public enum CefReturnValue { Cancel, Continue }
    public enum FilterStatus { NeedMoreData, Done, Error }
    public enum UrlRequestStatus { Unknown, Success, IoPending, Canceled, Failed }
    public enum CefJsDialogType { Alert, Confirm, Prompt }
    public enum CefMenuCommand { NotFound = -1, Back = 100, Forward = 101, Reload = 102, StopLoad = 104, Print = 131, CustomFirst = 26500 }

    /// <summary>
    /// Members here take the implicit values 0, 1, 2 and so on, unlike CefSharp, where they carry
    /// Chromium's negative network error codes, such as Failed = -2 and Aborted = -3.
    /// </summary>
    public enum CefErrorCode
    {
        None,
        Failed, Aborted, InvalidArgument, InvalidHandle, FileNotFound, TimedOut, FileTooBig,
        Unexpected, AccessDenied, NotImplemented, InsufficientResources, OutOfMemory,
        UploadFileChanged, SocketNotConnected, FileExists, FilePathTooLong, FileNoSpace,
        FileVirusInfected, BlockedByClient, NetworkChanged, BlockedByAdministrator, SocketIsConnected,
        ConnectionClosed, ConnectionReset, ConnectionRefused, ConnectionAborted, ConnectionFailed,
        NameNotResolved, InternetDisconnected, SslProtocolError, AddressInvalid, AddressUnreachable,
        SslClientAuthCertNeeded, TunnelConnectionFailed, NoSslVersionsEnabled,
        SslVersionOrCipherMismatch, SslRenegotiationRequested, ProxyAuthUnsupported,
        BadSslClientAuthCert, ConnectionTimedOut, HostResolverQueueTooLarge, SocksConnectionFailed,
        SslNoRenegotiation, WinsockUnexpectedWrittenBytes, SslDecompressionFailureAlert,
        SslBadRecordMacAlert, ProxyAuthRequested, ProxyConnectionFailed,
        MandatoryProxyConfigurationFailed, PreconnectMaxSocketLimit,
        SslClientAuthPrivateKeyAccessDenied, SslClientAuthCertNoPrivateKey, ProxyCertificateInvalid,
        NameResolutionFailed, NetworkAccessDenied, TemporarilyThrottled,
        HttpsProxyTunnelResponseRedirect, SslClientAuthSignatureFailed, MsgTooBig, AddressInUse,
        SslHandshakeNotCompleted, SslBadPeerPublicKey, SslPinnedKeyNotInCertChain,
        ClientAuthCertTypeUnsupported, SslDecryptErrorAlert, WsThrottleQueueTooLarge,
        SslServerCertChanged, SslUnrecognizedNameAlert, SocketSetReceiveBufferSizeError,
        SocketSetSendBufferSizeError, SocketReceiveBufferSizeUnchangeable, SslClientAuthCertBadFormat,
        CertCommonNameInvalid, CertDateInvalid, CertAuthorityInvalid, CertContainsErrors,
        CertNoRevocationMechanism, CertUnableToCheckRevocation, CertRevoked, CertInvalid,
        CertWeakSignatureAlgorithm, CertNonUniqueName, CertWeakKey, CertNameConstraintViolation,
        CertEnd, InvalidUrl, DisallowedUrlScheme, UnknownUrlScheme, TooManyRedirects, UnsafeRedirect,
        UnsafePort, InvalidResponse, InvalidChunkedEncoding, MethodNotSupported, UnexpectedProxyAuth,
        EmptyResponse, ResponseHeadersTooBig, PacScriptFailed, RequestRangeNotSatisfiable,
        MalformedIdentity, ContentDecodingFailed, NetworkIoSuspended, SynReplyNotReceived,
        EncodingConversionFailed, UnrecognizedFtpDirectoryListingFormat, NoSupportedProxies,
        InvalidAuthCredentials, UnsupportedAuthScheme, EncodingDetectionFailed, MissingAuthCredentials,
        UnexpectedSecurityLibraryStatus, MisconfiguredAuthEnvironment,
        UndocumentedSecurityLibraryStatus, ResponseBodyTooBigToDrain,
        ResponseHeadersMultipleContentLength, PacNotInDhcp, ResponseHeadersMultipleContentDisposition,
        ResponseHeadersMultipleLocation, ContentLengthMismatch, IncompleteChunkedEncoding,
        QuicProtocolError, ResponseHeadersTruncated, QuicHandshakeFailed,
        ProxyAuthRequestedWithNoConnection, CacheMiss, CacheReadFailure, CacheWriteFailure,
        CacheOperationNotSupported, CacheOpenFailure, CacheCreateFailure, CacheRace,
        CacheChecksumReadFailure, CacheChecksumMismatch, CacheLockTimeout, InsecureResponse,
        NoPrivateKeyForCert, AddUserCertFailed, FtpFailed, FtpServiceUnavailable, FtpTransferAborted,
        FtpFileBusy, FtpSyntaxError, FtpCommandNotSupported, FtpBadCommandSequence,
        Pkcs12ImportBadPassword, Pkcs12ImportFailed, ImportCaCertNotCa, ImportCertAlreadyExists,
        ImportCaCertFailed, ImportServerCertFailed, Pkcs12ImportInvalidMac, Pkcs12ImportInvalidFile,
        Pkcs12ImportUnsupported, KeyGenerationFailed, PrivateKeyExportFailed,
        SelfSignedCertGenerationFailed, CertDatabaseChanged, DnsMalformedResponse,
        DnsServerRequiresTcp, DnsServerFailed, DnsTimedOut, DnsCacheMiss, DnsSearchEmpty, DnsSortError
    }
}
