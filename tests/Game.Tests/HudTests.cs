using System.Collections.Generic;
using GameEnums;
using UnityEngine;
using Xunit;

// The HUD job: energon fills the power meter, a full meter lets the special button through, the
// mission panel follows the game type and the mission's progress.
public class HudTests
{
    private static EnergonPattern PatternOnCharacter()
    {
        EnergonPattern pattern = SequencePoolController.Instance.GetNextAvailableEnergonPattern("E_LINE");
        pattern.transform.position = GamePlayContext.Instance.CurrentCharacter.transform.position;
        pattern.InitIfNotMultiLine(true);
        return pattern;
    }

    [Fact]
    public void EnergonTouchedIsCountedOnceAndTheMeterRises()
    {
        GameplayBoot.StartRun();
        float counter = CollectableCounter.Instance.Counter;
        float ratio = GameUI.Instance.EnergonMeterUI.CurrentRatio;

        // The pattern's middle energon sits on the character.
        PatternOnCharacter();
        GameplayBoot.Run(0.2f);
        float collected = CollectableCounter.Instance.Counter - counter;
        Assert.True(collected >= 1f);
        Assert.Equal(collected, Energon.m_CurrentPickUpCount);

        // Staying in contact does not count the same energons again.
        GameplayBoot.Run(0.5f);
        Assert.Equal(counter + collected, CollectableCounter.Instance.Counter);
        Assert.True(GameUI.Instance.EnergonMeterUI.CurrentRatio > ratio);
    }

    [Fact]
    public void FullMeterEnablesTheSpecialButton()
    {
        GameplayBoot.StartRun();
        MeterUIPanel meter = GameUI.Instance.EnergonMeterUI;

        meter.UIButton.OnButtonDown();
        Assert.False(meter.IsButtonHeld);
        meter.UIButton.OnButtonFire();

        // The meter eases up to the counter.
        CollectableCounter.Instance.Add(GameConstants.MAXIMUM_ENERGON_COUNT);
        GameplayBoot.RunUntil(() => meter.CurrentRatio >= 1f, 300);

        meter.UIButton.OnButtonDown();
        Assert.True(meter.IsButtonHeld);
    }

    [Fact]
    public void EachGameTypeGetsItsMissionPanelAndMissionUpdatesMoveIt()
    {
        Dictionary<eGameType, System.Type> panels = new Dictionary<eGameType, System.Type>
        {
            { eGameType.RESCUE_STRAGGLERS, typeof(RescueMissionPanel) },
            { eGameType.EVACUATE_CITY, typeof(CivilianMissionPanel) },
            { eGameType.SPECIAL_EVENT, typeof(SpecialEventMissionPanel) },
            { eGameType.MOROCCO_ESCAPE, typeof(MoroccoEscapeMissionPanel) },
            { eGameType.MORBOT_KING, typeof(MorbotMissionPanel) },
            { eGameType.BASE, typeof(RescueMissionPanel) }
        };

        foreach (KeyValuePair<eGameType, System.Type> entry in panels)
        {
            GameplayBoot.StartRun();
            GameUI gameUI = GameUI.Instance;
            Object.Destroy(Scenes.Get<MissionUIPanel>(gameUI, "m_MissionPanel").gameObject);
            Scenes.Set(gameUI, "m_MissionPanel", null);
            gameUI.Initialize(entry.Key, eCharacters.HEATWAVE, eLevel.GRIFFIN_ROCK);
            Assert.IsType(entry.Value, gameUI.MissionUIPanel);
        }

        // The rescue time line: the bot's icon moves from the start of the line toward its end.
        GamePlayContext context = GameplayBoot.StartRun();
        RescueMissionPanel rescue = Assert.IsType<RescueMissionPanel>(GameUI.Instance.MissionUIPanel);
        AlriLix icon = Scenes.Get<AlriLix>(rescue, "m_TransformerIcon");
        Transform begin = Scenes.Get<Transform>(rescue, "m_MeterBegin");
        Transform end = Scenes.Get<Transform>(rescue, "m_MeterEnd");

        GameplayBoot.Run(3f);
        float progress = rescue.CurrentProgressionRatio;
        Assert.True(progress > 0f && progress < 1f);
        Assert.Equal(Mathf.Lerp(begin.position.x, end.position.x, progress), icon.transform.position.x, 1);
    }
}
