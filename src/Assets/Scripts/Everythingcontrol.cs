/*
 * Runs a tile game that scrolls upward. Start applies the settings cached in PlayerPrefs, asks for
 * fresh remote settings, shows or hides the message board, starts ads, resets the static game
 * state and spawns five tiles. Each frame, Update moves this object up at UpSpeed once the game
 * has started and the player is alive. It spawns a tile whenever the main camera passes the next
 * height threshold. On death it shows the end screen, plays the death sound and stores the best
 * score. The tile scripts write the static GameHasStarted, isHeDead and ScoreInt that this class
 * reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Everythingcontrol : MonoBehaviour
{
    /// <summary>
    /// Static, so the count survives the scene reload in StartOver and is compared against AdInt
    /// across games.
    /// </summary>
    public static float GamesSinceAd = 1;
    private float Yaxis;
    private int lastPos;
    private int column;
    private float UpSpeed = 7.2f;
    private float UpSpeedInc = 0.2f;
    public GameObject Tile;
    public float[] TilesXpos;
    public GameObject MainUI;
    public static bool GameHasStarted;
    public static bool isHeDead;
    public Text Scoretext;
    public static int ScoreInt;
    private float TilespozY = -192.96f;
    public GameObject StartinisTextasAntButton;
    public Text DeathScoreText;
    public Text BestScore;
    public GameObject AfterDeathCanvas;
    public GameObject CanvasInGame;
    private bool DeathHandled;
    private bool StartHandled;
    public AudioClip SoundWhenDeath;
    public GameObject PGRmusicaplayeris;
    public float StartMusicAfter = 2;
    private bool CanShowLentele;
    private bool ShowIsejimoMyg = true;
    public GameObject MessageBoard;
    public GameObject IsejimoMyg;

    public static int AdInt { get; private set; }
    public static bool AdOn { get; private set; }
    public static bool UpdOn { get; private set; }
    public static bool UpdOpt { get; private set; }
    public static string UpdSource { get; private set; }

    /// <summary>
    /// Adds UpSpeedInc and caps the result at 15. For example, 14.9 + 0.2 = 15.1 exceeds 15, so the
    /// speed becomes exactly 15. It runs every 3 seconds once the game has started.
    /// </summary>
    void Speeup()
    {
        if (UpSpeed + UpSpeedInc > 15)
        {
            UpSpeed = 15;
        }
        else
        {
            UpSpeed += UpSpeedInc;
        }
    }

    /// <summary>
    /// With AdInt 2 and the counter starting at 1, the first restart brings it to 2 and shows an ad
    /// if one is ready and AdOn is set. The counter then drops back to 0.
    /// </summary>
    public void StartOver()
    {
        SceneManager.LoadScene(0);
        GamesSinceAd++;
        if (GamesSinceAd >= AdInt && AdsManager.Instance.IsVideoAdReady() && AdOn)
        {
            AdsManager.Instance.ShowVideoAd();
            GamesSinceAd = 0;
        }
    }

    public void MessageButtonAction()
    {
        Application.OpenURL(UpdSource);
        IsejimoMyg.SetActive(true);
    }

    void Start()
    {
        LoadSettings();

        // ForceUpdate only requests new values, and HandleRemoteUpdate applies them when they
        // arrive. The checks below therefore use the values cached by the previous run.
        RemoteSettings.Updated += HandleRemoteUpdate;
        RemoteSettings.ForceUpdate();

        // The board's visibility is decided only here, so a later remote update takes effect on
        // the next Start. IsejimoMyg stays visible only when UpdOpt is set.
        if (UpdOn)
        {
            MessageBoard.SetActive(true);

            if (!UpdOpt)
                IsejimoMyg.SetActive(false);
        }               
        else
            MessageBoard.SetActive(false);

        AdsManager.Instance.Initialize(AdsProvider.UnityAds);

        GameHasStarted = false;
        AfterDeathCanvas.SetActive(false);
        ScoreInt = 0;
        isHeDead = false;
        // Runs for m = 1 to 5, which creates five tiles before play begins.
        for (var m = 1; m < 6; m++)
        {
            CreateTheTiles();
        }
    }

    public void MessageCanvasExit()
    {
        MessageBoard.SetActive(false);
    }

    /// <summary>
    /// Picks a column from 0 to 3, because Random.Range with int arguments excludes its upper
    /// bound. The loop rerolls until the column differs from the previous one. TilesXpos therefore
    /// needs at least four entries.
    /// </summary>
    void CreateTheTiles()
    {
        lastPos = column;
        while (column == lastPos)
        {
            column = UnityEngine.Random.Range(0, 4);
        }

        // Each tile sits 127.1 above the previous one, so the first lands at -192.96 + 127.1 =
        // -65.86.
        TilespozY += 127.1f;
        GameObject newTile = Instantiate(Tile);
        newTile.GetComponent<RectTransform>().anchoredPosition = new Vector3(TilesXpos[column], TilespozY, gameObject.transform.position.z);
        // Passing false keeps the anchored position just set, now relative to MainUI.
        newTile.transform.SetParent(MainUI.transform, false);
    }

    void Activatecanvas()
    {
        AfterDeathCanvas.SetActive(true);
    }

    void Update()
    {
        Scoretext.text = "" + ScoreInt;
        if (isHeDead)
        {
            MainUI.GetComponent<CanvasGroup>().blocksRaycasts = false;
            Invoke("Activatecanvas", 1f);
            CanvasInGame.SetActive(false);
            // The flag limits the music stop and the death sound to one time, while the score
            // texts keep refreshing every frame.
            if (DeathHandled == false)
            {
                DeathHandled = true;
                PGRmusicaplayeris.GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().PlayOneShot(SoundWhenDeath);
            }
            DeathScoreText.text = "" + ScoreInt;
            // GetInt returns 0 when "best" is missing, so any positive score becomes the first
            // best.
            if (ScoreInt > PlayerPrefs.GetInt("best"))
            {
                PlayerPrefs.SetInt("best", ScoreInt);
            }
            BestScore.text = "" + PlayerPrefs.GetInt("best");
        }

        // Each crossing raises the threshold by 2.45 and adds one tile, so at most one tile spawns
        // per frame.
        if (Camera.main.transform.position.y > Yaxis)
        {
            Yaxis += 2.45f;
            CreateTheTiles();
        }
        if (GameHasStarted == true)
        {
            // StartHandled limits the speed ramp and the music to one start per scene load.
            // Playback starts StartMusicAfter seconds into the clip.
            if (StartHandled == false)
            {
                StartHandled = true;
                InvokeRepeating("Speeup", 0, 3); // Pagreitinimo laikas!!
                PGRmusicaplayeris.GetComponent<AudioSource>().time = StartMusicAfter;
                PGRmusicaplayeris.GetComponent<AudioSource>().Play();
            }
        }
        if (GameHasStarted == true && isHeDead == false)
        {
            // Scaling by deltaTime makes UpSpeed units per second, whatever the frame rate.
            transform.Translate(Vector3.up * UpSpeed * Time.deltaTime);
            StartinisTextasAntButton.SetActive(false);
        }
    }

    /// <summary>
    /// Missing int keys read as 0, so the flags default to false before any remote update is
    /// stored. AdInt keeps its current static value, and the speeds keep their field values.
    /// </summary>
    private void LoadSettings()
    {
        AdOn = PlayerPrefs.GetInt("AdOn") == 1;
        AdInt = PlayerPrefs.GetInt("AdInt", AdInt);
        UpdOn = PlayerPrefs.GetInt("UpdOn") == 1;
        UpdOpt = PlayerPrefs.GetInt("UpdOpt") == 1;
        // An empty or missing stored source is replaced with a fixed default address.
        UpdSource = string.IsNullOrEmpty(PlayerPrefs.GetString("UpdSource")) ? "https://play.google.com" : PlayerPrefs.GetString("UpdSource");

        UpSpeed = PlayerPrefs.GetFloat("SpeedIni", UpSpeed);
        UpSpeedInc = PlayerPrefs.GetFloat("SpeedInc", UpSpeedInc);
    }

    /// <summary>
    /// First reads the generic keys with built-in defaults. Then keys of the form
    /// X.&lt;product&gt;.&lt;key&gt; override them, using the generic values as fallback. The
    /// results are saved to PlayerPrefs and read back by LoadSettings.
    /// </summary>
    private void HandleRemoteUpdate()
    {
        AdOn = RemoteSettings.GetBool("AdOn", true);
        AdInt = RemoteSettings.GetInt("AdInt", 2);
        UpdOn = RemoteSettings.GetBool("UpdOn", false);
        UpdOpt = RemoteSettings.GetBool("UpdOpt", false);
        UpdSource = RemoteSettings.GetString("UpdSource", "https://play.google.com");

        UpSpeed = RemoteSettings.GetFloat("SpeedIni", 7.2f);
        UpSpeedInc = RemoteSettings.GetFloat("SpeedInc", 0.2f);

        var productName = Application.productName;
        // The key name is built from the product name up to the first " - ", with spaces and ! ? &
        // . removed. For example, "My Game! - Lite" becomes "MyGame".
        var separatorIndex = productName.IndexOf(" - ", System.StringComparison.Ordinal);
        if (separatorIndex >= 0)
            productName = productName.Substring(0, separatorIndex);
        productName = productName.Replace(" ", string.Empty).Replace("!", string.Empty).Replace("?", string.Empty).Replace("&", string.Empty).Replace(".", string.Empty);

        AdOn = RemoteSettings.GetBool(string.Format("X.{0}.AdOn", productName), AdOn);
        AdInt = RemoteSettings.GetInt(string.Format("X.{0}.AdInt", productName), AdInt);
        UpdOn = RemoteSettings.GetBool(string.Format("X.{0}.UpdOn", productName), UpdOn);
        UpdOpt = RemoteSettings.GetBool(string.Format("X.{0}.UpdOpt", productName), UpdOpt);
        UpdSource = RemoteSettings.GetString(string.Format("X.{0}.UpdSource", productName), UpdSource);

        UpSpeed = RemoteSettings.GetFloat(string.Format("X.{0}.SpeedIni", productName), UpSpeed);
        UpSpeedInc = RemoteSettings.GetFloat(string.Format("X.{0}.SpeedInc", productName), UpSpeedInc);

        PlayerPrefs.SetInt("AdOn", AdOn ? 1 : 0);
        PlayerPrefs.SetInt("AdInt", AdInt);
        PlayerPrefs.SetInt("UpdOn", UpdOn ? 1 : 0);
        PlayerPrefs.SetInt("UpdOpt", UpdOpt ? 1 : 0);
        PlayerPrefs.SetString("UpdSource", UpdSource);

        PlayerPrefs.SetFloat("SpeedIni", UpSpeed);
        PlayerPrefs.SetFloat("SpeedInc", UpSpeedInc);

        Debug.Log("AdOn: " + AdOn + " | AdInt: " + AdInt + " | SpeedIni: " + UpSpeed + " | SpeedInc: " + UpSpeedInc + " | UpdOn: " + UpdOn + " | UpdOpt: " + UpdOpt);

        LoadSettings();
    }
}
