/// <summary>
/// Byte-sized radio kinds valued 1 to 14, with 6 skipped; 0 names none.
/// </summary>
public enum RADIOTYPE : byte
{
    MERCENARY = 1,
    TRAIN_TEACH = 2,
    TRAIN_FINISHED = 3,
    TRAIN_STATUS = 4,
    HIRAL_SHOW = 5,
    MAP_OCCUPY = 7,
    CUSTOMEIZE = 8,
    QUEST_GET = 9,
    JIT_GET = 10,
    POSPHORUS = 11,
    MAP_ZOMBIE = 12,
    MAP_RESOURCE = 13,
    MAP_SUPPLY = 14,
}
