/*
 * Runs the in-game shooting loop. Open activates one level object and takes its WebShoot, and
 * DefaultWebShoot fires it and adds the current multiplier to a score that Update shows each
 * frame. The three super shots swap the bullet prefab, raise the multiplier, start a looping sound
 * and a screen animation, and lock the super buttons. TimerSuperShoot restores all of this once
 * maxSuperTime seconds have passed. Open must run before any shot, because currentShoot is only
 * set there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class VRGameScript : MonoBehaviour
{
    public static VRGameScript Instance;
    public GameObject[] levels;
    public GameObject activeLevel;

    public int itemIndex;

    public GameObject[] laser;

    public WebShoot currentShoot;

    [Header("SuperMode")]   
    public ButtonsScript[] superButtons;

    public bool isClick;

    bool isSuper;

    public bool isBlocked;

    public GameObject[] prefabsForWebShoot;

    public GameObject[] prefabForScreenAnim;

    public GameObject screenAnim;

    public float maxSuperTime;

    public AudioClip superSound;
        private int state;

    [Header("Options")]
    public GameObject ball;
    public GameObject webScreen;

    float currentScore;

    [Header("Sounds")]
    public AudioClip[] itemSound;
    public AudioClip webScreenSound;

    [Header("Price")]
    public int[] levelValue;

    void Awake()
    {
        Instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

    }

    public float currentRate = 1;

    /// <summary>
    /// Score added per default shot: 1 normally, and 1.25, 1.5 or 2 while the lighting, acid or
    /// fire super shot is active.
    /// </summary>
    float multiplier = 1;

    public UILabel scorelabel;

    void Start()
    {

        isBlocked = false;
    }
    void Update()
    {
        // The float score is truncated for display. After four lighting shots, 4 × 1.25 = 5.0
        // shows as 5; after three, 3.75 shows as 3.
        scorelabel.text = ((int)currentScore).ToString();

        Timer();
        TimerSuperShoot();

    }


    public void DefaultWebShoot()
    {
        // Index 0 plays itemSound[0] if one is assigned, then spawns a bullet from whatever prefab
        // is current, which during a super shot is the super prefab.
        WebShoot(0);
        currentScore += multiplier;

		RewardedVideoController.Instance.AddCurrency(1, -1);


    }

    public void LightingWebShoot()
    {
        // Both the UIButton and its collider are turned off, so the super buttons neither look
        // active nor take hits until TimerSuperShoot turns them back on.
        foreach(ButtonsScript but in superButtons)
        {
            but.gameObject.GetComponent<UIButton>().isEnabled = false;
            but.gameObject.GetComponent<BoxCollider>().enabled = false;

        }
        // Lighting, acid and fire use indices 1, 2 and 3 of prefabsForWebShoot and itemSound, and
        // index 0 is the default prefab restored at the end, so both arrays need at least four
        // entries.
        currentShoot.bulletPrefab = prefabsForWebShoot[1];
        // Resetting superTimer gives the full maxSuperTime even if another super shot was already
        // running.
        superTimer = 0;
        multiplier = 1.25f;
        // This overwrites the superSound field, so the value set in the inspector is replaced once
        // the first super shot fires.
        superSound = itemSound[1];
        SoundPlayer.Instance.PlayLoopSound(superSound, 0.0f,string.Empty);
        // Screen indices run one lower than the prefab indices: lighting uses 0, acid 1 and fire
        // 2.
        EnabledScreen(0);
        isSuper = true;
        isBlocked = true;

      
    }
    public void AcidWebShoot()
    {
        foreach (ButtonsScript but in superButtons)
        {
            but.gameObject.GetComponent<UIButton>().isEnabled = false;
            but.gameObject.GetComponent<BoxCollider>().enabled = false;

        }
        currentShoot.bulletPrefab = prefabsForWebShoot[2];
        superTimer = 0;
        superSound = itemSound[2];
        SoundPlayer.Instance.PlayLoopSound(superSound, 0.0f, string.Empty);
        multiplier = 1.5f;
        EnabledScreen(1);
        isSuper = true;
        isBlocked = true;


    }

    public void FireWebShoot()
    {
        foreach (ButtonsScript but in superButtons)
        {
            but.gameObject.GetComponent<UIButton>().isEnabled = false;
            but.gameObject.GetComponent<BoxCollider>().enabled = false;

        }
        superSound = itemSound[3];
        currentShoot.bulletPrefab = prefabsForWebShoot[3];
        SoundPlayer.Instance.PlayLoopSound(superSound, 0.0f, string.Empty);
        superTimer = 0;
        multiplier = 2.0f;
        EnabledScreen(2);
        isSuper = true;
        isBlocked = true;


    }
    public void WebShoot(int indexShoot)
    {
        if (itemSound[indexShoot] != null)
        {
            SoundPlayer.Instance.PlaySound(itemSound[indexShoot]);
        }
        SoundPlayer.Instance.PlaySound(webScreenSound);
        currentShoot.Shoot();
      
    }
    void Timer()
    {
        // After PressButton, the super buttons' isEnabled stays true for the first second and
        // becomes false from then on; calling PressButton again restarts that second.
        if (isClick)
        {
            timer += Time.deltaTime;

            if (timer >= 1f)
            {

                foreach (ButtonsScript but in superButtons)
                {
                    but.isEnabled = false;
                }
            }
            else
            {
                foreach (ButtonsScript but in superButtons)
                {
                    but.isEnabled = true;
                }
            }

        }

    }
    float timer = 0;

    float superTimer;

    public void PressButton()
    {
        isClick = true;
        timer = 0;
    }

    void TimerSuperShoot()
    {
        if (isSuper)
        {
            superTimer += Time.deltaTime;
            // The check runs once per frame, so the super shot ends on the first frame where the
            // accumulated time reaches maxSuperTime; with maxSuperTime at 0 it ends on the next
            // frame.
            if (superTimer >= maxSuperTime)
            {
                currentShoot.bulletPrefab = prefabsForWebShoot[0];

                DisabledScreen();

                SoundPlayer.Instance.StopLoopSound(string.Empty);
                isBlocked = false;


                foreach (ButtonsScript but in superButtons)
                {
                    but.gameObject.GetComponent<UIButton>().isEnabled = true;
                    but.gameObject.GetComponent<BoxCollider>().enabled = true;

                }
                // Restores the normal score of 1 per default shot.
                currentRate = 1;
                multiplier = 1f;
                

          

                isSuper = false;
            }
        }

    }

    void DisabledScreen()
    {
        // The reference is cleared before every screen object is hidden, and null entries are
        // skipped.
        screenAnim = null;

        foreach (GameObject obj in prefabForScreenAnim)
        {
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }

    void EnabledScreen(int screenIndex)
    {
        // With a null entry nothing changes: the previous animation keeps playing and screenAnim
        // is not updated.
        if (prefabForScreenAnim[screenIndex] != null)
        {
            DisabledScreen();
            screenAnim = prefabForScreenAnim[screenIndex];

            // Restarts from the first frame, so repeating the same super shot replays its
            // animation.
            screenAnim.GetComponent<UI2DSpriteAnimation>().ResetToBeginning();
            screenAnim.SetActive(true);
        }
    }

    public void Open(int levelIndex)
    {
        itemIndex = levelIndex;
        // Timescale is set back to 1 so the Time.deltaTime-based timers in Update advance.
        Time.timeScale = 1;
        activeLevel = levels[levelIndex];
        activeLevel.SetActive(true);
        // itemIndex was just set to levelIndex, so this is the same level object that was
        // activated.
        currentShoot = levels[itemIndex].GetComponent<WebShoot>();
    }

}
