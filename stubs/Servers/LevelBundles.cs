// Stand-in of the level server's content: each chain's manifest and zip bundles, built from the shipped level files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Servers
{
    /// <summary>
    /// For every folder {chain} under the levels root that holds a manifest.json: the zip bundles
    /// {bundle_prefix}.{key}.zip, bundle key = (level - 1) / bundle_size, each holding that range's
    /// {level}_{cohort}.json and {level}_{cohort}.tutorial.json at its root; and the manifest as
    /// shipped but with bundle_hashes recomputed (MD5 of each served zip, lower-case hex).
    /// The zips are deterministic (sorted entries, fixed time), so a hash stays the same between runs.
    /// </summary>
    public sealed class LevelBundles
    {
        private static readonly Regex LevelFile = new Regex(@"^(\d+)_(\d+)(\.tutorial)?\.json$");
        private static readonly DateTimeOffset EntryTime = new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero);

        private readonly Dictionary<string, string> _manifests = new Dictionary<string, string>();
        private readonly Dictionary<string, byte[]> _bundles = new Dictionary<string, byte[]>();

        public LevelBundles(string levelsRoot)
        {
            foreach (string chainPath in Directory.GetDirectories(levelsRoot))
            {
                string manifestPath = Path.Combine(chainPath, "manifest.json");
                if (File.Exists(manifestPath))
                {
                    AddChain(Path.GetFileName(chainPath), chainPath, manifestPath);
                }
            }
        }

        /// <summary>The manifest JSON served for a chain, or null.</summary>
        public string Manifest(string chain) => _manifests.TryGetValue(chain, out var json) ? json : null;

        /// <summary>The zip served at /{chain}/{fileName}, or null.</summary>
        public byte[] Bundle(string chain, string fileName) =>
            _bundles.TryGetValue(chain + "/" + fileName, out var zip) ? zip : null;

        private void AddChain(string chain, string chainPath, string manifestPath)
        {
            var manifest = JsonNode.Parse(File.ReadAllText(manifestPath)).AsObject();
            int bundleSize = (int)manifest["bundle_size"];
            string prefix = (string)manifest["bundle_prefix"];

            var groups = Directory.GetFiles(chainPath)
                .Select(Path.GetFileName)
                .Select(name => new { name, match = LevelFile.Match(name) })
                .Where(f => f.match.Success)
                .GroupBy(f => ((int.Parse(f.match.Groups[1].Value) - 1) / bundleSize).ToString())
                .OrderBy(g => int.Parse(g.Key));

            var hashes = new JsonObject();
            foreach (var group in groups)
            {
                byte[] zip = Zip(chainPath, group.Select(f => f.name));
                _bundles[chain + "/" + prefix + "." + group.Key + ".zip"] = zip;
                hashes[group.Key] = Convert.ToHexStringLower(MD5.HashData(zip));
            }
            manifest["bundle_hashes"] = hashes;
            _manifests[chain] = manifest.ToJsonString(new JsonSerializerOptions { WriteIndented = true });
        }

        private static byte[] Zip(string folder, IEnumerable<string> names)
        {
            using (var buffer = new MemoryStream())
            {
                using (var archive = new ZipArchive(buffer, ZipArchiveMode.Create, true))
                {
                    foreach (string name in names.OrderBy(n => n, StringComparer.Ordinal))
                    {
                        var entry = archive.CreateEntry(name, CompressionLevel.Optimal);
                        entry.LastWriteTime = EntryTime;
                        using (var stream = entry.Open())
                        {
                            byte[] content = File.ReadAllBytes(Path.Combine(folder, name));
                            stream.Write(content, 0, content.Length);
                        }
                    }
                }
                return buffer.ToArray();
            }
        }
    }
}
