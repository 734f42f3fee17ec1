/*
 * Spawns bullets for VRGameScript. Shoot instantiates the current bulletPrefab under the first
 * spawn container at the local origin with unit scale, then sets its Bullet's state to 1.
 */
using UnityEngine;

public class WebShoot : MonoBehaviour
{
    public static VRGameScript gameScript;

    /// <summary>
    /// VRGameScript swaps this for a super prefab and restores the default afterwards.
    /// </summary>
    public GameObject bulletPrefab;

    public Transform[] spawnConteiners;

    public  AudioClip shootSound;


    public GameObject newBullet;
    void Awake()
    {
        gameScript = VRGameScript.Instance;
    }
    void Start()
    {


    }
    // Update is called once per frame
    void Update()
    {

    }


    public void Shoot()
    {
        newBullet = Instantiate(bulletPrefab) as GameObject;
        newBullet.transform.parent = spawnConteiners[0];
        newBullet.transform.localScale = GetNewScale();
        newBullet.transform.localPosition = GetNewPosition();

        // GetComponentInChildren also checks the root, so the Bullet may sit on the prefab itself
        // or on any child.
        newBullet.GetComponentInChildren<Bullet>().state = 1;

    }

    Vector3 GetNewScale()
    {
        return Vector3.one;
    }
    Vector3 GetNewPosition()
    {
        return Vector3.zero;
    }

}
