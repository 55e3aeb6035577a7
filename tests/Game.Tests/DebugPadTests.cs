using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// J18 debug menu chosen with the pad: the chosen button's action runs in the next Update.
public class DebugPadTests
{
    private static void Tap(string label)
    {
        GUI.PressButton(label);
        StandIn.Step();
        var queued = (List<string>)typeof(GUI).GetField("s_pressed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.True(queued.Count == 0, "not drawn: " + label);
    }

    /// One press and release of a pad key (the keyboard keys of GamePadController's key set).
    private static void Pad(KeyCode key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Input.SetKey(key, true); StandIn.Step();
            Input.SetKey(key, false); StandIn.Step();
        }
    }

    [Fact]
    public void PadActsOnTheChosenQuestAndGoldStep()
    {
        W8World.Started();
        GameObject.FindGameObjectWithTag(TagName.SingletonObject).AddComponent<DebugManager>();
        StandIn.Step();
        SaveDataManager save = SaveDataManager.Instance;
        int clear = (int)SaveDataManager.EQuest.QuestClear;
        Tap("デバッグ");
        Tap("クエスト・実績 デバッグ"); // a new page: the cursor starts on button 1
        Tap("クエスト達成状況");          // buttons: back, all on, all off, quest 0, quest 1, ...
        Pad(KeyCode.RightArrow, 3);
        Pad(KeyCode.Z);
        Assert.Equal(1, save.m_quest_by[1, clear]);
        Assert.Equal(0, save.m_quest_by[0, clear]);
        Assert.Equal(0, save.m_quest_by[2, clear]);
        Tap("戻る");
        Tap("戻る");

        Tap("その他のデータ");
        Tap("お金");
        int gold = save.User_GetGold();
        Pad(KeyCode.DownArrow); // the next row: the gold line, then the "+" steps
        Pad(KeyCode.RightArrow, 2);
        Pad(KeyCode.Z);
        Assert.Equal(gold + 1000, save.User_GetGold());
    }
}
