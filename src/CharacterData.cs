/*
 * Loads a list of character prefabs from a resource asset named "CharacterData" and keeps them as
 * a static array of Character components. The array is sorted by category and then by prefab
 * order, and its unlocked flags are read from Settings on every access.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CharacterData : ScriptableObject
{
    public static CharacterData Instance
    {
        get
        {
            if (data == null)
            {
                data = Resources.Load<CharacterData>("CharacterData");
            }
            return data;
        }
    }

    private static CharacterData data;
    public const string DefaultCharacter = "CHARACTER_HIPPO";
    static Character[] characters_ = null;

    public UnityEngine.GameObject[] prefabs;

    public static Character[] characters
    {
        get
        {
            if (characters_ == null)
            {
                characters_ = new Character[Instance.prefabs.Length];
                for (int i = 0; i < Instance.prefabs.Length; i++)
                {
                    characters_[i] = Instance.prefabs[i].GetComponent<Character>();
                    characters_[i].index = i;
                }
                // The recursive property call returns the now-filled cache, so the sort works in
                // place on it.
                SortedByCategory(characters);
            }

            for (int i = 0; i < characters_.Length; ++i)
            {
                // This runs on every access, so unlock changes show without rebuilding the cache.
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
        GameObject charaObj = Array.Find(Instance.prefabs, g => string.Compare(id, g.GetComponent<Character>().ID) == 0);
        // An unknown ID falls back to the default character's prefab.
        return charaObj != null ? charaObj : CharacterPrefabByID(DefaultCharacter);
    }

    public static void SortedByCategory(Character[] chs)
    {
        Array.Sort(chs, (c1, c2) =>
        {
            var compare = (int)c1.category - (int)c2.category;
            // Ties in category keep prefab order. For example, categories 1 and 0 at indices 0 and
            // 1 sort as index 1 first.
            return compare != 0 ? compare : c1.index - c2.index;
        });
    }
}
