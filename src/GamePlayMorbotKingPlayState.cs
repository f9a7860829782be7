/*
 * Starts the king battle's play phase: it enables touches, eases speed to bot speed over 10
 * seconds, shows the full game UI (with the power meter panel hidden) only when there was no
 * previous character, switches the UI to the current character, starts the battle and plays game
 * music.
 */
using UnityEngine;

public class GamePlayMorbotKingPlayState : GamePlayState
{
    [SerializeField]
    protected MorbotKing m_MorbotKing;

    public override void OnBegin()
    {
        base.OnBegin();
        ActivateTouches();

        SpeedController.Instance.SetSpeedMultiplier(GameConstants.BOT_SPEED, 10f, DG.Tweening.Ease.InOutQuad, false);

        if (GamePlayContext.PreviousCharacter == null)
        {
            GameUI.Instance.ShowAllGameUI();
            GameUI.Instance.ShowPanel(GameEnums.eGameUIPanel.POWER_METER_PANEL, false);
        }
        GameUI.Instance.SwitchCharacter(GamePlayContext.CurrentCharacter);

        m_MorbotKing.StartMorbotKingBattle();

        GenericFunctions.PlayGameMusic();
    }
}
