/*
 * Holds shared helpers for the game. It reads one decimal digit of an integer by its place, and it
 * opens a fixed store page. It also shares a screenshot. OnShare starts the Share coroutine, which
 * waits for the frame to finish rendering and reads the screen into a texture. It then cuts off
 * the bottom 8.5%, writes the result as a PNG under the persistent data path, and hands that file
 * to SocialConnector with a localized hashtag and store links. CaptureScreenshot and
 * getScreenCapTexture do the same trim, but they read the screen at once instead of waiting for
 * the frame to end.
 */
using UnityEngine;
using System.Collections;
using SocialConnector;



public class CommonUtil : MonoBehaviour
{
    //数値の各桁を取得する
    public enum DIGIT
    {
        /// <summary>
        /// N________ is the ninth digit from the right, the hundred-millions place. Each later
        /// member moves one place to the right, down to ________N, the ones digit.
        /// </summary>
        N________,
        _N_______,
        __N______,
        ___N_____,
        ____N____,
        _____N___,
        ______N__,
        _______N_,
        ________N
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //指定した位の数値を取得（桁が足りない場合は-1）
    //ex) digit=________N num=1234の場合、4が戻り値となる
    public int getDigitNum(DIGIT digit,int num)
    {
        int result = -1;
        // The digit count is the length of the decimal string, so a place beyond that length
        // leaves the result at -1. For example, num=42 with ___N_____ needs 6 characters, so it
        // returns -1.
        int digit_num = num.ToString().Length;

        // Each case takes the character that many positions from the end of the string. With
        // num=1234 and _____N___, digit_num=4, so Substring(0,1) gives "1" and the method returns
        // 1.
        switch(digit)
        {
            case DIGIT.N________:
                if (digit_num >= 9)
                {
                    result = int.Parse(num.ToString().Substring((digit_num-9),1));
                }
                break;
            case DIGIT._N_______:
                if (digit_num >= 8)
                {
                    result = int.Parse(num.ToString().Substring((digit_num-8),1));
                }
                break;
            case DIGIT.__N______:
                if (digit_num >= 7)
                {
                    result = int.Parse(num.ToString().Substring((digit_num-7),1));
                }
                break;
            case DIGIT.___N_____:
                if (digit_num >= 6)
                {
                    result = int.Parse(num.ToString().Substring((digit_num-6),1));
                }
                break;
            case DIGIT.____N____:
                if (digit_num >= 5)
                {
                    result = int.Parse(num.ToString().Substring((digit_num-5),1));
                }
                break;
            case DIGIT._____N___:
                if (digit_num >= 4)
                {
                    result = int.Parse(num.ToString().Substring((digit_num-4),1));
                }
                break;
            case DIGIT.______N__:
                if (digit_num >= 3)
                {
                    result = int.Parse(num.ToString().Substring((digit_num-3),1));
                }
                break;
            case DIGIT._______N_:
                if (digit_num >= 2)
                {
                    result = int.Parse(num.ToString().Substring((digit_num - 2), 1));
                }
                break;
            case DIGIT.________N:
                if (digit_num >= 1)
                {
                    result = int.Parse(num.ToString().Substring((digit_num - 1), 1));
                }
                break;
        }

        return result;
    }

    public void OnShare()
    {
        // Share has to run as a coroutine because it waits for the end of the frame before it
        // reads the screen.
        StartCoroutine(Share());
    }

    private IEnumerator Share()
    {
        //1回スクリーンショットを撮ってテクスチャに変換
        Texture2D texture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,true);
        // ReadPixels comes after this wait so that it copies the finished frame instead of a frame
        // still being drawn.
        yield return new WaitForEndOfFrame();
        texture.ReadPixels(new Rect(0f,0f,Screen.width,Screen.height),0,0,true);
        texture.Apply();

        //PNGの出力先
        string texture_url = Application.persistentDataPath + "/screenSht.png";

        //テクスチャの下部8.5%を削る
        int trimPx = (int)(texture.height * 0.085f);
        // Texture rows start at the bottom, so starting the read at y=trimPx drops the bottom
        // strip. On a screen 1920 pixels high, trimPx=(int)163.2=163, so the copy is 1757 pixels
        // high.
        Color[] pixel = texture.GetPixels(0,trimPx,texture.width,texture.height-trimPx);    //指定域の色データを配列に格納
        Texture2D clipTex = new Texture2D(texture.width,(texture.height - trimPx));        //新たにテクスチャを生成
        clipTex.SetPixels(pixel);                                           //新規テクスチャに指定域の色データを書き込む
        clipTex.Apply();

        //大元のスクリーンショットは消す
        byte[] bytes = clipTex.EncodeToPNG();
        // Neither texture is needed once the trimmed PNG bytes are taken.
        Object.Destroy(texture);
        Object.Destroy(clipTex);
        if (System.IO.File.Exists(texture_url))
        {
            System.IO.File.Delete(texture_url);
        }

        //トリム済みテクスチャをPNG化して出力
        System.IO.File.WriteAllBytes(texture_url,bytes);

        //シェアする文言を設定
        string share_message;
        // The hashtag follows the global localize setting. JP gets the Japanese tag, and every
        // other value gets the English tag.
        share_message = (SingletonMonoBehaviour<GlobalData>.Instance.localize == GlobalData.LOCALIZE.JP) ? "#世紀末RIDER\n" : "#CLIMAX_RIDER\n";
        // The store links for both platforms go together in one URL string, one per line, as the
        // share URL.
        string url = string.Empty;
        url = "android:https://links.example/android\n";
        url += "iPhone:https://links.example/ios\n";

        //シェアを行う
        SocialConnector.SocialConnector.Share(share_message,url,texture_url);
    }

    /// <summary>
    /// Applies the same bottom trim as Share, but it reads whatever is in the render target when
    /// called and writes the PNG to the given path.
    /// </summary>
    private void CaptureScreenshot(string path)
    {
        //スクリーンショットを取得
        Texture2D texture = getScreenCapTexture();

        Color[] pixel;
        Texture2D clipTexture;

        int trimPx = (int)(texture.height * 0.085f);
        pixel = texture.GetPixels(0,trimPx,texture.width,texture.height-trimPx);     //指定域の色データを配列に格納
        clipTexture = new Texture2D(texture.width,(texture.height - trimPx));        //新たにテクスチャを生成
        clipTexture.SetPixels(pixel);                                           //新規テクスチャに指定域の色データを書き込む
        clipTexture.Apply();

        byte[] bytes = clipTexture.EncodeToPNG();
        Object.Destroy(texture);
        System.IO.File.WriteAllBytes(path,bytes);
    }

    private Texture2D getScreenCapTexture()
    {
        // Builds a full-screen RGB24 texture with mipmaps from the current render target and
        // returns the only reference to it.
        Texture2D texture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,true);
        texture.ReadPixels(new Rect(0f,0f,Screen.width,Screen.height),0,0,true);
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// Sends the user to the fixed store page through the platform's URL handler.
    /// </summary>
    public void toStorePage()
    {
        string url = string.Empty;
        //AndroidのStore URLを指定
        url = "https://links.example/store";

        //URL誘導
        Application.OpenURL(url);
    }

}
