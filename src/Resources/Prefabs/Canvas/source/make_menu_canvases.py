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
def img(name, tag=None, children=None, size=None):
    comps = [c("Image")]
    if size: comps.insert(0, c("RectTransform", sizeDelta={"x": size[0], "y": size[1]}))
    return node(name, comps, children, tag=tag)

def btn(path, unique, children=None, tag=None, active=True):
    """A Button whose editor-wired click calls its ButtonController (path: from the canvas root)."""
    name = path.split("/")[-1]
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
# characters' level display.
top_btns = ["Menu_Top_Chara", "Menu_Top_Item", "Menu_Top_Party", "Menu_Top_System", "Menu_Top_Quest", "Menu_Top_TitleBack",
            "Menu_Top_NULL", "Menu_Top_Shop"]
B = "Panel_1/ButtonSpace/"
buttons = []
for i, u in enumerate(top_btns):
    kids = None
    if i == 4: kids = [img("hukidasi", children=[text("text")])]
    if i == 5: kids = [text("escape"), text("warp")]
    buttons.append(btn(B + "Button_%d" % i, u, kids))
sys_btns = [btn("Panel_1/SystemSelect/" + n, u) for n, u in
            [("Config", "Menu_Top_Sys_Config"), ("Save", "Menu_Top_Sys_Save"), ("Load", "Menu_Top_Sys_Load")]]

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
    node("Panel_1", children=[node("ButtonSpace", children=buttons), node("SystemSelect", children=sys_btns, tag="Menu/Top/SystemSelect")]),
    node("Panel_2", children=[text("Time", "Menu/Top/Time"), text("Gold", "Menu/Top/Gold"), text("Place", "Menu/Top/Place")]),
    node("Panel_3", children=[btn("Panel_3/BackButton", "Menu_Back")]),
    node("check_space", children=[node("window", children=[text("text"), btn("check_space/window/yes", "Menu_Common_Yse", [text("text")])])]),
    node("escape_space", children=[node("window", children=[text("text"), btn("escape_space/window/yes", "Menu_Common_Yse"),
                                                            btn("escape_space/window/no", "Menu_Common_No")])]),
    node("warp_space", children=[
        node("warp_window", children=[
            node("Scroll View", [c("RectTransform"), c("ScrollRectCustom")], [
                node("Content", [c("RectTransform"), c("GridLayoutGroup"),
                                 c("WarpScrollList", SelfData="Prefabs/Canvas/WarpScrollListSetting", Node="Prefabs/Canvas/WarpListNode"),
                                 c("ButtonItemListControll", AnimData=S + "ImageSelectSetting",
                                   TrakingTarget="@warp_space/warp_window/ListCursor", ChildAnimationTarget="@warp_space/warp_window/ListCursor/arrow")])]),
            img("ListCursor", children=[img("arrow")])]),
        node("check_window", children=[text("text"), btn("warp_space/check_window/yes", "Menu_Common_Yse"),
                                       btn("warp_space/check_window/no", "Menu_Common_No")])]),
    node("tutorial", children=[node("window", children=[
        btn("tutorial/window/ok", "Menu_Common_Yse"),
        node("scroll_view", [c("RectTransform"), c("ScrollRectCustom", content="@tutorial/window/scroll_view/content")],
             [node("content", children=[node("text", [c("Text"), c("JpnHyphenation")])])])])])]
    + [img("cursor_%d" % i) for i in range(7)])
write("canvas_menu_top", top, "The camp menu's top screen (MenuScene.MenuTop_*): play time, gold, place, the characters' levels over the "
      "camp, the menu and system buttons, the escape / warp windows, the notice window and the tutorial, found by the tags and paths "
      "MenuScene uses. Each Button's click calls its ButtonController.ButtonProc.")

with open("WarpListNode.prefab", "w", encoding="utf-8") as f:
    f.write("// One row of the warp list (WarpScrollList's node): its name and icon.\n")
    json.dump(node("Node", [c("Image"), c("Button"), c("ButtonScrollList", ActionType="List", SeCancel=True)],
                   [node("text", [c("Text")], [node("icon", [c("RawImage")])])]), f, ensure_ascii=False, indent=1)
    f.write("\n")
with open("WarpScrollListSetting.asset", "w", encoding="utf-8") as f:
    f.write('{ "ScrollDirection": "Vertical", "ListType": "LimitScroll", "NodeLength": 10, "RowCount": 1, "LayoutCellSize": { "x": 400, "y": 80 } }\n')
