namespace Brivabex.Protocol.Battle.Physics {
/// <summary>
/// Layer ids run 0 to 26 with no gaps. If a layer is used as a bit shift in an int mask, ids must
/// stay below 32, which leaves room for five more.
/// </summary>
public enum CollisionLayer
{
    Cat = 0,
    CatObstacle = 1,
    Mouse = 2,
    SafetyArea = 3,
    Floor = 4,
    BoundaryBlocker = 5,
    StaticBlocker = 6,
    Wall = 7,
    Ice = 8,
    SpeedChangeableArea = 9,
    Blocker = 10,
    NonBlocker = 11,
    ClimbBlocker = 12,
    Door = 13,
    OneWayPassage = 14,
    CheeseStorageSpot = 15,
    Vehicle = 16,
    CharacterSpawner = 17,
    ElectricityDevice = 18,
    Trampoline = 19,
    HintTrigger = 20,
    Trigger = 21,
    Item = 22,
    Cheese = 23,
    QigongBomb = 24,
    EnergyPotion = 25,
    Treasure = 26,
    // Other names the bot code uses for the layers above. The character mask holds only Cat and
    // Mouse: a mouse bot shuts a door on a cat it finds behind it, unless another mouse is there.
    TerrainObstacle = Cat,
    Character = Mouse,
    WallSide = Wall,
}
}
