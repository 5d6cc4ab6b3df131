/*
 * Loads an image from a URL into a Texture and keeps a copy on disk, in a file named by the hex
 * SHA-1 of the URL text under persistentDataPath/images. An absolute URL that is not cached yet is
 * fetched, from disk for file URIs and over HTTP otherwise, and the coroutine checks each frame
 * until the task ends. The callback then gets the cached path and texture, or null and null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

public class AsyncImageDownload : MonoBehaviour {
    private static AsyncImageDownload instance;

    public static AsyncImageDownload Instance {
        get {
            // Created on first use, on its own GameObject, which runs the coroutines.
            if (instance == null)
                instance = new GameObject("AsyncImageDownload").AddComponent<AsyncImageDownload>();
            return instance;
        }
    }

    public void downloadImage(string url, Action<string, Texture> onLoaded, int width, int height) {
        StartCoroutine(download(url, onLoaded, width, height));
    }

    private IEnumerator download(string url, Action<string, Texture> onLoaded, int width, int height) {
        string dir = Path.Combine(Application.persistentDataPath, "images");
        string path = Path.Combine(dir, Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(url))) + ".png");
        if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && !File.Exists(path)) {
            Task<byte[]> fetch = uri.IsFile ? readFile(uri.LocalPath) : new HttpClient().GetByteArrayAsync(uri);
            while (!fetch.IsCompleted)
                yield return null;
            if (fetch.Status == TaskStatus.RanToCompletion) {
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(path, fetch.Result);
            }
        }
        Texture2D texture = new Texture2D(width, height);
        if (File.Exists(path) && texture.LoadImage(File.ReadAllBytes(path))) {
            onLoaded(path, texture);
        } else {
            onLoaded(null, null);
        }
    }

    /// <summary>
    /// A read error becomes a faulted task, so download checks Status instead of catching.
    /// </summary>
    private static Task<byte[]> readFile(string path) {
        try {
            return Task.FromResult(File.ReadAllBytes(path));
        } catch (Exception e) {
            return Task.FromException<byte[]>(e);
        }
    }
}
