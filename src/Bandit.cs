/*
 * On Catch, plays the catch animation, retextures the first two materials, and one second later
 * ends the Spider tween through EndAnim.
 */
using UnityEngine;

public class Bandit : MonoBehaviour
{
    public Animator Anim;
    public Renderer rend;
    public Texture texture;
    public Texture texture1;

    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Catch()
    {
        Anim.SetTrigger("Catch");
        // Invoke finds EndAnim by its name string, so renaming that method breaks the delayed
        // call.
        Invoke("EndAnim", 1);
        rend.materials[0].mainTexture = texture;
        rend.materials[1].mainTexture = texture1;
    }
    public void EndAnim()
    {
        Spider.Instance.EndTween();
    }

}
