# Writes the camp menu's canvases (MenuScene, plainest form) and the .asset holders CacheManager loads them through.
# Run from src/Resources/Prefabs/Canvas: python3 source/make_menu_canvases.py
import json
S = "Views/Map/"
CUR_SC = "Views/HardkeyCursor"

def node(name, comps=None, children=None, tag=None, active=True):
    n = {"name": name}
    if tag: n["tag"] = tag
    if not active: n["active"] = False
    n["components"] = comps or [c("RectTransform")]
    if children: n["children"] = children
    return n

def c(t, **fields):
    d = {"type": t}
    if fields: d["fields"] = fields
    return d

def text(name, tag=None): return node(name, [c("Text")], tag=tag)
def label(tid, name="text"):
    """A static caption: its LocaleText shows LocaleTextNames' text tid in the language running."""
    return node(name, [c("LocaleText", m_textID=tid)])
def img(name, tag=None, children=None, size=None):
    comps = [c("Image")]
    if size: comps.insert(0, c("RectTransform", sizeDelta={"x": size[0], "y": size[1]}))
    return node(name, comps, children, tag=tag)

def at(n, x, y=0):
    """Puts a node x right of and y up from its parent's centre: the hard-key cursor moves by the buttons' places."""
    n["components"].insert(0, c("RectTransform", anchoredPosition={"x": x, "y": y}))
    return n

def pair(yes, no):
    """A yes / no row: left and right goes between them."""
    return [at(yes, -150), at(no, 150)]

COLUMN = [c("RectTransform"), c("VerticalLayoutGroup")]   # stacks the children from the top, as the title's btn_space

def btn(path, unique, children=None, tag=None, active=True, caption=None):
    """A Button whose editor-wired click calls its ButtonController (path: from the canvas root)."""
    name = path.split("/")[-1]
    if caption is not None: children = (children or []) + [label(caption)]
    return node(name, [c("Image"), c("Button", m_OnClick=["@%s:ButtonController.ButtonProc" % path]),
                       c("ButtonController", ActionType="Unique", UniqueType=unique, SeCancel=True)], children, tag=tag, active=active)

def cursors(n):
    return [{"m_cur_obj": "@cursor_%d" % i, "m_sc": CUR_SC, "m_start_btn_kind": i} for i in range(n)]

def write(name, root, comment):
    with open(name + ".prefab", "w", encoding="utf-8") as f:
        f.write("// " + comment + "\n")
        json.dump(root, f, ensure_ascii=False, indent=1)
        f.write("\n")
    with open(name + ".asset", "w", encoding="utf-8") as f:
        f.write('{ "m_obj": "Prefabs/Canvas/%s" }\n' % name)

#---------------------------------------------------------------- the menu's backdrop canvas
write("canvas_menu_bg", node("canvas_menu_bg", [c("Canvas")], [img("Back")]),
      "The camp menu's backdrop canvas (MenuScene.Initialize gives it the main camera).")

#---------------------------------------------------------------- the top menu
# Top buttons: Button_0 status, _1 items, _2 party, _3 system (opens SystemSelect: options, save, load), _4 quests
# (hukidasi: new quests), _5 escape (dungeons) / warp (field), _6 help, _7 in-app shop; the camp itself restarts the
# characters' level display. Captions: LocaleTextNames.MENU_TOP_BTN_* (the escape / warp button's own texts).
top_btns = ["Menu_Top_Chara", "Menu_Top_Item", "Menu_Top_Party", "Menu_Top_System", "Menu_Top_Quest", "Menu_Top_TitleBack",
            "Menu_Top_NULL", "Menu_Top_Shop"]
top_captions = [347, 348, 349, 352, 350, None, 354, 353]
B = "Panel_1/ButtonSpace/"
buttons = []
for i, u in enumerate(top_btns):
    kids = None
    if i == 4: kids = [img("hukidasi", children=[text("text")])]
    if i == 5: kids = [label(351, "escape"), label(355, "warp")]
    buttons.append(btn(B + "Button_%d" % i, u, kids, caption=top_captions[i]))
sys_btns = [btn("Panel_1/SystemSelect/" + n, u, caption=t) for n, u, t in
            [("Config", "Menu_Top_Sys_Config", 2), ("Save", "Menu_Top_Sys_Save", 3), ("Load", "Menu_Top_Sys_Load", 4)]]

# One level display per character id (EntryController.m_id 0..9, MenuScene's m_eff_indexs).
chara_data = [node("chara_%d" % i, [c("RectTransform"), c("EntryController", m_id=i)],
                   [text("level"), img("exp_bg", children=[img("exp_gauge", size=(200, 10))])]) for i in range(10)]

warp_content = "warp_space/warp_window/Scroll View/Content"
top = node("canvas_menu_top", [
    c("Canvas"), c("GraphicRaycaster"),
    c("HardkeyCursolEntry", m_cur_list=cursors(7), m_btn_list=[
        {"m_btns": ["@" + B + "Button_%d" % i for i in range(len(top_btns))]},
        {"m_btns": ["@Panel_1/SystemSelect/" + n for n in ("Config", "Save", "Load")]},
        {"m_btns": ["@escape_space/window/yes", "@escape_space/window/no"]},
        {"m_btns": []},
        {"m_btns": ["@warp_space/check_window/yes", "@warp_space/check_window/no"]},
        {"m_btns": ["@check_space/window/yes"]},
        {"m_btns": ["@tutorial/window/ok"]}])], [
    btn("CampSpace", "Menu_Top_EffecrRestart"),
    node("CharaDataSpace", [c("CanvasGroup")], chara_data, tag="Menu/Top/CharaDataSpace"),
    node("Panel_1", children=[node("ButtonSpace", COLUMN, buttons), node("SystemSelect", COLUMN, sys_btns, tag="Menu/Top/SystemSelect")]),
    node("Panel_2", children=[text("Time", "Menu/Top/Time"), text("Gold", "Menu/Top/Gold"), text("Place", "Menu/Top/Place")]),
    node("Panel_3", children=[btn("Panel_3/BackButton", "Menu_Back")]),
    node("check_space", children=[node("window", children=[text("text"), btn("check_space/window/yes", "Menu_Common_Yse", [text("text")])])]),
    node("escape_space", children=[node("window", children=[text("text")] + pair(btn("escape_space/window/yes", "Menu_Common_Yse", caption=427),
                                                                                   btn("escape_space/window/no", "Menu_Common_No", caption=428)))]),
    node("warp_space", children=[
        node("warp_window", children=[
            node("Scroll View", [c("RectTransform"), c("ScrollRectCustom")], [
                node("Content", [c("RectTransform"), c("GridLayoutGroup"),
                                 c("WarpScrollList", SelfData="Prefabs/Canvas/WarpScrollListSetting", Node="Prefabs/Canvas/WarpListNode"),
                                 c("ButtonItemListControll", AnimData=S + "ImageSelectSetting",
                                   TrakingTarget="@warp_space/warp_window/ListCursor", ChildAnimationTarget="@warp_space/warp_window/ListCursor/arrow")])]),
            img("ListCursor", children=[img("arrow")])]),
        node("check_window", children=[text("text")] + pair(btn("warp_space/check_window/yes", "Menu_Common_Yse", caption=431),
                                                             btn("warp_space/check_window/no", "Menu_Common_No", caption=432)))]),
    node("tutorial", children=[node("window", children=[
        btn("tutorial/window/ok", "Menu_Common_Yse", caption=509),
        node("scroll_view", [c("RectTransform"), c("ScrollRectCustom", content="@tutorial/window/scroll_view/content")],
             [node("content", children=[node("text", [c("Text"), c("JpnHyphenation")])])])])])]
    + [img("cursor_%d" % i) for i in range(7)])
write("canvas_menu_top", top, "The camp menu's top screen (MenuScene.MenuTop_*): play time, gold, place, the characters' levels over the "
      "camp, the menu and system buttons, the escape / warp windows, the notice window and the tutorial, found by the tags and paths "
      "MenuScene uses. Each Button's click calls its ButtonController.ButtonProc.")

# A list row pivots at its top: ScrollListController.HardkeyScroll measures the next row from there.
with open("WarpListNode.prefab", "w", encoding="utf-8") as f:
    f.write("// One row of the warp list (WarpScrollList's node): its name and icon; its click calls its ButtonScrollList.\n")
    json.dump(node("Node", [c("RectTransform", pivot={"x": 0.5, "y": 1}), c("Image"), c("Button", m_OnClick=["@:ButtonScrollList.ButtonProc"]), c("ButtonScrollList", ActionType="List", SeCancel=True)],
                   [node("text", [c("Text")], [node("icon", [c("RawImage")])])]), f, ensure_ascii=False, indent=1)
    f.write("\n")
with open("WarpScrollListSetting.asset", "w", encoding="utf-8") as f:
    f.write('{ "ScrollDirection": "Vertical", "ListType": "LimitScroll", "NodeLength": 10, "RowCount": 1, "LayoutCellSize": { "x": 400, "y": 80 } }\n')

#---------------------------------------------------------------- helpers for the pages below
# The editor's onClick wiring for every Button under a canvas: its click calls the button script's ButtonProc.
BUTTON_SCRIPTS = ("ButtonController", "ButtonTabAnimation", "ButtonScrollList", "ButtonExtendAnimation")
def wire_clicks(n, path=""):
    comps = n.get("components", [])
    script = next((x["type"] for x in comps if x["type"] in BUTTON_SCRIPTS), None)
    for comp in comps:
        if comp["type"] == "Button" and script and path:
            comp.setdefault("fields", {})["m_OnClick"] = ["@%s:%s.ButtonProc" % (path, script)]
    for ch in n.get("children", []):
        wire_clicks(ch, (path + "/" if path else "") + ch["name"])
    return n

def b(name, unique, children=None, tag=None, active=True, caption=None):
    """A button (clicks wired afterwards by wire_clicks); caption: its LocaleTextNames text id."""
    if caption is not None: children = (children or []) + [label(caption)]
    return node(name, [c("Image"), c("Button"), c("ButtonController", ActionType="Unique", UniqueType=unique, SeCancel=True)],
                children, tag=tag, active=active)

def arrows():
    """A list's Left / Right: ButtonExtendAnimations, which the ButtonArrowAnimation above them bobs; a press swells one, then acts."""
    return node("ArrowSpace", [c("RectTransform"), c("ButtonArrowAnimation", AnimData=S + "ButtonArrowSetting")],
                [node(n, [c("Image"), c("Button"), c("ButtonExtendAnimation", ActionType="Unique", UniqueType=u, SeCancel=True,
                                                     AnimData=S + "ButtonExtendSetting")])
                 for n, u in (("Left", "Menu_Common_Prev"), ("Right", "Menu_Common_Next"))])

def scroll_text(name):
    return node(name, [c("RectTransform"), c("ScrollRectCustom")], [
        node("content", [c("RectTransform")], [node("text", [c("Text"), c("JpnHyphenation")])])])

def cost_space():
    """The strengthen cost and the gold owned, each under its header."""
    return node("cost_space", children=[text("cost_gold"), text("have_gold"), label(29, "cost_title"), label(30, "have_title")])

def item_view(name, extra=None):
    """What ItemUIDataView.SetViewData reads under its parent (icon with name/type/value, equipment and other panels), with the
    static headers of the panels (EQUIP_ORIGINAL_EFF, EQUIP_STRENGTH_EFF, UTIL_EQUIP_CHARA_ICON_TITLE, MENU_STR_COST/HAAVE_GOLD)."""
    icons = [node("icon_%d" % i, [c("RectTransform"), c("EntryController", m_id=i)], [img("frame"), img("chara")]) for i in range(10)]
    return node(name, children=[
        node("equip_icon", [c("RectTransform", pivot={"x": 0.5, "y": 1}), c("RawImage")], [text("name"), text("type"), text("value")]),
        node("equip_space", children=[
            node("tab_area", children=[node("tab_0", children=[text("title"), text("name")]),
                                       node("tab_1", children=[text("name"), label(382, "title")]),
                                       node("tab_2", children=[text("name"), label(383, "title")])]),
            node("chara_icon_area", children=[node("icons", children=icons), label(384, "title")]),
            scroll_text("scroll_view"),
            cost_space()]),
        node("other_space", children=[scroll_text("scroll_view")])] + (extra or []))

def tutorial():
    return node("tutorial", children=[node("window", children=[
        b("ok", "Menu_Common_Yse", caption=509),
        node("scroll_view", [c("RectTransform"), c("ScrollRectCustom", content="@tutorial/window/scroll_view/content")],
             [node("content", children=[node("text", [c("Text"), c("JpnHyphenation")])])])])])

def hard(cursor_count, btn_lists):
    return c("HardkeyCursolEntry", m_cur_list=cursors(cursor_count), m_btn_list=[{"m_btns": l} for l in btn_lists])

#---------------------------------------------------------------- character status (MenuScene.Chara_*)
# Pages: status (EntryController m_id = value kind 0..11, m_kind 0 value / 1 change by equipment, level 0 / exp 2 /
# gauge 3), equipment (space_1..3: weapon, armour, ring views) and the passives (ValueWindow/chara_passive; each skill
# panel's header, its title's font size and its icon's size and place, per language: MENU_CHARA_EQU_HEADER_ID).
status = [node("name_bg", [c("Image")], [node("name", [c("Text"), c("EntryController", m_id=0, m_kind=0)])]),
          node("level", [c("Text"), c("EntryController", m_id=1, m_kind=0)]),
          node("exp", [c("Text"), c("EntryController", m_id=1, m_kind=2)]),
          node("exp_bg", [c("RectTransform", sizeDelta={"x": 200, "y": 10})],
               [node("exp_gauge", [c("Image"), c("EntryController", m_id=1, m_kind=3)])])]
for i, n in enumerate(["hp", "sp", "avoid", "attack", "guard", "speed", "split", "critical_rate", "critical_damage", "stamina"]):
    status.append(node(n, [c("Text"), c("EntryController", m_id=i + 2, m_kind=0)]))
    status.append(node(n + "_change", [c("Text"), c("EntryController", m_id=i + 2, m_kind=1)]))
equip_page = [item_view("space_%d" % (i + 1), [text("title"), img("line")]) for i in range(3)]
passive_spaces = [node("space_%d" % (i + 1), children=[node("title", [c("LocaleText", m_fontSizeID=1)]),
                       node("Icon", [c("RawImage"), c("LocaleRectTransform", m_size_delta_id=0, m_anchored_pos_id=0)]), text("name"),
                       node("text", [c("Text"), c("JpnHyphenation")]), text("text_empty"), img("line"),
                       b("button", "Menu_Common_Slot_%d" % min(i, 1))]) for i in range(4)]
CH = "Panel_1/chara_icon_space/"
chara_icons = [node("icon_%d" % i, [c("RectTransform"), c("EntryController", m_id=i)], [img("frame"), img("chara")]) for i in range(10)]
chara = node("canvas_chara", [c("Canvas"), c("GraphicRaycaster"), hard(5, [
        ["@Panel_2/DefaultButtonSpace/" + n for n in ("PageButton", "SkillButton", "GodsButton", "StrengthButton")],
        [], ["@CheckWindow/window/confirm"], [], ["@tutorial/window/ok"]])], [
    node("chara_space", children=[img("chara_img"), node("loading_space", children=[img("loading"), text("text")])]),
    node("Panel_1", children=[
        node("chara_icon_space", children=chara_icons + [
            node("IconCursol", [c("Image"), c("ImageSelectAnimation", AnimData=S + "ImageSelectSetting",
                                              m_targetRects=["@" + CH + "icon_%d" % i for i in range(10)])], tag="Menu/Char/IconCursol"),
            node("arrow_space", children=[b("left", "Menu_Char_Prev"), b("right", "Menu_Char_Next")])])]),
    node("Panel_2", children=[
        text("PageCount", "Menu/Char/PageCount"),
        img("PageCursol", tag="Menu/Char/PageCursol"),
        img("UnderBand", tag="Menu/Char/UnderBand", children=[label(6)]),
        img("BackHide", tag="Menu/Char/BackHide"),
        node("PageStatus", children=status, tag="Menu/Char/PageStatus"),
        node("PageEquip", children=equip_page, tag="Menu/Char/PageEquip"),
        node("ValueWindow", children=[node("chara_passive", [c("RectTransform"), c("VerticalLayoutGroup"), c("ButtonItemListControll", AnimData=S + "ImageSelectSetting",
                                                                                     TrakingTarget="@Panel_2/ValueWindow/PassiveCursor")],
                                           passive_spaces), img("PassiveCursor")], tag="Menu/Char/ValueWindow"),
        img("SlotCursor"),
        node("ValueWindowButton", [c("RectTransform"), c("ButtonItemListControll", AnimData=S + "ImageSelectSetting",
                                                         TrakingTarget="@Panel_2/SlotCursor")],
             [b("EquipButton_%d" % i, "Menu_Common_Slot_%d" % i) for i in range(3)], tag="Menu/Char/ValueWindowButton"),
        node("DefaultButtonSpace", COLUMN, [b("PageButton", "Menu_Char_Change", caption=28), b("SkillButton", "Menu_Char_Skill", caption=23),
                                             b("GodsButton", "Menu_Char_Gods", caption=24), b("StrengthButton", "Menu_Char_Equip_Strength", caption=26)],
             tag="Menu/Char/DefaultButtonSpace"),
        node("EquipButtonSpace", tag="Menu/Char/EquipButtonSpace"),
        b("ChangeButton", "Menu_Char_Equip_Change", tag="Menu/Char/ChangeButton", caption=27)]),
    node("Panel_3", children=[b("BacKButton", "Menu_Back")]),
    node("CheckWindow", children=[node("window", children=[label(358), b("confirm", "Menu_Common_Yse", caption=359)])], tag="Menu/Char/CheckWindow"),
    tutorial()] + [img("cursor_%d" % i) for i in range(5)])
write("canvas_chara", wire_clicks(chara), "The camp menu's character pages (MenuScene.Chara_*): status values, the equipment in use, "
      "the passives, the character switch arrows and the equipment slot buttons, found by the tags and paths MenuScene uses.")

#---------------------------------------------------------------- one row of the menu's item lists (ItemScrollList's node)
with open("ItemListNode.prefab", "w", encoding="utf-8") as f:
    f.write("// One row of the camp menu's item lists (ItemScrollList's node); its click calls its ButtonScrollList.\n")
    json.dump(node("Node", [c("RectTransform", pivot={"x": 0.5, "y": 1}), c("Image"), c("Button", m_OnClick=["@:ButtonScrollList.ButtonProc"]), c("ButtonScrollList", ActionType="List", SeCancel=True)],
                   [text("Name"), node("Icon", [c("RawImage")]), text("Count"), img("New"), node("chara_icon", children=[img("chara")])]),
              f, ensure_ascii=False, indent=1)
    f.write("\n")

#---------------------------------------------------------------- equipment change (MenuScene.Equip_*)
# The owned items of the slot's kind (ItemScrollList, first row "remove"), the chosen item's view, the status before
# (prev) and with it (after, coloured, with an arrow), the detail window and the "equipped by another" check.
# Status rows 1..10 in ConstantName.CaraBattleStatus order, titled by LocaleTextNames.UTIL_HP .. UTIL_STAMINA (row 0: the name).
STATUS_TITLES = [8, 9, 405, 11, 12, 13, 14, 15, 16, 17]
sta = [node("status_0", children=[text("title")])] + \
      [node("status_%d" % i, children=[label(STATUS_TITLES[i - 1], "title"), text("prev"), text("after"), img("cursol")]) for i in range(1, 11)]
LS = "Panel/DataListSpace/"
equip = node("canvas_equip", [c("Canvas"), c("GraphicRaycaster"), hard(2, [[], ["@CheckWindow/Space/window/yes", "@CheckWindow/Space/window/no"]])], [
    item_view("EquipWindow", [node("passive_text", [c("Text"), c("JpnHyphenation")])]),
    node("StatusWindow", children=[node("StatusSpace", children=sta)], tag="Menu/Equip/StatusWindow"),
    node("DataWindow", children=[item_view("EquipWindow")], tag="Menu/Equip/DataWindow"),
    node("Panel", children=[
        b("ChangeButton", "Menu_Common_Change", caption=37),
        node("DataListSpace", children=[
            node("Scroll", [c("RectTransform"), c("ScrollRectCustom")], [
                node("Content", [c("RectTransform"), c("GridLayoutGroup"),
                                 c("ItemScrollList", SelfData=S + "ShopScrollListSetting", Node="Prefabs/Canvas/ItemListNode"),
                                 c("ButtonItemListControll", AnimData=S + "ImageSelectSetting", TrakingTarget="@" + LS + "ListCursor",
                                   ChildAnimationTarget="@" + LS + "ListCursor/arrow")], tag="Menu/Equip/ListContent")]),
            img("ListCursor", children=[img("arrow")])])]),
    node("Panel_BackBtn", children=[b("BacKButton", "Menu_Back")]),
    node("CheckWindow", children=[node("Space", children=[node("window", children=[
        text("Text", "Menu/Equip/CheckWindow/Text")] + pair(b("yes", "Menu_Common_Yse", caption=35), b("no", "Menu_Common_No", caption=36)))],
        tag="Menu/Equip/CheckWindow/Space")])] + [img("cursor_%d" % i) for i in range(2)])
write("canvas_equip", wire_clicks(equip), "The camp menu's equipment change (MenuScene.Equip_*): the owned items of the chosen slot's "
      "kind, the chosen item's view, each status before and with it, the detail and check windows.")

#---------------------------------------------------------------- quests (MenuScene.Quest_*)
# Tabs 0 in progress / 1 cleared (claim button) / 2 rewarded, the list (QuestScrollList), the chosen quest's text,
# progress gauge and three rewards, the reward window and the "no room in the bag" notice. Captions: QUEST_* ids.
def rewards(): return [node("icon_%d" % (i + 1), [c("RawImage")], [text("name")]) for i in range(3)]
qtabs = [node("tab_%d" % i, [c("Image"), c("Button"), c("ButtonTabAnimation", ActionType="Unique", UniqueType="Menu_Common_Tab_%d" % i,
                                                      SeCancel=True, AnimData=S + "ButtonTabSetting", IsInitPush=(i == 0))],
              ([img("hukidasi", children=[text("text")])] if i < 2 else []) + [label(385 + i)]) for i in range(3)]
QL = "Panel_1/DataListSpace/"
quest = node("canvas_quest", [c("Canvas"), c("GraphicRaycaster"), hard(4, [[], ["@Panel_2/GetButton"], ["@GetWindow/Window/close"],
                                                                           ["@check_space/window/ok"]])], [
    node("Panel_1", children=[
        node("DataListSpace", children=[
            arrows(),
            node("TabSpace", [c("RectTransform"), c("ButtonGroupEntry")], qtabs, tag="Menu/Quest/TabSpace"),
            node("Scroll", [c("RectTransform"), c("ScrollRectCustom")], [
                node("Content", [c("RectTransform"), c("GridLayoutGroup"),
                                 c("QuestScrollList", SelfData=S + "ShopScrollListSetting", Node="Prefabs/Canvas/QuestListNode"),
                                 c("ButtonItemListControll", AnimData=S + "ImageSelectSetting", TrakingTarget="@" + QL + "ListCursor",
                                   ChildAnimationTarget="@" + QL + "ListCursor/arrow")], tag="Menu/Quest/ListContent")]),
            img("ListCursor", children=[img("arrow")])]),
        node("ViewSpace", children=[text("Title"), node("quest_data", children=[
            node("flag_title", children=[node("flag_text", [c("Text")], [
                node("gauge_bg", [c("RectTransform", sizeDelta={"x": 200, "y": 10})], [img("gauge"), node("frame", children=[text("text")])])]),
                label(472)]),
            node("reward_space", children=rewards() + [label(471)])])])]),
    node("Panel_2", children=[b("GetButton", "Menu_Quest_Get", tag="Menu/Quest/GetButton", caption=470)]),
    node("GetWindow", children=[node("Window", children=[node("reward_space", children=rewards()), b("close", "Menu_Common_Yse", caption=476)])],
         tag="Menu/Quest/GetWindow"),
    node("check_space", children=[node("window", children=[text("text"), b("ok", "Menu_Common_Yse", caption=475)])]),
    node("Panel_BackBtn", children=[b("BackButton", "Menu_Back")])] + [img("cursor_%d" % i) for i in range(4)])
write("canvas_quest", wire_clicks(quest), "The camp menu's quests (MenuScene.Quest_*): the three tabs, the list, the chosen quest's "
      "text, progress and rewards, the claim button, the reward window and the full-bag notice.")
with open("QuestListNode.prefab", "w", encoding="utf-8") as f:
    f.write("// One row of the quest list (QuestScrollList's node): name, new mark, kind icon; its click calls its ButtonScrollList.\n")
    json.dump(node("Node", [c("RectTransform", pivot={"x": 0.5, "y": 1}), c("Image"), c("Button", m_OnClick=["@:ButtonScrollList.ButtonProc"]), c("ButtonScrollList", ActionType="List", SeCancel=True)],
                   [text("name"), img("icon"), node("quest_icon", [c("RawImage")])]), f, ensure_ascii=False, indent=1)
    f.write("\n")
