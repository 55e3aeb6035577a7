# Writes the camp menu's party formation and help canvases (MenuScene.Party_* / Help_*, plainest form), their .asset
# holders, and the help pages (Prefabs/Help). The save screen is canvas_save (shared with the title).
# Run from src/Resources/Prefabs/Canvas: python3 source/make_menu_pages_party.py
import json, os, sys, tempfile
sys.dont_write_bytecode = True

# The helpers of make_menu_canvases.py; importing it runs that script, so it runs in a scratch folder.
here = os.getcwd()
sys.path.insert(0, os.path.join(here, "source"))
os.chdir(tempfile.mkdtemp())
from make_menu_canvases import node, c, text, label, img, b, wire_clicks, hard, write, S, pair
os.chdir(here)

#---------------------------------------------------------------- party formation (PartyUIController)
# Main row (4 slots) over the backup row (the 10 joined characters): each slot shows chip, element, name, level, HP and a
# header (main: locked in the party; backup: "not usable" / "release" notice); the slot buttons are Select buttons (index =
# slot). The check dialog (single OK or yes/no), the status window (EntryController m_id 0 name .. 11 stamina) and the back
# button. Tags as PartyUIController finds them.
def slot(i, main):
    header = img("header", children=[label(71)]) if main else img("header", children=[text("text")])
    return node("chara_%d" % (i + 1), children=[node("chip", [c("RawImage")]), img("element"), text("name"), text("level"),
                                                 text("hp"), header])

def select_btn(i):
    return node("chara_%d" % (i + 1), [c("Image"), c("Button"), c("ButtonController", ActionType="Select", SelectIndex=i,
                                                                   SeCancel=True)])

def row(name, count, main):
    extra = [] if main else [img("cursol", tag="Menu/Party/Backup/Cursol")]
    return node(name, children=[
        node("window", children=[node("CharacterSpace", children=[slot(i, main) for i in range(count)]),
                                 node("ButtonSpace", [c("RectTransform"), c("CanvasGroup")], [select_btn(i) for i in range(count)]),
                                 img("mask")] + extra),
        node("header", children=[img("mask"), label(69 if main else 70)])])

status = [node("name_bg", [c("Image")], [node("name", [c("Text"), c("EntryController", m_id=0)])])] + \
         [node(n, [c("Text"), c("EntryController", m_id=i + 1)]) for i, n in enumerate(
             ["level", "hp", "sp", "avoid", "attack", "guard", "speed", "split", "critical_rate", "critical_damage", "stamina"])]
party = node("canvas_party", [
    c("Canvas"), c("GraphicRaycaster"),
    hard(2, [["@CheckSpace/window/single/ok"], ["@CheckSpace/window/double/yes", "@CheckSpace/window/double/no"]]),
    c("PartyUIController", m_dialogBtnSingle="@CheckSpace/window/single", m_dialogBtnDouble="@CheckSpace/window/double",
      m_mainSpace="@MainSpace", m_backupSpace="@BackupSpace", m_checkSpace="@CheckSpace", m_statusSpace="@StatusSpace",
      m_backBtnSpace="@BackSpace")], [
    img("BackHideFilter"),
    node("Band", [c("RectTransform"), c("CanvasGroup")], [label(67)], tag="Menu/Party/Band"),
    node("ButtonSpace", [c("RectTransform"), c("CanvasGroup")], [b("ChangeButton", "Menu_Char_Change", tag="Menu/Char/ChangeButton", caption=68)],
         tag="Menu/Party/Button/Space"),
    row("BackupSpace", 10, False),
    row("MainSpace", 4, True),
    node("StatusSpace", children=[node("Window", children=status)]),
    node("CheckSpace", children=[node("window", children=[
        text("text", "Menu/Party/Check/Text"),
        node("single", children=[b("ok", "Menu_Common_Yse")]),
        node("double", children=pair(b("yes", "Menu_Common_Yse", caption=361), b("no", "Menu_Common_No", caption=362)))])]),
    node("BackSpace", [c("RectTransform"), c("CanvasGroup")], [b("BacKButton", "Menu_Back")])] + [img("cursor_%d" % i) for i in range(2)])
write("canvas_party", wire_clicks(party), "The party formation screen (PartyUIController): the main row over the backup row of "
      "joined characters, the check dialog, the status window and the back button, found by the fields, tags and paths the "
      "controller uses. Each Button's click calls its button script's ButtonProc.")

#---------------------------------------------------------------- help (MenuScene.Help_*)
# The list of help pages (Select buttons, index = MenuScene.eHelpMainKind), the page space (title and the scroll view
# the chosen page is put in) and the back button.
HELP = [("help_world", 162, 163), ("help_field", 453, 164), ("help_menu", 454, 165), ("help_status", 166, 167),
        ("help_btl_1", 433, 434), ("help_btl_2", 435, 436), ("help_buff", 437, 438), ("help_equip", 439, 440),
        ("help_passive", 441, 442), ("help_eff", 443, 444), ("help_material", 445, 446), ("help_gold", 447, 448),
        ("help_hint_1", 449, 450), ("help_hint_2", 451, 452)]   # page, title text id, body text id (LocaleTextNames.HELP_*)
SEL = "window/sel_space/"
help_btns = [node("btn_%d" % i, [c("Image"), c("Button"), c("ButtonController", ActionType="Select", SelectIndex=i, SeCancel=True)],
                  [node("text", [c("LocaleText", m_textID=t, m_fontSizeID=0)])]) for i, (_, t, _) in enumerate(HELP)]
helpc = node("canvas_help", [c("Canvas"), c("GraphicRaycaster"), hard(1, [["@" + SEL + "scroll_view/content/btn_%d" % i for i in range(len(HELP))]])], [
    node("window", children=[
        node("sel_space", children=[
            node("scroll_view", [c("RectTransform", sizeDelta={"x": 600, "y": 800}), c("ScrollRectCustom", content="@" + SEL + "scroll_view/content")], [
                node("content", [c("RectTransform", sizeDelta={"x": 600, "y": 100 * len(HELP)}), c("VerticalLayoutGroup"), c("ButtonItemListControll", AnimData=S + "ImageSelectSetting",
                                                      TrakingTarget="@" + SEL + "ListCursor")], help_btns)]),
            img("ListCursor")]),
        node("main_space", children=[
            text("title"),
            node("scroll_view", [c("RectTransform", sizeDelta={"x": 900, "y": 800}), c("ScrollRectCustom")], [
                node("content", [c("RectTransform", sizeDelta={"x": 900, "y": 0})])])], active=False)]),
    node("back_space", children=[b("back_btn", "Menu_Back")])] + [img("cursor_0")])
write("canvas_help", wire_clicks(helpc), "The camp menu's help (MenuScene.Help_*): the list of help pages, the page space the "
      "chosen page (Prefabs/Help) is put in, and the back button.")

# One page each: its body text (LocaleText), resized by MenuScene to the text's height.
os.makedirs("../Help", exist_ok=True)
for name, _, body in HELP:
    with open("../Help/%s.prefab" % name, "w", encoding="utf-8") as f:
        f.write("// A help page (MenuScene.Help_ChangeMainPage puts it in the help screen): its text.\n")
        json.dump(node(name, [c("RectTransform", sizeDelta={"x": 900, "y": 600})],
                       [node("text", [c("RectTransform", sizeDelta={"x": 860, "y": 0}), c("LocaleText", m_textID=body)])]),
                  f, ensure_ascii=False, indent=1)
        f.write("\n")
    with open("../Help/%s.asset" % name, "w", encoding="utf-8") as f:
        f.write('{ "m_obj": "Prefabs/Help/%s" }\n' % name)
