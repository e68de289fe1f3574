// Stand-in for the game's two scene files (the host's part): the root objects of Login and Main, with
// the values a scene would give them.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    public const string Version = "1.0.0";

    public static void Build(string name)
    {
        if (name == "Login") BuildLogin();
        else if (name == "Main") BuildMain();
    }

    static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    static Transform Group(Transform parent, string name, params Component[] members)
    {
        Transform group = new GameObject(name).transform;
        group.SetParent(parent, false);
        foreach (Component m in members) m.transform.SetParent(group, false);
        return group;
    }

    static void BuildLogin()
    {
        Engine.CreateSceneObject<UnityWX>("UnityWX", wx => wx.Secret = Environment.GetEnvironmentVariable("GAME_SECRET") ?? "");
        Engine.CreateSceneObject<LoginPanel>("LoginPanel", panel =>
        {
            panel.VersionContent = Version;
            panel.gameObject.AddComponent<Canvas>();
            panel.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Transform login = Get<Transform>(panel, "m_Login");
            Component commit = Get<Component>(panel, "m_CommitBtn");
            new GameObject("Check").transform.SetParent(commit.transform, false);
            Group(login, "Commit", commit);
            Group(login, "Buttons", Get<Component>(panel, "m_LoginBtn"), Get<Component>(panel, "m_LoginGuestBtn"));
            Group(panel.transform, "Progress", Get<Component>(panel, "m_ProgressBar"), Get<Component>(panel, "m_BarCursor"));
            Group(panel.transform, "Update", Get<Component>(panel, "m_UpdateBtn"));
            foreach (string terms in new[] { "m_TermsOfServicePanel", "m_PrivacyPolicyPanel" })
            {
                GameObject page = Get<Transform>(panel, terms).gameObject;
                Engine.AddSceneComponent<TermsPanel>(page);
                page.SetActive(false);
            }
        });
    }

    static void BuildMain()
    {
        Engine.CreateSceneObject<Camera>("Main Camera", cam =>
        {
            cam.gameObject.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            cam.gameObject.AddComponent<MainCameraAdapt>();
        });
        Engine.CreateSceneObject<UIManager>("UIManager", ui =>
        {
            // The UI camera sees the battle's world as the main camera does (100 screen pixels a unit):
            // the UI root, scaled 0.01, sits at the world's and the screen's centre, in pixel units.
            ui.transform.localScale = Vector3.one * 0.01f;
            Camera uiCamera = Get<Camera>(ui, "m_UICamera");
            uiCamera.orthographicSize = MainCameraAdapt.StandardSize;
            uiCamera.transform.localPosition = new Vector3(0, 0, -1000);
            ui.gameObject.AddComponent<Canvas>().worldCamera = uiCamera;
            Get<GameObject>(ui, "m_GlobalMask").SetActive(false);
        });
        Engine.CreateSceneObject<BattleManager>("BattleManager", battle =>
        {
            battle.IsPlayAds = true;
            battle.AreaLimitTopLeftTrans.position = new Vector3(-5f, 4f, 0);
            battle.AreaLimitBottomRightTrans.position = new Vector3(5f, -6f, 0);
            Get<Transform>(battle, "m_MonsterBornTransRightTop").position = new Vector3(6f, 4f, 0);
            // Five formations, for one to five dragons, in a row across the lower field.
            Transform formations = Get<Transform>(battle, "m_DragonBornTransRoot");
            for (int n = 1; n <= 5; n++)
            {
                Transform formation = new GameObject("Formation" + n).transform;
                formation.SetParent(formations, false);
                for (int k = 0; k < n; k++)
                {
                    Transform slot = new GameObject("Slot" + k).transform;
                    slot.SetParent(formation, false);
                    slot.position = new Vector3((k - (n - 1) / 2f) * 1.5f, -2f, 0);
                }
            }
        });
    }
}
