/*
 * Loops this object's Animation, which is cached in Start, so Start must run before Play.
 */
using UnityEngine;
public class Anim : MonoBehaviour
{ 
    protected Animation mAnim;

	public virtual void Start () {
        mAnim = GetComponent<Animation>();
        mAnim.wrapMode = WrapMode.Loop;
	}

    public void Play()
    {
        mAnim.Play();
    }
}
