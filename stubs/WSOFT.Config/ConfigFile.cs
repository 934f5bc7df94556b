// Stand-in for WSOFT.Config (not served by any registry): a tree of setting values kept in a
// plain XML file, one element per path segment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace WSOFT.Config
{
    public class ConfigFile
    {
        /// <summary>Raised on every read and write: kind ("Read" or "Write"), path and value.</summary>
        public static event Action<string, string, string> Accessed;

        XElement root = new XElement("config");

        /// <summary>Reads the file; a missing file gives an empty tree. A null encoding means UTF-8.</summary>
        public static ConfigFile FromFile(string path, Encoding encoding)
        {
            var config = new ConfigFile();
            if (File.Exists(path))
            {
                config.root = XElement.Parse(File.ReadAllText(path, encoding ?? Encoding.UTF8));
            }
            return config;
        }

        public void SaveAsFile(string path)
        {
            File.WriteAllText(path, root.ToString(), Encoding.UTF8);
        }

        XElement Find(string path, char separator, bool create)
        {
            var node = root;
            foreach (string segment in path.Split(separator))
            {
                string name = XmlConvert.EncodeLocalName(segment);
                var child = node.Element(name);
                if (child == null)
                {
                    if (!create) return null;
                    child = new XElement(name);
                    node.Add(child);
                }
                node = child;
            }
            return node;
        }

        /// <summary>The value at path, or null when nothing is stored there.</summary>
        public string Read(string path, char separator)
        {
            var node = Find(path, separator, false);
            string value = node == null || node.HasElements ? null : node.Value;
            Accessed?.Invoke("Read", path, value);
            return value;
        }

        public void Write(string path, string value, char separator)
        {
            Find(path, separator, true).Value = value ?? "";
            Accessed?.Invoke("Write", path, value);
        }

        public void Delete(string path, char separator)
        {
            var node = Find(path, separator, false);
            while (node != null && node != root)
            {
                var parent = node.Parent;
                node.Remove();
                node = parent.HasElements ? null : parent;
            }
            Accessed?.Invoke("Delete", path, null);
        }

        /// <summary>Every stored value with its path joined by separator.</summary>
        public Dictionary<string, string> GetEntries(char separator)
        {
            return root.Descendants().Where(e => !e.HasElements && e != root).ToDictionary(
                e => string.Join(separator.ToString(), e.AncestorsAndSelf().Reverse().Skip(1).Select(a => XmlConvert.DecodeName(a.Name.LocalName))),
                e => e.Value);
        }

        /// <summary>Copies every value of other into this file; values other does not hold stay.</summary>
        public void Merge(ConfigFile other)
        {
            foreach (var entry in other.GetEntries('/'))
            {
                Write(entry.Key, entry.Value, '/');
            }
        }
    }
}
