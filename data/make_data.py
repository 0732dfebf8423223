#!/usr/bin/env python3
"""Writes the game's data files (Application.dataPath) from the readable tables below.

Run from anywhere: python3 make_data.py  -> files land beside this script.
Base64 files hold UTF-8 text; no file ends with a newline (the readers split on '\n'
and an empty last line breaks int.Parse / base64 decoding).
"""
import base64, json, os, struct, zlib

HERE = os.path.dirname(os.path.abspath(__file__))


def b64(text):
    return base64.b64encode(text.encode("utf-8")).decode("ascii")


def write(name, text):
    with open(os.path.join(HERE, name), "w", encoding="utf-8", newline="") as f:
        f.write(text)


# ---- levels.ini: one base64 line per mission 0..30 --------------------------------------
# Level text: rows \n slots \n card,card,... \n wave lines "H=F=P=type-n[,type-n]"
# H 1 = huge wave (flag), F formation 0-7 (Global._mapFormation), P pause after the wave (s).
# Cards are cumulative: each level allows every card introduced so far plus its new ones.
# Mission 5 (played as "6") has the flag tutorial at wave 6, so it has 6 waves, the 6th huge.
# Mission 30 is on 3 rows: a 5-row map there would ask for field.unity3d (GB:35-58 has no
# suffix for level 31), so it avoids bosses, dreven and scaredowl (row 0/4 slips).
LEVELS = [
    # rows, slots, new cards, waves
    (1, 2, "managenerator lodgemunchkins",
     "0=0=15=woodsoldier-1 | 0=0=15=woodsoldier-2 | 0=0=10=woodsoldier-2"),
    (3, 3, "spellflashing",
     "0=0=15=woodsoldier-2 | 0=2=15=woodsoldier-2 | 1=0=10=woodsoldier-3"),
    (3, 4, "simplewall",
     "0=0=15=woodsoldier-2 | 0=3=15=woodsoldier-2,woodcapral-1 | 1=0=10=woodsoldier-2,woodcapral-2"),
    (5, 5, "towermunchkins",
     "0=0=15=woodsoldier-3 | 0=4=15=woodsoldier-2,woodcapral-1 | 1=0=10=woodsoldier-2,woodcapral-1,wooddrummer-1"),
    (5, 5, "spike",
     "0=0=15=woodsoldier-2,woodcapral-1 | 0=5=15=woodcapral-2 | 1=0=10=woodsoldier-2,wooddrummer-1,woodcapral-1"),
    (5, 5, "spellfreezing",
     "0=0=12=woodsoldier-2 | 0=2=12=woodcapral-1 | 0=3=12=woodsoldier-2 | 0=5=12=wooddrummer-1,woodsoldier-1"
     " | 0=0=12=woodcapral-2 | 1=0=10=woodsoldier-2,woodcapral-1,wooddrummer-1"),
    (5, 6, "mine",
     "0=0=15=woodsoldier-3 | 0=2=15=sabertoothedtiger-1,woodsoldier-1 | 1=0=10=woodcapral-2,sabertoothedtiger-1"),
    (5, 6, "icetowermunchkins",
     "0=0=15=mushroom-3 | 0=3=15=woodsoldier-2,mushroom-2 | 1=7=10=woodcapral-2,sabertoothedtiger-1,mushroom-2"),
    (5, 6, "scaredowl",
     "0=0=15=woodsoldier-2,froggnome-1 | 0=4=15=froggnome-2 | 1=0=10=woodcapral-2,froggnome-1,wooddrummer-1"),
    (5, 6, "spellfireball",
     "0=7=15=sabertoothedtiger-2 | 0=1=15=mushroom-2,froggnome-1 | 1=0=10=woodcapral-2,wooddrummer-1,sabertoothedtiger-1"),
    (5, 6, "paling",
     "0=0=15=woodsoldier-3 | 0=5=15=woodgeneral-1,woodcapral-1 | 1=0=10=woodgeneral-1,woodsoldier-2,wooddrummer-1"),
    (5, 7, "balista",
     "0=0=15=ozmonkey-1,woodsoldier-2 | 0=3=15=ozmonkey-2 | 1=0=10=woodcapral-2,ozmonkey-1,sabertoothedtiger-1"),
    (5, 7, "spellpoisonouscloud",
     "0=7=15=froggnome-2,mushroom-1 | 0=6=15=woodgeneral-1,ozmonkey-1 | 1=0=10=woodcapral-2,sabertoothedtiger-1,wooddrummer-1"),
    (5, 7, "forpost",
     "0=0=15=dwarf-2 | 0=4=15=dwarf-1,woodsoldier-2 | 1=0=10=dwarf-2,woodcapral-1,froggnome-1"),
    (5, 7, "spellmadness",
     "0=0=15=mushroom-3 | 0=3=15=woodcapral-2 | 1=0=10=dreven-1,mushroom-2"),
    (5, 7, "flamethrower",
     "0=7=15=woodsoldier-2,dwarf-1 | 0=2=15=woodgeneral-1,froggnome-1 | 1=0=10=sabertoothedtiger-2,woodcapral-2"),
    (5, 8, "superwall",
     "0=0=15=froggnome-2 | 0=5=15=sabertoothedtiger-2 | 1=0=10=froggnome-1,sabertoothedtiger-1,woodgeneral-1"),
    (5, 8, "bomb",
     "0=0=15=woodsoldier-3 | 0=4=15=ozmonkey-1,dwarf-1 | 1=0=10=woodgeneral-1,woodcapral-2,wooddrummer-1"),
    (5, 8, "spellfirewall",
     "0=0=15=woodsoldier-3 | 0=3=15=froggnome-1,dwarf-1 | 1=0=10=jackpumpkinhead-1,woodcapral-2"),
    (5, 8, "poppylawn",
     "0=7=15=mushroom-2,woodcapral-1 | 0=6=15=sabertoothedtiger-1,ozmonkey-1 | 1=0=10=woodgeneral-1,froggnome-1,dwarf-1"),
    (5, 8, "startower",
     "0=0=15=woodsoldier-2,mushroom-2 | 0=1=15=woodcapral-2 | 1=0=10=dreven-1,woodgeneral-1,mushroom-1"),
    (5, 8, "kustarium",
     "0=0=15=woodcapral-3 | 0=4=15=ozmonkey-2 | 1=0=10=sabertoothedtiger-2,woodgeneral-1,wooddrummer-1"),
    (5, 8, "spellmagicalbarrier",
     "0=7=15=dwarf-2,froggnome-1 | 0=5=15=woodgeneral-1,woodcapral-1 | 1=0=10=sabertoothedtiger-1,ozmonkey-1,mushroom-2"),
    (5, 8, "catapult",
     "0=0=15=woodsoldier-3 | 0=3=15=froggnome-2 | 1=0=10=jackpumpkinhead-1,woodgeneral-1,woodcapral-1"),
    (5, 8, "spellcalltoarms",
     "0=0=15=woodcapral-2,wooddrummer-1 | 0=6=15=dwarf-1,ozmonkey-1 | 1=0=10=woodgeneral-2,sabertoothedtiger-1"),
    (5, 8, "multiarrow",
     "0=7=15=mushroom-3 | 0=2=15=froggnome-1,woodgeneral-1 | 1=0=10=dreven-1,woodcapral-2,ozmonkey-1"),
    (5, 8, "spellarmageddon",
     "0=0=15=woodsoldier-2,woodcapral-2 | 0=4=15=sabertoothedtiger-2,dwarf-1 | 1=0=10=woodgeneral-2,froggnome-1,wooddrummer-1"),
    (5, 8, "",
     "0=7=15=ozmonkey-2,froggnome-1 | 0=5=15=woodgeneral-1,dwarf-1 | 1=0=10=jackpumpkinhead-1,sabertoothedtiger-1,woodcapral-1"),
    (5, 8, "",
     "0=0=15=woodgeneral-1,woodcapral-2 | 0=3=15=dreven-1,mushroom-1 | 1=0=10=woodgeneral-2,sabertoothedtiger-1,ozmonkey-1"),
    (5, 8, "",
     "0=0=15=woodgeneral-1,woodcapral-2 | 0=7=15=sabertoothedtiger-2,ozmonkey-1 | 1=0=10=kinggnome-1,woodsoldier-2"),
    (3, 8, "",
     "0=0=15=woodgeneral-1,woodsoldier-2 | 0=3=15=froggnome-1,ozmonkey-1 | 1=0=10=sabertoothedtiger-1,dwarf-1,woodcapral-2"),
]


def level_texts():
    cards, out = [], []
    for i, (rows, slots, new, waves) in enumerate(LEVELS):
        cards += new.split()
        allowed = [c for c in cards if not (rows < 5 and c == "scaredowl")]
        lines = [str(rows), str(slots), ",".join(allowed)] + [w.strip() for w in waves.split("|")]
        out.append("\n".join(lines))
    return out


# ---- ctiming.ini: {counts}|{card}|{card}... -----------------------------------------------
# label: (Russian name, type as in Global._fullCardsMap, paid?)
CARDS = [
    ("managenerator", "Фонтан Маны", "towers", 0), ("lodgemunchkins", "Сторожка Жевунов", "towers", 0),
    ("towermunchkins", "Башня Жевунов", "towers", 0), ("icetowermunchkins", "Ледяная башня", "towers", 0),
    ("balista", "Самострел Мигунов", "towers", 0), ("catapult", "Катапульта Мигунов", "towers", 1),
    ("flamethrower", "Огнемет Мигунов", "towers", 0), ("forpost", "Изумрудный форпост", "towers", 0),
    ("multiarrow", "Многострел", "towers", 1), ("startower", "Звездная башня", "towers", 0),
    ("spellflashing", "Молния", "spells", 0), ("spellfreezing", "Заморозка", "spells", 0),
    ("spellpoisonouscloud", "Ядовитое облако", "spells", 0), ("spellmadness", "Безумие", "spells", 0),
    ("spellfireball", "Огненный шар", "spells", 0), ("spellfirewall", "Огненная стена", "spells", 0),
    ("spellarmageddon", "Армагеддон", "spells", 1), ("spellmagicalbarrier", "Волшебный барьер", "spells", 1),
    ("spellcalltoarms", "Призыв к оружию", "spells", 1), ("paling", "Частокол", "gains", 0),
    ("bomb", "Бомба", "traps", 0), ("mine", "Мина", "traps", 0), ("poppylawn", "Маковая лужайка", "traps", 1),
    ("scaredowl", "Ловушка страха", "traps", 0), ("spike", "Шипы", "traps", 0),
    ("simplewall", "Стена", "traps", 0), ("superwall", "Заслон", "traps", 0),
    ("kustarium", "Кустарий", "traps", 1),
]
CARD_COUNT = "999"


def js(obj):
    return json.dumps(obj, ensure_ascii=False, separators=(",", ":"))


def ctiming_text():
    parts = [js({label: CARD_COUNT for label, _, _, _ in CARDS})]
    for label, name, ctype, paid in CARDS:
        parts.append(js({"cardlabel": label, "avaible": "1", "pricecollect": "300" if paid else "0",
                         "pricereal": "1" if paid else "0", "descr": name, "type": ctype}))
    return "|".join(parts)


# ---- xtiming.ini: npc:param=value -----------------------------------------------------------
# walkspeed is world units per second; a tile is 4 units and a row ~48, so 0.8 crosses in ~60 s.
NPC_KEYS = "life damagemin damagemax speedattack distanceattack walkspeed walkanimspeed xcenteroffset".split()
NPCS = {
    "woodsoldier":       "100 8 12 2 3 0.8 0.5 0",
    "woodcapral":        "160 10 15 2 3 0.8 0.5 0",
    "wooddrummer":       "120 5 8 2.5 3 0.7 0.45 0",
    "woodgeneral":       "300 15 25 2 3 0.7 0.45 0",
    "sabertoothedtiger": "180 15 20 1.5 3 1.2 0.8 0",
    "froggnome":         "150 10 15 2 3 1 0.6 0",
    "ozmonkey":          "120 5 10 2 3 1.2 0.7 0",
    "dwarf":             "140 10 15 2 3 1 0.6 0",
    "mushroom":          "60 5 8 2 3 0.7 0.5 0",
    "dreven":            "600 20 30 3 3.5 0.5 0.35 0.5",
    "pumpkin":           "50 20 30 2 3 1 0.6 0",
    "jackpumpkinhead":   "800 10 20 3 4 0.8 0.5 0",
    "kinggnome":         "1500 30 50 3 4 0.6 0.4 0.5",
}
NPC_EXTRA = [
    "wooddrummer:damagepercentbonus=20",
    "dreven:mushroomrow_1=2", "dreven:mushroomrow_2=5",
    "jackpumpkinhead:numberattack=3", "jackpumpkinhead:pauseoutmin=5", "jackpumpkinhead:pauseoutmax=10",
    "kinggnome:mobsrandom=dwarf,mushroom,woodsoldier,woodcapral,dwarf",
    "kinggnome:pauseoutmin=5", "kinggnome:pauseoutmax=10", "kinggnome:tankdestroypercent=50",
]


def keyed_lines(table, keys):
    return [f"{n}:{k}={v}" for n, vals in table.items() for k, v in zip(keys, vals.split())]


# ---- ytiming.ini: build:param=value ---------------------------------------------------------
# manacost/cooldown go to the deck (GB:2088-2112); life/damage/speedattack onto the placed
# building (UC:600-617). managenerator: damage = mana per bubble, speedattack = seconds
# between bubbles; mine: speedattack = arming time; poppylawn/kustarium: damage = seconds.
BUILD_KEYS = "manacost cooldown life damagemin damagemax speedattack".split()
BUILDS = {
    "managenerator":     "25 10 100 25 26 10",
    "lodgemunchkins":    "50 10 150 20 30 2",
    "towermunchkins":    "100 10 200 20 30 2",
    "icetowermunchkins": "75 20 150 15 20 2",
    "balista":           "150 30 200 35 45 3",
    "catapult":          "200 60 250 80 120 8",
    "flamethrower":      "75 10 180 10 15 1",
    "forpost":           "75 10 250 20 25 2",
    "multiarrow":        "150 30 200 20 30 3",
    "startower":         "150 30 200 25 35 4",
    "paling":            "50 30 150 0 0 10",
    "bomb":              "75 75 50 300 400 3",
    "mine":              "25 45 50 150 200 4",
    "spike":             "25 30 200 10 15 1",
    "scaredowl":         "50 15 100 0 0 3",
    "poppylawn":         "75 30 100 6 7 3",
    "kustarium":         "75 30 200 5 6 2",
    "simplewall":        "25 30 400 0 0 10",
    "superwall":         "75 30 800 0 0 10",
}
BUILD_EXTRA = [
    "managenerator:startbattlemana=100", "managenerator:pausebeforestartwave=10",
    "managenerator:bubblehidetime=8",
    "icetowermunchkins:durationslowage=3", "icetowermunchkins:percentslowage=30",
    "scaredowl:charges=5", "poppylawn:charges=5", "kustarium:charges=3",
]

# ---- ztiming.ini: spell:param=value (every key of the spell card, GB:2113-2155) -----------
SPELL_KEYS = "manacost cooldown damagemin damagemax duration".split()
SPELLS = {
    "spellflashing":       "30 40 200 200 0",
    "spellfreezing":       "40 60 0 0 10",
    "spellmadness":        "40 50 0 0 0",
    "spellfireball":       "50 60 200 200 8",
    "spellpoisonouscloud": "90 90 20 20 8",
    "spellfirewall":       "100 70 200 200 0",
    "spellmagicalbarrier": "50 120 50 50 30",
    "spellcalltoarms":     "75 120 50 50 30",
    "spellarmageddon":     "100 120 200 200 0",
}
SPELL_EXTRA = ["spellpoisonouscloud:pausebetweendamage=2"]

# ---- rtiming.ini: cards that start the battle on cooldown ---------------------------------
COOLDOWN_AT_START = ["spellarmageddon", "catapult"]

# ---- lb.ini: briefing pages per level index 0..30 (30 = final briefing after mission 29) ---
P = "character_default"
BRIEFS = [
    "Король гномов послал деревянную армию на страну Оз!|Постройте фонтан маны и сторожку Жевунов.",
    "Врагов стало больше: теперь они идут по трём дорожкам.|Молния поможет в трудную минуту.",
    "Появились деревянные капралы.|Стена задержит их у башен.",
    "Бой идёт на пяти дорожках.|Башня Жевунов стреляет дважды подряд.",
    "Барабанщик придаёт врагам силы.|Шипы ранят всех, кто по ним пройдёт.",
    "Разведчики видят большую волну врагов.|Заморозка остановит всех на поле.",
    "Саблезубы прыгают через башни!|Мина остановит самых быстрых.",
    "Из леса идут живые грибы.|Ледяная башня замедляет врагов.",
    "Жабьи всадники перепрыгивают постройки.|Ловушка страха сгонит врага с дорожки.",
    "Враги идут вперемешку.|Огненный шар бьёт по площади.",
    "Деревянный генерал ведёт армию сам.|Частокол укрепит ваши башни.",
    "Летучие обезьяны воруют постройки!|Самострел бьёт и летающих врагов.",
    "Враг не знает отдыха.|Ядовитое облако отравит целую толпу.",
    "Гномы роют подкопы и бьют с тыла.|Изумрудный форпост стреляет в обе стороны.",
    "Древень ведёт за собой грибы.|Безумие обратит врага против своих.",
    "Огнемёт Мигунов готов к бою.|Держите все дорожки!",
    "Прыгуны и саблезубы снова здесь.|Через Заслон не перепрыгнет никто.",
    "Бомба уничтожит почти любого врага рядом.|Берегите изумруды!",
    "Тыквоголовый Джек забрасывает башни тыквами!|Огненная стена сожжёт целую дорожку.",
    "Маковая лужайка усыпит врагов.|Используйте её с умом.",
    "Древень вернулся.|Звёздная башня стреляет сразу в пяти направлениях.",
    "Кустарий проглотит любого, кто подойдёт.|Обезьяны уже близко.",
    "Волшебный барьер укрепит ваши строения.|Враг силён как никогда.",
    "Джек снова в бою.|Катапульта бьёт в любую часть поля.",
    "Призыв к оружию усилит все башни.|Генералы ведут армию.",
    "Многострел бьёт сразу по трём дорожкам.|Древень идёт с грибами.",
    "Армагеддон обрушит огонь на всех врагов!|Копите ману.",
    "Джек и обезьяны идут вместе.|Не дайте украсть изумруды.",
    "Последние силы деревянной армии.|Король гномов уже рядом.",
    "Король гномов на своём Бурильщике!|Это решающая битва.",
    "Король гномов повержен!|Страна Оз спасена. Спасибо, герой!",
]


def brief_texts():
    return ["\n".join(f"{P}={page}" for page in b.split("|")) for b in BRIEFS]


# ---- gtiming.ini: group,x,y,ismission (one mission point per group 0..30) ------------------
# Screen coordinates of a 1920x1080 map, snaking up from the bottom left; stored y = 1080-y.
def map_points():
    pts = []
    for i in range(31):
        lane, j = divmod(i, 8)
        x = 180 + j * 223 if lane % 2 == 0 else 180 + (7 - j) * 223
        y = 930 - lane * 260
        pts.append(f"{i},{x},{1080 - y},1")
    return pts


# ---- splash.png: a 1x1 black PNG ------------------------------------------------------------
def png_1x1():
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    ihdr = struct.pack(">IIBBBBB", 1, 1, 8, 2, 0, 0, 0)
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", ihdr)
            + chunk(b"IDAT", zlib.compress(b"\x00\x00\x00\x00")) + chunk(b"IEND", b""))


def main():
    write("levels.ini", "\n".join(b64(t) for t in level_texts()))
    write("lb.ini", "\n".join(b64(t) for t in brief_texts()))
    write("ctiming.ini", b64(ctiming_text()))
    write("xtiming.ini", b64("\n".join(keyed_lines(NPCS, NPC_KEYS) + NPC_EXTRA)))
    write("ytiming.ini", b64("\n".join(keyed_lines(BUILDS, BUILD_KEYS) + BUILD_EXTRA)))
    write("ztiming.ini", b64("\n".join(keyed_lines(SPELLS, SPELL_KEYS) + SPELL_EXTRA)))
    write("rtiming.ini", b64("\n".join(COOLDOWN_AT_START)))
    write("gtiming.ini", b64("\n".join(map_points())))
    write("splashimages.cfg", "splash.png")
    with open(os.path.join(HERE, "splash.png"), "wb") as f:
        f.write(png_1x1())


if __name__ == "__main__":
    main()
