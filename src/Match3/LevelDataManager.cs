/*
 * Loads match-3 level layouts, tutorials and chain manifests from persistent device storage or
 * built-in streaming assets, and refreshes them from a server as zipped bundles. Loaders build a
 * chain path, read text through LoadTextContent (device first, then built-in, depending on the
 * requested source), parse it with ParseJSON, then flip rows vertically. Cached variants keep
 * results, null misses included, in three dictionaries until ClearCache. SyncLevelsWithRemoteAsync
 * unpacks changed bundles into persistent storage and rewrites the local manifest there, so later
 * device reads see the new files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace ObroMex.Match3 {
  public class LevelDataManager : ILevelDataManager {

    private const string ServerURL = "http://levels.game-host.example";
    private const string ChainDirectoryPath = "Levels/{0}/";
    private const string RemoteChainDirectoryPath = "{0}/";
    private const string ManifestFileName = "manifest.json";
    private const string BundleFileName = "{0}{1}.zip";
    private const string LevelFileName = "{0}_{1}.json";
    private const string TutorialFileName = "{0}_{1}.tutorial.json";

    /// <summary>
    /// Keyed by level, cohort, chain and requested source, so the same level asked for with Any and
    /// with DeviceLevelsStorage is stored as two separate entries.
    /// </summary>
    private Dictionary<Tuple<int,int,string,LevelDataSource>,Level> _levelDataCache;
    private Dictionary<Tuple<string,LevelDataSource>,LevelsManifest> _manifestCache;
    /// <summary>
    /// Keyed by chain alone because remote manifests come from a single server location.
    /// </summary>
    private Dictionary<string,LevelsManifest> _remoteManifestCache;

    public LevelDataManager ()
    {
      _levelDataCache = new Dictionary<Tuple<int, int, string, LevelDataSource>, Level>();
      _manifestCache = new Dictionary<Tuple<string, LevelDataSource>, LevelsManifest>();
      _remoteManifestCache = new Dictionary<string, LevelsManifest>();
    }

    #region Load Level

    //NOTE: Now level data loaded from file Levels/{chain}/{level}_{cohort}.json
    public async Task<Level> LoadLevelDataAsync (int level, int cohort, string chain, LevelDataSource source)
    {
      // Any tries device storage first so files written by a sync take precedence over the
      // built-in copies.
      if( source == LevelDataSource.DeviceLevelsStorage || source == LevelDataSource.Any ) {
        var levelData = await LoadLevelDataInternal(level, cohort, chain, LevelDataSource.DeviceLevelsStorage);
        // With Any, a null result falls through to built-in storage; with an explicit
        // DeviceLevelsStorage request the null is returned as is.
        if( levelData != null || source == LevelDataSource.DeviceLevelsStorage ) {
          return levelData;
        }
      }
      
      if( source == LevelDataSource.BuiltInLevelsStorage || source == LevelDataSource.Any  ) {
        var fileData = await LoadLevelDataInternal(level, cohort, chain, LevelDataSource.BuiltInLevelsStorage);
        if( fileData != null || source == LevelDataSource.BuiltInLevelsStorage ) {
          return fileData;
        }
      }

      // Reached when Any finds nothing in either storage, or for a source value that neither
      // branch handles.
      return null;
    }

    private async Task<Level> LoadLevelDataInternal (int level, int cohort, string chain, LevelDataSource source)
    {
      // For example, chain "main", level 5 and cohort 2 give "Levels/main/5_2.json" and
      // "Levels/main/5_2.tutorial.json".
      var chainDirectoryPath = string.Format(ChainDirectoryPath, chain);

      var levelFileName = string.Format(LevelFileName, level, cohort);
      var levelFilePath = Path.Combine(chainDirectoryPath, levelFileName);
      var levelFileContent = await LoadTextContent(levelFilePath, source);
      var levelData = ParseJSON<LevelData>(levelFileContent, LevelDataJsonConverter.Settings);
      // A missing, empty or unparseable level file ends the load here, so the tutorial file is
      // never read.
      if( levelData == null ) {
        return null;
      }

      var tutorialFileName = string.Format(TutorialFileName,level,cohort);
      var tutorialFilePath = Path.Combine(chainDirectoryPath, tutorialFileName);
      var tutorialFileContent = await LoadTextContent(tutorialFilePath, source);
      // The tutorial file is optional; a missing file leaves tutorials null.
      var tutorials = ParseJSON<TutorialData[]>(tutorialFileContent, TutorialDataJsonConverter.Settings);

      if(tutorials != null) {
        // The flip uses the level's Height; FlipLevelData only changes cells, so the height is the
        // same before and after it.
        tutorials= tutorials
          .Select(data => FlipTutorialData(levelData.Field.Height,data))
          .ToArray();
      }

      // Callers always get a non-null Tutorials array, empty when no tutorial file exists.
      return new Level {
        Id = level,
        Data = FlipLevelData(levelData),
        Tutorials = tutorials ?? new TutorialData[]{},
      };
    }

    public async Task<Level> LoadLevelDataCachedAsync (int level, int cohort, string chain, LevelDataSource source)
    {
      var cacheKey = new Tuple<int, int, string, LevelDataSource> (level, cohort, chain, source);
      Level levelData = null;
      // A null load result is stored too, so a missing level keeps returning null from the cache
      // until ClearCache runs.
      if( ! _levelDataCache.TryGetValue(cacheKey, out levelData) ) {
        levelData = await LoadLevelDataAsync(level, cohort, chain, source);
        _levelDataCache[cacheKey] = levelData;
      }
      return levelData;
    }

    private LevelData FlipLevelData(LevelData levelData)
    {
      // Converts each cell's row from one vertical convention to the other in place: with Height
      // 9, row 0 becomes 8 and row 8 becomes 0.
      foreach (var cell in levelData.Field.Cells) {
        // A cell without a row value is treated as row 0 and ends up in row Height - 1.
        int row = cell [1].Integer ?? 0;
        cell[1].Integer = levelData.Field.Height - row - 1;
      }
      return levelData;
    }

    /// <summary>
    /// Applies the same row flip as FlipLevelData to every slot coordinate in the tutorial options,
    /// mutating the options and returning the same instance.
    /// </summary>
    private TutorialData FlipTutorialData(int height, TutorialData tutorialData)
    {
      if( tutorialData.Options.Hint != null ) {
        tutorialData.Options.Hint = tutorialData.Options.Hint
        .Select( slot => new Vector2Int(slot.x, height-slot.y-1) )
        .ToArray();
      }

      if( tutorialData.Options.ActiveSlots != null ) {
        tutorialData.Options.ActiveSlots = tutorialData.Options.ActiveSlots
        .Select( slot => new Vector2Int(slot.x, height-slot.y-1) )
        .ToArray();
      }

      if( tutorialData.Options.LightedSlots != null ) {
        tutorialData.Options.LightedSlots = tutorialData.Options.LightedSlots
        .Select( slot => new Vector2Int(slot.x, height-slot.y-1) )
        .ToArray();
      }

      // SlotPointer is a nullable value, so it is rebuilt rather than mapped like the arrays.
      if( tutorialData.Options.SlotPointer != null ) {
        var pointer = tutorialData.Options.SlotPointer.Value;
        tutorialData.Options.SlotPointer = new Vector2Int (pointer.x, height-pointer.y-1);
      }

      return tutorialData;
    }

    #endregion

    #region Load Manifest

    public async Task<LevelsManifest> LoadManifestAsync (string chain, LevelDataSource source)
    {
      var chainDirectoryPath = string.Format(ChainDirectoryPath, chain);
      var filePath = Path.Combine(chainDirectoryPath,ManifestFileName);
      var fileContent = await LoadTextContent(filePath, source);
      return ParseJSON<LevelsManifest>(fileContent, LevelsManifestJsonConverter.Settings);
    }

    /// <summary>
    /// Misses are cached as null in the same way as level data.
    /// </summary>
    public async Task<LevelsManifest> LoadManifestCachedAsync (string chain, LevelDataSource source)
    {
      var cacheKey = new Tuple<string, LevelDataSource> (chain, source);
      LevelsManifest manifest = null;
      if( !_manifestCache.TryGetValue(cacheKey, out manifest) ) {
        manifest = await LoadManifestAsync(chain, source);
        _manifestCache[cacheKey] = manifest;
      }
      return manifest;
    }

    public async Task<LevelsManifest> LoadRemoteManifestAsync (string chain)
    {
      // Remote paths use the bare chain folder without the local "Levels/" prefix.
      var chainDirectoryPath = string.Format(RemoteChainDirectoryPath, chain);
      var manifestFileURL = Path.Combine(ServerURL, chainDirectoryPath,ManifestFileName);
      var fileContent = await LoadTextFileUsingNetwork(manifestFileURL);
      return ParseJSON<LevelsManifest>(fileContent, LevelsManifestJsonConverter.Settings);
    }

    public async Task<LevelsManifest> LoadRemoteManifestCachedAsync (string chain)
    {
      var cacheKey = chain;
      LevelsManifest manifest = null;
      if( !_remoteManifestCache.TryGetValue(cacheKey, out manifest) ) {
        manifest = await LoadRemoteManifestAsync(chain);
        _remoteManifestCache[cacheKey] = manifest;
      }
      return manifest;
    }

    public async Task<bool> SyncLevelsWithRemoteAsync (string chain)
    {
      // The cached local manifest is mutated below, so the cache entry also picks up the updated
      // hashes.
      var localManifest = await LoadManifestCachedAsync(chain, LevelDataSource.Any);
      // The remote manifest is fetched without the cache so every sync sees the current server
      // state.
      var remoteManifest = await LoadRemoteManifestAsync(chain);

      if( remoteManifest == null ) {
        return false;
      }

      bool manifestUpdated = false;

      foreach( var item in remoteManifest.BundleHashes ) {
        var remoteChecksum = item.Value;
        // A bundle unknown locally is compared against an empty string, so any non-empty remote
        // hash triggers its download.
        var localChecksum = localManifest.BundleHashes.ContainsKey(item.Key) ? localManifest.BundleHashes[item.Key] : string.Empty;

        if( remoteChecksum.Equals(localChecksum) ) {
          continue;
        }

        var tempBundleFileName = string.Format(BundleFileName, TempStorage.GetFileName(), "."+item.Key);
        var tempBundleFilePath = Path.Combine (TempStorage.Main.Root, tempBundleFileName);
        var chainDirectoryPath = string.Format (RemoteChainDirectoryPath, chain);
        // With prefix "levels" and bundle key "3", the server file name is "levels.3.zip".
        var bundleFileURL = Path.Combine (ServerURL, chainDirectoryPath, string.Format(BundleFileName, remoteManifest.BundlePrefix, "."+item.Key));
        // Extracts into the same "Levels/{chain}" folder under persistent data that
        // ReadTextFileInDeviceFileSystem reads.
        var targetDirectoryPath = Path.Combine (Application.persistentDataPath, "Levels", chain);
        bool success = await DownloadLevelsBundle (bundleFileURL, tempBundleFilePath);
        // A failed bundle keeps its old local hash, so the next sync tries it again.
        if (!success) {
          continue;
        }
        success = UnpackLevelsBundleFile (tempBundleFilePath, targetDirectoryPath);
        if (!success) {
          continue;
        }
        localManifest.BundleHashes [item.Key] = item.Value;
        manifestUpdated = true;
      }

      // A sync where nothing changed returns true without rewriting the manifest; false is
      // returned only when the remote manifest could not be loaded.
      if( ! manifestUpdated ) {
        return true;
      }

      var localManifestFilePath = Path.Combine(Application.persistentDataPath, string.Format(ChainDirectoryPath, chain), ManifestFileName);
      StoreManifestInFile (localManifest, localManifestFilePath);

      return true;
    }

    private async Task<bool> DownloadLevelsBundle(string bundleFileURL, string targetFilePath)
    {
      // DownloadHandlerFile writes the response body straight to the temp file instead of holding
      // it in memory.
      var downloadHandler = new DownloadHandlerFile (targetFilePath);
      using (var request = new UnityWebRequest (bundleFileURL, UnityWebRequest.kHttpVerbGET, downloadHandler, null)) {
        await request.SendWebRequest ();      
        return !(request.isNetworkError || request.isHttpError);
      }
    }

    private bool UnpackLevelsBundleFile (string bundleFilePath, string targetDirectoryPath) 
    {
      ZipFile file = null;

      try
      {
        // Creates the target folder up front so that a bundle holding only directory entries still
        // succeeds.
        Directory.CreateDirectory(targetDirectoryPath);
        FileStream fs = File.OpenRead(bundleFilePath);
        file = new ZipFile(fs);

        foreach (ZipEntry zipEntry in file)
        {
          if (!zipEntry.IsFile) {
             //NOTE: Ignore directories
            continue;              
          }

          byte[] buffer = new byte[4096];
          Stream zipStream = file.GetInputStream(zipEntry);
          String fullZipToPath = Path.Combine(targetDirectoryPath, zipEntry.Name);
          // With target "/data/Levels/main", an entry named "../x.json" resolves to
          // "/data/Levels/x.json", fails the check and is not written.
          if (!IsInsideDirectory(targetDirectoryPath, fullZipToPath)) {
            //NOTE: Ignore entries that resolve outside the target directory
            continue;
          }
          // Entry names may contain subfolders, which must exist before File.Create.
          Directory.CreateDirectory(Path.GetDirectoryName(fullZipToPath));
          using (FileStream streamWriter = File.Create(fullZipToPath))
          {
            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
          }
        }
        return true;
      }
      catch 
      {
        // Any IO or archive error reports failure; entries already extracted stay on disk.
        return false;
      }
      finally
      {
        if (file != null) {
          // The archive was opened on a raw FileStream, so ownership is handed to the ZipFile to
          // have Close release it.
          file.IsStreamOwner = true; // Makes close also shut the underlying stream
          file.Close(); // Ensure we release resources
        }
      }
    }

    private static bool IsInsideDirectory(string directoryPath, string filePath)
    {
      // The trailing separator stops a sibling such as "/data/Levels/main2/a.json" from passing as
      // inside "/data/Levels/main".
      var basePath = Path.GetFullPath(directoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      return Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.Ordinal);
    }

    private void StoreManifestInFile(LevelsManifest manifest, string targetFilePath)
    {
      var fileContent = JsonConvert.SerializeObject(manifest,LevelsManifestJsonConverter.Settings);
      File.WriteAllText(targetFilePath, fileContent);
    }

    #endregion

    public void ClearCache ()
    {
      _levelDataCache.Clear();
      _manifestCache.Clear();
      _remoteManifestCache.Clear();
    }

    private T ParseJSON<T> (string content, JsonSerializerSettings settings) where T: class
    {
      // Missing content returns null without logging; only a parse failure is logged.
      if( string.IsNullOrEmpty(content) ) {
        return null;
      }
      try {
        return JsonConvert.DeserializeObject<T> (content, settings);
      } catch(Exception e) {
        Debug.LogErrorFormat("Unable to parse json data: {0}", e.Message);
        return null;
      }
    }

    private async Task<string> LoadTextContent(string path, LevelDataSource source)
    {
      // Same device-then-built-in order as LoadLevelDataAsync, but here an empty string also
      // counts as missing when the source is Any.
      if( source == LevelDataSource.DeviceLevelsStorage || source == LevelDataSource.Any ) {
        var fileData = ReadTextFileInDeviceFileSystem(path);
        if(!string.IsNullOrEmpty(fileData) || source == LevelDataSource.DeviceLevelsStorage) {
          return fileData;
        }
      }

      if( source == LevelDataSource.BuiltInLevelsStorage || source == LevelDataSource.Any ) {
        var fileContent = await ReadTextFileInStreamingAssets(path);
        if( !string.IsNullOrEmpty(fileContent) || source == LevelDataSource.BuiltInLevelsStorage ) {
          return fileContent;
        }
      }

      return null;
    }

    private async Task<string> ReadTextFileInStreamingAssets(string path) 
    {
      var streamingAssetsPath = Path.Combine (Application.streamingAssetsPath, path);

      // When the streaming assets location is a URL rather than a plain folder, the file cannot be
      // read with File APIs and is fetched with a web request.
      if( streamingAssetsPath.Contains("://") ) {
        return await LoadTextFileUsingNetwork (streamingAssetsPath);
      }

      return File.Exists(streamingAssetsPath) ? File.ReadAllText (streamingAssetsPath) : null;
    }

    private async Task<string> LoadTextFileUsingNetwork(string url) 
    {
      using (var request = UnityWebRequest.Get(url)) {
        await request.SendWebRequest();
        // Network and HTTP errors both yield null, which callers treat the same as a missing file.
        return request.isNetworkError || request.isHttpError ? null : request.downloadHandler.text;
      }
    }

    private string ReadTextFileInDeviceFileSystem (string path)
    {
      var persistentDataPath = Path.Combine(Application.persistentDataPath, path);
      return File.Exists (persistentDataPath) ? File.ReadAllText (persistentDataPath) : null;
    }

    private void CreateEmptyDirectory (string path)
    {
      if( Directory.Exists(path) ) {
        Directory.Delete(path, true);
      }
      Directory.CreateDirectory(path);
    }
  }
}
