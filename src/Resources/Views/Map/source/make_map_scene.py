# Writes MapScene.prefab and ShopListNode.prefab (the Map scene's objects, plainest form).
# Run from src/Resources/Views/Map: python3 source/make_map_scene.py MapScene.prefab ShopListNode.prefab
import json
S = "Views/Map/"

def node(name, comps=None, children=None, tag=None, active=True):
    n = {"name": name}
    if tag: n["tag"] = tag
    if not active: n["active"] = False
    if comps: n["components"] = comps
    if children: n["children"] = children
    return n

def c(t, **fields):
    d = {"type": t}
    if fields: d["fields"] = fields
    return d

def text(name, tag=None): return node(name, [c("Text")], tag=tag)
def label(name, text_id): return node(name, [c("LocaleText", m_textID=text_id)])   # a static caption: LocaleTextNames id
def img(name, tag=None, children=None): return node(name, [c("Image")], children, tag=tag)
def btn(name, unique, children=None, tag=None):
    return node(name, [c("Image"), c("Button"), c("ButtonController", ActionType="Unique", UniqueType=unique, SeCancel=True)], children, tag=tag)
def arrow(name, unique):
    # an arrow button: an IButtonAnimation that the ButtonArrowAnimation above it bobs; a press swells it, then acts
    return node(name, [c("Image"), c("Button"), c("ButtonExtendAnimation", ActionType="Unique", UniqueType=unique, SeCancel=True,
                                                  AnimData=S + "ButtonExtendSetting")])
def at(n, x, y):
    # a place of its own on its canvas, as the hard-key cursor moves by the places of the buttons it lists
    n["components"].insert(0, c("RectTransform", anchoredPosition={"x": x, "y": y}))
    return n
def scroll_text(name):
    # a ScrollRectCustom mask / content / text, as ItemUIDataView's scroll texts read them
    return node(name, [c("RectTransform"), c("ScrollRectCustom")], [
        node("content", [c("RectTransform")], [node("text", [c("Text"), c("JpnHyphenation")])])])

def item_view(name):
    """What ItemUIDataView.SetViewData / EntryCharaIcons read under their parent."""
    icons = []
    for i in range(10):
        icons.append(node("icon_%d" % i, [c("RectTransform"), c("EntryController", m_id=i),
                      c("Shop_IconAnimCtrl", m_upImage="@%s/equip_space/chara_icon_area/icons/icon_%d/up" % ("PATH", i),
                                              m_downImage="@%s/equip_space/chara_icon_area/icons/icon_%d/down" % ("PATH", i))],
                      [img("frame"), img("chara"), img("up"), img("down")]))
    return node(name, [c("RectTransform")], [
        img("equip_icon", children=[text("name"), text("type"), text("value")]),
        node("equip_space", [c("RectTransform")], [
            node("tab_area", [c("RectTransform")], [
                node("tab_0", [c("RectTransform")], [text("title"), text("name")]),
                node("tab_1", [c("RectTransform")], [text("name")]),
                node("tab_2", [c("RectTransform")], [text("name")])]),
            node("chara_icon_area", [c("RectTransform")], [node("icons", [c("RectTransform")], icons)]),
            scroll_text("scroll_view")]),
        node("other_space", [c("RectTransform")], [scroll_text("scroll_view")])])

def fix_paths(n, prefix):
    # the icon animation's images are referenced from the prefab root
    for comp in n.get("components", []):
        for k, v in comp.get("fields", {}).items():
            if isinstance(v, str) and "@PATH/" in v:
                comp["fields"][k] = v.replace("@PATH", "@" + prefix)
    for ch in n.get("children", []):
        fix_paths(ch, prefix)
    return n

SHOP = "CanvasShop"
LIST = SHOP + "/List"
list_view = fix_paths(item_view("ItemDataSpace"), LIST + "/Panel/ViewSpace/ItemDataSpace")
count_view = fix_paths(item_view("window"), SHOP + "/Count/window")
check_view = fix_paths(item_view("window"), SHOP + "/Check/window")

# the count window's digit buttons: Button_<digit>/Button, /ArrowSpace/Up, /ArrowSpace/Down
digits = []
for d, (up, down) in enumerate([("Menu_Common_Next", "Menu_Common_Prev"), ("Menu_Common_Next_1", "Menu_Common_Prev_1"),
                                 ("Menu_Common_Next_2", "Menu_Common_Prev_2")]):
    digits.append(node("Button_%d" % d, [c("RectTransform")], [
        node("Button", [c("Image"), c("Button"), c("ButtonController")]),
        node("ArrowSpace", [c("RectTransform")], [arrow("Up", up), arrow("Down", down)])]))
count_view["children"].append(node("ButtonSpace", [c("RectTransform"), c("ButtonArrowAnimation", AnimData=S + "ButtonArrowSetting")], digits))
for d in (1, 2, 3):
    count_view["children"].append(node("DigitArea_%d" % d, [c("CanvasGroup")], [text("digit", tag="Map/Shop/Count/DigitText_%d" % d)],
                                       tag=("Map/Shop/Count/DigitArea_%d" % d) if d > 1 else None))
count_view["children"] += [text("ConfirmText", "Map/Shop/Count/ConfirmText"), text("BandText", "Map/Shop/Count/BandText"),
                           text("PriceText", "Map/Shop/Count/PriceText"), at(btn("Yes", "Menu_Common_Yse"), 0, -300)]
check_view["children"] += [text("QuestionText", "Map/Shop/Check/QuestionText"), text("PriceValue", "Map/Shop/Check/PriceValue"),
                           at(btn("Yes", "Menu_Common_Yse", [text("text", "Map/Shop/Check/ConfirmButton")]), 0, -300)]

tabs = [node("Tab_%d" % i, [c("Image"), c("Button"), c("ButtonTabAnimation", ActionType="Unique", UniqueType="Menu_Common_Tab_%d" % i,
                                                             SeCancel=True, AnimData=S + "ButtonTabSetting", IsInitPush=(i == 0))])
        for i in range(4)]

# A list row pivots at its top: ScrollListController.HardkeyScroll measures the next row from there.
node_template = node("Node", [c("RectTransform", pivot={"x": 0.5, "y": 1}), c("Image"), c("Button"), c("ButtonScrollList", ActionType="List", SeCancel=True)],
                     [text("Name"), img("Icon"), text("Count"), img("New"), node("chara_icon", [c("RectTransform")], [img("chara")])])

shop_list = node("List", [c("RectTransform")], [
    node("Panel", [c("RectTransform")], [
        node("ViewSpace", [c("RectTransform")], [list_view]),
        btn("ChangeButton", "Menu_Common_Change"),
        node("DataListSpace", [c("RectTransform")], [
            node("ArrowSpace", [c("RectTransform"), c("ButtonArrowAnimation", AnimData=S + "ButtonArrowSetting")],
                 [arrow("Left", "Menu_Common_Prev"), arrow("Right", "Menu_Common_Next")]),
            node("TabSpace", [c("RectTransform"), c("ButtonGroupEntry")], tabs, tag="Map/Shop/List/List/TabSpace"),
            node("Scroll", [c("RectTransform"), c("ScrollRectCustom")], [
                node("Content", [c("RectTransform"), c("GridLayoutGroup"),
                                 c("ItemScrollList", SelfData=S + "ShopScrollListSetting", Node=S + "ShopListNode"),
                                 c("ButtonItemListControll", AnimData=S + "ImageSelectSetting", TrakingTarget="@" + LIST + "/Panel/DataListSpace/ListCursor",
                                   ChildAnimationTarget="@" + LIST + "/Panel/DataListSpace/ListCursor/arrow")],
                     tag="Map/Shop/List/List/Content")]),
            img("ListCursor", children=[img("arrow")])]),
        node("Data", [c("RectTransform")], [text("Confirm", "Map/Shop/List/Data/Confirm"), text("PriceText", "Map/Shop/List/Data/PriceText"),
                                            at(btn("Yes", "Menu_Common_Yse"), 0, -300)]),
        node("Cancel", [c("RectTransform")], [node("Space", [c("RectTransform")], [text("Text", "Map/Shop/List/Cancel/Text"), at(btn("Close", "Menu_Back", [label("text", 273)]), 0, -300)],
                                                   tag="Map/Shop/List/Cancel/Space")])])])

status = node("Status", [c("RectTransform")], [node("window", [c("RectTransform")], [
    text("title"), label("non_equ_text", 469), scroll_text("scroll_view"), node("space", [c("RectTransform")], [
        node("space_%d" % i, [c("RectTransform")], [node("icon", [c("RectTransform")], [img("chara")]), text("prev"), text("next")])
        for i in range(1, 11)])])])

cursors = [{"m_cur_obj": "@%s/Cursor_%d" % (SHOP, i), "m_sc": S + "Hardkey_CursorSC", "m_start_show": False,
            "m_start_btn_kind": i, "m_start_btn_index": 0 if i == 2 else -1} for i in range(6)]
btn_lists = [{"m_btns": ["@%s/Choise/Buy" % SHOP, "@%s/Choise/Sell" % SHOP]}, {"m_btns": ["@%s/List/Panel/Data/Yes" % SHOP]}, {"m_btns": []},
             {"m_btns": ["@%s/List/Panel/Cancel/Space/Close" % SHOP]}, {"m_btns": ["@%s/Check/window/Yes" % SHOP]},
             {"m_btns": ["@%s/Count/window/Yes" % SHOP]}]

# The shop canvas covers the screen, as a screen canvas lies (its cursors, but the list's on its first row, start on no button:
# the first arrow key takes the nearest from the screen's centre, so each window's buttons sit below it, the choice's in a column).
shop = node(SHOP, [c("Canvas"), c("RectTransform", anchoredPosition={"x": 960, "y": 540}, sizeDelta={"x": 1920, "y": 1080}),
                   c("HardkeyCursolEntry", m_cur_list=cursors, m_btn_list=btn_lists)], [
    node("back_button_space", [c("RectTransform")], [btn("BackButton", "Menu_Back")]),
    text("HaveMoneyText", "Map/Shop/HaveMoneyText"),
    node("Header", [c("RectTransform")]),
    node("Choise", [c("RectTransform")], [at(btn("Buy", "Shop_Buy", [label("text", 83)]), 0, -100), at(btn("Sell", "Shop_Sell", [label("text", 84)]), 0, -220)]),
    shop_list,
    node("Count", [c("RectTransform")], [count_view]),
    node("Check", [c("RectTransform")], [check_view]),
    status] + [img("Cursor_%d" % i) for i in range(6)])

ui = node("MapUI", [c("CanvasGroup")], [node("CanvasMapUI", [c("Canvas")], [node("Panel", [c("RectTransform")], [
    btn("check_button", "Map_FrontCheck"), btn("menu_btn", "Map_GotoMenu", [label("text", 356)]),
    node("minimap_area", [c("RectTransform")], [node("small", [c("RectTransform")], [
        node("mask", [c("RectTransform")], [node("map_image", [c("Image"), c("CanvasGroup"), c("Button"),
                                                               c("ButtonController", ActionType="Unique", UniqueType="Map_Minimap", SeCancel=True)],
                                                  [img("player"), node("other_icon_area", [c("RectTransform")])])]),
        img("frame")])])])])])

map_text = node("MapText", [c("CanvasGroup")], [img("obj_1", children=[text("text")]), img("obj_2", children=[text("text")]),
                                                img("obj_3", children=[text("text")])])

bigmap = node("CanvasBigmap", [c("Canvas")], [node("Panel", [c("RectTransform")], [
    node("big", [c("RectTransform")], [
        node("mask", [c("RectTransform"), c("RectMask2D")], [img("map_image", children=[img("player"), node("other_icon_area", [c("RectTransform")])])]),
        img("frame", children=[text("label")])]),
    btn("BacKButton", "Menu_Back")])])

player = node("MainPlayer", [c("DirectionalAnimation", DirectionalAnimController="@MainPlayer", TargetSpriteRenderer="@MainPlayer/Sprite"),
                             c("DirectionalAnimationController"), c("CharacterMoveCustom"), c("MainPlayerController")],
              [node("Sprite", [c("SpriteRenderer")])], tag="Map/MainPlayer")

root = node("MapScene", [c("MapScene", SelfKind="Map", SelfData=S + "MapSceneObject",
                           m_map_ui_group="@MapUI", m_mapTextGroup="@MapText",
                           m_minimapImage="@MapUI/CanvasMapUI/Panel/minimap_area/small/mask/map_image",
                           m_minimapPlayerImage="@MapUI/CanvasMapUI/Panel/minimap_area/small/mask/map_image/player",
                           m_minimapOtherObj=S + "MinimapIcon",
                           m_bigmapCanvas="@CanvasBigmap", m_shopCanvas="@" + SHOP,
                           m_shopArrowAnimList="@" + LIST + "/Panel/DataListSpace/ArrowSpace",
                           m_shopArrowAnimCount="@" + SHOP + "/Count/window/ButtonSpace",
                           m_shopCursolAnimList="@" + LIST + "/Panel/DataListSpace/Scroll/Content",
                           m_shopChoiseObject="@" + SHOP + "/Choise", m_shopStatusObject="@" + SHOP + "/Status",
                           m_shopCheckWindowObject="@" + SHOP + "/Check", m_shopCountSelectObject="@" + SHOP + "/Count",
                           m_shopListObject="@" + LIST, m_shopHeaderObject="@" + SHOP + "/Header",
                           m_dummy_sprite="@DummySprite")],
            [node("Main Camera", [c("Camera"), c("MoveCamera", TrakingSetting={"TargetObject": "@MainPlayer"})], tag="MainCamera"),
             node("AutoTileMap", [c("AutoTileMap", EditorMinimapRender="@AutoTileMap/Minimap")], [node("Minimap", [c("SpriteRenderer")])], tag="Map/AutoTileMap"),
             player, node("SubPlayer", [c("RectTransform")], tag="Map/SubPlayer"),
             ui, map_text, bigmap, shop, node("DummySprite", [c("SpriteRenderer")])])

# The camp menu (MenuScene) on the scene's own object, as MapScene.TurnMenu takes it: the space its camp effects are
# made under and the backdrop sprite, both hidden until the menu opens.
root["components"].append(c("MenuScene", m_effectSpace="@MenuEffectSpace", m_bgSprite="@MenuBg"))
root["children"] += [node("MenuEffectSpace", [c("RectTransform")], active=False), node("MenuBg", [c("SpriteRenderer")], active=False)]
# The talk portraits' position guides, which MessageManager finds by tag on the map.
root["children"].append(node("Guide", [c("RectTransform")], [node("Talk_Chara_" + side, [c("RectTransform")], tag="Map/Guide/Talk_Chara_" + side)
                                                          for side in ("Left", "Right")]))
# The party's followers (party order 1-3) under the SubPlayer root, as the map load and the menu's turn find them; each
# one walks the trail of the one before it (a FollowController on the one ahead), the first the leader's.
def follower(i):
    follow = [c("FollowController", FollowTarget="@SubPlayer/Sub_%d" % (i + 1))] if i < 3 else []
    return node("Sub_%d" % i, [c("DirectionalAnimation", DirectionalAnimController="@SubPlayer/Sub_%d" % i,
                                 TargetSpriteRenderer="@SubPlayer/Sub_%d/Sprite" % i),
                               c("DirectionalAnimationController"), c("CharacterMoveCustom"),
                               c("SubPlayerController", m_parthNumber=i, **({"FollowCtrl": "@SubPlayer/Sub_%d" % i} if follow else {}))]
                + follow, [node("Sprite", [c("SpriteRenderer")])])
for ch in root["children"]:
    if ch["name"] == "SubPlayer":
        ch["children"] = [follower(i) for i in (1, 2, 3)]
player["components"].append(c("FollowController", FollowTarget="@SubPlayer/Sub_1"))
player["components"][3].setdefault("fields", {})["FollowCtrl"] = "@MainPlayer"

# The editor's onClick wiring: each Button's click calls its ButtonController's ButtonProc (so a hard key's
# UIManager.RequestBtnClick on the map UI reaches it).
BUTTON_SCRIPTS = ("ButtonController", "ButtonTabAnimation", "ButtonScrollList", "ButtonExtendAnimation")
def wire_clicks(n, path):
    comps = n.get("components", [])
    script = next((x["type"] for x in comps if x["type"] in BUTTON_SCRIPTS), None)
    for comp in comps:
        if comp["type"] == "Button" and script:
            comp.setdefault("fields", {})["m_OnClick"] = ["@%s:%s.ButtonProc" % (path, script)]
    for ch in n.get("children", []):
        wire_clicks(ch, (path + "/" if path else "") + ch["name"])
wire_clicks(root, "")
wire_clicks(node_template, "")

import sys
out = sys.argv[1]
with open(sys.argv[2], "w", encoding="utf-8") as f:
    f.write("// One row of the field shop's item list (ItemScrollList's node).\n")
    json.dump(node_template, f, ensure_ascii=False, indent=1)
    f.write("\n")
with open(out, "w", encoding="utf-8") as f:
    f.write("// The Map scene's objects: map UI, area banner, big map, field shop canvas, tile map, player, camera.\n")
    json.dump(root, f, ensure_ascii=False, indent=1)
    f.write("\n")
