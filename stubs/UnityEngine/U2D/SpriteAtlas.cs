// Stand-in for Unity's UnityEngine.U2D.SpriteAtlas: GetSprite gives a blank placeholder sprite of that name.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            return Sprite.Placeholder(name);
        }
    }
}
