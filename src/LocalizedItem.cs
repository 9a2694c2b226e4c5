/*
 * Pairs a language with a sprite, serializable so Unity can save and edit it.
 */
using UnityEngine;

[System.Serializable]
public class LocalizedItem
{
    public SystemLanguage language;
    public Sprite sprite;

}
