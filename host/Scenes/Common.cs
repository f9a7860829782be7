/*
 * Shared builders the scene files make their objects from. CreateInactiveRoot gives a root that
 * stays inactive until the caller activates it, so components can be added and their fields filled
 * first. AddChild and AddAnchor hang objects under a parent in its local space. AddBlankRenderer
 * gives an object a renderer with a fresh blank material. The two UI and state helpers build a
 * button panel or a character sub-state and fill their fields through Set, whose field names are
 * plain strings the compiler does not check.
 */
using UnityEngine;

// The small pieces every scene builder makes objects of: roots built inactive as prefabs load,
// children, anchors, blank renderers standing for art, button panels and character sub-states.
public static partial class Scenes
{
    #region Objects

    /// <summary>
    /// Built inactive so that no Awake runs before its children and fields are set.
    /// </summary>
    public static GameObject CreateInactiveRoot(string name)
    {
        GameObject root = new GameObject(name);
        root.SetActive(false);
        return root;
    }

    public static GameObject AddChild(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // A null parent leaves the child at the scene's top level. Passing false to SetParent
        // keeps the child's local values, so any position a caller sets afterwards is relative to
        // the parent.
        if (parent != null)
        {
            child.transform.SetParent(parent.transform, false);
        }
        return child;
    }

    public static Transform AddAnchor(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject anchor = AddChild(parent, name);
        anchor.transform.localPosition = localPosition;
        return anchor.transform;
    }

    public static Material CreateBlankMaterial()
    {
        // Each call makes a new material, so no two blank objects share one.
        return new Material(Shader.Find("Unlit/Transparent"));
    }

    /// <summary>
    /// A blank renderer stands for the object's art.
    /// </summary>
    public static MeshRenderer AddBlankRenderer(GameObject gameObject)
    {
        MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
        // An object that already has a renderer keeps it and its material. A second call returns
        // that same renderer and adds none.
        if (renderer == null)
        {
            renderer = gameObject.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = CreateBlankMaterial();
        }
        return renderer;
    }

    /// <summary>
    /// A blank sprite (a blank renderer with its sprite component) named name under parent.
    /// </summary>
    public static AlriLix AddBlankSprite(GameObject parent, string name)
    {
        return AddBlankRenderer(AddChild(parent, name)).gameObject.AddComponent<AlriLix>();
    }

    #endregion

    #region UI and States

    public static T AddButtonPanel<T>(GameObject parent, string name) where T : UIButtonPanel
    {
        GameObject panelObject = AddChild(parent, name);
        // The clickable part is a child named Button that carries the renderer, a collider and a
        // 100 by 100 CustomGameButton. The panel component sits on the parent object.
        GameObject buttonObject = AddBlankRenderer(AddChild(panelObject, "Button")).gameObject;
        buttonObject.AddComponent<Collider>();
        CustomGameButton button = buttonObject.AddComponent<CustomGameButton>();
        Set(button, "m_Size", new Vector2(100f, 100f));
        T panel = AddSilentClips(panelObject.AddComponent<T>());
        Set(panel, "m_UIButton", button);
        // Every panel built here gets the same hidden-position offset of 200 on y.
        panel.m_HiddenPositionDiff = new Vector3(0f, 200f, 0f);
        return panel;
    }

    public static T AddCharacterSubState<T>(GameObject modeObject, string id, string onEnd, string onActionPress, string onChangeLane, string onHitObstacle) where T : CharacterSubState
    {
        T subState = AddSilentClips(AddChild(modeObject, id).AddComponent<T>());
        // Sub-states differ only in their end, action-press, lane-change and obstacle-hit targets.
        // Hold, release and the three special transitions are NONE, and all three animations are
        // empty PlayerAnimationData.
        Set(subState, "m_CharacterSubStateID", id);
        Set(subState, "m_OnEndState", onEnd);
        Set(subState, "m_OnActionPress", onActionPress);
        Set(subState, "m_OnActionHold", (string)eCharacterSubStateId.NONE);
        Set(subState, "m_OnActionRelease", (string)eCharacterSubStateId.NONE);
        Set(subState, "m_OnChangeLane", onChangeLane);
        Set(subState, "m_OnSpecialActivated", (string)eCharacterSubStateId.NONE);
        Set(subState, "m_OnSpecialPress", (string)eCharacterSubStateId.NONE);
        Set(subState, "m_OnSpecialDone", (string)eCharacterSubStateId.NONE);
        Set(subState, "m_OnHitObstacle", onHitObstacle);
        Set(subState, "m_StartAnimation", new AnimationDataController.PlayerAnimationData());
        Set(subState, "m_LoopAnimation", new AnimationDataController.PlayerAnimationData());
        Set(subState, "m_EndAnimation", new AnimationDataController.PlayerAnimationData());
        return subState;
    }

    #endregion
}
