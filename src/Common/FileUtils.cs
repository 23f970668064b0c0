/*
 * Static helpers that build Unity data, streaming and persistent paths and walk directory trees
 * into caller-supplied lists. The walkers skip hidden and system entries. GetFiles and
 * GetFilesWithAssests recurse and collect files from subfolders before those of the folder itself,
 * while GetFolders lists only direct children. ReadAllText reads a single file and RemoveFiles
 * deletes without recursing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public static class FileUtils
    {
        public static string GetExternalPath()
        {
            // Built under Application.dataPath, which in the editor is the project's Assets
            // folder.
            return Application.dataPath + "/Editor/external_resources/";
        }

        public static string GetUnpackPath()
        {
            return GetDataPath() + "/unpack/";
        }

        public static string GetStreamingAssetPath()
        {
            return Application.streamingAssetsPath;
        }

        public static string GetPersistentAssetPath()
        {
            return Application.persistentDataPath;
        }

        public static string GetPathToBuildResources()
        {
            // Strips "Assets" from the data path to reach the project root, e.g. /proj/Assets
            // becomes /proj/ and the result /proj/buid_resources/; Replace removes every
            // occurrence of "Assets" in the path, not just the last.
            var path = Application.dataPath.Replace("Assets", string.Empty) + "buid_resources/";
            return path;
        }

        /// <summary>
        /// Appends only the immediate visible subfolders of di; the list is not cleared, so
        /// repeated calls accumulate.
        /// </summary>
        public static void GetFolders(List<DirectoryInfo> arr, DirectoryInfo di)
        {
            var children = di.GetDirectories();
            foreach (var child in children)
            {
                // Bitmask test: the entry is kept only if neither the System bit nor the Hidden
                // bit is set.
                if ((child.Attributes & (FileAttributes.System | FileAttributes.Hidden)) == 0)
                {
                    arr.Add(child);
                }
            }
        }

        public static void GetFiles(List<FileInfo> arr, DirectoryInfo di)
        {
            var children = di.GetDirectories();
            foreach (var child in children)
            {
                if ((child.Attributes & (FileAttributes.System | FileAttributes.Hidden)) == 0)
                {
                    // Recursing before reading this folder's files puts deeper files earlier in
                    // arr.
                    GetFiles(arr, child);
                }
                
            }
       
            var fi = di.GetFiles();
            foreach (var fileInfo in fi)
            {
                if ((fileInfo.Attributes & (FileAttributes.Directory | FileAttributes.System | FileAttributes.Hidden)) == 0)
                {
                    // Unity .meta sidecar files and .asset files are left out of the list.
                    if (fileInfo.Extension != ".meta" && fileInfo.Extension != ".asset")
                    {
                        arr.Add(fileInfo);
                    }
                }
            }
        }

        public static void GetFilesWithAssests(List<FileInfo> arr, DirectoryInfo di)
        {
            var children = di.GetDirectories();
            foreach (var child in children)
            {
                if ((child.Attributes & (FileAttributes.System | FileAttributes.Hidden)) == 0)
                {
                    // Subfolders are walked with GetFiles, which applies its own extension filter.
                    GetFiles(arr, child);
                }

            }

            var fi = di.GetFiles();
            foreach (var fileInfo in fi)
            {
                if ((fileInfo.Attributes & (FileAttributes.Directory | FileAttributes.System | FileAttributes.Hidden)) == 0)
                {
                    // At this level only .meta files are dropped, so .asset files are kept.
                    if (fileInfo.Extension != ".meta")
                    {
                        arr.Add(fileInfo);
                    }
                }
            }
        }

        public static string ReadAllText(string path)
        {
            // FileMode.Open throws if the file is missing; both the reader and the stream are
            // disposed on return.
            using (var fs = new FileStream(path, FileMode.Open))
            {
                using (var stream = new StreamReader(fs))
                {
                    return stream.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Deletes only the files directly in directory; subfolders and read-only, hidden or system
        /// files stay.
        /// </summary>
        public static void RemoveFiles(string directory)
        {
            var di = new DirectoryInfo(directory);
            var filesInDi = di.GetFiles();
            foreach (var file in filesInDi)
            {
                if ((file.Attributes & (FileAttributes.ReadOnly | FileAttributes.System | FileAttributes.Hidden | FileAttributes.Directory)) == 0)
                {
                    File.Delete(file.FullName);
                }
            }
        }

        public static string GetDataPath () {
            return Application.persistentDataPath + "/";
        }
        
        /// <summary>
        /// Builds a path in persistent data from the name plus a .u3d extension, e.g. name "level1"
        /// gives .../level1.u3d.
        /// </summary>
        internal static string GetPath(string name)
        {
            return GetDataPath () + "/" + name + ".u3d";
        }
    }
}
