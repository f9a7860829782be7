using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
public class TmpFlowDiag
{
    private class V : View { }
    [Fact]
    public void Diag()
    {
        EngineLoop.Reset();
        Scenes.RegisterAll();
        SceneManager.RegisterScene("BASE", () => new GameObject("BASE").AddComponent<V>());
        SceneManager.RegisterScene("GAME_SCENE", () => new GameObject("GS").AddComponent<V>());
        FlowManager fm = Scenes.BuildFlowManager("BASE");
        EngineLoop.Run(30);
        fm.TriggerAction("GO_TO_GAME_SCENE", new Dictionary<string, object> { { "PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.TOWARD_GAMESCENE } });
        int i = 0;
        for (; i < 600 && !(fm.IsIdle && fm.CurrentView != null); i++) EngineLoop.Frame(1/30f);
        Console.WriteLine("open idle after " + i);
        fm.TriggerAction("CLOSE", new Dictionary<string, object> { { "PortalObjective", TransformerLoadingScreen.eLoadingPortalObjective.RESET_GAMESCENE } });
        var ls = fm.LoadingScreen;
        var anim = ls.transform.GetChild(0).gameObject;
        for (i = 0; i < 90; i++)
        {
            EngineLoop.Frame(1/30f);
            var f = typeof(AnimatedLoadingScreen).GetField("m_CurrentAnimation", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance);
            Console.WriteLine($"{i} idle={fm.IsIdle} view={fm.CurrentView?.Key} animActive={anim.activeSelf}/{anim.activeInHierarchy} scale={ls.transform.localScale} cur={f.GetValue(ls)}");
        }
    }
}
