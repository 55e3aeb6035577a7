#!/usr/bin/env python3
"""Builds Bin/ev_map.bytes and Bin/ev_str_ev_map_<jp|en|tw|cn>.bytes: the event scripts of the maps E00 and TestTown.

Usage: python3 src/Resources/Bin/source/make_ev_map.py

Eventers (MapDataObject m_initEventData / EventDatas m_dataName name the file "ev_map"):
  TestTown_init  the map's init event: shows NPCs 0 and 1 (the map loader hides every NPC), then finishes.
  TestTown_sign  the sign's event: one talk (title, text), then finishes.
  E00_start      the new game's map E00, its start event (m_startEventData / m_startEventFile): once flag START_DONE is
                 set it finishes at once. Lia talks (portrait 1 of the talk table) and asks: "Fight" starts the dragon's
                 event battle (ENCOUNT ctrl 2, id 0; back from the battle the event asks again), "Go on" sets
                 START_DONE and ACHIEVE_ON, gives gold and herbs, clears the escape and warp locks (flags 261, 262) and the warp flags
                 (11-13), plays a looped sound (SE 47) while Lia joins (character 1, then the party by id) and talks two
                 pages (%c), stops it, asks for a review once (skipped once one was used), changes the map to TestTown and there
                 opens field shop 0 (its equipment and herbs). The shop does not hold the script, so nothing that waits follows it.
Layout as EventManager.SetEventer and SetEventStringData read it (big-endian): count byte, names ended by byte 10,
per eventer a 4-byte offset (from the end of the names, plus one) and a 2-byte size; per eventer a 2-byte block count,
2-byte block offsets (into the commands), then the commands (2-byte opcode and its arguments); an eventer's code is
one block or a list of blocks. String table: 11 header bytes, a 4-byte count, per string a 2-byte length and the UTF-8
bytes plus a closing 0; a command holds the 1-based string number.
"""
import os
import struct

HERE = os.path.dirname(os.path.abspath(__file__))
BIN = os.path.dirname(HERE)
LANGS = ["jp", "en", "tw", "cn"]

EV_FINISH = 1            # EventNames.EV_FINISH
EV_JUMP = 2              # EventNames.EV_JUMP: block (1 byte), flag (jumps while it is set; 0 always)
EV_CHECK_NUMBER = 5      # EventNames.EV_CHECK_NUMBER: count, then per choice its block (1 byte)
EV_WAIT = 9              # EventNames.EV_WAIT: frames
EV_EF_ON = 11            # EventNames.EV_EF_ON: flag
EV_EF_OFF = 12           # EventNames.EV_EF_OFF: flag
EV_EF_OFF_RANGE = 14     # EventNames.EV_EF_OFF_RANGE: first flag, last flag
EV_TALK_2 = 301          # EventNames.EV_TALK_2: talk table id, action, side (0 left), text string
EV_SELECT_SET = 700      # EventNames.EV_SELECT_SET: count, cursor, the choices' strings
EV_SELECT_WAIT = 701     # EventNames.EV_SELECT_WAIT: waits for the choice (EV_CHECK_NUMBER jumps on it)
EV_MAP_CHANGE = 2200     # EventNames.EV_MAP_CHANGE: map name string
EV_MAP_SHOP_ON = 2202    # EventNames.EV_MAP_SHOP_ON: SHOP row (opens the shop beside the running script)
EV_MAP_REVIEW_ON = 2220  # EventNames.EV_MAP_REVIEW_ON: the two-button system message "write a review?" unless one was used
EV_MAP_REVIEW_WAIT = 2221  # EventNames.EV_MAP_REVIEW_WAIT: waits while that message is shown
EV_SE_PLAY_LOOP = 210    # EventNames.EV_SE_PLAY_LOOP: SE number (AudioName.GetSeFileName)
EV_SE_STOP_LOOP = 211    # EventNames.EV_SE_STOP_LOOP: stops every looped SE
EV_PARTY_ADD_2 = 3001    # EventNames.EV_PARTY_ADD_2: character id (joins the party's first free slot)
EV_PARTY_CHARA_ENTRY = 3006  # EventNames.EV_PARTY_CHARA_ENTRY: character id (joins the roster with its start equipment)
EV_BATTLE_ENCOUNT = 3100  # EventNames.EV_BATTLE_ENCOUNT: ENCOUNT ctrl, id
EV_MONEY_LOST = 3501     # EventNames.EV_MONEY_LOST: gold (4 bytes; a negative amount gives gold)
EV_ADD_ITEM = 3502       # EventNames.EV_ADD_ITEM: material id (300-), count
EV_TALK = 300            # EventNames.EV_TALK: title string, text string
EV_C_ACTIVE_ON_2 = 1218  # EventNames.EV_C_ACTIVE_ON_2: NPC numbers (signed 16-bit) ending with -1

START_DONE = 20          # flag: E00's start event has been gone through
ACHIEVE_ON = 850         # flag: the kill and damage records count (SaveDataManager.Achieve_UpdateEnemyKill)
LIA = 1                  # CHARA_STATUS and TALK_ID row of Lia (ev_data.txt)
LOOP_SE = 47             # the looped sound: "se47"

STRINGS = []   # each a dict lang -> text


def s16(v):
    return struct.pack(">h", v)


def s32(v):
    return struct.pack(">i", v)


def text(jp, en, tw, cn):
    STRINGS.append(dict(zip(LANGS, (jp, en, tw, cn))))
    return s16(len(STRINGS))


EVENTERS = [
    ("TestTown_init", s16(EV_C_ACTIVE_ON_2) + s16(0) + s16(1) + s16(-1) + s16(EV_FINISH)),
    ("TestTown_sign", s16(EV_TALK) + text("看板", "Sign", "看板", "告示牌")
     + text("ようこそテストタウンへ%w%F", "Welcome to Test Town.%w%F", "歡迎來到測試城鎮%w%F", "欢迎来到测试城镇%w%F")
     + s16(EV_FINISH)),
    ("E00_start", [
        # block 0: asks, then goes to block 1 (fight) or 2 (go on); block 3 ends
        s16(EV_JUMP) + bytes([3]) + s16(START_DONE)
        + s16(EV_TALK_2) + s16(1) + s16(0) + s16(0)
        + text("闇の竜がこの奥で眠っている……戦う？%w%F", "The dark dragon sleeps beyond... Will you fight it?%w%F",
               "暗之龍在深處沉睡……要戰鬥嗎？%w%F", "暗之龙在深处沉睡……要战斗吗？%w%F")
        + s16(EV_SELECT_SET) + s16(2) + s16(0) + text("戦う", "Fight", "戰鬥", "战斗") + text("先へ進む", "Go on", "繼續前進", "继续前进")
        + s16(EV_SELECT_WAIT) + s16(EV_CHECK_NUMBER) + s16(2) + bytes([1, 2]),
        s16(EV_BATTLE_ENCOUNT) + s16(2) + s16(0) + s16(EV_FINISH),
        s16(EV_EF_ON) + s16(START_DONE) + s16(EV_EF_ON) + s16(ACHIEVE_ON) + s16(EV_MONEY_LOST) + s32(-500) + s16(EV_ADD_ITEM) + s16(300) + s16(3)
        + s16(EV_EF_OFF) + s16(261) + s16(EV_EF_OFF) + s16(262) + s16(EV_EF_OFF_RANGE) + s16(11) + s16(13)
        + s16(EV_SE_PLAY_LOOP) + s16(LOOP_SE) + s16(EV_PARTY_CHARA_ENTRY) + s16(LIA) + s16(EV_PARTY_ADD_2) + s16(LIA)
        + s16(EV_TALK_2) + s16(LIA) + s16(0) + s16(0)
        + text("この金と薬草を持っていって。%w%c私も一緒に行くわ。町で装備を整えましょう%w%F",
               "Take this gold and these herbs.%w%cI'll come with you. Let's get armed in town.%w%F",
               "帶上這些錢和藥草。%w%c我也和你一起去。到城鎮整頓裝備吧%w%F", "带上这些钱和药草。%w%c我也和你一起去。到城镇整顿装备吧%w%F")
        + s16(EV_SE_STOP_LOOP) + s16(EV_WAIT) + s16(30)  # the portrait fades out before the map change clears it
        + s16(EV_MAP_REVIEW_ON) + s16(EV_MAP_REVIEW_WAIT)  # on E00: after the map change the new map's load, waiting for the
                                                            # script's end, would hold the map turn that answers the message
        + s16(EV_MAP_CHANGE) + text("TestTown", "TestTown", "TestTown", "TestTown") + s16(EV_MAP_SHOP_ON) + s16(0) + s16(EV_FINISH),
        s16(EV_FINISH),
    ]),
]


def script(eventers):
    names = bytes([len(eventers)]) + b"".join(n.encode("utf-8") + b"\n" for n, _ in eventers)
    data_start = len(names) + 6 * len(eventers)
    table, data = b"", b""
    for _, code in eventers:
        blocks = code if isinstance(code, list) else [code]
        starts = [sum(len(b) for b in blocks[:n]) for n in range(len(blocks))]
        body = struct.pack(">H%dH" % len(blocks), len(blocks), *starts) + b"".join(blocks)
        table += struct.pack(">IH", data_start + len(data) - len(names) + 1, len(body))
        data += body
    return names + table + data


def strings(string_list, lang):
    out = bytes(11) + struct.pack(">I", len(string_list))
    for s in string_list:
        b = s[lang].encode("utf-8")
        out += struct.pack(">H", len(b) + 1) + b + b"\0"
    return out


def write(file, eventers, string_list):
    """Writes Bin/<file>.bytes and its string tables Bin/ev_str_<file>_<lang>.bytes."""
    with open(os.path.join(BIN, file + ".bytes"), "wb") as f:
        f.write(script(eventers))
    for lang in LANGS:
        with open(os.path.join(BIN, "ev_str_%s_%s.bytes" % (file, lang)), "wb") as f:
            f.write(strings(string_list, lang))


def main():
    write("ev_map", EVENTERS, STRINGS)


if __name__ == "__main__":
    main()
