/*
 * Holds character prefabs assigned on a scene object and exposes them statically. Awake stores the
 * instance, so the static members only work once that object has woken. The array is sorted by
 * category and then by prefab order, and unlock flags are refreshed from Settings on every read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Characters : MonoBehaviour
{
    public const string DefaultCharacter = "CHARACTER_HIPPO";
    
    public UnityEngine.GameObject[] hippos;

    static Character[] characters_ = null;

    private static Characters instance = null;

    void Awake()
    {
        instance = this;
    }

    public static Character[] characters
    {
        get
        {
            if (characters_ == null)
            {
                characters_ = new Character[instance.hippos.Length];
                for (int i = 0; i < instance.hippos.Length; ++i)
                {
                    characters_[i] = instance.hippos[i].GetComponent<Character>();
                    characters_[i].index = i;
                }
                // The property call returns the filled cache, so it is sorted in place.
                SortedByCategory(characters);
            }

            for (int i = 0; i < characters_.Length; ++i)
            {
                // Reading settings on every access keeps the unlocked flags current.
                characters_[i].unlocked = Settings.IsCharacterUnlocked(characters_[i].ID);
            }
            
            return characters_;
        }
    }

    public static List<Character> CharactersBycategory(CharacterCategory cat)
    {
        List<Character> targetCharacters = new List<Character>();
        foreach (var c in characters)
        {
            if (c.category == cat)
                targetCharacters.Add(c);
        }

        return targetCharacters;
    }

    public static GameObject CharacterPrefabByID(string id)
    {
        GameObject charaObj = Array.Find(instance.hippos, g => string.Compare(id, g.GetComponent<Character>().ID) == 0);
        // An unmatched ID returns the default character's prefab.
        return charaObj != null ? charaObj : CharacterPrefabByID(DefaultCharacter);
    }

    public static void SortedByCategory(Character[] chs)
    {
        Array.Sort(chs, (c1, c2) =>
        {
            var compare = (int)c1.category - (int)c2.category;
            // Equal categories fall back to the original array index, which keeps the order
            // stable.
            return compare != 0 ? compare : c1.index - c2.index;
        });
    }
}
