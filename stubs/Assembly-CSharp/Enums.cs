// Plain stand-in of the game client: the enums src/ names, with the members it names.

public enum GAME_TAG
{
    TURN = 20,
    HERO_ENTITY = 27,
    ZONE = 49,
}

public enum TAG_PLAYSTATE
{
    INVALID = 0,
    PLAYING = 1,
    WON = 4,
    LOST = 5,
    TIED = 6,
}

public enum TAG_PREMIUM
{
    NORMAL = 0,
    GOLDEN = 1,
}

public enum TAG_CLASS
{
    INVALID = 0,
    DRUID = 2,
    HUNTER = 3,
    MAGE = 4,
    PALADIN = 5,
    PRIEST = 6,
    ROGUE = 7,
    SHAMAN = 8,
    WARLOCK = 9,
    WARRIOR = 10,
}

public enum ActorStateType
{
    NONE = 0,
    HIGHLIGHT_MOUSE_OFF = 1,
    HIGHLIGHT_SELECTED = 2,
}

public enum DraftSlotType
{
    DRAFT_SLOT_NONE = 0,
    DRAFT_SLOT_CARD = 1,
    DRAFT_SLOT_HERO = 2,
}
