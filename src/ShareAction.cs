/*
 * Captures the canvas area of the screen as a PNG, writes it to the app's persistent data folder
 * and hands it to Android's share sheet. CaptureScreenShot reads the pixels and calls
 * SaveTextureToFile, which writes the file and then calls ShareTexture. Both use the same fixed
 * file name, and each capture overwrites it. The share step relies on Android Java interop.
 */
using UnityEngine;
using System.IO;

[AddComponentMenu("Mobile/ShareAction")]
public class ShareAction : MonoBehaviour {

    public Canvas _Canvas;
    FileStream file;

    public void CaptureScreenShot()
    {
        // The texture takes the canvas's pixel size, truncated to whole pixels, with no alpha
        // channel and no mipmaps.
        Texture2D screenTexture = new Texture2D((int)_Canvas.pixelRect.width, (int)_Canvas.pixelRect.height, TextureFormat.RGB24, false);
        if (screenTexture != null)
        {
            // ReadPixels copies from the currently active render target, starting at its
            // bottom-left corner, into the texture's origin.
            screenTexture.ReadPixels(new Rect(0.0f, 0.0f, _Canvas.pixelRect.width, _Canvas.pixelRect.height), 0, 0, false);
            screenTexture.Apply();
            // These bytes only test that encoding produced data; SaveTextureToFile encodes the
            // texture again itself.
            byte[] _bytes = screenTexture.EncodeToPNG();

            if (_bytes.Length > 0)
            {
                Debug.Log("Texture got");
                SaveTextureToFile(screenTexture, Application.persistentDataPath + "/HexaGravityScreenshot.png");
            }
            // The texture can be destroyed here because saving and sharing finish synchronously
            // inside the call above.
            Destroy(screenTexture);


        }
    }

    void SaveTextureToFile(Texture2D tex, string fileName)
    {
        byte[] textureBytes = tex.EncodeToPNG();
        // FileMode.Create replaces any earlier screenshot at the same path.
        file = File.Open(fileName, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(file);

        writer.Write(textureBytes);

        file.Close();


        // Sharing starts only after the file is closed, so the shared file holds the complete
        // image.
        ShareTexture();
    }

    void ShareTexture()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Current Android refuses a file URI, so the file goes out as a content URI of the app's
        // FileProvider (declared in its manifest under this authority), with a read grant.
        AndroidJavaClass uriClass = new AndroidJavaClass("androidx.core.content.FileProvider");
        // This path must match the one CaptureScreenShot writes to.
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, Application.identifier + ".fileprovider", new AndroidJavaObject("java.io.File", Application.persistentDataPath + "/HexaGravityScreenshot.png"));
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        // 1 is Intent.FLAG_GRANT_READ_URI_PERMISSION.
        intentObject.Call<AndroidJavaObject>("addFlags", 1);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        currentActivity.Call("startActivity", intentObject);
    }

    
}
