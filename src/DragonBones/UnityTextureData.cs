/*
 * Unity-side TextureData subclass adding only a parameterless constructor.
 */
namespace DragonBones
{
    public class UnityTextureData : TextureData
    {
        public UnityTextureData()
        {

        }

    }
}
