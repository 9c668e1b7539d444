/*
 * Plays footstep sounds driven by animation: each frame it reads two animator float curves, and
 * for each foot whose value exceeds a threshold it plays a random clip from that foot's list at
 * the foot's transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class FootstepTrigger : MonoBehaviour 
{
    /// <summary>
    /// At or below this value no step sounds; above it, a clip plays on every frame the value stays
    /// there.
    /// </summary>
    private const float footstepThreshold = 0.005f;

    private Animator animator;

    [SerializeField]
    private List<string> rightFootClipNames;

    [SerializeField]
    private List<string> leftFootClipNames;

    [SerializeField]
    private Transform leftFoot;

    [SerializeField]
    private Transform rightFoot;

    private void Start()
    {
        this.animator = this.GetComponent<Animator>();
    }
    
	// Update is called once per frame
	private void Update() 
    {
        float leftFootInfluence = this.animator.GetFloat("LeftFootstepTrigger");

        float rightFootInfluence = this.animator.GetFloat("RightFootstepTrigger");

        if (leftFootInfluence > FootstepTrigger.footstepThreshold)
        {
             // Integer Random.Range excludes its upper bound, so three names yield index 0, 1 or
             // 2.
             SoundManager.Instance.PlayClip(this.leftFootClipNames[Random.Range(0, this.leftFootClipNames.Count)], this.leftFoot, SoundGroup.GROUP.Ambience, null);
        }

        if (rightFootInfluence > FootstepTrigger.footstepThreshold)
        {
            SoundManager.Instance.PlayClip(this.rightFootClipNames[Random.Range(0, this.rightFootClipNames.Count)], this.rightFoot, SoundGroup.GROUP.Ambience, null);
        }
    }
}
