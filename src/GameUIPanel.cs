/*
 * Tracks whether a panel's show or hide animation is running. Show and Hide set the flag after
 * starting the base animation, and the base interpolation-complete callback clears it;
 * GameUI.ShakePanel checks this flag before shaking.
 */
using UnityEngine;

public class GameUIPanel : UIPanel
{
    protected bool m_IsAnimationPlaying;

    public bool IsAnimationPlaying
    {
        get
        {
            return this.m_IsAnimationPlaying;
        }
    }

    public override void Show(bool playSFX = true, bool canPause = true)
    {
        base.Show(playSFX, canPause);
        this.m_IsAnimationPlaying = true;
    }

    public override void Hide(bool playSFX = true, bool canPause = true)
    {
        base.Hide(playSFX, canPause);
        this.m_IsAnimationPlaying = true;
    }

    protected override void InterpolationCompleteDelegate(GameObject animatedObject)
    {
        base.InterpolationCompleteDelegate(animatedObject);
        this.m_IsAnimationPlaying = false;
    }
}
