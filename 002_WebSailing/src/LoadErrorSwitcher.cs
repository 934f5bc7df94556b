/*
 * Turns a CefSharp load failure into the text the browser shows for it, through one static Switch
 * call that branches on the error code carried in the event arguments. The caller's error code
 * string passes straight through. Its description is replaced by a Japanese message for each code
 * listed here and kept as given for any other code. Four codes produce no message and set the
 * IsSlow flag instead. Three certificate codes record the failed URL in OnetimeWhite and put a
 * link to it in the message. The class keeps no fields, so each result depends only on the three
 * arguments.
 */
using System.Net;
using System.Windows.Forms;
using CefSharp;

namespace WebSailing
{
    /// <summary>
    /// エラーが発生した時に、エラーコードを書き換えるのに使用する
    /// </summary>
    public static class LoadErrorSwitcher
    {
        /// <summary>
        /// Builds a new result on every call. The branch is chosen from e.ErrorCode alone, never
        /// from error_code, which is copied into the result untouched. error_dec is only a fallback
        /// that survives when no case assigns it. For example, with ProxyAuthRequested the caller's
        /// description comes back unchanged, alongside IsSlow set to true. error_dec is a by-value
        /// parameter, so reassigning it inside the switch changes nothing the caller holds; the new
        /// text reaches the caller only through result.Error_Dec.
        /// </summary>
        public static LoadErrorSwitcherResult Switch(string error_code,string error_dec,LoadErrorEventArgs e)
        {
            // The result is created before the switch so the IsSlow cases can set their flag on it
            // directly; its other three members are filled only after the switch ends.
            LoadErrorSwitcherResult result = new LoadErrorSwitcherResult();
            // Starts empty, so OnetimeWhite ends up as the empty string for every code except the
            // three certificate cases that copy the failed URL into it.
            string one = "";
            // Each case overwrites error_dec, sets IsSlow, or (for three certificate codes) also
            // fills one. Every case ends in break, so exactly one branch runs and none falls into
            // the next.
            switch (e.ErrorCode)
            {
                // Fixed messages like this one replace whatever description the caller passed, so
                // the caller's text for these codes never reaches the result.
                case CefErrorCode.Failed:
                    error_dec = "ページを読み込めませんでした";
                    break;
                // Aborted leaves error_dec as passed in and only flags the result.
                // SslClientAuthCertNeeded, ProxyAuthRequested and SslClientAuthSignatureFailed
                // follow the same pattern, making four codes that set IsSlow.
                case CefErrorCode.Aborted:
                    result.IsSlow = true;
                    break;
                case CefErrorCode.InvalidArgument:
                    error_dec = "無効な引数です";
                    break;
                case CefErrorCode.InvalidHandle:
                    error_dec = "ハンドルまたはファイル奇術師が無効です";
                    break;
                case CefErrorCode.FileNotFound:
                    error_dec = "ファイルまたはディレクトリが見つかりません";
                    break;
                case CefErrorCode.TimedOut:
                    // The failed URL is HTML-encoded before it is joined to the message, so a URL
                    // holding markup characters shows as text. For instance, a FailedUrl ending in
                    // ?q=<b> appears as ?q=&lt;b&gt;. The same encoding is applied everywhere
                    // FailedUrl is placed into a message.
                    error_dec =WebUtility.HtmlEncode(e.FailedUrl)+ "からの応答時間が長すぎます";
                    break;
                case CefErrorCode.FileTooBig:
                    error_dec = "ファイルが大きすぎます";
                    break;
                case CefErrorCode.Unexpected:
                    // Messages are split with \r\n; here the encoded URL starts the second line,
                    // after the fixed first sentence.
                    error_dec = "予期しないエラーが発生しました\r\n"+WebUtility.HtmlEncode(e.FailedUrl)+"のプログラムは動作しない可能性があります";
                    break;
                case CefErrorCode.AccessDenied:
                    error_dec = "ネットワーク外のリソースへのアクセスが拒否されました";
                    break;
                case CefErrorCode.NotImplemented:
                    // Multi-line messages like this one put \r\n between sentences; how those
                    // breaks are rendered is left to whatever displays Error_Dec.
                    error_dec = "申し訳ございません。\r\n機能が実装されていないため、操作に失敗しました\r\nWebSailingのイノベーションにご協力をお願い致します。";
                    break;
                case CefErrorCode.InsufficientResources:
                    error_dec = "リソースが不足しているため、操作を完了できませんでした";
                    break;
                case CefErrorCode.OutOfMemory:
                    error_dec = "メモリーの割り当てに失敗しました";
                    break;
                case CefErrorCode.UploadFileChanged:
                    error_dec = "ファイルの変更時間が予想と異なるため、ファイルのアップロードに失敗しました";
                    break;
                case CefErrorCode.SocketNotConnected:
                    error_dec = "ソケットが接続されていません";
                    break;
                case CefErrorCode.FileExists:
                    error_dec = "既にファイルが存在します";
                    break;
                case CefErrorCode.FilePathTooLong:
                    error_dec = "パスまたはファイル名が長すぎます";
                    break;
                case CefErrorCode.FileNoSpace:
                    error_dec = "ディスクに十分なスペースがありません";
                    break;
                case CefErrorCode.FileVirusInfected:
                    error_dec = "ファイルにウイルスが含まれています";
                    break;
                case CefErrorCode.BlockedByClient:
                    error_dec = "リクエストはクライアントによってブロックされました";
                    break;
                case CefErrorCode.NetworkChanged:
                    error_dec = "ネットワークが変更されました";
                    break;
                case CefErrorCode.BlockedByAdministrator:
                    error_dec = "リクエストはブロックされました\r\nドメイン管理者が構成したURLブラックリストによって要求がブロックされました";
                    break;
                case CefErrorCode.SocketIsConnected:
                    error_dec = "ソケットは既に接続されています";
                    break;
                case CefErrorCode.ConnectionClosed:
                    error_dec = "接続が閉じられました\r\n[TCP FIN]です";
                    break;
                case CefErrorCode.ConnectionReset:
                    error_dec = "接続がリセットされました\r\n[TCP RST]です";
                    break;
                case CefErrorCode.ConnectionRefused:
                    error_dec = "接続が拒否されました";
                    break;
                case CefErrorCode.ConnectionAborted:
                    error_dec = "接続は中断されました\r\n送信されたデータに対するACKを受信していません\r\n接続はタイムアウトしました";
                    break;
                case CefErrorCode.ConnectionFailed:
                    error_dec = "接続に失敗しました";
                    break;
                case CefErrorCode.NameNotResolved:
                    // The encoded URL sits between the two fixed parts, so the address whose host
                    // could not be resolved appears in the message.
                    error_dec = "接続先が見つかりませんでした\r\nURL:" + WebUtility.HtmlEncode(e.FailedUrl) + "にアクセスできません\r\nホスト名を解決できませんでした";
                    break;
                case CefErrorCode.InternetDisconnected:
                    error_dec = "ネットワークに接続されていません";
                    break;
                case CefErrorCode.SslProtocolError:
                    error_dec = "SSLプロトコルエラーが発生しました";
                    break;
                case CefErrorCode.AddressInvalid:
                    error_dec = "アドレスが無効です\r\nIPアドレスまたはポート番号が無効です";
                    break;
                case CefErrorCode.AddressUnreachable:
                    error_dec = "サーバーに接続できません\r\nIPアドレスに到達できませんでした。";
                    break;
                // Like Aborted, this code keeps the caller's description and only sets IsSlow.
                case CefErrorCode.SslClientAuthCertNeeded:
                    result.IsSlow = true;
                    break;
                case CefErrorCode.TunnelConnectionFailed:
                    error_dec = "プロキシを介したトンネル接続を確立できません";
                    break;
                case CefErrorCode.NoSslVersionsEnabled:
                    error_dec = "SSLプロトコルバージョンは有効になっていません";
                    break;
                case CefErrorCode.SslVersionOrCipherMismatch:
                    error_dec = "SSLプロトコルの一致に失敗しました\r\nクライアントとサーバーは、共通のSSLプロトコルバージョンまたは暗号スイートをサポートしていません";
                    break;
                case CefErrorCode.SslRenegotiationRequested:
                    error_dec = "サーバーが再ネゴシエーション(再ハンドシェイク)を要求しました";
                    break;
                case CefErrorCode.ProxyAuthUnsupported:
                    error_dec = "プロキシがサポートされていない方法でトンネルの確立のために認証を要求しました";
                    break;
                case CefErrorCode.BadSslClientAuthCert:
                    error_dec = "このページは安全ではない可能性があります\r\nクライアント証明書が不良または欠落しているため、SSLハンドシェイクが失敗しました";
                    break;
                case CefErrorCode.ConnectionTimedOut:
                    // ConnectionTimedOut reuses the TimedOut wording, including the encoded URL,
                    // and adds a second line saying the connection timed out.
                    error_dec = WebUtility.HtmlEncode(e.FailedUrl) + "からの応答時間が長すぎます\r\n接続がタイムアウトしました";
                    break;
                case CefErrorCode.HostResolverQueueTooLarge:
                    error_dec = "保留中のDNS解決が多すぎるためキュー内の要素は\u3000中止されました";
                    break;
                case CefErrorCode.SocksConnectionFailed:
                    error_dec = "ターゲットホストのSOCKSプロキシサーバーへの接続の確立に失敗しました";
                    break;
                case CefErrorCode.SslNoRenegotiation:
                    error_dec = "ピアはSSL no_renegotiationアラートメッセージを送信しました";
                    break;
                case CefErrorCode.WinsockUnexpectedWrittenBytes:
                    error_dec = "LSPが壊れている可能性があります\r\nWinsockは、渡されたデータよりも多くのデータを報告しました";
                    break;
                case CefErrorCode.SslDecompressionFailureAlert:
                    // SslDecompressionFailureAlert and SslBadRecordMacAlert share the same first
                    // line and differ only in the second.
                    error_dec = "SSLピアから致命的なアラートが送信されました\r\nこれは通常、ピアがDEFALTE圧縮をサポートしていると誤って信じて選択しました";
                    break;
                case CefErrorCode.SslBadRecordMacAlert:
                    error_dec = "SSLピアから致命的なアラートが送信されました\r\nこれはバグのあるDEFALTEサポートを備えたサーバーで確認されることがあります";
                    break;
                // Third of the four IsSlow cases; error_dec is not touched.
                case CefErrorCode.ProxyAuthRequested:
                    result.IsSlow = true;
                    break;
                case CefErrorCode.ProxyConnectionFailed:
                    error_dec = "プロキシサーバーへの接続を作成できませんでした。\r\n名前の解決中、またはソケットの接続中に得🄬－が発生しました";
                    break;
                case CefErrorCode.MandatoryProxyConfigurationFailed:
                    error_dec = "必須のプロキシ構成を使用できませんでした\r\n現在、これは必須のPACスクリプトを取得、解析または実行できなかったことを意味します";
                    break;
                case CefErrorCode.PreconnectMaxSocketLimit:
                    error_dec = "事前接続中に、ソケットプールの最大ソケット制限に達しました";
                    break;
                case CefErrorCode.SslClientAuthPrivateKeyAccessDenied:
                    error_dec = "SSLクライアント証明書の秘密キーを使用する許可が拒否されました";
                    break;
                case CefErrorCode.SslClientAuthCertNoPrivateKey:
                    error_dec = "SSLクライアント証明書には秘密鍵がありません";
                    break;
                case CefErrorCode.ProxyCertificateInvalid:
                    error_dec = "このページは安全ではない可能性があります\r\nHTTPSプロキシによって提示された証明書が無効でした";
                    break;
                case CefErrorCode.NameResolutionFailed:
                    error_dec = "DNSで名前解決を実行しようとしたときにエラーが発生しました";
                    break;
                case CefErrorCode.NetworkAccessDenied:
                    error_dec = "ネットワークに接続されていません\r\nネットワークへのアクセス許可が拒否されました";
                    break;
                case CefErrorCode.TemporarilyThrottled:
                    error_dec = "要求スロットルモジュールは、DDOSを回避するためにこの要求をキャンセルしました";
                    break;
                case CefErrorCode.HttpsProxyTunnelResponseRedirect:
                    // e.ErrorText, the text supplied with the load error event, is appended as it
                    // arrives after the fixed lines, so the reason shown follows whatever CefSharp
                    // reports.
                    error_dec = "HTTPSプロキシを介してSSLトンネル接続を作成する要求は失敗しました\r\n理由は以下の通りです\r\n" + e.ErrorText;
                    break;
                // Last IsSlow case. Apart from this flag, the result matches the default branch,
                // since error_dec is left as given.
                case CefErrorCode.SslClientAuthSignatureFailed:
                    result.IsSlow = true;
                    break;
                case CefErrorCode.MsgTooBig:
                    error_dec = "メッセージがトランスポートに対して大きすぎました";
                    break;
                case CefErrorCode.AddressInUse:
                    error_dec = "すでに使用されているアドレスをバインドしようとしました";
                    break;
                case CefErrorCode.SslHandshakeNotCompleted:
                    error_dec = "SSLハンドシェイクが完了していないため、失敗しました";
                    break;
                case CefErrorCode.SslBadPeerPublicKey:
                    error_dec = "SSLピアの公開鍵が無効です";
                    break;
                case CefErrorCode.SslPinnedKeyNotInCertChain:
                    error_dec = "証明書が、ホスト名の組み込み公開キーピント一致しませんでした";
                    break;
                case CefErrorCode.ClientAuthCertTypeUnsupported:
                    error_dec = "クライアント証明書のさばー要求にサポートされているタイプが含まれていません";
                    break;
                case CefErrorCode.SslDecryptErrorAlert:
                    error_dec = "SSKピアから致命的なアラートが送信されました\r\n署名を正しく検証できませんでした";
                    break;
                case CefErrorCode.WsThrottleQueueTooLarge:
                    error_dec = "保留中のWebSocketJobインスタンスが多すぎるため、新しいジョブはキューにプッシュされませんでした";
                    break;
                case CefErrorCode.SslServerCertChanged:
                    error_dec = "再ネゴシエーションでSSLサーバー証明書が変更されました";
                    break;
                case CefErrorCode.SslUnrecognizedNameAlert:
                    error_dec = "SSLサーバーで致命的なエラーが発生しました\r\nこの問題の詳細は不明です";
                    break;
                case CefErrorCode.SocketSetReceiveBufferSizeError:
                    error_dec = "要求されたソケットの受信バッファサイズの設定に失敗しました";
                    break;
                case CefErrorCode.SocketSetSendBufferSizeError:
                    error_dec = "要求されたソケットの送信バッファサイズの設定に失敗しました";
                    break;
                case CefErrorCode.SocketReceiveBufferSizeUnchangeable:
                    error_dec = "要求されたソケットの受信バッファサイズの設定に失敗しました\r\nsetsockoptからの成功の戻り値が返されたにもかかわらず要求は失敗しました";
                    break;
                case CefErrorCode.SslClientAuthCertBadFormat:
                    error_dec = "証明書のインポートに失敗しました\r\nプラットフォームストアからSSLライブラリへのクライアント証明書のインポートに失敗しました";
                    break;
                // First of the three certificate codes that set one. These are the only branches
                // that give OnetimeWhite a value other than the empty string.
                case CefErrorCode.CertCommonNameInvalid:
                    // The raw, unencoded URL is stored here for the caller, while the message
                    // below gets the encoded form. Both come from e.FailedUrl, so the link and
                    // OnetimeWhite name the same address.
                    one = e.FailedUrl;
                    // The message ends with an anchor whose href is the HTML-encoded failed URL,
                    // so this text is built to be rendered as HTML. Encoding turns a double quote
                    // in the URL into &quot;, which keeps the href attribute from closing early.
                    // Following the link requests the same URL that failed.
                    error_dec = "このページは安全ではない可能性があります\r\nセキュリティエラー:サーバーは共通名がホスト名と一致しない証明書で応答しました\r\nこれには次のいずれかの原因が考えられます\r\n1.攻撃者がトラフィックを自分のサーバーにリダイレクトし、秘密鍵を知っている証明書を提示している\r\n2.サーバーが正しく構成されておらず、間違った証明書で応答されている\r\n3.ユーザーはワイヤレスネットワーク上にあって、ネットワークのログインページにリダイレクトされている\r\n4.OSはDNS検索サフィックスを使用しており、サーバーにはアドレスの短縮名の証明書がない\r\n危険性を理解したうえで接続を続行する場合は<a href=\"" + WebUtility.HtmlEncode(e.FailedUrl) + "\">このリンクをクリック</a>してください";
                    break;
                case CefErrorCode.CertDateInvalid:
                    // Same pattern as CertCommonNameInvalid: the raw URL goes to one and the
                    // encoded URL into the link at the end of the message.
                    one = e.FailedUrl;
                    error_dec = "このページは安全ではない可能性があります\r\nセキュリティエラー:証明書の有効期限が切れています\r\nこれは次のいずれかを意味します\r\n1.攻撃者が秘密鍵を取得することに成功した古い証明書を提示している\r\n2.サーバーの設定が誤っている\r\n3.時計が間違っている\r\n危険性を理解したうえで続行する場合は<a href=\"" + WebUtility.HtmlEncode(e.FailedUrl)+"\">このリンクをクリック</a>してください";
                    break;
                // Third and last certificate case with a link. Every certificate code handled
                // below leaves one empty and offers no link.
                case CefErrorCode.CertAuthorityInvalid:
                    one = e.FailedUrl;
                    error_dec = "このページは安全ではない可能性があります\r\nセキュリティエラー:信頼できない期間によって署名された証明書で応答しました\r\n危険性を理解したうえで続行するには<a href=\"" + WebUtility.HtmlEncode(e.FailedUrl) + "\">このリンクをクリック</a>してください";
                    break;
                // The remaining certificate codes mostly share the same warning first line but
                // carry no link, so OnetimeWhite stays the empty string for them.
                case CefErrorCode.CertContainsErrors:
                    error_dec = "このページは安全ではない可能性があります\r\nセキュリティエラー:SSL証明書にエラーが含まれています";
                    break;
                case CefErrorCode.CertNoRevocationMechanism:
                    error_dec = "このページは安全ではない可能性があります\r\nセキュリティエラー:この証明書が有効かどうか判断できませんでした";
                    break;
                case CefErrorCode.CertUnableToCheckRevocation:
                    error_dec = "このページは安全ではない可能性があります\r\nセキュリティエラー:このサイトのセキュリティ証明書の執行情報は利用できません";
                    break;
                case CefErrorCode.CertRevoked:
                    error_dec = "証明書で応答されたサーバーは取り消されました\r\nこの証明書が安全である可能性を考慮してもこの判断が改正されることはありません";
                    break;
                case CefErrorCode.CertInvalid:
                    error_dec = "このページは安全ではない可能性があります\r\nセキュリティエラー:無効な証明書です";
                    break;
                case CefErrorCode.CertWeakSignatureAlgorithm:
                    error_dec = "このページは安全ではない可能性があります\r\nセキュリティエラー:この証明書は弱い署名アルゴリズムを使用しているためブロックされました";
                    break;
                case CefErrorCode.CertNonUniqueName:
                    error_dec = "証明書で指定されたホスト名は一意ではありません";
                    break;
                case CefErrorCode.CertWeakKey:
                    error_dec = "このページは安全ではない可能性があります\r\nセキュリティエラー:サーバーは弱いキーを含む証明書を提示しました";
                    break;
                case CefErrorCode.CertNameConstraintViolation:
                    error_dec = "このページは安全ではない可能性があります\r\nセキュリティエラー:証明書は名前の制約に違反しているDNS名を要求しました";
                    break;
                case CefErrorCode.CertEnd:
                    // CertEnd takes its detail from e.ErrorText, appended after the shared
                    // security-error prefix rather than a fixed sentence.
                    error_dec = "このページは安全ではない可能性があります\r\nセキュリティエラー:" + e.ErrorText;
                    break;
                case CefErrorCode.InvalidUrl:
                    error_dec = "URLが無効です";
                    break;
                case CefErrorCode.DisallowedUrlScheme:
                    error_dec="URLのスキームは許可されていません";
                    break;
                case CefErrorCode.UnknownUrlScheme:
                    error_dec="URLのスキームが不明です";
                    break;
                case CefErrorCode.TooManyRedirects:
                    error_dec="リダイレクトが多すぎます";
                    break;
                case CefErrorCode.UnsafeRedirect:
                    // The redirect target reported in FailedUrl is shown on the last line, encoded
                    // like every other URL in these messages.
                    error_dec="安全ではないページにリダイレクトしようとしました\r\nたとえば、file:/// のURLにアクセスしようとしたときに表示されます\r\nリダイレクト先のURL:"+WebUtility.HtmlEncode(e.FailedUrl);
                    break;
                case CefErrorCode.UnsafePort:
                    // The port is not extracted separately; the whole encoded URL is appended, so
                    // the port can be read from it.
                    error_dec="安全ではないポート番号でURLをロードしようとしています\r\nこれらはサービスに対応するポート番号です\r\nURL:"+WebUtility.HtmlEncode(e.FailedUrl);
                    break;
                case CefErrorCode.InvalidResponse:
                    error_dec="サーバーの応答が無効です";
                    break;
                case CefErrorCode.InvalidChunkedEncoding:
                    error_dec="チャンク転送エンコードのエラーが発生しました";
                    break;
                case CefErrorCode.MethodNotSupported:
                    error_dec="サーバーは要求メソッドをサポートしていませんでした";
                    break;
                case CefErrorCode.UnexpectedProxyAuth:
                    // The 407 here is literal text inside the message; no HTTP status is read from
                    // the event.
                    error_dec="応答は407(Proxy Authentication Required)でしたが、リクエストをプロキシに送信しませんでした";
                    break;
                case CefErrorCode.EmptyResponse:
                    error_dec="サーバーはデータを送信せずに接続を閉じました";
                    break;
                case CefErrorCode.ResponseHeadersTooBig:
                    error_dec="応答のヘッダーが大きすぎます";
                    break;
                case CefErrorCode.PacScriptFailed:
                    error_dec="PACスクリプトの評価に失敗しました";
                    break;
                case CefErrorCode.RequestRangeNotSatisfiable:
                    error_dec="応答は416(要求された範囲が満たされない)で、サーバーは要求された範囲を満たすことができません";
                    break;
                case CefErrorCode.MalformedIdentity:
                    error_dec="認証に使用されるIDが無効です";
                    break;
                case CefErrorCode.ContentDecodingFailed:
                    error_dec="応答本文のコンテンツのでコードに失敗しました";
                    break;
                case CefErrorCode.NetworkIoSuspended:
                    error_dec="すべてのネットワークIOが中断されているため、操作を完了できませんでした";
                    break;
                case CefErrorCode.SynReplyNotReceived:
                    error_dec="ストリームでSYN_REPLYを受信せずにFLIPデータを受信しました";
                    break;
                case CefErrorCode.EncodingConversionFailed:
                    error_dec="応答をターゲットエンコーディングに変換できませんでした";
                    break;
                case CefErrorCode.UnrecognizedFtpDirectoryListingFormat:
                    error_dec="サーバーは不明な形式でFTPディレクトリリストを送信しました";
                    break;
                case CefErrorCode.NoSupportedProxies:
                    error_dec="サポートされていないプロキシです\r\n提供されたリストにサポートされているプロキシはありません";
                    break;
                case CefErrorCode.InvalidAuthCredentials:
                    error_dec="HTTP(BASIC)認証中に資格情報を確立できませんでした";
                    break;
                case CefErrorCode.UnsupportedAuthScheme:
                    error_dec="このコンピュータではサポートされないHTTP認証スキームが施行されました";
                    break;
                case CefErrorCode.EncodingDetectionFailed:
                    error_dec="エンコードの検出に失敗しました";
                    break;
                case CefErrorCode.MissingAuthCredentials:
                    error_dec="(GSSAPI)HTTP認証中に利用可能なKerberos資格情報がありました";
                    break;
                case CefErrorCode.UnexpectedSecurityLibraryStatus:
                    error_dec="予期されていましたが、文章化されたSSPIまたはGSSAPIステータスコードが返されました";
                    break;
                case CefErrorCode.MisconfiguredAuthEnvironment:
                    error_dec="環境が認証用に正しくセットアップされていません";
                    break;
                case CefErrorCode.UndocumentedSecurityLibraryStatus:
                    error_dec="文章化されていないSSPIまたはGSSAPIステータスコードが返されました";
                    break;
                case CefErrorCode.ResponseBodyTooBigToDrain:
                    error_dec="HTTPの応答が大きすぎるため出力できませんでした";
                    break;
                case CefErrorCode.ResponseHeadersMultipleContentLength:
                    error_dec="HTTPの応答には複数の異なるContent-Lengthヘッダーが含まれています";
                    break;
                case CefErrorCode.PacNotInDhcp:
                    error_dec="DHCPエラー\r\nDHCPからPAC URL構成を取得できませんでした\r\nこれはDHCP構成の取得に失敗したか、DHCPでPAC URLが構成されていないことを示します";
                    break;
                case CefErrorCode.ResponseHeadersMultipleContentDisposition:
                    error_dec="HTTP応答に複数のContent-Dispositionヘッダーが含まれていました";
                    break;
                case CefErrorCode.ResponseHeadersMultipleLocation:
                    error_dec="HTTP応答に複数のLocationヘッダーが含まれていました";
                    break;
                case CefErrorCode.ContentLengthMismatch:
                    error_dec="不正なHTTP応答です\r\nHTTP応答本文は、接続が閉じられたときにContent-Lengthヘッダーによってアド場大豆されたものよりも少ないバイトを転送しました";
                    break;
                case CefErrorCode.IncompleteChunkedEncoding:
                    error_dec="HTTP応答本文はContent-Encodingで転送されましたが雪像区が閉じられたときにチャンクは送信されませんでした";
                    break;
                case CefErrorCode.QuicProtocolError:
                    error_dec="QUICプロトコルエラーが発生しました";
                    break;
                case CefErrorCode.ResponseHeadersTruncated:
                    error_dec="HTTPヘッダーはEOFによって切り捨てられました";
                    break;
                case CefErrorCode.QuicHandshakeFailed:
                    error_dec="QUIC crytpoハンドシェイクが失敗しました";
                    break;
                case CefErrorCode.ProxyAuthRequestedWithNoConnection:
                    error_dec="有効なクライアントソケットハンドルなしでプロキシ認証は要求されました";
                    break;
                case CefErrorCode.CacheMiss:
                    error_dec="キャッシュに要求されたエントリがありません";
                    break;
                case CefErrorCode.CacheReadFailure:
                    error_dec="ディスクキャッシュから読み取ることができませんでした";
                    break;
                case CefErrorCode.CacheWriteFailure:
                    error_dec="ディスクキャッシュに書き込めませんでした";
                    break;
                case CefErrorCode.CacheOperationNotSupported:
                    error_dec="このエントリで操作はサポートされていません(キャッシュ内)";
                    break;
                case CefErrorCode.CacheOpenFailure:
                    error_dec="ディスクキャッシュはこのエントリを開くことができません";
                    break;
                case CefErrorCode.CacheCreateFailure:
                    error_dec="ディスクはこのエントリを作成できません";
                    break;
                case CefErrorCode.CacheRace:
                    error_dec="複数のトランザクションがディスクキャッシュエントリを作成するために競合しています";
                    break;
                case CefErrorCode.CacheChecksumReadFailure:
                    error_dec="キャッシュはエントリのチェックサムレコードを読み取ることができません";
                    break;
                case CefErrorCode.CacheChecksumMismatch:
                    error_dec="キャッシュは無効なチェックサムを持つエントリを見つけました\r\nキャッシュが壊れています";
                    break;
                case CefErrorCode.CacheLockTimeout:
                    error_dec="HTTPキャッシュの内部エラーです\r\nキャッシュロックタイムアウトが発生しました";
                    break;
                case CefErrorCode.InsecureResponse:
                    error_dec="このページは安全ではない可能性があります\r\nセキュリティエラー:サーバーの応答は安全ではありませんでした";
                    break;
                case CefErrorCode.NoPrivateKeyForCert:
                    error_dec="このページは安全ではない可能性があります\r\nセキュリティ:サーバーは、生成されたクライアント証明書で一致する秘密鍵がありません";
                    break;
                case CefErrorCode.AddUserCertFailed:
                    error_dec="OS証明書データベースへの追加に失敗しました";
                    break;
                case CefErrorCode.FtpFailed:
                    // FtpFailed is the one FTP case whose detail comes from e.ErrorText; the other
                    // FTP cases carry fixed text with the FTP reply code written into it.
                    error_dec="FTP制御または接続に失敗しました\r\nエラーの詳細:" + e.ErrorText;
                    break;
                case CefErrorCode.FtpServiceUnavailable:
                    // The reply codes in these FTP messages (421, 426, 450, 500/501, 502/504, 503)
                    // are literal text, not values read from the event.
                    error_dec="サーバーは、現在の時点で要求を満たすことができません\r\nFTPエラーコード:421";
                    break;
                case CefErrorCode.FtpTransferAborted:
                    error_dec="サーバーは転送を中止しました\r\nFTPエラーコード:426";
                    break;
                case CefErrorCode.FtpFileBusy:
                    error_dec="ファイルがビジー状態か、ファイルを開けませんでした\r\nFTPエラーコード:450";
                    break;
                case CefErrorCode.FtpSyntaxError:
                    error_dec="サーバーは構文エラーのためコマンドを拒否しました\r\nFTPエラーコード:500または501";
                    break;
                case CefErrorCode.FtpCommandNotSupported:
                    error_dec="サーバーは、発行したコマンドをサポートしていません\r\nFTPエラーコード:502または504";
                    break;
                case CefErrorCode.FtpBadCommandSequence:
                    error_dec="サーバーは、コマンドを正しい順序で発行しなかったっため、コマンドを拒否しました拒否しました\r\nFTPエラーコード:503";
                    break;
                case CefErrorCode.Pkcs12ImportBadPassword:
                    error_dec="パスワードが正しくないため、PKCS#12のインポートは失敗しました";
                    break;
                case CefErrorCode.Pkcs12ImportFailed:
                    error_dec="不明なエラーのため、PKCS#12のインポートは失敗しました";
                    break;
                case CefErrorCode.ImportCaCertNotCa:
                    error_dec="CAインポートは失敗しました\r\nCA証明書ではありません";
                    break;
                case CefErrorCode.ImportCertAlreadyExists:
                    error_dec="証明書のインポートに失敗しました\r\n証明書は既にデータベースに存在します";
                    break;
                case CefErrorCode.ImportCaCertFailed:
                    error_dec="その他のエラーのため、CAインポートは失敗しました";
                    break;
                case CefErrorCode.ImportServerCertFailed:
                    error_dec="内部エラーのため、証明書のインポートに失敗しました";
                    break;
                case CefErrorCode.Pkcs12ImportInvalidMac:
                    error_dec="MACが無効なため、PKCS#12インポートが失敗しました";
                    break;
                case CefErrorCode.Pkcs12ImportInvalidFile:
                    error_dec="OKCS#12のインポートは無効または破損したファイルのため失敗しました";
                    break;
                case CefErrorCode.Pkcs12ImportUnsupported:
                    error_dec="サポートされていない機能のため、PKCS#12インポートは失敗しました";
                    break;
                case CefErrorCode.KeyGenerationFailed:
                    error_dec="キーの生成に失敗しました";
                    break;
                case CefErrorCode.PrivateKeyExportFailed:
                    error_dec="秘密鍵のエクスポートに失敗しました";
                    break;
                case CefErrorCode.SelfSignedCertGenerationFailed:
                    error_dec="自己証明書の生成に失敗しました";
                    break;
                case CefErrorCode.CertDatabaseChanged:
                    error_dec="証明書データベースが変更されました";
                    break;
                case CefErrorCode.DnsMalformedResponse:
                    error_dec="DNSリゾルバーが誤った形式の応答を受信しました";
                    break;
                case CefErrorCode.DnsServerRequiresTcp:
                    error_dec="DNSサーバーにはTCPが必要です";
                    break;
                case CefErrorCode.DnsServerFailed:
                    // One fixed text lists four possible DNS server failures; nothing in the event
                    // is used here to pick among them.
                    error_dec="DNSサーバーに障害が発生しました\r\nこのエラーは次のエラーで起こります\r\n1.形式エラー ネームサーバーはクエリを解釈できませんでした\r\n2.サーバー障害 ネームサーバーに問題があります\r\n3.未実装 ネームサーバーは要求された機能を実装していません\r\n4.拒否 ネームサーバーにポリシー上の理由により拒否されました";
                    break;
                case CefErrorCode.DnsTimedOut:
                    error_dec="DNSサーバーは応答していません\r\nDNSトランザクションがタイムアウトしました";
                    break;
                case CefErrorCode.DnsCacheMiss:
                    error_dec="キャッシュのみのルックアップの時、エントリがキャッシュに見つかりませんでした";
                    break;
                case CefErrorCode.DnsSearchEmpty:
                    error_dec="接頭辞検索リストのルールは、指定されたホスト名の解決を防いでいます";
                    break;
                case CefErrorCode.DnsSortError:
                    error_dec="RFC3484に従ってアドレスをソートできませんでした";
                    break;
                // Any code without its own case falls here. error_dec keeps the caller's value,
                // one stays empty and IsSlow is not set, so the result carries the caller's code
                // and description unchanged.
                default:
                    break;
            }
            // error_code is never read by the switch, so Error_Code always equals the argument,
            // whichever branch ran.
            result.Error_Code = error_code;
            // Holds either the replacement message from the matching case or, for the IsSlow and
            // default branches, exactly the description the caller passed in.
            result.Error_Dec = error_dec;
            // The empty string unless one of the three link-bearing certificate cases ran, in
            // which case it is the unencoded e.FailedUrl.
            result.OnetimeWhite = one;
            // The IsSlow cases and the default branch both return the incoming description, so the
            // flag is the only thing that tells them apart in the result.
            return result;
        }
    }
}
