/*
 * Ties an Animator to horizontal position rather than to time: while world x lies between 1900 and
 * -1900, Update scrubs the Anim state forward as the object moves left. Init simply plays the
 * state by name, and all three methods are virtual for subclasses.
 */
using UnityEngine;

public class AnimatedBackground : MonoBehaviour 
{
	#region Members

    protected const string ANIMATION_NAME = "Anim";
    protected const float ANIMATION_HALF_SIZE = 700f;
    protected const float START_ANIMATION_POSITION_X = 1900f;
    protected const float END_ANIMATION_POSITION_X = -1900f;

    [SerializeField]
    protected Animator m_Animator = null;

	protected AnimationDataController.PlayerAnimationData m_BuildingAnim = null;

	#endregion

	#region Properties

    public float AnimationDistance
    {
        get
        {
            return Mathf.Abs(START_ANIMATION_POSITION_X - END_ANIMATION_POSITION_X);
        }
    }

	#endregion

	#region Methods

    protected virtual void Update()
    {
        if(transform.position.x <= START_ANIMATION_POSITION_X && transform.position.x >= END_ANIMATION_POSITION_X)
        {
            // Maps x to progress: x = 1900 gives 1 - 3800/3800 = 0, x = 0 gives 0.5, and x = -1900
            // gives 1.
            float animationRatio = 1f - Mathf.Clamp01((transform.position.x + START_ANIMATION_POSITION_X) / AnimationDistance);
            // Layer -1 with a normalized time jumps the named state to that point on every frame.
            m_Animator.Play(ANIMATION_NAME, -1, animationRatio);

            if(animationRatio > 0.6f && animationRatio < 0.4f)
            {
                Vector3 pos = transform.localPosition;
                pos.z = 0.01f;
                transform.localPosition = pos;
            }
        }
    }

    protected virtual void OnDestroy()
    {
    }

    public virtual void Init()
    {
        m_Animator.Play(ANIMATION_NAME);
    }

	#endregion
}
