# Writes minimap_icons.png: the minimap's icon sheet in its plainest form, a blank 128 x 64 sheet of 32-pixel cells
# (4 columns, 2 rows: MapScene.Minimap_OtherIconUpdate picks a cell by the icon kind).
# Run from src/Resources/Views/Map: python3 source/make_minimap_icons.py minimap_icons.png
import struct, sys, zlib
W, H = 128, 64
def chunk(kind, data):
    return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data) & 0xffffffff)
rows = b"".join(b"\x00" + b"\x00\x00\x00\x00" * W for _ in range(H))   # RGBA, fully transparent
png = b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", W, H, 8, 6, 0, 0, 0)) + chunk(b"IDAT", zlib.compress(rows, 9)) + chunk(b"IEND", b"")
with open(sys.argv[1], "wb") as f:
    f.write(png)
