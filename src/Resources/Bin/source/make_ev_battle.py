#!/usr/bin/env python3
"""Builds Bin/ev_battle.bytes and Bin/ev_str_ev_battle_<jp|en|tw|cn>.bytes: the battle's event scripts.

Usage: python3 src/Resources/Bin/source/make_ev_battle.py

A passive of effect kind B_Event (BattleScene.Passive_ProcSetEffect) runs the eventer its string column names from
the file "ev_battle". Eventers:
  Battle_dragon_talk  the dark dragon's words: one battle talk (portrait 0, title, text), then finishes.
Layout as in make_ev_map.py (EventManager.SetEventer / SetEventStringData, big-endian).
"""
from make_ev_map import LANGS, s16, write

EV_FINISH = 1            # EventNames.EV_FINISH
EV_BATTLE_TALK = 3104    # EventNames.EV_BATTLE_TALK: portrait id, title string, text string (BattleScene.Talk_Entry)

STRINGS = []   # each a dict lang -> text


def text(jp, en, tw, cn):
    STRINGS.append(dict(zip(LANGS, (jp, en, tw, cn))))
    return s16(len(STRINGS))


EVENTERS = [
    ("Battle_dragon_talk", s16(EV_BATTLE_TALK) + s16(0) + text("闇の竜", "Dark Dragon", "暗之龍", "暗之龙")
     + text("去れ、人の子よ%w%F", "Begone, child of man.%w%F", "退下吧，人類之子%w%F", "退下吧，人类之子%w%F")
     + s16(EV_FINISH)),
]


def main():
    write("ev_battle", EVENTERS, STRINGS)


if __name__ == "__main__":
    main()
