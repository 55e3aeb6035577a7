#!/usr/bin/env python3
"""Builds Bin/ev_battle.bytes and Bin/ev_str_ev_battle_<jp|en|tw|cn>.bytes: the battle's event scripts.

Usage: python3 src/Resources/Bin/source/make_ev_battle.py

A passive of effect kind B_Event (BattleScene.Passive_ProcSetEffect) runs the eventer its string column names from
the file "ev_battle". Eventers:
  Battle_dragon_talk  the dark dragon's words: one battle talk (portrait 0, title, text), then finishes.
Layout as in make_ev_map.py (EventManager.SetEventer / SetEventStringData, big-endian).
"""
import os
import struct

HERE = os.path.dirname(os.path.abspath(__file__))
BIN = os.path.dirname(HERE)
LANGS = ["jp", "en", "tw", "cn"]

EV_FINISH = 1            # EventNames.EV_FINISH
EV_BATTLE_TALK = 3104    # EventNames.EV_BATTLE_TALK: portrait id, title string, text string (BattleScene.Talk_Entry)

STRINGS = []   # each a dict lang -> text


def s16(v):
    return struct.pack(">h", v)


def text(jp, en, tw, cn):
    STRINGS.append(dict(zip(LANGS, (jp, en, tw, cn))))
    return s16(len(STRINGS))


EVENTERS = [
    ("Battle_dragon_talk", s16(EV_BATTLE_TALK) + s16(0) + text("闇の竜", "Dark Dragon", "暗之龍", "暗之龙")
     + text("去れ、人の子よ%w%F", "Begone, child of man.%w%F", "退下吧，人類之子%w%F", "退下吧，人类之子%w%F")
     + s16(EV_FINISH)),
]


def script():
    names = bytes([len(EVENTERS)]) + b"".join(n.encode("utf-8") + b"\n" for n, _ in EVENTERS)
    data_start = len(names) + 6 * len(EVENTERS)
    table, data = b"", b""
    for _, code in EVENTERS:
        body = struct.pack(">HH", 1, 0) + code          # one block, starting at the first command
        table += struct.pack(">IH", data_start + len(data) - len(names) + 1, len(body))
        data += body
    return names + table + data


def strings(lang):
    out = bytes(11) + struct.pack(">I", len(STRINGS))
    for s in STRINGS:
        b = s[lang].encode("utf-8")
        out += struct.pack(">H", len(b) + 1) + b + b"\0"
    return out


def main():
    with open(os.path.join(BIN, "ev_battle.bytes"), "wb") as f:
        f.write(script())
    for lang in LANGS:
        with open(os.path.join(BIN, "ev_str_ev_battle_%s.bytes" % lang), "wb") as f:
            f.write(strings(lang))


if __name__ == "__main__":
    main()
