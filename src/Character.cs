using UnityEngine;

/// <summary>
/// Sits on each character prefab. The display name is the object's name; index and unlocked are
/// filled in by Characters.
/// </summary>
public class Character : MonoBehaviour
{
    public string ID;
    public CharacterCategory category;
    public int index;
    public bool unlocked;

    public static Color CategoryColor(CharacterCategory category)
    {
        switch (category)
        {
            case CharacterCategory.RARE:
                return new Color(0.2f, 0.6f, 1f);
            case CharacterCategory.UNIQUE:
                return new Color(0.7f, 0.3f, 0.9f);
            case CharacterCategory.UNICORN:
                return new Color(1f, 0.8f, 0.1f);
            default:
                return new Color(1f, 1f, 1f);
        }
    }
}
