// Stand-in for Simple Sprite Packer's SPSpriteInfo (not on this machine): src/SimpleSpritePacker/SPAction.cs
// only holds one as a field.
namespace SimpleSpritePacker
{
    [System.Serializable]
    public class SPSpriteInfo
    {
    }
}
