// Stand-in for Google.Apis.Safebrowsing.v4 (not served here). It replaces Google's Safe Browsing
// server in-process: each requested URL is matched against the threat list file named by the
// SAFEBROWSING_THREAT_LIST environment variable, one "THREAT_TYPE PLATFORM_TYPE URL" a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Apis.Safebrowsing.v4.Data;
using Google.Apis.Services;

namespace Google.Apis.Safebrowsing.v4
{
    public class SafebrowsingService : IDisposable
    {
        /// <summary>
        /// The initializer, with its API key and application name, is ignored here, unlike the
        /// library, which uses it to set up each request it sends.
        /// </summary>
        public SafebrowsingService(BaseClientService.Initializer initializer)
        {
            ThreatMatches = new ThreatMatchesResource();
        }

        public ThreatMatchesResource ThreatMatches { get; }

        /// <summary>Nothing to release: the stand-in opens no connection.</summary>
        public void Dispose() { }
    }

    public class ThreatMatchesResource
    {
        public FindRequest Find(FindThreatMatchesRequest body)
        {
            return new FindRequest(body);
        }

        public class FindRequest
        {
            readonly FindThreatMatchesRequest body;
            public FindRequest(FindThreatMatchesRequest body) { this.body = body; }

            public FindThreatMatchesResponse Execute()
            {
                string list = Environment.GetEnvironmentVariable("SAFEBROWSING_THREAT_LIST");
                var matches = new List<ThreatMatch>();
                if (!string.IsNullOrEmpty(list) && File.Exists(list))
                {
                    var threats = File.ReadAllLines(list).Select(l => l.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries)).Where(p => p.Length == 3).ToList();
                    var info = body.ThreatInfo;
                    foreach (var entry in info.ThreatEntries)
                    {
                        string url = Canonicalize(entry.Url);
                        matches.AddRange(threats
                            .Where(t => Canonicalize(t[2]) == url && info.ThreatTypes.Contains(t[0]) && info.PlatformTypes.Contains(t[1]))
                            .Select(t => new ThreatMatch { ThreatType = t[0], PlatformType = t[1], ThreatEntryType = "URL", Threat = entry }));
                    }
                }
                return new FindThreatMatchesResponse { Matches = matches.Count == 0 ? null : matches };
            }

            /// <summary>Percent-unescapes until the URL no longer changes, as the service canonicalises.</summary>
            static string Canonicalize(string url)
            {
                string previous;
                do
                {
                    previous = url;
                    url = Uri.UnescapeDataString(url);
                } while (url != previous);
                return url.Trim();
            }
        }
    }
}

namespace Google.Apis.Safebrowsing.v4.Data
{
    public class FindThreatMatchesRequest
    {
        public ClientInfo Client { get; set; }
        public ThreatInfo ThreatInfo { get; set; }
    }

    public class ClientInfo
    {
        public string ClientId { get; set; }
        public string ClientVersion { get; set; }
    }

    public class ThreatInfo
    {
        public IList<string> ThreatTypes { get; set; }
        public IList<string> PlatformTypes { get; set; }
        public IList<string> ThreatEntryTypes { get; set; }
        public IList<ThreatEntry> ThreatEntries { get; set; }
    }

    public class ThreatEntry
    {
        public string Url { get; set; }
    }

    public class ThreatMatch
    {
        public string ThreatType { get; set; }
        public string PlatformType { get; set; }
        public string ThreatEntryType { get; set; }
        public ThreatEntry Threat { get; set; }
    }

    public class FindThreatMatchesResponse
    {
        public IList<ThreatMatch> Matches { get; set; }
    }
}
