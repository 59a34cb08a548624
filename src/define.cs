/*
 * Holds process-wide game state. Static fields carry screen metrics, progress, coins, upgrade
 * levels and sound options. A lazily created singleton persists those fields to PlayerPrefs, loads
 * enemy movement paths from CSV resources, draws texture sub-regions with GUI and plays audio
 * according to the options. Creating the singleton replaces the 480x320 screen defaults with the
 * real screen size and, on Android, starts a banner ad. The static ratios are therefore only
 * accurate after Instance has been read once. read_option and read_information restore exactly
 * what save_option and save_information write, and their defaults match the field initialisers.
 */
using UnityEngine;
using System.Collections.Generic;
public class define
{
    public static bool debug = false;

    public static int screenwidth = 480;
    public static int screenheight = 320;

    public static int screenhalfx = screenwidth / 2;
    public static int screenhalfy = screenheight / 2;

    /// <summary>
    /// Scale factors against a 480x320 reference layout; they start at 1, and the constructor
    /// recomputes them, so a 960x640 screen gives 2 and 2.
    /// </summary>
    public static float ratiox = (float)screenwidth / 480.0f;
    public static float ratioy = (float)screenheight / 320.0f;

    public static int _mhp = 200;

    public static int _coin = 0;
    public static int _stageno = 0;
    public static int _stagecu = 0;

    public static int _autoreload = 0;

    /// <summary>
    /// Five gun levels and four state levels; save and read address indices 0..4 and 0..3 one by
    /// one.
    /// </summary>
    public static int[] _upgradGunLv = new int[5];
    public static int[] _upgradStateLv = new int[4];

    public static int _isbosswave = 0;
    public static int _isclear = 0;

    public static int _bombcount = 2;
    public static int _ispurchase = 0;

    public static int _curatk = 10;

    public static int _viarate = 1;

    public static bool _enablesound = true;
    public static bool _enablemusic = true;


    public static int _tutorial0 = 0;
    public static int _tutorial1 = 0;
    public static int _tutorial2 = 0;

    public static string _debugtext1 = "debug1";
    public static string _debugtext2 = "debug2";

    public static Rect _debugrect1 = new Rect(10, 200, 400, 22);
    public static Rect _debugrect2 = new Rect(10, 230, 400, 22);

    /// <summary>
    /// Creates the instance on first access without locking; the constructor reads Screen, so that
    /// first access belongs on Unity's main thread.
    /// </summary>
    public static define Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new define();
            }
            return m_instance;
        }
    }

    public void save_option()
    {
        // PlayerPrefs stores ints only, so the booleans are written as 1 or 0.
        PlayerPrefs.SetInt("viarate", _viarate);
        PlayerPrefs.SetInt("enablesound", _enablesound ? 1 : 0);
        PlayerPrefs.SetInt("enablemusic", _enablemusic ? 1 : 0);
    }

    public void save_information()
    {
        PlayerPrefs.SetInt("tutorial0", _tutorial0);
        PlayerPrefs.SetInt("tutorial1", _tutorial1);
        PlayerPrefs.SetInt("tutorial2", _tutorial2);

        PlayerPrefs.SetInt("mhp", _mhp);
        PlayerPrefs.SetInt("coin", _coin);
        PlayerPrefs.SetInt("stageno", _stageno);
        PlayerPrefs.SetInt("bombcount", _bombcount);
        PlayerPrefs.SetInt("autoreload", _autoreload);
        PlayerPrefs.SetInt("ispurchase", _ispurchase);

        PlayerPrefs.SetInt("upgradGunLv0", _upgradGunLv[0]);
        PlayerPrefs.SetInt("upgradGunLv1", _upgradGunLv[1]);
        PlayerPrefs.SetInt("upgradGunLv2", _upgradGunLv[2]);
        PlayerPrefs.SetInt("upgradGunLv3", _upgradGunLv[3]);
        PlayerPrefs.SetInt("upgradGunLv4", _upgradGunLv[4]);

        PlayerPrefs.SetInt("upgradStateLv0", _upgradStateLv[0]);
        PlayerPrefs.SetInt("upgradStateLv1", _upgradStateLv[1]);
        PlayerPrefs.SetInt("upgradStateLv2", _upgradStateLv[2]);
        PlayerPrefs.SetInt("upgradStateLv3", _upgradStateLv[3]);
    }

    public void read_option()
    {
        _viarate = PlayerPrefs.GetInt("viarate", 1);

        int es = PlayerPrefs.GetInt("enablesound", 1);
        // Any stored value other than 1 reads as false.
        _enablesound = es == 1;

        int em = PlayerPrefs.GetInt("enablemusic", 1);
        _enablemusic = em == 1;
    }

    public void read_information()
    {
        _tutorial0 = PlayerPrefs.GetInt("tutorial0", 0);
        _tutorial1 = PlayerPrefs.GetInt("tutorial1", 0);
        _tutorial2 = PlayerPrefs.GetInt("tutorial2", 0);

        _mhp = PlayerPrefs.GetInt("mhp", 200);
        _coin = PlayerPrefs.GetInt("coin", 0);
        _stageno = PlayerPrefs.GetInt("stageno", 0);
        _bombcount = PlayerPrefs.GetInt("bombcount", 2);
        
        _autoreload = PlayerPrefs.GetInt("autoreload", 0);
        _ispurchase = PlayerPrefs.GetInt("ispurchase", 0);

        // Gun slot 0 and all state levels default to 1, as the constructor sets them, so a fresh
        // install starts at level 1 there.
        _upgradGunLv[0] = PlayerPrefs.GetInt("upgradGunLv0", 1);
        _upgradGunLv[1] = PlayerPrefs.GetInt("upgradGunLv1", 0);
        _upgradGunLv[2] = PlayerPrefs.GetInt("upgradGunLv2", 0);
        _upgradGunLv[3] = PlayerPrefs.GetInt("upgradGunLv3", 0);
        _upgradGunLv[4] = PlayerPrefs.GetInt("upgradGunLv4", 0);

        _upgradStateLv[0] = PlayerPrefs.GetInt("upgradStateLv0", 1);
        _upgradStateLv[1] = PlayerPrefs.GetInt("upgradStateLv1", 1);
        _upgradStateLv[2] = PlayerPrefs.GetInt("upgradStateLv2", 1);
        _upgradStateLv[3] = PlayerPrefs.GetInt("upgradStateLv3", 1);
    }

    /// <summary>
    /// Atan2 of the cross and dot products gives the signed angle in radians, in (-π, π], that
    /// turns vector b onto vector a, with counterclockwise positive and lengths ignored; a=(1,0)
    /// and b=(0,1) give -π/2.
    /// </summary>
    public float get_angle(float ax, float ay, float bx, float by)
    {
        return Mathf.Atan2(bx * ay - by * ax, bx * ax + by * ay);
    }

    public void read_move_partten(int kind)
    {
        // The kind is zero-padded to two digits, so kind 3 loads data/landscape03.
        string csvname = string.Format("data/landscape{0:00}", kind);
        m_csv_landscape = Resources.Load(csvname) as TextAsset;

        string[,] grid = CSVReader.SplitCsvGrid(m_csv_landscape.text);

        char[] spliteterm = { '[', '_', ']' };
        // GetUpperBound returns the last index, so with the subtraction and strict comparison the
        // last two columns and the last two rows of the grid are never read.
        int x_max = grid.GetUpperBound(0) - 1;
        int y_max = grid.GetUpperBound(1) - 1;
        for (int x = 0; x < x_max; x++)
        {
            // Each CSV column becomes one path: column x goes to m_partten[x / 4, x % 4], so
            // columns 0-3 fill row 0 and 4-7 fill row 1. The 3x4 array therefore takes at most 12
            // columns. Every call replaces the lists for the columns it reads.
            m_partten[x / 4, x % 4] = new List<Vector2>();

            for (int y = 0; y < y_max; y++)
            {
                string str = grid[x, y];
                if (str != null && str.Length > 0)
                {
                    // A cell such as [120_45] splits on the brackets and underscore into 120 and
                    // 45 and is stored as (120, -45) with Y negated. Cells with fewer than two
                    // parts are skipped, and float.Parse throws on non-numeric parts.
                    string[] vs = str.Split(spliteterm, System.StringSplitOptions.RemoveEmptyEntries);
                    if (vs.Length > 1)
                    {
                        float ax = float.Parse(vs[0]);
                        float ay = float.Parse(vs[1]);
                        m_partten[x / 4, x % 4].Add(new Vector2(ax, -ay));
                    }
                }
            }
        }
    }

    public void DrawTextureWithTexCoords(Texture tex, float x, float y, float w, float h, float u, float v, float uw, float vw, float tw, float th)
    {
        m_rect0.Set(x, y, w, h);
        // Converts a pixel source rectangle measured from the texture's top into the bottom-origin
        // normalized coordinates GUI expects; on a 256x256 texture, u=0, v=0, uw=64, vw=64 gives
        // (0, 0.75, 0.25, 0.25).
        m_rect1.Set(u / tw, 1f - ((v + vw) / th), uw / tw, vw / th);
        GUI.DrawTextureWithTexCoords(m_rect0, tex, m_rect1, true);
    }

    public void PlayWave(AudioSource source, AudioClip clip)
    {
        // Volume is reset to full even when sound is off and nothing plays.
        source.volume = 1.0f;
        if (_enablesound)
        {
            source.PlayOneShot(clip);
        }
    }

    public void PlayBGM(AudioSource source)
    {
        if (_enablemusic)
        {
            source.Play();
        }
        else
        {
            source.Pause();
        }
    }

    /// <summary>
    /// Overwrites the static screen defaults with the actual screen size and sets the level-1
    /// upgrade defaults.
    /// </summary>
    private define()
    {
        screenwidth = Screen.width;
        screenheight = Screen.height;

        screenhalfx = Screen.width / 2;
        screenhalfy = Screen.height / 2;

        ratiox = (float)screenwidth / 480.0f;
        ratioy = (float)screenheight / 320.0f;

        _upgradGunLv[0] = 1;
        _upgradStateLv[0] = 1;
        _upgradStateLv[1] = 1;
        _upgradStateLv[2] = 1;
        _upgradStateLv[3] = 1;

        if (Application.platform == RuntimePlatform.Android)
        {
            // Only Android builds create the top-centred banner; other platforms show no ad.
            AdvertisementHandler.Instantiate(
                    "YOUR_AD_UNIT_ID",
                    AdvertisementHandler.AdvSize.BANNER,
                    AdvertisementHandler.AdvOrientation.HORIZONTAL,
                    AdvertisementHandler.Position.TOP,
                    AdvertisementHandler.Position.CENTER_HORIZONTAL,
                    false,
                    AdvertisementHandler.AnimationInType.SLIDE_IN_LEFT,
                    AdvertisementHandler.AnimationOutType.FADE_OUT,
                    AdvertisementHandler.LevelOfDebug.LOW
                );
        }
    }

    TextAsset m_csv_landscape;
    /// <summary>
    /// Paths indexed [row, column] and filled by read_move_partten; an entry stays null until a
    /// loaded file supplies its column.
    /// </summary>
    public List<Vector2>[,] m_partten = new List<Vector2>[3, 4];
    public List<GObject> m_hiteds = new List<GObject>();

    Rect m_rect0 = new Rect();
    Rect m_rect1 = new Rect();

    private static define m_instance = null;
}
