/*
 * Shows a localized note sprite when the user taps this object and hides it on the next tap. Input
 * arrives through OnNext as a screen point, after the note registers with Globals on its first
 * Update. A tap that picks this object's name opens the note, saves the current game mode and
 * switches to NoteVisible. DestroyNote removes the sprite and restores that saved mode, and the
 * static flag tells other code whether any note is open.
 */
using UnityEngine;

public class Note : MonoBehaviour, IObserver<Vector2>
{
    /// <summary>
    /// Camera used to pick the tapped object; falls back to Camera.main when not set in the
    /// inspector.
    /// </summary>
    public Camera wc;

    public SpriteBase eng_note_sprite_prefab;
    public SpriteBase esp_note_sprite_prefab;
    public SpriteBase fr_note_sprite_prefab;
    public SpriteBase hr_note_sprite_prefab;
    public SpriteBase it_note_sprite_prefab;
    private bool initialized;
    [HideInInspector] public bool isVisible;
    private SpriteBase saved_note_sprite;
    //--------------------------------
    // Локализация
    public SpriteBase ru_note_sprite_prefab;
    /// <summary>
    /// Shared by all notes: set when any note opens and cleared when one is destroyed.
    /// </summary>
    public static bool existVisibleNote = false;
    public float yCenter = 80f;
    /// <summary>
    /// Game mode in force before this note opened, restored by DestroyNote.
    /// </summary>
    private SearchHelper.SearchMode oldGameMode;


    private void Initialize()
    {
        Globals.RegisterInput(this);
        if (wc == null)
        {
            wc = Camera.main;
        }
        initialized = true;
    }

    private void Update()
    {
        // Registration happens once, on the first frame, guarded by initialized.
        if (!initialized)
        {
            Initialize();
        }
    }

    #region Реализация IObserver

    public void OnNext(Vector2 info)
    {
        // First case: no note is open and the tap picked this object by name.
        if (Globals.GetGameMode() != SearchHelper.SearchMode.NoteVisible && isVisible == false &&
            Globals.GetObjectNameFromScreenPoint(wc, info) == gameObject.name)
        {
            isVisible = true;
            existVisibleNote = true;
            oldGameMode = Globals.GetGameMode();
            Globals.SetGameMode(SearchHelper.SearchMode.NoteVisible);
            print(Globals.UserLanguage.ToString());
            switch (Globals.UserLanguage)
            {
                case LocalizarionLanguage.Russian:
                    ShowSprite(ru_note_sprite_prefab);
                    break;
                case LocalizarionLanguage.DenchMark:
                    ShowSprite(hr_note_sprite_prefab);
                    break;
                case LocalizarionLanguage.English:
                    ShowSprite(eng_note_sprite_prefab);
                    break;
                case LocalizarionLanguage.Espanian:
                    ShowSprite(esp_note_sprite_prefab);
                    break;
                case LocalizarionLanguage.Fran:
                    ShowSprite(fr_note_sprite_prefab);
                    break;
                case LocalizarionLanguage.Italian:
                    ShowSprite(it_note_sprite_prefab);
                    break;
            }
        }
        else if (Globals.GetGameMode() == SearchHelper.SearchMode.NoteVisible && isVisible == false &&
                 Globals.GetObjectNameFromScreenPoint(wc, info) == gameObject.name)
        {
            // Another note is still open when this one is tapped, so that note is destroyed first;
            // its DestroyNote restores its own saved mode, which this note then saves as its own.
            var notes = (Note[]) FindObjectsOfType(typeof (Note));
            for (var i = 0; i < notes.Length; ++i)
            {
                if (notes[i].isVisible)
                {
                    notes[i].DestroyNote();
                    break;
                }
            }
            isVisible = true;
            existVisibleNote = true;
            oldGameMode = Globals.GetGameMode();
            Globals.SetGameMode(SearchHelper.SearchMode.NoteVisible);
            switch (Globals.UserLanguage)
            {
                case LocalizarionLanguage.Russian:
                    ShowSprite(ru_note_sprite_prefab);
                    break;
                case LocalizarionLanguage.DenchMark:
                    ShowSprite(hr_note_sprite_prefab);
                    break;
                case LocalizarionLanguage.English:
                    ShowSprite(eng_note_sprite_prefab);
                    break;
                case LocalizarionLanguage.Espanian:
                    ShowSprite(esp_note_sprite_prefab);
                    break;
                case LocalizarionLanguage.Fran:
                    ShowSprite(fr_note_sprite_prefab);
                    break;
                case LocalizarionLanguage.Italian:
                    ShowSprite(it_note_sprite_prefab);
                    break;
            }
        }
        else if (Globals.GetGameMode() == SearchHelper.SearchMode.NoteVisible && isVisible == true)
        {
            // While this note shows, any tap, on it or elsewhere, closes it.
            DestroyNote();
        }
    }

    public void DestroyNote()
    {
        // Does nothing when no sprite was created, so a second call has no effect.
        if (saved_note_sprite != null)
        {
            saved_note_sprite.Delete();
            Destroy(saved_note_sprite.gameObject);
            saved_note_sprite = null;
            isVisible = false;
            existVisibleNote = false;
            Globals.SetGameMode(oldGameMode);
        }
    }

    private void ShowSprite(SpriteBase note_sprite)
    {
        // The copy is placed at world (0, yCenter, -48) and kept so DestroyNote can remove it.
        note_sprite = (SpriteBase) Instantiate(note_sprite, new Vector3(0, yCenter, -48), Quaternion.identity);
        saved_note_sprite = note_sprite;
        note_sprite.animation.Play();
    }

    public void OnCompleted()
    {
    }

    public void OnError()
    {
    }

    #endregion
}
