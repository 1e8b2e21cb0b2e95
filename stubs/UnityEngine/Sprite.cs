// Stand-in for the Unity engine's render assets Sprite, Texture, Material and SpriteRenderer (no rendering): plain holders.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}
