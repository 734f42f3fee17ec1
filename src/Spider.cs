/*
 * Fires a web from the screen centre and pulls the player toward what it hits, or catches a
 * bandit. Fire only sets a flag; the next FixedUpdate clears it and raycasts up to MaxDistance.
 * Building, Terrain and Road hits start the position tween and set gravity and movement on the
 * controller. While flying, the net is moved each physics step until EndTween clears the flag and
 * hides it.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Spider : MonoBehaviour {
    public static Spider Instance;
    private Camera cam;
    private FirstPersonController FPC;
    private TweenPosition tween;
    bool fire;
    bool fly;
    public AudioClip NetSound;
    public AudioClip Bandit;
    public float MaxDistance;
    public SpiderNet Net;
    public Transform From;
    public Animator anim;
    Vector3 from;
    Vector3 to;
    void Awake() {
        Instance = this;
    }
    // Use this for initialization
    void Start() {
        cam = GetComponentInChildren<Camera>();
        tween = GetComponent<TweenPosition>();
        FPC = GetComponent<FirstPersonController>();

    }
    public void Fire() {
        // The raycast is left to FixedUpdate; several Fire calls before that step give one shot.
        fire = true;
        anim.SetTrigger("Fire");
        SoundPlayer.Instance.PlaySound(NetSound);
    }
    void FixedUpdate() {
        if(fly) {
            // Vector3.Lerp clamps t to 0..1, so the net runs 0.1 ahead of the player's tween and
            // reaches the hit point at tweenFactor 0.9.
            Net.transform.position = Vector3.Lerp(from, to, tween.tweenFactor + 0.1f);
        }
        if(fire) {
            fire = false;
            Ray ray = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;
            if(Physics.Raycast(ray, out hit, MaxDistance)) {
                // A hit with any other tag does nothing.
                if(hit.transform.tag == "Building" || hit.transform.tag == "Terrain" || hit.transform.tag == "Road") {
                    fly = true;
                    tween.from = transform.position;
                    tween.to = hit.point + hit.normal * 2f;
                    FPC.SetGravity(0);
                    FPC.SetMove(0);
                    Net.toGround = false;
                    // Ground hits replace the Building values set above with a closer stop point
                    // and nonzero gravity and movement.
                    if(hit.transform.tag == "Terrain" || hit.transform.tag == "Road") {
                        tween.to = hit.point + hit.normal * 0.75f;
                        FPC.SetGravity(2);
                        FPC.SetMove(3);
                        Net.toGround = true;
                    }
                    tween.enabled = true;
                    tween.ResetToBeginning();
                    tween.PlayForward();
                    from = From.position;
                    to = hit.point;
                    Net.to = hit.point;
                    Net.Set(true);
                }
                else if(hit.transform.tag == "Bandit") {
                    // Unlike a surface hit, this shows the net but starts no tween and leaves fly
                    // unset.
                    SoundPlayer.Instance.PlaySound(this.Bandit);
                    hit.collider.GetComponent<Bandit>().Catch();
                    RewardedVideoController.Instance.AddCurrency(DD_Game.Instance.baseReward, DD_Game.Instance.gameItemIndex);
                    Net.to = hit.point;
                    Net.Set(true);
                }
            }
        }
    }
    public void EndTween() {
        fly = false;
        Net.Set(false);
    }
}
