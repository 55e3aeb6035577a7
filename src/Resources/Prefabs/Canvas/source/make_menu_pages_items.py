# Writes the camp menu's strengthen, item and skill canvases (MenuScene.STR_* / Item_* / Skill_*, plainest form), their
# .asset holders and the skill list's row (SkillListNode).
# Run from src/Resources/Prefabs/Canvas: python3 source/make_menu_pages_items.py
import json, os, sys, tempfile
sys.dont_write_bytecode = True

# The helpers of make_menu_canvases.py; importing it runs that script, so it runs in a scratch folder.
here = os.getcwd()
sys.path.insert(0, os.path.join(here, "source"))
os.chdir(tempfile.mkdtemp())
from make_menu_canvases import arrows, node, c, text, label, img, b, wire_clicks, hard, write, item_view, cost_space, scroll_text, tutorial, S, at, pair, COLUMN
os.chdir(here)

def tagged(n, tag):
    n["tag"] = tag
    return n

def tabs(captions):
    """Tab buttons tab_0.. (Menu_Common_Tab_n; RequestChangeTab presses them), the first pressed at start; captions: their text ids."""
    return [node("tab_%d" % i, [c("Image"), c("Button"), c("ButtonTabAnimation", ActionType="Unique", UniqueType="Menu_Common_Tab_%d" % i,
                                                          SeCancel=True, AnimData=S + "ButtonTabSetting", IsInitPush=(i == 0))], [label(t)])
            for i, t in enumerate(captions)]

def list_space(path, tab_tag, tab_captions, content_tag, script, node_prefab):
    """Arrows, tabs, the scrolling list (its script builds the rows) and the list cursor; path: from the canvas root."""
    return node("DataListSpace", children=[
        arrows(),
        node("TabSpace", [c("RectTransform"), c("ButtonGroupEntry")], tabs(tab_captions), tag=tab_tag),
        node("Scroll", [c("RectTransform"), c("ScrollRectCustom")], [
            node("Content", [c("RectTransform"), c("GridLayoutGroup"),
                             c(script, SelfData=S + "ShopScrollListSetting", Node=node_prefab),
                             c("ButtonItemListControll", AnimData=S + "ImageSelectSetting", TrakingTarget="@" + path + "ListCursor",
                               ChildAnimationTarget="@" + path + "ListCursor/arrow")], tag=content_tag)]),
        img("ListCursor", children=[img("arrow")])])

def icon_only(name):
    """A view that shows only the item's icon and name (ItemUIDataView's header and discard kinds)."""
    return node(name, children=[node("equip_icon", [c("RectTransform", pivot={"x": 0.5, "y": 1}), c("RawImage")], [text("name")])])

def cursor_imgs(n): return [img("cursor_%d" % i) for i in range(n)]

#---------------------------------------------------------------- strengthen (MenuScene.STR_*)
# TopSpace: tabs 0 weapons / 1 armour / 2 rings, the list of what can still be strengthened (ItemScrollList) and the chosen
# item's view with its cost and the gold owned. AlreadySpace: the check (header, now and next level, cost; yes / no).
# ResultSpace: the strengthened item and OK. CheckWindow: the "not enough gold" notice. Cursor kinds 0 check, 1 notice,
# 2 result, 3 list, 4 tutorial.
SL = "TopSpace/Panel_1/DataListSpace/"
strength = node("canvas_strength", [c("Canvas"), c("GraphicRaycaster"), hard(5, [
        ["@AlreadySpace/Panel_3/yes", "@AlreadySpace/Panel_3/no"], ["@CheckWindow/window/ok"], ["@ResultSpace/Panel_4/OK"], [],
        ["@tutorial/window/ok"]])], [
    node("TopSpace", children=[
        node("Panel_1", children=[list_space(SL, "Menu/Strength/TabSpace", [18, 19, 20], "Menu/Strength/ScrollContent", "ItemScrollList",
                                             "Prefabs/Canvas/ItemListNode")]),
        node("Panel_2", children=[tagged(item_view("ViewSpace"), "Menu/Strength/TopSpace/ViewSpace")])], tag="Menu/Strength/TopSpace"),
    node("AlreadySpace", children=[node("Panel_3", children=[
        icon_only("HeaderSpace"),
        node("DiscriptionWindow", children=[item_view("PrevSpace"), item_view("NextSpace"),
                                            cost_space()])] +
        pair(b("yes", "Menu_Common_Yse", caption=50), b("no", "Menu_Common_No", caption=51)))], tag="Menu/Strength/AlreadySpace"),
    node("ResultSpace", children=[node("Panel_4", children=[item_view("DescriptionWindow"), at(b("OK", "Menu_Common_Yse", caption=53), 0, -200)])],
         tag="Menu/Strength/ResultSpace"),
    node("CheckWindow", children=[node("window", children=[label(155), b("ok", "Menu_Common_Yse")])],
         tag="Menu/Strength/Already/CheckWindow"),
    node("Panel_BackBtn", children=[b("BackButton", "Menu_Back")]),
    tutorial()] + cursor_imgs(5))
write("canvas_strength", wire_clicks(strength), "The camp menu's strengthen screen (MenuScene.STR_*): the tabs and list of equipment, "
      "the chosen item with its cost and the gold owned, the check with the level now and next, the result and the short-of-gold "
      "notice, found by the tags and paths MenuScene uses.\n// The result's OK sits below the screen's centre, where the first arrow key's search starts, so the key finds it.")

#---------------------------------------------------------------- items (MenuScene.Item_*)
# Tabs 0 weapons / 1 armour / 2 rings / 3 materials / 4 passives, the list and the chosen item's view; SelectSpace: what to do
# with a chosen piece of equipment (discard, strengthen, equip); the notice window; the discard window (yes / no); equ_space:
# the characters who can wear it (Select buttons 1..10, now and with it) and the check; mat_space: the materials' bonus list
# (obj_1..obj_39). Cursor kinds 0 list, 1 actions, 2 notice, 3 discard, 4 equip check, 5 characters, 6 tutorial.
IL = "Panel_1/DataListSpace/"
def equ_row(i):
    return node("chara_%d" % (i + 1), [c("Image"), c("Button"), c("ButtonController", ActionType="Select", SelectIndex=i + 1, SeCancel=True)],
                [node("icon", children=[img("chara")]), text("name"), text("title"), text("now"), text("next")])
EQ = "equ_space/sel_space/"
item = node("canvas_item", [c("Canvas"), c("GraphicRaycaster"), hard(7, [
        [], ["@SelectSpace/ButtonSpace/" + n for n in ("dump", "strength", "equip")], ["@CheckWindow/window/ok"],
        ["@dump_space/window/yes", "@dump_space/window/no"], ["@equ_space/check_space/window/yes", "@equ_space/check_space/window/no"],
        ["@" + EQ + "chara_space/chara_%d" % (i + 1) for i in range(10)], ["@tutorial/window/ok"]])], [
    node("Panel_1", children=[list_space(IL, "Menu/Item/ListTabSpace", [18, 19, 20, 44, 21], "Menu/Item/ListContent", "ItemScrollList",
                                         "Prefabs/Canvas/ItemListNode"),
                              b("change_btn", "Menu_Common_Change", caption=463)]),
    node("Panel_2", children=[tagged(item_view("ViewSpace"), "Menu/Item/ViewSpace")]),
    node("SelectSpace", children=[
        node("ButtonSpace", COLUMN, [b("dump", "Menu_Item_Dump", caption=43), b("strength", "Menu_Item_Strength", caption=42),
                                     b("equip", "Menu_Item_Equip", caption=464)],
             tag="Menu/Item/ButtonSpace"),
        node("ButtonSpace_2", tag="Menu/Item/ButtonSpace_2")], tag="Menu/Item/SelectSpace"),
    node("CheckWindow", children=[node("window", children=[text("text", "Menu/Item/Check/Text"), b("ok", "Menu_Common_Yse", caption=41)])],
         tag="Menu/Item/Check/Window"),
    node("dump_space", children=[node("window", children=icon_only("window")["children"] +
                                      pair(b("yes", "Menu_Common_Yse", caption=32), b("no", "Menu_Common_No", caption=33)))]),
    node("equ_space", children=[
        node("sel_space", children=[
            node("chara_space", [c("RectTransform"), c("VerticalLayoutGroup"), c("ButtonItemListControll", AnimData=S + "ImageSelectSetting",
                                                       TrakingTarget="@" + EQ + "cursor", ChildAnimationTarget="@" + EQ + "cursor/arrow")],
                 [equ_row(i) for i in range(10)]),
            img("cursor", children=[img("arrow")])]),
        node("check_space", children=[node("window", children=[text("text")] + pair(b("yes", "Menu_Common_Yse", caption=466), b("no", "Menu_Common_No", caption=467)))])]),
    node("mat_space", children=[node("window", children=[node("eff_space", children=[
        node("scroll_view", [c("RectTransform"), c("ScrollRectCustom", content="@mat_space/window/eff_space/scroll_view/content")],
             [node("content", children=[text("obj_%d" % (i + 1)) for i in range(39)])])])])]),
    node("Panel_3", children=[b("BackButton", "Menu_Back")]),
    tutorial()] + cursor_imgs(7))
write("canvas_item", wire_clicks(item), "The camp menu's items (MenuScene.Item_*): the five tabs, the list and the chosen item's view, "
      "the actions on a piece of equipment (discard, strengthen, equip on a character), the notice and discard windows, the "
      "characters who can wear it with the value now and with it, and the materials' bonus list.")

#---------------------------------------------------------------- skills and passives (MenuScene.Skill_*)
# Tabs 0 skills / 1 passives of the chosen character (SkillUseScrollList), the chosen one's view: icon, name, type, SP cost,
# the skill's element / power / target / range and text, or the passive's text.
KL = "Panel/DataListSpace/"
skill = node("canvas_skill", [c("Canvas"), c("GraphicRaycaster"), hard(1, [[]])], [
    node("Panel", children=[
        list_space(KL, "Menu/Skill/TabSpace", [45, 21], "Menu/Skill/ListContent", "SkillUseScrollList", "Prefabs/Canvas/SkillListNode"),
        node("ViewSpace", children=[
            node("equip_icon", [c("RectTransform"), c("RawImage")], [text("name"), text("type"), text("value")]),
            node("skill_space", children=[node("tab_area", children=[node("tab_%d" % i, children=[text("name"), label(363 + i, "title")])
                                                                     for i in range(1, 5)]),
                                          scroll_text("scroll_view")]),
            node("passive_space", children=[scroll_text("scroll_view")])], tag="Menu/Skill/ViewSpace"),
        b("BackButton", "Menu_Back")])] + cursor_imgs(1))
write("canvas_skill", wire_clicks(skill), "The camp menu's skills and passives (MenuScene.Skill_*): the two tabs, the chosen "
      "character's list and the chosen one's details, found by the tags and paths MenuScene uses.")

# A list row pivots at its top: ScrollListController.HardkeyScroll measures the next row from there.
with open("SkillListNode.prefab", "w", encoding="utf-8") as f:
    f.write("// One row of the skill / passive list (SkillUseScrollList's node): icon, name, SP; its click calls its ButtonScrollList.\n")
    json.dump(node("Node", [c("RectTransform", pivot={"x": 0.5, "y": 1}), c("Image"), c("Button", m_OnClick=["@:ButtonScrollList.ButtonProc"]), c("ButtonScrollList", ActionType="List", SeCancel=True)],
                   [node("Icon", [c("RawImage")]), text("Name"), text("SP")]), f, ensure_ascii=False, indent=1)
    f.write("\n")
