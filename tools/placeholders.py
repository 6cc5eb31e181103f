#!/usr/bin/env python3
"""Writes the game's placeholder assets into Resources/ from Resources/placeholders.txt.

Each line of the list is: BUNDLE KIND NAME [ARGS], where NAME may hold {a,b} and {0..9} ranges. The art is blank and the sounds are silent; each
asset only has the form and size the game reads:
  texture NAME WxH              a blank PNG
  image   NAME WxH              an image record over the blank texture "texture.blank" (Common)
  font    NAME POINTS           a font of the printable ASCII glyphs, its sheet "texture.<suffix>"
  sound   NAME SECONDS          a silent WAV
  slam    NAME WxH FRAMES [image=NAME ...] [sound=NAME ...]
                                an animation showing its images and playing its sounds on frame 1
  text    NAME TEXT...          a text asset
"""
import base64, os, re, shutil, struct, sys, zlib

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "Resources")

def png(w, h):
    raw = b"".join(b"\0" + b"\xff\xff\xff\x00" * w for _ in range(h))
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 6, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b""))

def wav(seconds, rate=8000):
    data = b"\x80" * max(1, int(seconds * rate))
    fmt = struct.pack("<HHIIHH", 1, 1, rate, rate, 1, 8)
    return (b"RIFF" + struct.pack("<I", 4 + 8 + len(fmt) + 8 + len(data)) + b"WAVE"
            + b"fmt " + struct.pack("<I", len(fmt)) + fmt + b"data" + struct.pack("<I", len(data)) + data)

def size(text):
    w, h = text.split("x")
    return int(w), int(h)

def image(w, h):
    return base64.b64encode(b"texture.blank\0" + struct.pack(">6f", 0, 1, 0, 1, w, h)).decode()

def font(points):
    height, advance = points // 2, points // 4
    out = struct.pack("<6i", points, height * 3 // 4, height // 4, 0, advance, 95)
    for c in range(32, 127):
        out += struct.pack("<i4f5i", c, 0, 1, 0, 1, advance, height, advance, 0, 0)
    return base64.b64encode(out).decode()

def utf(text):
    data = text.encode()
    return struct.pack(">H", len(data)) + data

def slam(w, h, frames, images, sounds):
    out = struct.pack("<i", 0x6D616C73) + struct.pack(">HHBHH", w, h, 20, max(1, len(images)), frames)
    out += struct.pack(">H", len(images)) + b"".join(utf(i + ".png") for i in images)
    out += struct.pack(">H", len(sounds)) + b"".join(utf(s + ".wav") for s in sounds)
    code = b""
    for layer in range(len(images)):
        code += struct.pack(">BBH", 1, layer, layer) + struct.pack(">BBB", 2, layer, 0)
    for index in range(len(sounds)):
        code += struct.pack(">BH", 4, index) + struct.pack(">f", 1)
    code += b"\0" * frames
    count = 2 * len(images) + len(sounds) + frames
    return base64.b64encode(out + struct.pack(">I", count) + code).decode()

def expand(name):
    m = re.search(r"\{([^{}]*)\}", name)
    if not m:
        return [name]
    if ".." in m.group(1):
        low, high = m.group(1).split("..")
        options = [str(i) for i in range(int(low), int(high) + 1)]
    else:
        options = m.group(1).split(",")
    return [n for o in options for n in expand(name[:m.start()] + o + name[m.end():])]

def write(bundle, name, ext, data):
    folder = os.path.join(ROOT, bundle)
    os.makedirs(folder, exist_ok=True)
    with open(os.path.join(folder, name + ext), "wb" if isinstance(data, bytes) else "w") as f:
        f.write(data)

def main():
    # The bundles are written anew; DB/ holds the game's data and stays.
    for entry in os.listdir(ROOT):
        if entry != "DB" and os.path.isdir(os.path.join(ROOT, entry)):
            shutil.rmtree(os.path.join(ROOT, entry))
    with open(os.path.join(ROOT, "placeholders.txt")) as f:
        for line in f:
            words = line.split()
            if not words or words[0].startswith("#"):
                continue
            for name in expand(words[2]):
                make(words[0], words[1], name, words[3:], line)

def make(bundle, kind, name, args, line):
    if kind == "texture":
        write(bundle, name, ".png", png(*size(args[0])))
    elif kind == "image":
        write(bundle, name, ".txt", image(*size(args[0])))
    elif kind == "font":
        write(bundle, name, ".txt", font(int(args[0])))
        write(bundle, "texture" + name[name.index("."):], ".png", png(1, 1))
    elif kind == "sound":
        write(bundle, name, ".wav", wav(float(args[0])))
    elif kind == "slam":
        parts = [a.split("=", 1) for a in args[2:]]
        write(bundle, name, ".txt", slam(*size(args[0]), int(args[1]),
              [v for k, v in parts if k == "image"], [v for k, v in parts if k == "sound"]))
    elif kind == "text":
        write(bundle, name, ".txt", " ".join(args) + "\n")
    else:
        sys.exit("unknown kind: " + line)

main()
