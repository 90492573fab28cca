#!/usr/bin/env python3
"""Writes Resources/Data/data.bytes from Resources/Data/tables/<table>.tsv.

Each table is one block: tag, byte length of the rows, row count (big-endian ints), then the rows,
each cell written in its column's type (header cells are name:type): int, float, string (2-byte
length then UTF-8), int[] and float[] (int count then items, cells "1,2,3"), prop (int count then
id and count strings, cells "id:count,id:count"). The tags are GameDataManager.loadAll's.
"""
import os, struct

TAGS = {
    "t_adorn": 1086628090, "t_ad": 1902935773, "t_motion": 2122126387, "t_eft": 298191637,
    "t_prop": 1899972006, "t_slotIcon": 2055453880, "t_slotGroup": 1828203611,
    "t_slotReward": 2005938690, "t_anything": 1963277387, "t_envColor": 1299384343,
    "t_language": 670122293, "t_skin": 1308269664, "t_weapon": 202027745, "t_skill": 1987753268,
    "t_monster": 1122672959, "t_level": 791787592, "t_zone": 1133221491,
}
ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "Resources", "Data")


def utf(s):
    b = s.encode("utf-8")
    return struct.pack(">H", len(b)) + b


def items(cell):
    return [x for x in cell.split(",") if x.strip()]


def cell_bytes(kind, cell):
    if kind == "int":
        return struct.pack(">i", int(cell or 0))
    if kind == "float":
        return struct.pack(">f", float(cell or 0))
    if kind == "string":
        return utf(cell)
    if kind in ("int[]", "float[]"):
        fmt, conv = (">i", int) if kind == "int[]" else (">f", float)
        xs = items(cell)
        return struct.pack(">i", len(xs)) + b"".join(struct.pack(fmt, conv(x)) for x in xs)
    if kind == "prop":
        pairs = [x.split(":") for x in items(cell)]
        return struct.pack(">i", len(pairs)) + b"".join(utf(i.strip()) + utf(c.strip()) for i, c in pairs)
    raise ValueError("unknown type " + kind)


def block(name):
    with open(os.path.join(ROOT, "tables", name + ".tsv"), encoding="utf-8") as f:
        lines = [l.rstrip("\r\n") for l in f if l.strip()]
    kinds = [h.split(":")[1] for h in lines[0].split("\t")]
    rows = b""
    for line in lines[1:]:
        cells = line.split("\t")
        cells += [""] * (len(kinds) - len(cells))
        rows += b"".join(cell_bytes(k, c) for k, c in zip(kinds, cells))
    return struct.pack(">iii", TAGS[name], len(rows), len(lines) - 1) + rows


if __name__ == "__main__":
    with open(os.path.join(ROOT, "data.bytes"), "wb") as f:
        f.write(b"".join(block(name) for name in TAGS))
