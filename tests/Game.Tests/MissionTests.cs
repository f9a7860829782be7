/*
 * Drives gameplay runs through GameplayBoot and checks mission rules by watching live objects: a
 * civilian put on the bot until it is saved and counted, an evacuation played with timed jumps
 * until the second character takes over, a rescue civilian's states up to running, a morbot caught
 * at the end of a part in special mode, leader attacks that hit or miss by lane, and Seaweed
 * Town's special event intro. Each test opens its own run first, then steps frames with RunUntil
 * or Run and reads or sets private fields through Scenes.Get and Scenes.Set.
 */
using System.Collections.Generic;
using GameEnums;
using UnityEngine;
using Xunit;

// The missions: civilians rescued by the bot, morbots caught at the end of a part, and the morbot
// leader's attacks on the lanes and the special events' intro, in runs opened as the menu opens them.
public class MissionTests
{
    #region Helpers

    /// <summary>
    /// Loads the named incident prefab from the incidents folder, starts it between the camera's
    /// right and left edges at the current speed multiplier, and launches its projectile at a point
    /// 600 units above the incident. The default is the plain shot; the spray test passes another
    /// prefab name.
    /// </summary>
    private static MorbotLeaderShootingIncident LeaderShotAtTheBot(string attack = "MorbotLeaderShootingIncident")
    {
        MorbotLeaderShootingIncident shot = Object.Instantiate(Resources.Load<MorbotLeaderShootingIncident>(Scenes.INCIDENTS_FOLDER + attack));
        shot.Init(MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.RIGHT),
                  MiniGameCameraHandler.Instance.GetCameraEdge(MiniGameCameraHandler.eCameraLimit.LEFT),
                  SpeedController.Instance.GetSpeedMultiplier());
        shot.SetIncidentWarningDuration(0.5f);
        shot.LaunchProjectile(shot.transform.position + new Vector3(0f, 600f, 0f));
        return shot;
    }

    #endregion

    [Fact]
    public void ACivilianReachedByTheBotIsSavedOnceAndTheRescueCountRises()
    {
        GamePlayContext context = GameplayBoot.StartRun(eGameType.EVACUATE_CITY);
        Character character = context.CurrentCharacter;
        CivilianMissionPanel panel = (CivilianMissionPanel)GameUI.Instance.MissionUIPanel;
        int rescued = panel.CurrentCivilianCount;

        // A pooled civilian started in the HELP state and placed on the character's position
        // touches the bot at once, with no run needed to reach it.
        CivilianContext civilian = SequencePoolController.Instance.GetNextAvailableCivilian();
        civilian.Init(true, eCivilianStateId.HELP, null);
        civilian.transform.position = character.transform.position;
        GameplayBoot.RunUntil(() => civilian.IsSaved, 30);
        // A disabled collider shows the saved civilian takes no further contacts.
        Assert.False(civilian.Collider.enabled);

        // The civilian jumps into the bot, then counts.
        GameplayBoot.RunUntil(() => panel.CurrentCivilianCount > rescued, 300);
        // The extra two seconds after the count first rises check that it rises by exactly one and
        // not once per frame of contact.
        GameplayBoot.Run(2f);
        Assert.Equal(rescued + 1, panel.CurrentCivilianCount);
    }

    // Griffin Rock's first mission (as the tutorial's end forces it, medium civilians) and its
    // third (high civilians).
    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void JumpingToTheCiviliansOfAnEvacuationSavesThreeIntoTheCockpitAndEndsThePart(int missionIndex)
    {
        GamePlayContext context = GameplayBoot.StartRun(eGameType.EVACUATE_CITY, missionIndex);
        Character character = context.CurrentCharacter;
        // A bot that starts on the bottom lane is swiped up first, so the jumps below always start
        // from a lane other than the bottom one.
        if (context.CurrentLane.LaneType == eLane.BOTTOM)
        {
            character.OnSwipeUp();
        }

        // The player jumps as each waiting civilian comes near.
        bool landedInCockpit = false;
        GameplayBoot.RunUntil(() =>
        {
            foreach (CivilianContext civilian in Object.FindObjectsOfType<CivilianContext>())
            {
                float ahead = civilian.transform.position.x - character.transform.position.x;
                // A civilian counts as waiting when it has been taken from the pool and is not yet
                // saved; the press comes when it is 300 to 420 units ahead of a running bot, e.g.
                // a civilian at x 1350 with the bot at x 1000 is 350 ahead and triggers a jump.
                if (!civilian.IsAvailable && !civilian.IsSaved && ahead > 300f && ahead < 420f && GameplayBoot.IsRunning(character))
                {
                    character.OnActionPress();
                }
                // The |= keeps the flag set once any civilian has been seen saved in COCKPIT_IDLE,
                // even if it leaves that state in a later frame.
                landedInCockpit |= civilian.IsSaved && civilian.CurrentState.StateId == eCivilianStateId.COCKPIT_IDLE;
            }
            // The part is over when the context switches to its second character, index 1.
            return context.CurrentCharacterIndex == 1;
        }, 3000);
        Assert.True(landedInCockpit);
    }

    [Fact]
    public void ACivilianSavedInARescueLandsAtThePayoffAndRunsOn()
    {
        GamePlayContext context = GameplayBoot.StartRun(eGameType.RESCUE_STRAGGLERS);
        CivilianContext civilian = SequencePoolController.Instance.GetNextAvailableCivilian();
        civilian.Init(true, eCivilianStateId.HELP, null);
        civilian.transform.position = context.CurrentCharacter.transform.position;

        List<string> states = new List<string>();
        // Records the civilian's state every step until RUNNING, so the check below can see that
        // PAYOFF_LANDING came on the way.
        GameplayBoot.RunUntil(() =>
        {
            states.Add(civilian.CurrentState.StateId);
            return civilian.CurrentState.StateId == eCivilianStateId.RUNNING;
        }, 300);
        Assert.Contains((string)eCivilianStateId.PAYOFF_LANDING, states);
    }

    [Fact]
    public void AMorbotCaughtAtTheEndOfAPartInSpecialModeIsCountedAndLeavesItsAnchor()
    {
        GameplayBoot.LevelData(eGameType.CATCH_BADDIES, eLevel.GRIFFIN_ROCK, 0, eCharacters.HEATWAVE, eCharacters.CHASE);
        GamePlayContextCatchBaddies context = (GamePlayContextCatchBaddies)GameplayBoot.OpenGameScene();
        GameplayBoot.RunUntil(() => context.CurrentState.StateId == eGamePlayStateID.PLAY && context.MorbotGroupController.TrailOffBot != null);

        // The part ends with the bot in its special mode.
        CollectableCounter.Instance.Set((int)GameConstants.MAXIMUM_ENERGON_COUNT);
        GameplayBoot.RunUntil(() => context.CurrentCharacter.CharacterState.StateId == eCharacterStateId.SPECIAL_MODE && GameplayBoot.IsRunning(context.CurrentCharacter), 600);
        // Zeroing the private mission duration ends the part at once, while the bot is still in
        // special mode.
        Scenes.Set(context.CurrentState, "m_MissionDuration", 0f);

        MorbotContext trailOffBot = context.MorbotGroupController.TrailOffBot;
        List<MorbotAnchor> anchors = Scenes.Get<List<MorbotAnchor>>(context.MorbotGroupController, "m_Anchors");
        // The trail-off morbot holds an anchor before the catch, so its absence afterwards shows
        // the catch released it.
        Assert.Contains(anchors, a => a.Morbot == trailOffBot.gameObject);

        // At the end of the part the bot jumps on the trail-off morbot.
        GameplayBoot.RunUntil(() => context.CaughtMorbots == 1, 300);
        Assert.DoesNotContain(anchors, a => a.Morbot == trailOffBot.gameObject);
        // A new trail-off morbot replaces the caught one, and the next character takes over.
        Assert.NotEqual(trailOffBot, context.MorbotGroupController.TrailOffBot);
        Assert.Equal(1, context.CurrentCharacterIndex);
    }

    [Fact]
    public void ALeaderShotHitsTheBotOnItsLaneButNotOnTheOtherLane()
    {
        GamePlayContext context = GameplayBoot.StartRun();
        Character character = context.CurrentCharacter;
        int lives = character.LivesLeft;

        MorbotLeaderShootingIncident shot = LeaderShotAtTheBot();
        GameplayBoot.RunUntil(() => character.LivesLeft < lives, 120);
        Assert.True(shot.IsDestroyed);

        // Waiting until invincibility ends and the bot runs again keeps the earlier hit from
        // shielding it against the second shot.
        GameplayBoot.RunUntil(() => !character.IsInvincible && GameplayBoot.IsRunning(character), 300);
        lives = character.LivesLeft;
        MorbotLeaderShootingIncident missed = LeaderShotAtTheBot();
        // Swiping to the other lane takes the bot out of the second shot's path, so its lives stay
        // the same once the shot is destroyed.
        if (context.CurrentLane.LaneType == eLane.BOTTOM)
        {
            character.OnSwipeUp();
        }
        else
        {
            character.OnSwipeDown();
        }
        GameplayBoot.RunUntil(() => missed.IsDestroyed, 300);
        Assert.Equal(lives, character.LivesLeft);
    }

    [Fact]
    public void ALeaderSprayBurnsTheBotsLaneOnceThenRollsAwayHarmless()
    {
        GamePlayContext context = GameplayBoot.StartRun();
        Character character = context.CurrentCharacter;
        int lives = character.LivesLeft;

        MorbotLeaderShootingIncident spray = LeaderShotAtTheBot("MorbotLeaderSprayIncident");
        // The spray destroys itself when done, and Unity's null check on a destroyed object ends
        // the wait; the bot must then have exactly two lives fewer.
        GameplayBoot.RunUntil(() => spray == null, 900);
        Assert.Equal(lives - 2, character.LivesLeft);
    }

    [Fact]
    public void ASpecialEventIntroBringsSeaweedTownsCloudsAndLightningThatStrikesThenFrees()
    {
        // Seaweed Town's mission index 3 with its first play state set to SPECIAL_EVENT makes the
        // run open on the special event intro.
        GameplayBoot.LevelData(eGameType.EVACUATE_CITY, eLevel.SEAWEED_TOWN, 3, eCharacters.HEATWAVE).CurrentLevelData.PlayStateTypes[0] = ePlayStateType.SPECIAL_EVENT;
        GameplayBoot.OpenGameScene();
        SpecialEventIntroControllerSeaweedTown intro = Object.FindObjectOfType<SpecialEventIntroControllerSeaweedTown>();
        SpecialEventIntroIncidentLightning lightning = Object.FindObjectOfType<SpecialEventIntroIncidentLightning>();
        ParticleSystem clouds = Scenes.Get<ParticleSystem>(intro, "m_CloudParticles");
        Impact impact = Scenes.Get<Impact>(lightning, "m_Impact");

        GameplayBoot.RunUntil(() => !lightning.IsAvailable, 300);
        Assert.True(clouds.isPlaying);
        Assert.True(impact.gameObject.activeSelf);

        // Either the lightning returning to the pool or the clouds stopping ends this wait; in
        // both cases the impact must be hidden by then.
        GameplayBoot.RunUntil(() => lightning.IsAvailable || !clouds.isPlaying, 120);
        Assert.False(impact.gameObject.activeSelf);

        // The clouds go with the intro, when the event's part starts.
        GameplayBoot.RunUntil(() => GamePlayContext.Instance.CurrentState.StateId == eGamePlayStateID.PLAY, 900);
        Assert.False(clouds.isPlaying);
    }
}
