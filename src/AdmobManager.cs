/*
 * Keeps one AdmobManager alive across scene loads and holds a single interstitial ad that reloads
 * itself. Awake starts the first request. The closed-event handler marks the ad as closed and
 * requests a fresh one. ShowInter shows the ad only once it has loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour
{
    private InterstitialAd interstitial;

    private AdRequest request;

    //Android Interstitial
    string Android_Interstitial = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
    string ios_Interstitial = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

    //インタースティシャルが閉じられたことをフラグに反映するAdMob組み込み関数を用いて表示済みを表現する

    //広告が閉じられたか否か
    private bool is_close_interstitial = false;


    void Awake()
    {
        AdmobManager[] managers = FindObjectsOfType<AdmobManager>();

        // FindObjectsOfType counts this instance too, so a count above one means a duplicate, and
        // the duplicate destroys itself without requesting an ad.
        if (managers.Length > 1)
            Destroy(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            RequestInterstitial();
        }
    }

    public void RequestInterstitial()
    {
        string adUnitId = Android_Interstitial;

        // The first call from Awake skips this because the flag starts false while interstitial is
        // still null.
        if (is_close_interstitial)
            interstitial.Destroy();

        //Interstitial広告を初期化  
        interstitial = new InterstitialAd(adUnitId);

        //広告リクエスト作成へ
        request = new AdRequest.Builder().Build();

        //広告リクエスト開始
        interstitial.LoadAd(request);

        //広告の状態監視者としてthis.HandleAdClosed　関数を登録
        interstitial.AdClosed += HandleAdClosed;

        //インタースティシャルが表示されていない状態を表現
        is_close_interstitial = false;
    }




    private void HandleAdClosed(object sender, System.EventArgs e)
    {
        //広告が閉じられたことを受けてインタースティシャルは表示されていない状態を表現
        is_close_interstitial = true;
        RequestInterstitial();
    }

    public void ShowInter()
    {
        if (interstitial.IsLoaded())
            interstitial.Show();
    }
}
