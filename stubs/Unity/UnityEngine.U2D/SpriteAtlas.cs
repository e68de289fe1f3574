// Stand-in for UnityEngine.U2D.SpriteAtlas: its sprites are blank placeholders named after them.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name) => new Sprite { name = name };
    }
}
