/*
 * Reads files shipped with the app and keeps writable copies of them in the persistent data
 * folder. The text and byte readers block the calling thread in a busy loop until the WWW load
 * completes. The iOS and Android helpers return a persistent path, and copy the bundled file there
 * first when no copy exists.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
    public static class AssetPath
    {
        public static byte[] GetFileBytes(string fileName)
        {
            String filePath = Application.streamingAssetsPath + "/" + fileName;

            using var loadingReturn = new WWW(filePath);
            // Spins on isDone without yielding, so the caller waits for the whole load; on the
            // main thread the frame stalls until then.
            while (!loadingReturn.isDone)
            {
            }

            return loadingReturn.bytes;
        }

        public static string GetFileText(string fileName)
        {
            string filePath = Application.streamingAssetsPath + "/" + fileName;

            using var loadingReturn = new WWW(filePath);

            while (!loadingReturn.isDone)
            {
            }

            return loadingReturn.text;
        }

        public static string GetIosFilePath(string filename)
        {
            string filepath = string.Format("{0}/{1}", Application.persistentDataPath, filename);
            // Copies only when no copy exists; a copy of a different size is replaced only when
            // CopyIOSFile is called directly.
            if (!System.IO.File.Exists(filepath))
            {
                CopyIOSFile(filename);
            }
            return filepath;
        }

        public static void CopyIOSFile(string filename)
        {

            string source = Application.dataPath + "/Raw/" + filename;
            string file = string.Format("{0}/{1}", Application.persistentDataPath, filename);

            if (System.IO.File.Exists(file))
            {
                var originFile =  new System.IO.FileInfo(source);
                var copyFile = new System.IO.FileInfo(file);

                // Files are compared by length alone, so a changed file of the same size keeps the
                // old copy.
                if (originFile.Length != copyFile.Length)
                {
                    System.IO.File.Delete(file);
                    System.IO.File.Copy(source, file);
                }
            }
            else
            {
                System.IO.File.Copy(source, file);
            }

        }


        public static string GetAndroidFilePath(string filename)
        {
            string filepath = Application.persistentDataPath + "/" + filename;

            if (!System.IO.File.Exists(filepath))
            {
                CopyAndroidFile(filename);
            }
            return filepath;
        }

        public static void CopyAndroidFile(string filename)
        {

            string filepath = Application.streamingAssetsPath + "/" + filename;
            string destPath = Application.persistentDataPath + "/" + filename;

            // The bundled file is read through WWW rather than System.IO, since on Android the
            // streaming assets sit inside the package.
            using var loadingReturn = new WWW(filepath);
            while (!loadingReturn.isDone)
            {
            }
            // A failed load leaves the copy as it is, rather than writing an empty file.
            if (!string.IsNullOrEmpty(loadingReturn.error))
                return;

            // Creates the persistent folder first so WriteAllBytes does not fail on a missing
            // directory.
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(destPath)))
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(destPath));

            bool rewriteFile = false;

            if (System.IO.File.Exists(destPath))
            {
                var file = new System.IO.FileInfo(destPath);

                // As on iOS, only a change in size triggers a rewrite; e.g. a 1024-byte copy of a
                // 1024-byte asset is kept.
                if (loadingReturn.bytes.Length != file.Length)
                {
                    rewriteFile = true;
                }
            }
            else
            {
                rewriteFile = true;
            }

            if (rewriteFile)
            {
                System.IO.File.WriteAllBytes(destPath, loadingReturn.bytes);
            }
        }
    }
}
