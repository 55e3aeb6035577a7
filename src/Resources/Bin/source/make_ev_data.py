#!/usr/bin/env python3
"""Builds Bin/ev_data.bytes and Bin/ev_str_ev_data_<jp|en|tw|cn>.bytes from ev_data.txt.

Usage: python3 src/Resources/Bin/source/make_ev_data.py

ev_data.txt: "@NAME OPCODE [length=N]" starts a data eventer; each following line is one record:
an optional leading id (or "first-last" for a run of like records), then field=value pairs (fields not
written take the defaults below).
A string is "jp|en|tw|cn" (one text without "|" serves every language). Lists: items=a:b,c:d.
EXP takes "first_level exp=a,b,..."; GROW takes "type hp=six band rates atk=... grd=... spd=...".

Layout (what EventManager.SetEventer, SetEventStringData and LoadDataManager.Load_* read, big-endian):
  ev_data: count (1 byte); the names, each ending with byte 10; per eventer a 4-byte offset (counted as
  if the names were not there) and a 2-byte size; per eventer a 2-byte block count, 2-byte block
  offsets, then the commands: the data opcode, its table, and opcode 1 (finish).
  A table: 2-byte length, the records (each starting with its id), then the end id -999.
  ev_str: 11 header bytes, a 4-byte count, per string a 2-byte length and that many bytes (UTF-8
  and a closing 0). String fields hold the 1-based string number.
"""
import os
import shlex
import struct

HERE = os.path.dirname(os.path.abspath(__file__))
BIN = os.path.dirname(HERE)
LANGS = ["jp", "en", "tw", "cn"]
END = -999
FINISH = 1


def rep(n, fields):
    """Fields of a repeated group, named prefix<n>_field (or prefix<n> for a bare name)."""
    out = []
    for i in range(n):
        for name, t, d in fields:
            out.append((name.replace("#", str(i)), t, d))
    return out


# Field lists in read order: (name, type, default). h = short, i = int, b = bool byte,
# s = string, f = short of value*100 (GetReadEventFloatToShort(2)), L = id:flag pairs ending with -999.
SCHEMA = {
    500: [("name", "s", ""), ("eff", "s", ""), ("scale", "f", 1), ("x", "f", 0), ("y", "f", 0)],
    511: [("album", "h", -1), ("name", "s", ""), ("timing", "h", 0), ("value", "h", 0),
          ("flg_target", "h", 0), ("flg_kind", "h", 0), ("flg_value", "h", 0)]
         + rep(2, [("eff#_kind", "h", 0), ("eff#_target", "h", 0), ("eff#_rate", "h", 0),
                   ("eff#_turn", "h", 0), ("eff#_value", "i", 0), ("ev#", "s", ""),
                   ("eff#_count", "h", 0), ("eff#_dup", "b", 0), ("eff#_remove", "b", 0),
                   ("eff#_id", "h", -1), ("eff#_once", "b", 0), ("eff#_delay", "h", 0)])
         + [("text", "s", ""), ("icon", "h", 0), ("icon_count", "h", 0), ("icon_kind", "h", 0),
            ("view_once", "b", 0), ("stop_buff", "b", 0)],
    510: [("name", "s", ""), ("sp", "h", 0), ("kind", "h", 0), ("calc", "h", 0), ("power", "h", 100),
          ("count", "h", 1), ("element", "h", 5), ("target", "h", 2), ("all", "b", 0),
          ("transfix", "b", 0), ("transfix_kind", "h", 0), ("transfix_target", "h", 0),
          ("timing", "h", 0), ("add_critical", "h", 0), ("stack_lost", "b", 0),
          ("stack_lost_kind", "h", 0), ("avoid_disable", "b", 0)]
         + rep(2, [("eff#_kind", "h", 0), ("eff#_target", "h", 0), ("eff#_flag", "h", 0),
                   ("eff#_flag_target", "h", 0), ("eff#_rate", "h", 0), ("eff#_turn", "h", 0),
                   ("eff#_value", "i", 0)])
         + [("eff_id", "h", 0), ("one_draw", "b", 0)]
         + rep(2, [("eff#_sub_id", "h", -1), ("eff#_once", "b", 0), ("eff#_delay", "h", 0),
                   ("eff#_miss", "b", 0)])
         + [("icon", "h", 0), ("icon_count", "h", 0), ("icon_kind", "h", 0), ("text", "s", "")],
    503: [("exp", "i", 0)],
    507: [("album", "h", -1), ("kind", "h", 0), ("name", "s", ""), ("buy", "i", 0), ("sell", "i", 0),
          ("limit", "h", 99), ("eff_type", "h", -1), ("eff_v1", "h", 0), ("eff_v2", "h", 0),
          ("text", "s", ""), ("icon", "h", 0)],
    501: [("name", "s", ""), ("element", "h", 5), ("level", "h", 1), ("crit_rate", "h", 5),
          ("crit_dmg", "h", 150), ("split", "h", 0), ("avoid", "h", 5), ("stamina", "h", 10),
          ("sp", "h", 10), ("grow_hp", "h", 1), ("grow_atk", "h", 1), ("grow_grd", "h", 1),
          ("grow_spd", "h", 1), ("int_guard", "h", 25), ("int_recov", "h", 25), ("int_buf", "h", 25),
          ("int_jam", "h", 25), ("weapon", "h", -1), ("armor", "h", -1), ("ring", "h", -1),
          ("skill0", "h", -1), ("skill1", "h", -1), ("slot1", "h", 1), ("slot2", "h", 10),
          ("normal_attack", "h", 0)],
    512: [("sort", "h", 0), ("name", "s", ""), ("text", "s", ""), ("release1", "h", 0),
          ("release2", "h", 0), ("clear_kind", "h", 0), ("clear1", "i", 0), ("clear2", "i", 0),
          ("reward_flag", "h", 0), ("accept_flag", "h", 0)]
         + rep(3, [("reward#_kind", "h", 0), ("reward#_value", "i", 0)]),
    513: [("id", "h", 0), ("rate", "h", 0), ("flag", "h", 0), ("skip_flag", "h", 0)]
         + rep(5, [("enemy#", "h", -1), ("enemy#_rate", "h", 100), ("enemy#_alive", "b", 1)])
         + [("back", "h", 0), ("bgm", "h", 1), ("se", "h", -1), ("esc", "h", 0), ("menu_bg", "h", 0),
            ("rate_kind", "h", 0)],
    514: [("prefab", "s", ""), ("action", "h", 0), ("speed", "f", 1), ("loop", "b", 0),
          ("field_scale", "f", 100), ("battle_scale", "f", 1), ("layer_entry", "b", 0),
          ("layer_kind", "h", 0), ("layer_priority", "h", 0), ("fixed_z", "f", 0)],
    509: [("name", "s", ""), ("element", "h", 5), ("hp", "i", 1), ("atk", "i", 0), ("grd", "i", 0),
          ("spd", "i", 0), ("split", "h", 0), ("avoid", "h", 0), ("crit", "h", 0), ("crit_dmg", "h", 150)]
         + rep(2, [("drop#", "h", -1), ("drop#_rate", "h", 0), ("drop#_min", "h", 1), ("drop#_max", "h", 1)])
         + [("exp", "i", 0), ("gold", "i", 0)]
         + [("resist%d" % r, "h", 0) for r in range(19)]
         + [("normal_skill", "h", 0), ("normal_motion", "h", -1)]
         + rep(4, [("skill#", "h", -1), ("skill#_flag", "h", 0), ("skill#_value", "h", 0),
                   ("skill#_motion", "h", -1)])
         + [("passive%d" % p, "h", -1) for p in range(5)]
         + [("effect", "s", ""), ("ycor", "i", 0), ("scale", "h", 100), ("int_guard", "h", 0),
            ("int_recov", "h", 0), ("int_support", "h", 0), ("int_jam", "h", 0), ("tribe0", "h", 3),
            ("tribe1", "h", -1), ("boss", "b", 0), ("quest", "b", 0)],
    516: [("name", "s", ""), ("res", "s", ""), ("bgm", "h", -1), ("bgm_flag1", "h", 0), ("bgm1", "h", -1),
          ("bgm_flag2", "h", 0), ("bgm2", "h", -1), ("menu_bg", "h", -1), ("effs", "L", "")],
    515: [("flag", "h", 0), ("text", "s", "")],
    520: [("name", "s", ""), ("ac", "h", 0), ("tracking", "b", 0), ("loop", "b", 1), ("restart", "b", 0),
          ("random", "b", 0), ("time_min", "h", 0), ("time_max", "h", 0), ("pos_kind", "h", 0),
          ("x", "h", 0), ("y", "h", 0), ("sx", "h", 100), ("sy", "h", 100), ("layer_entry", "b", 0),
          ("layer_kind", "h", 0), ("layer_level", "h", 0), ("layer_z", "h", 0)],
    508: [("text", "s", ""), ("items", "L", "")],
    517: [("map", "h", 0), ("x", "h", 0), ("y", "h", 0), ("anim", "s", ""), ("close_id", "h", 0),
          ("open_id", "h", 1), ("open_speed", "h", 100), ("close_speed", "h", 100)]
         + rep(2, [("item#_kind", "h", 4), ("item#_id", "h", -1), ("item#_count", "i", 0)])
         + [("icon_kind", "h", 0)],
    521: [("sort", "h", 0), ("text", "s", ""), ("flag", "h", 0), ("map", "h", 0), ("locale", "h", 0),
          ("icon", "h", 0)],
    522: [("map", "h", 0), ("img", "h", 0), ("flag", "h", 0), ("x", "h", 0), ("y", "h", 0),
          ("name", "s", ""), ("tx", "h", 0), ("ty", "h", 0)],
}
EQUIP = ([("album", "h", -1), ("name", "s", ""), ("value", "h", 0), ("kind", "h", 0), ("buy", "i", 0),
          ("sell", "i", 0)]
         + [("str_plus%d" % n, "i", 0) for n in range(1, 6)]
         + [("str_gold%d" % n, "i", 0) for n in range(1, 6)]
         + [("str_eff_kind", "h", 0), ("str_eff_type", "h", 0)]
         + [("str_eff%d" % n, "h", 0) for n in range(1, 6)]
         + [("eff", "h", 0), ("eff_v1", "h", 0), ("eff_v2", "h", 0)]
         + [("user%d" % n, "b", 0) for n in range(10)]
         + [("text", "s", ""), ("icon", "h", 0)])
LEARN = [("quest", "h", -1), ("id", "h", 0), ("level", "h", 1), ("lost_level", "h", 0), ("flag", "h", -1),
         ("lost_flag", "h", -1), ("kind", "h", 0), ("prev", "h", -1)]
for op in (504, 505, 506):
    SCHEMA[op] = EQUIP
SCHEMA[518] = SCHEMA[519] = LEARN

# How a table's length is counted: "index" = highest id - base + 1, "packed" = record count.
BASE = {504: 0, 505: 100, 506: 200, 507: 300, 503: 1}
PACKED = {513, 516, 515, 508, 518, 519, 522}
GROW = 502
GROW_TYPES, GROW_LEVELS = 9, 6


class Strings:
    def __init__(self):
        self.items = []
        self.index = {}

    def ref(self, text):
        parts = text.split("|")
        if len(parts) == 1:
            parts = parts * len(LANGS)
        if len(parts) != len(LANGS):
            raise ValueError("a string needs 1 or %d texts: %r" % (len(LANGS), text))
        key = tuple(parts)
        if key not in self.index:
            self.items.append(key)
            self.index[key] = len(self.items)  # 1-based
        return self.index[key]

    def table(self, lang):
        n = LANGS.index(lang)
        out = bytearray(11)  # header bytes; the reader skips them
        out += struct.pack(">i", len(self.items))
        for key in self.items:
            data = key[n].encode("utf-8") + b"\0"
            out += struct.pack(">H", len(data)) + data
        return bytes(out)


def pack(t, value, strings):
    if t == "h":
        return struct.pack(">h", int(value))
    if t == "i":
        return struct.pack(">i", int(value))
    if t == "b":
        return bytes([1 if int(value) else 0])
    if t == "f":
        return struct.pack(">h", int(round(float(value) * 100)))
    if t == "s":
        return struct.pack(">H", strings.ref(str(value)))
    if t == "L":
        out = b""
        for pair in filter(None, str(value).split(",")):
            a, b = pair.split(":")
            out += struct.pack(">hh", int(a), int(b))
        return out + struct.pack(">h", END)
    raise ValueError(t)


def parse(path):
    eventers = []
    for raw in open(path, encoding="utf-8"):
        line = raw.strip()
        if not line or line.startswith("#"):
            continue
        tokens = shlex.split(line)
        if tokens[0].startswith("@"):
            head = {"name": tokens[0][1:], "op": int(tokens[1]), "rows": []}
            for tok in tokens[2:]:
                k, v = tok.split("=", 1)
                head[k] = int(v)
            eventers.append(head)
            continue
        ids = [None]
        if "=" not in tokens[0]:
            first, _, last = tokens.pop(0).partition("-")
            ids = range(int(first), int(last or first) + 1)
        for n in ids:
            row = {} if n is None else {"_id": n}
            for tok in tokens:
                k, v = tok.split("=", 1)
                row[k] = v
            eventers[-1]["rows"].append(row)
    return eventers


def table_bytes(ev, strings):
    op, rows = ev["op"], ev["rows"]
    if op == GROW:
        grid = [[[0] * 4 for _ in range(GROW_LEVELS)] for _ in range(GROW_TYPES)]
        for row in rows:
            for k, kind in enumerate(("hp", "atk", "grd", "spd")):
                for band, v in enumerate(row.get(kind, "0,0,0,0,0,0").split(",")):
                    grid[row["_id"] - 1][band][k] = int(v)
        out = struct.pack(">h", ev.get("length", GROW_TYPES))
        for t in grid:
            for band in t:
                out += struct.pack(">4h", *band)
        return out + struct.pack(">h", END)
    schema = SCHEMA[op]
    if op == 503:  # "1 exp=15,40,..." gives levels 1, 2, ... in turn
        rows = [{"_id": r["_id"] + n, "exp": v} for r in rows for n, v in enumerate(r["exp"].split(","))]
    if op in PACKED:
        length = len(rows)
    else:
        length = max(r["_id"] for r in rows) - BASE.get(op, 0) + 1
    out = struct.pack(">h", ev.get("length", length))
    for row in rows:
        unknown = set(row) - {"_id"} - {f[0] for f in schema}
        if unknown:
            raise ValueError("%s: unknown fields %s" % (ev["name"], sorted(unknown)))
        if "_id" in row:
            out += struct.pack(">h", row["_id"])
        for name, t, default in schema:
            out += pack(t, row.get(name, default), strings)
    if op != 522:  # map icons: exactly length records, no end id
        out += struct.pack(">h", END)
    return out


def main():
    eventers = parse(os.path.join(HERE, "ev_data.txt"))
    strings = Strings()
    bodies = []
    for ev in eventers:
        commands = struct.pack(">h", ev["op"]) + table_bytes(ev, strings) + struct.pack(">h", FINISH)
        bodies.append(struct.pack(">hh", 1, 0) + commands)  # one block, at offset 0
    names = b"".join(ev["name"].encode("utf-8") + b"\n" for ev in eventers)
    table, offset = b"", 1 + 6 * len(eventers)
    for body in bodies:
        table += struct.pack(">iH", offset, len(body))
        offset += len(body)
    data = bytes([len(eventers)]) + names + table + b"".join(bodies)
    with open(os.path.join(BIN, "ev_data.bytes"), "wb") as f:
        f.write(data)
    for lang in LANGS:
        with open(os.path.join(BIN, "ev_str_ev_data_%s.bytes" % lang), "wb") as f:
            f.write(strings.table(lang))
    print("ev_data: %d eventers, %d bytes; %d strings" % (len(eventers), len(data), len(strings.items)))


if __name__ == "__main__":
    main()
