/*
 * Switches a Spine SkeletonGraphic's track 0 between the looping "animation", a one-shot "jump"
 * and the looping "wait".
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class SecretHeader : MonoBehaviour {
    public SkeletonGraphic ani;

	void Start () {
		
	}

    public  void  Walk(){
        ani.AnimationState.SetAnimation(0, "animation", true);
    }

    public  void  Jump(){
		ani.AnimationState.SetAnimation(0, "jump", false);
    }
    public void Idle()
    {
		ani.AnimationState.SetAnimation(0, "wait", true);
    }
}
