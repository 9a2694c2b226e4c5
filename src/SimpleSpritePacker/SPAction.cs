/*
 * Records one sprite add or remove, holding the source asset and its sprite info.
 */
using UnityEngine;

namespace SimpleSpritePacker
{
    /*
     * 텍스쳐 추가/삭제 결과 인터페이스. 
     */
    [System.Serializable]
    public class SPAction
    {
        public ActionType actionType = ActionType.Sprite_Add;
        /// <summary>
        /// This is UnityEngine.Object, through the using directive above.
        /// </summary>
        public Object resource;
        public SPSpriteInfo spriteInfo;

        public enum ActionType
        {
            Sprite_Add,
            Sprite_Remove,
        }
    }


} // namespace SimpleSpritePacker
