// Stand-in for the DragonBones runtime: the library classes that src/DragonBones/ names. Nothing in the game calls them.
namespace DragonBones
{
    public class Armature { }
    public class Animation { }
    public class EventObject { }
    public class WorldClock { }
    public abstract class TextureData { }
}
