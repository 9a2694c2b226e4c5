using UnityEngine;

/// <summary>
/// Shows a model of every character in a row, the selected one in the middle, locked ones greyed.
/// A horizontal swipe moves the selection. The game is paused (timeScale 0) while the menu is
/// open, so the row slides in unscaled time.
/// </summary>
public class CharacterSelector : MonoBehaviour
{
    const string GrayFactorName = "_GrayFactor";

    public float spacing = 2f;
    // Least horizontal drag, in pixels, that counts as a swipe.
    public float minSwipeDistance = 50f;
    public float slideSpeed = 10f;

    Character[] models;
    int selected;
    float shown;
    bool pressed;
    Vector3 pressPosition;

    public Character ActiveCharacter
    {
        get { return models[IndexOf(Characters.CharacterPrefabByID(Settings.GetActiveCharacter()).GetComponent<Character>().ID)]; }
    }

    public Character SelectedCharacter
    {
        get { return models[selected]; }
    }

    void OnEnable()
    {
        // Models are made on the first show; unlocks and the active character are re-read on each.
        Character[] characters = Characters.characters;
        if (models == null)
        {
            models = new Character[characters.Length];
            for (int i = 0; i < characters.Length; ++i)
            {
                GameObject model = Instantiate(characters[i].gameObject);
                model.name = characters[i].name;
                model.transform.SetParent(transform, false);
                GameUtil.SetLayerRecurtive(model, gameObject.layer);
                models[i] = model.GetComponent<Character>();
            }
        }

        for (int i = 0; i < models.Length; ++i)
        {
            models[i].unlocked = characters[i].unlocked;
            SetGrayFactor(models[i].gameObject, models[i].unlocked ? 0f : 1f);
        }

        pressed = false;
        Select(IndexOf(ActiveCharacter.ID));
        shown = selected;
        PlaceModels();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressed = true;
            pressPosition = Input.mousePosition;
        }
        else if (pressed && Input.GetMouseButtonUp(0))
        {
            pressed = false;
            float dx = Input.mousePosition.x - pressPosition.x;
            if (Mathf.Abs(dx) >= minSwipeDistance)
            {
                // Swiping left brings the next character in from the right.
                int next = Mathf.Clamp(selected + (dx < 0 ? 1 : -1), 0, models.Length - 1);
                if (next != selected)
                {
                    Select(next);
                }
            }
        }

        shown = Mathf.Lerp(shown, selected, Mathf.Min(1f, slideSpeed * Time.unscaledDeltaTime));
        PlaceModels();
    }

    public void UpdateSelected(Character character, bool locked)
    {
        SelectCharacterMenu menu = Menu.Instance.SelectCharacterMenu;
        menu.UpdateCharacterName(character.name);
        menu.UpdateCharacterCategory(character.category.ToString(), Character.CategoryColor(character.category));
        menu.SetPlayButtonActive(!locked);
    }

    public void Ungrayscale(GameObject model)
    {
        SetGrayFactor(model, 0f);
    }

    void Select(int index)
    {
        selected = index;
        UpdateSelected(models[selected], !models[selected].unlocked);
    }

    int IndexOf(string id)
    {
        for (int i = 0; i < models.Length; ++i)
        {
            if (models[i].ID == id)
            {
                return i;
            }
        }
        return 0;
    }

    void PlaceModels()
    {
        for (int i = 0; i < models.Length; ++i)
        {
            models[i].transform.localPosition = new Vector3((i - shown) * spacing, 0f, 0f);
        }
    }

    static void SetGrayFactor(GameObject model, float factor)
    {
        // Each model's renderers have their own material copies, so only this model changes.
        foreach (Renderer rend in model.GetComponentsInChildren<Renderer>())
        {
            rend.material.SetFloat(GrayFactorName, factor);
        }
    }
}
