/*
 * On the first launch, meaning no PlayerPrefs marker key is present yet, this deletes the files
 * directly inside Application.persistentDataPath and then stores the marker. Subdirectories are
 * not touched. Any exception is logged rather than rethrown, and the callback runs in every case.
 */
using System;
using System.IO;
using Common;
using UnityEngine;

namespace PrisaLin
{
    public class CleanSavesIfFirstStart:Command
    {
        public override void Do(Action callback)
        {
            if (!PlayerPrefs.HasKey("GalactiXpress"))
            {
                try
                {
                    var directory = new DirectoryInfo(Application.persistentDataPath);
                    var files = directory.GetFiles();
                    foreach (var file in files)
                    {
                        // A file is kept only when it is both Hidden and System. Any file missing
                        // either attribute is deleted.
                        if ((file.Attributes & FileAttributes.Hidden) == 0 ||
                            (file.Attributes & FileAttributes.System) == 0)
                        {
                            File.Delete(file.FullName);
                        }

                    }
                    // The marker is written only after the loop finishes. If a deletion throws,
                    // the key stays absent and the cleanup is attempted again on the next launch.
                    PlayerPrefs.SetInt("GalactiXpress", 1);
                    PlayerPrefs.Save();
                }
                catch(Exception ex)
                {
                    Debug.LogError("Error : "+ex.Message);
                }
            }
            callback();
        }
    }
}
