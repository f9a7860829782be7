/*
 * Holds the flame jet's 2D collider and reports a hit on the player's character when the player
 * enters it in the matching lane.
 */
using UnityEngine;

public class FlameThrowerTrigger : MonoBehaviour
{
    [SerializeField] protected BoxCollider2D m_Collider = null;
    protected Lane m_Lane;

    public Lane Lane
    {
        set
        {
            m_Lane = value;
        }
    }

    public void ActivateCollider(bool isActive)
    {
        m_Collider.enabled = isActive;
    }

    protected void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            // A hit counts only if the player's current or next lane equals this trigger's lane,
            // the character is not invincible and its sub-state is not TRANSFORMING.
            if (GamePlayContext.Instance.GetCurrentOrNextLane() == m_Lane)
            {
                if (!GamePlayContext.Instance.CurrentCharacter.IsInvincible
                    && (GamePlayContext.Instance.CurrentCharacter.CurrentState as CharacterState).CurrentSubState.StateId != (string) eCharacterSubStateId.TRANSFORMING)
                {
                    GameEnums.eLevel buffFromCity = DisasterManager.Instance.CurrentLevelData.CityType;
                    // Example: character index 0 of 3 characters gives a label ending in
                    // _Bot_1_on_3 after the city name.
                    int fromIndex = GamePlayContext.Instance.CurrentCharacterIndex + 1;
                    int toIndex =  GamePlayContext.Instance.Characters.Count;
                    GamePlayContext.Instance.CurrentCharacter.OnObstacleHitted("MorbotLeader_FlameThrower", buffFromCity.ToString() + "_Bot_" + fromIndex + "_on_" + toIndex);

                    // Disabling the collider stops one jet from hitting twice; FlameThrower's
                    // activation callback re-enables it on the next shot.
                    ActivateCollider(false);
                }
            }
        }
    }
}
