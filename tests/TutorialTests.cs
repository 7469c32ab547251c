// Jobs T1-T4: the tutorial's script of steps, the guide overlay, saved node layouts, mission ids and order.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its scene from placed objects, advances the engine with EngineHost.RunFor or
/// EngineHost.Frame, and then checks object names, parents, saved prefs, and EngineHost's log and
/// error list.
/// </summary>
public class TutorialTests : GameTest
{
    /// <summary>The guide's panel prefab that the scene names: a UI panel with the pointing hand in it.</summary>
    static GameObject GuidePanel() { return Resources.Load<GameObject>("ScenePrefabs/GuidePanel"); }

    /// <summary>A step of the script, placed after the others under the level, logging its events.</summary>
    static T Step<T>(string name, Transform level) where T : MissionNode
    {
        T step = Place<T>(name, level);
        step.nodeName = name;
        // T1 reads the started steps back out of EngineHost.Log, so each step must log its events
        // or it will not appear in that list.
        step.logEvents = true;
        return step;
    }

    [Fact]
    public void T1_the_guide_script_runs_from_the_spawn_point_to_its_end()
    {
        // Guide mode drives the tutorial script. The steps placed below are siblings of the spawn
        // point under level, and their sibling indices matter for the jump.
        DrivingScene s = Scenes.Driving(DriveMode.Guide);
        Transform level = s.spawn.transform.parent;
        s.spawn.nodeName = "Spawn";
        Button phone = PlaceUI<Button>("PhoneIcon", s.hud.transform);
        GuideSystem guides = Place<GuideSystem>();
        guides.mainCanvas = s.hud.transform;
        guides.guideBtns = new List<Guide> { new Guide { guideBtn = phone.gameObject, panelPrefab = GuidePanel() } };
        GuideDelayNode wait = Step<GuideDelayNode>("Wait", level);
        wait.delayTime = 1;
        wait.jumpType = MissionNode.JumpType.JUMP;
        // With the spawn at child 0, the children run Wait 1, Skipped 2, Reward 3, and so on. A
        // jump to 3 therefore goes from Wait straight to Reward, which is why Skipped never shows
        // up in the started list.
        wait.JumpTo = 3;
        Step<GuideDelayNode>("Skipped", level);
        Step<GuideMissionComplte>("Reward", level);
        Step<GuideMissionRewardComplete>("Continue", level);
        Step<MissionSpecialButtonGuide>("PhoneGuide", level);
        PostNotificationNode win = Step<PostNotificationNode>("Win", level);
        win.notificationMessage = "MissionComplete";
        win.isAutoComplete = true;
        Step<GuideDelayNode>("End", level);

        // Six seconds covers Wait's one-second delay and the jump. Reward then keeps running until
        // a reward panel has been shown.
        EngineHost.RunFor(6f);
        Assert.Equal("Reward--Running...", level.GetChild(3).name);
        // The reward panel is shown for the current mission, so a mission with a grade and reward
        // is set first.
        s.missions.currentMission = Place<SendGoodMission>();
        s.missions.currentMission.missionGrade = MissionGrade.medium;
        s.missions.currentMission.missionReward = 300;
        s.rule.showGetRewardPanel();
        EngineHost.RunFor(3f);
        Assert.Equal("Continue--Running...", level.GetChild(4).name);
        // By now the phone guide step has moved the phone button into a guide panel instance and
        // stopped the bike's engine. The next two asserts check this.
        s.rule.hideGetRewardPanel();
        Assert.False(s.bike.engineRunning);
        Assert.Equal("GuidePanel(Clone)", phone.transform.parent.name);
        // The click passes null event data. That is enough to finish the guide and let the script
        // go on.
        phone.OnPointerClick(null);
        EngineHost.RunFor(3f);

        // After the click the button is back under the HUD and the engine runs again. The
        // first-entry flag is saved as 1. The win panel shows because the "MissionComplete"
        // notification was posted.
        Assert.Equal(s.hud.transform, phone.transform.parent);
        Assert.True(s.bike.engineRunning);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstEnterInGame"));
        Assert.True(s.hud.winPanel.activeSelf);
        // Each matching log line yields the text between its first ':' and the following space,
        // which is the step's name.
        string[] started = EngineHost.Log.Where(l => l.Contains("-> MissionStart")).Select(l => l.Split(':')[1].Split(' ')[0]).ToArray();
        Assert.Equal(new[] { "Wait", "Reward", "Continue", "PhoneGuide", "Win", "End" }, started);
        Assert.Empty(EngineHost.Errors);

        // A step with no parent ends with no sibling to start.
        PostNotificationNode solo = Step<PostNotificationNode>("Solo", null);
        solo.notificationMessage = "Solo";
        // MissionStart is called directly because no script drives a step that has no level.
        solo.MissionStart();
        Assert.Equal("Solo--Done", solo.name);
    }

    [Fact]
    public void T2_the_guide_moves_the_button_into_its_panel_and_back_then_calls_on()
    {
        Transform canvas = PlaceUI<Canvas>().transform;
        Transform bar = PlaceUI<Image>("Bar", canvas).transform;
        PlaceUI<Button>("Map", bar);
        Button phone = PlaceUI<Button>("Phone", bar);
        PlaceUI<Button>("Pause", bar);
        GuideSystem guides = Place<GuideSystem>();
        guides.mainCanvas = canvas;
        Guide guide = new Guide { guideBtn = phone.gameObject, panelPrefab = GuidePanel() };
        List<string> calls = new List<string>();
        guide.startGuideEvent.AddListener(() => calls.Add("start"));
        guide.finishGuideEvenet.AddListener(() => calls.Add("finish"));
        // The empty Guide at index 0 makes showGuide pick its entry by list index rather than
        // taking the only one.
        guides.guideBtns = new List<Guide> { new Guide(), guide };

        // showGuide moves the button into a new panel under the canvas as its first child, adds a
        // UiAnimation and fires the start event. The done callback waits for the click.
        guides.showGuide(1, () => calls.Add("done"));
        Transform panel = phone.transform.parent;
        Assert.Equal(canvas, panel.parent);
        Assert.Equal(0, phone.transform.GetSiblingIndex());
        Assert.NotNull(phone.GetComponentInChildren<UiAnimation>());
        Assert.Equal(new[] { "start" }, calls);

        phone.OnPointerClick(null);
        // One frame lets the finish step run. The button returns to the bar at index 1, between
        // Map and Pause.
        EngineHost.Frame();
        Assert.Equal(bar, phone.transform.parent);
        Assert.Equal(1, phone.transform.GetSiblingIndex());
        // Unity's equality operator reports a destroyed object as null, so this checks that the
        // panel was destroyed.
        Assert.True(panel == null);
        Assert.Equal(new[] { "start", "finish", "done" }, calls);
    }

    /// <summary>
    /// nameTypeValue is read in triples of field name, type name and value. If its length is not a
    /// multiple of three, the last read runs past the end of the array and throws. Scale is always
    /// one.
    /// </summary>
    static EasyPrefabNodeData Entry(GameObject prefab, int depth, Vector3 position, params string[] nameTypeValue)
    {
        EasyPrefabNodeData e = new EasyPrefabNodeData { prefab = prefab, depth = depth, position = position, scale = Vector3.one, exData = new List<EasyPrefabsStringData>() };
        for (int i = 0; i < nameTypeValue.Length; i += 3)
            e.exData.Add(new EasyPrefabsStringData { Name = nameTypeValue[i], type = nameTypeValue[i + 1], value = nameTypeValue[i + 2] });
        return e;
    }

    [Fact]
    public void T3_a_saved_layout_is_rebuilt_with_its_values_and_saved_again()
    {
        GameObject waitPrefab = Resources.Load<GameObject>("ScenePrefabs/Layout/Wait");
        Transform mark = waitPrefab.transform.Find("Mark");
        GameObject postPrefab = Resources.Load<GameObject>("ScenePrefabs/Layout/Post");
        EasyPrefabNode layout = Place<EasyPrefabNode>("Layout");
        layout.AutoCreat = true;
        // The depth-1 entry is built inside the depth-0 one. The type strings are .NET type names,
        // where the '+' marks JumpType as a type nested in MissionNode.
        layout.nodeList = new List<EasyPrefabNodeData> {
            Entry(waitPrefab, 0, new Vector3(1, 0, 0), "nodeName", "System.String", "Wait", "delayTime", "System.Single", "0.25", "jumpType", "MissionNode+JumpType", "JUMP"),
            Entry(postPrefab, 1, new Vector3(0, 0, 3), "nodeName", "System.String", "Post", "JumpTo", "System.Int32", "2", "isAutoComplete", "System.Boolean", "True"),
        };
        // The point data overrides the Mark child's local position, so the built copy's Mark sits
        // at (0, 2, 0) instead of where the prefab puts it.
        layout.nodeList[0].pointDataList.Add(new EasyPrefabPointData(waitPrefab.transform, mark) { position = new Vector3(0, 2, 0) });

        // AutoCreat makes the layout build its entries within this one frame.
        EngineHost.Frame();
        GuideDelayNode wait = layout.GetComponentInChildren<GuideDelayNode>();
        PostNotificationNode post = wait.GetComponentInChildren<PostNotificationNode>();
        Assert.Equal("Wait", wait.name);
        Assert.Equal(new Vector3(1, 0, 0), wait.transform.localPosition);
        Assert.Equal(0.25f, wait.delayTime);
        Assert.Equal(MissionNode.JumpType.JUMP, wait.jumpType);
        Assert.Equal(new Vector3(0, 2, 0), wait.transform.Find("Mark").localPosition);
        Assert.Equal(new Vector3(0, 0, 3), post.transform.localPosition);
        Assert.Equal(2, post.JumpTo);
        Assert.True(post.isAutoComplete);

        wait.delayTime = 1.5f;
        wait.transform.localPosition = new Vector3(4, 0, 0);
        // GetNowData reads the live objects back into nodeList, storing values as strings. A
        // delayTime of 1.5 becomes "1.5".
        layout.GetNowData();
        Assert.Equal("1.5", layout.nodeList[0].exData.First(d => d.Name == "delayTime").value);
        layout.LoadAsset();
        EngineHost.Frame();
        wait = layout.GetComponentInChildren<GuideDelayNode>();
        // LoadAsset rebuilds from the saved data, and a child count of one shows the old copy was
        // replaced, not kept beside the new one. JumpTo 2 survives the round trip even though it
        // was never edited.
        Assert.Equal(1, layout.transform.childCount);
        Assert.Equal(new Vector3(4, 0, 0), wait.transform.localPosition);
        Assert.Equal(1.5f, wait.delayTime);
        Assert.Equal(new Vector3(0, 2, 0), wait.transform.Find("Mark").localPosition);
        Assert.Equal(2, wait.GetComponentInChildren<PostNotificationNode>().JumpTo);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void T4_mission_ids_follow_the_sibling_order_and_the_order_follows_the_ids()
    {
        Missions missions = Place<Missions>();
        SendGoodMission[] jobs = { Place<SendGoodMission>("A", missions.transform), Place<SendGoodMission>("B", missions.transform), Place<SendGoodMission>("C", missions.transform) };
        // Ids follow sibling order: A 0, B 1, C 2. Swapping the ids of A and C and then sorting
        // reorders the children to C, B, A.
        missions.setMissionId();
        Assert.Equal(new[] { 0, 1, 2 }, jobs.Select(j => j.id));
        jobs[0].id = 2;
        jobs[2].id = 0;
        missions.SortByMissionId();
        Assert.Equal(new[] { "C", "B", "A" }, Enumerable.Range(0, 3).Select(i => missions.transform.GetChild(i).name));
    }
}
