using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// J18 debug menu and J20 licence, review and notification.
public class DebugLicenceTests
{
    private static void Press(string label)
    {
        GUI.PressButton(label);
        StandIn.Step();
    }

    /// The debug overlay on the singleton root, opened to its main menu.
    private static SaveDataManager OpenDebugMenu()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        root.AddComponent<EventManager>();
        SaveDataManager save = W8World.Save(root);
        root.AddComponent<DebugManager>();
        StandIn.Step(); // styles built, overlay closed
        Press("デバッグ");
        Assert.False(UIManager.Instance.GetEventSystemEnable());
        return save;
    }

    [Fact]
    public void FlagPageTogglesAnEventFlagAndPagesWrap()
    {
        OpenDebugMenu();
        EventManager ev = EventManager.Instance;
        Press("フラグ管理");
        StandIn.Step();
        Assert.False(ev.CheckFlag(5));
        Press("5");
        Assert.True(ev.CheckFlag(5));
        Press("5");
        Assert.False(ev.CheckFlag(5));
        Press("前のページ"); // page 0 wraps to the last page
        StandIn.Step();
        Press("959");
        Assert.True(ev.CheckFlag(959));
        Press("戻る");
        Press("閉じる");
        Assert.True(UIManager.Instance.GetEventSystemEnable());
    }

    [Fact]
    public void SavePageDeletesAnExistingSlot()
    {
        SaveDataManager save = OpenDebugMenu();
        int slot = 4;
        save.SaveLoadProc(true, slot, false);
        Assert.True(save.CheckSaveDataExists(4));
        Press("セーブデバッグ");
        Press("削除");
        StandIn.Step();
        Press("手動セーブ_3"); // shown as 3, stored as slot 4
        Assert.False(save.CheckSaveDataExists(4));
    }

    [Fact]
    public void ItemPageDiscardsEveryUnequippedItem()
    {
        SaveDataManager save = OpenDebugMenu();
        Assert.NotEqual(-1, save.Item_NewAdd(0, 3));
        Assert.NotEqual(-1, save.Item_NewAdd(0, 4));
        Assert.Equal(3, save.Item_GetID(0, 0));
        Press("アイテムデバッグ");
        Press("武器");
        StandIn.Step();
        Press("全て捨てる（装備中以外）");
        Assert.Equal(-1, save.Item_GetID(0, 0));
        Assert.Equal(-1, save.Item_GetID(0, 1));
    }

    [Fact]
    public void LicenceRefusalStopsBillingAndReview()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        SaveDataManager save = W8World.Save(root);
        var log = new List<string>();
        StandIn.LogSink = log.Add;
        try
        {
            PriritecLicence.Initialize();
            Assert.True(PriritecLicence.m_licence_crack);
            PriritecBilling billing = root.AddComponent<PriritecBilling>();
            StandIn.Step();
            billing.RequestBilling();
            billing.RequestRestore();
            Assert.False(W8World.Get<bool>(billing, "m_need_entitled"));
            Review.RequestReview(true, true);
            Assert.DoesNotContain(log, l => l.Contains("OpenURL"));
            Assert.False(save.Sys_GetReviewUsed());
            Assert.True(Review.CheckCanReviewEvent());
        }
        finally { StandIn.LogSink = System.Console.WriteLine; }
    }

    [Fact]
    public void ReviewUsedFlagIsSavedAndEndsTheReviewEvent()
    {
        W8World.Begin();
        GameObject root = W8World.Root();
        root.AddComponent<EventManager>();
        root.AddComponent<UserSceneManager>();
        SaveDataManager save = W8World.Save(root);
        save.Sys_SetReviewUsed(true); // what RequestReview records once the store page opened
        save.Auto_All(false, true); // as RequestReview saves it
        save.AllReset();
        Assert.True(Review.CheckCanReviewEvent());
        save.SaveLoadProc(false, SaveDataManager.eLoadKindCategory.SHARE, false);
        Assert.False(Review.CheckCanReviewEvent());
    }
    [Fact]
    public void SavePageWritesASlotOnTheMapAndLoadPageReadsItBack()
    {
        W8World.Started(); // then a new game from the title, as a player starts it, to its first map
        TitleScene title = Object.FindObjectOfType<TitleScene>();
        for (int i = 0; i < 600 && W8World.Get<int>(title, "m_turn_state") != 2; i++) StandIn.Step();
        W8World.Steps(60);
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began }); StandIn.Step();
        Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended }); StandIn.Step();
        Input.SetTouches();
        W8World.Steps(30);
        UIManager.RequestBtnClick(title.transform.Find("CanvasMain/MainGroup/btn_space/newgame").gameObject); W8World.Steps(2);
        UIManager.RequestBtnClick(title.transform.Find("CanvasEula/window/yes").gameObject);
        for (int i = 0; i < 600 && GameHost.OpenScene != eUserSceneKind.Map; i++) StandIn.Step();
        W8World.Steps(120);
        SaveDataManager save = SaveDataManager.Instance;
        string mapName = CacheManager.Instance.m_mapDataName;
        Assert.NotEqual("", mapName);
        var log = new List<string>();
        StandIn.LogSink = log.Add;
        try
        {
            GameObject.FindGameObjectWithTag(TagName.SingletonObject).AddComponent<DebugManager>();
            StandIn.Step();
            save.User_AddGold(700);
            Assert.False(save.CheckSaveDataExists(4));

            Press("デバッグ");
            Press("セーブデバッグ");
            Press("セーブ -マップ以外で使用不可-");
            StandIn.Step();
            Press("手動セーブ_3"); // shown as 3, stored as slot 4
            Assert.True(save.CheckSaveDataExists(4));
            Press("戻る");

            save.User_AddGold(-700);
            Assert.Equal(0, save.User_GetGold());
            Press("ロード -マップ以外で使用不可-");
            StandIn.Step();
            CacheManager.Instance.m_mapDataName = "";
            Press("手動セーブ_3");
            Assert.Equal(700, save.User_GetGold());
            W8World.Steps(120);
        }
        finally { StandIn.LogSink = System.Console.WriteLine; }
        Assert.Equal(mapName, CacheManager.Instance.m_mapDataName); // the slot's map loaded again
        Assert.DoesNotContain(log, l => l.StartsWith("[Exception]"));
    }
}
