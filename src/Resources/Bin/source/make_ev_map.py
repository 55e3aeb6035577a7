#!/usr/bin/env python3
"""Builds Bin/ev_map.bytes and Bin/ev_str_ev_map_<jp|en|tw|cn>.bytes: the event scripts of the test map TestTown.

Usage: python3 src/Resources/Bin/source/make_ev_map.py

Eventers (MapDataObject m_initEventData / EventDatas m_dataName name the file "ev_map"):
  TestTown_init  the map's init event: shows NPCs 0 and 1 (the map loader hides every NPC), then finishes.
  TestTown_sign  the sign's event: one talk (title, text), then finishes.
Layout as EventManager.SetEventer and SetEventStringData read it (big-endian): count byte, names ended by byte 10,
per eventer a 4-byte offset (from the end of the names, plus one) and a 2-byte size; per eventer a 2-byte block count,
2-byte block offsets, then the commands (2-byte opcode and its arguments). String table: 11 header bytes, a 4-byte
count, per string a 2-byte length and the UTF-8 bytes plus a closing 0; a command holds the 1-based string number.
"""
import os
import struct

HERE = os.path.dirname(os.path.abspath(__file__))
BIN = os.path.dirname(HERE)
LANGS = ["jp", "en", "tw", "cn"]

EV_FINISH = 1            # EventNames.EV_FINISH
EV_TALK = 300            # EventNames.EV_TALK: title string, text string
EV_C_ACTIVE_ON_2 = 1218  # EventNames.EV_C_ACTIVE_ON_2: NPC numbers (signed 16-bit) ending with -1

STRINGS = []   # each a dict lang -> text


def s16(v):
    return struct.pack(">h", v)


def text(jp, en, tw, cn):
    STRINGS.append(dict(zip(LANGS, (jp, en, tw, cn))))
    return s16(len(STRINGS))


EVENTERS = [
    ("TestTown_init", s16(EV_C_ACTIVE_ON_2) + s16(0) + s16(1) + s16(-1) + s16(EV_FINISH)),
    ("TestTown_sign", s16(EV_TALK) + text("看板", "Sign", "看板", "告示牌")
     + text("ようこそテストタウンへ%w%F", "Welcome to Test Town.%w%F", "歡迎來到測試城鎮%w%F", "欢迎来到测试城镇%w%F")
     + s16(EV_FINISH)),
]


def script(eventers):
    names = bytes([len(eventers)]) + b"".join(n.encode("utf-8") + b"\n" for n, _ in eventers)
    data_start = len(names) + 6 * len(eventers)
    table, data = b"", b""
    for _, code in eventers:
        body = struct.pack(">HH", 1, 0) + code          # one block, starting at the first command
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
