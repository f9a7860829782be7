/*
 * Static front end over VoiceoverManager.Instance that plays, pauses and stops voiceovers by name
 * and keeps one registered IVoiceOverVisual talking while audio plays. Names resolve through
 * GetVOResource, which loads each resource once from the Voiceovers/ Resources path and caches it.
 * The play methods wrap the manager's callbacks so PlayTalk and StopTalk follow playback, while
 * the stop methods silence the visual directly. The visual and the cache are static state shared
 * by every caller.
 */
using TelraTia.Voiceovers;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Manages the voice overs to play on the game
/// </summary>
public class VOController
{
    public const string VO_Path = "Voiceovers/";
    /// <summary>
    /// The single visual animated by playback, swapped by SetVoiceOverVisual and cleared by
    /// RemoveVoiceOverVisual.
    /// </summary>
    private static IVoiceOverVisual m_VoiceOverVisual;
    /// <summary>
    /// Keyed by resource name; a failed load is stored as null, so that name is not loaded again.
    /// </summary>
    private static Dictionary<string, TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource> m_VoiceOverResources = new Dictionary<string, TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource>();

	public static void PauseVOs()
	{
        VoiceoverManager.Instance.Pause();
	}

    public static void ResumeVOs()
    {
        VoiceoverManager.Instance.Resume();
    }

    public static void SetVoiceOverVisual(IVoiceOverVisual VOVisual)
    {
        // The old visual is stopped only when a different one replaces it, so re-registering the
        // same visual keeps it talking.
        if (m_VoiceOverVisual != null && m_VoiceOverVisual != VOVisual)
        {
            m_VoiceOverVisual.StopTalk();
        }

        m_VoiceOverVisual = VOVisual;

        // A visual registered mid-playback picks up the current voiceover at once.
        if (IsPlaying)
        {
            m_VoiceOverVisual.PlayTalk();
        }
    }

    public static void RemoveVoiceOverVisual(IVoiceOverVisual VOVisual)
    {
        // The identity check stops an older visual that removes itself from clearing a newer
        // registration.
        if (m_VoiceOverVisual != null && m_VoiceOverVisual == VOVisual)
        {
            m_VoiceOverVisual.StopTalk();
            m_VoiceOverVisual = null;
        }
    }

    public static bool IsPlaying
    {
        get
        {
            return VoiceoverManager.Instance.IsPlaying;
        }
    }

    public static void StopCurrentVoiceOver()
    {
        VoiceoverManager.Instance.StopCurrent();

        // StopCurrent ends only the playing voiceover, while StopAllVoiceOvers calls Stop; both
        // silence the visual here as well.
        if (m_VoiceOverVisual != null)
        {
            m_VoiceOverVisual.StopTalk();
        }
    }

    public static void StopAllVoiceOvers()
    {
        VoiceoverManager.Instance.Stop();

        if (m_VoiceOverVisual != null)
        {
            m_VoiceOverVisual.StopTalk();
        }
    }

    public static float GetClipLength(string voName)
    {
        // Goes through the same cache, so asking for a length also loads the resource for a later
        // play.
        return GetVOResource(voName).AudioClip.length;
    }

    public static void PlayVoiceOver(string voName, Action<TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource> OnEnd = null)
    {
        TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource vo = VOController.GetVOResource(voName);

        if (vo == null)
        {
            if (string.IsNullOrEmpty(voName))
            {
                voName = "NO_NAME";
            }
            Debug.LogErrorFormat("Could not find a VO with name {0}", voName);
            return;
        }

        // Wraps OnEnd so the caller and the visual see one end for the whole voiceover: for a
        // VoiceoverSequence, ends of items before the last return early, so a three-item sequence
        // fires OnEnd and StopTalk once, after the third.
        System.Action<TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource> _OnEnd = (_vo) =>
        {
            if (_vo is TelraTia.Voiceovers.VoiceoverResources.VoiceoverSequence)
            {
                if ((_vo as TelraTia.Voiceovers.VoiceoverResources.VoiceoverSequence).IsCurrentLast)
                {
                    OnEnd.SafeInvoke(_vo);

                    if (m_VoiceOverVisual != null)
                    {
                        m_VoiceOverVisual.StopTalk();
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                OnEnd.SafeInvoke(_vo);

                if (m_VoiceOverVisual != null)
                {
                    m_VoiceOverVisual.StopTalk();
                }
            }
        };

        // No start callback is passed; talking starts right after the request.
        VoiceoverManager.Instance.Play(vo, null, _OnEnd);

        if (m_VoiceOverVisual != null)
        {
            m_VoiceOverVisual.PlayTalk();
        }
    }

    public static void PlayVoiceOverQueuedOnce(string voName)
    {
        TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource vo = VOController.GetVOResource(voName);
        if (vo == null)
        {
            Debug.LogErrorFormat("Could not find a VO with name {0}", string.IsNullOrEmpty(voName) ? "NO_NAME" : voName);
            return;
        }
        // The flag is set on the cached resource object, so it stays on for every play of that
        // name until OnQueuedEnd clears it.
        vo.IsQueueable = true;

        // Here the visual starts in the start callback rather than right away, and the end
        // callback clears the flag and stops the visual.
        VoiceoverManager.Instance.Play(vo, (vo_ ) => { VOController.OnQueuedPlayed(vo_); }, (vo_) =>{VOController.OnQueuedEnd(vo_);});
    }

    static void RemoveQueuedProperty(TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource voResource)
    {
        voResource.IsQueueable = false;
    }

    static void OnQueuedPlayed(TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource voResource)
    {
        if (m_VoiceOverVisual != null)
        {
            m_VoiceOverVisual.PlayTalk();
        }
    }

    static void OnQueuedEnd(TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource voResource)
    {
        RemoveQueuedProperty(voResource);

        if (m_VoiceOverVisual != null)
        {
            m_VoiceOverVisual.StopTalk();
        }
    }

    static TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource GetVOResource(string resourceName)
    {
        // Null or empty names return null without touching the cache or Resources.
        if (resourceName == null || string.IsNullOrEmpty(resourceName))
        {
            return null;
        }

        if (m_VoiceOverResources.Keys.Contains(resourceName) == false)
        {
            // The as-cast yields null when nothing loads or the asset has another type, and that
            // null is cached like a real resource.
            var aux = Resources.Load(VOController.VO_Path + resourceName) as TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource;
            m_VoiceOverResources.Add(resourceName, aux);
        }

        return m_VoiceOverResources[resourceName];
    }
}
