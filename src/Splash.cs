/*
 * Runs a splash scene that fetches an ad description as JSON, stores in PlayerPrefs where its
 * image comes from, then loads scene 1. With no network or on any request error it goes straight
 * to Load_Scene. Cancle_Coroutine acts as a 2-second timeout that stops every coroutine and loads
 * the scene, and Load_Scene cancels it. The image comes from Resources (My_ADS 0), from a file in
 * the persistent data folder (My_ADS 1), or is downloaded from the JSON img entry and saved there
 * as PNG (My_ADS 1).
 */
using UnityEngine;
using System.Collections;
using System.IO;
using SimpleJSON;
using System.Text;

public class Splash : MonoBehaviour
{
    private string Url_Link;
    private string Image_Name;
    private string destination;
    public StringBuilder String_Sum = new StringBuilder();

    private void Start()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Clears the shared builder before writing the query with osType 1 and the screen
            // size.
            String_Sum.Remove(0, String_Sum.Length);
            String_Sum.Append("https://gateway.example/Gateway/public/advertise/getAd?gameId=colorjump&osType=");
            String_Sum.Append(1);
            String_Sum.Append("&width=");
            String_Sum.Append(Screen.width);
            String_Sum.Append("&height=");
            String_Sum.Append(Screen.height);
            WWW www = new WWW(String_Sum.ToString());
            StartCoroutine(WaitForRequest(www));
        }
        else StartCoroutine("Load_Scene");
    }

    private IEnumerator WaitForRequest(WWW www)
    {
        StartCoroutine("Cancle_Coroutine");
        yield return www;
        if (www.error == null)
        {
            var Info = JSON.Parse(www.text);
            Image_Name = Info["filename"].Value;
            Url_Link = Info["link"].Value;
            Texture Resources_Image = (Texture)Resources.Load(Image_Name);
            if (Resources_Image != null)
                Set_Save(0);
            else if (!Is_Inside_Folder(Application.persistentDataPath, Image_Name))
                StartCoroutine("Load_Scene");
            else
            {
                destination = "file://" + Path.Combine(Application.persistentDataPath, Image_Name);
                WWW www_Image = new WWW(destination);
                yield return www_Image;
                if (www_Image.error == null)
                    Set_Save(1);
                else
                {
                    // The local file is missing or unreadable, so the image is downloaded instead.
                    www_Image = new WWW(Info["img"].Value);
                    StartCoroutine(Image_Save(www_Image));
                }
            }
        }
        else StartCoroutine("Load_Scene");
    }

    private IEnumerator Image_Save(WWW www_Image)
    {
        // Restarts the timeout so the download gets its own 2 seconds.
        StopCoroutine("Cancle_Coroutine");
        StartCoroutine("Cancle_Coroutine");
        yield return www_Image;
        if (www_Image.error == null)
        {
            destination = Path.Combine(Application.persistentDataPath, Image_Name);
            // Copies the pixels into a new ARGB32 texture without mipmaps before PNG encoding.
            Texture2D My_ADS_Texture = new Texture2D(www_Image.texture.width, www_Image.texture.height, TextureFormat.ARGB32, false);
            My_ADS_Texture.SetPixels(0, 0, www_Image.texture.width, www_Image.texture.height, www_Image.texture.GetPixels());
            My_ADS_Texture.Apply();
            byte[] dataToSave = My_ADS_Texture.EncodeToPNG();
            File.WriteAllBytes(destination, dataToSave);
            Set_Save(1);
        }
        else StartCoroutine("Load_Scene");
    }

    private static bool Is_Inside_Folder(string baseDir, string name)
    {
        if (string.IsNullOrEmpty(name)) return false;
        // The root gets one trailing separator, so a sibling folder such as data2 does not pass as
        // inside data; a name like ../x.png resolves above the root and returns false.
        string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(Path.Combine(baseDir, name));
        return full.StartsWith(root, System.StringComparison.Ordinal);
    }

    private void Set_Save(int Number)
    {
        PlayerPrefs.SetInt("My_ADS", Number);
        PlayerPrefs.SetString("My_ADS_Link", Url_Link);
        PlayerPrefs.SetString("My_Image_Name", Image_Name);
        StartCoroutine("Load_Scene");
    }

    private IEnumerator Load_Scene()
    {
        StopCoroutine("Cancle_Coroutine");
        AsyncOperation async = Application.LoadLevelAsync(1);
        yield return async;
        // Destroys this splash object once loading reports done.
        if (async.isDone) Destroy(gameObject);
    }

    private IEnumerator Cancle_Coroutine()
    {
        yield return new WaitForSeconds(2.0f);
        StopAllCoroutines();
        StartCoroutine("Load_Scene");
    }
}
