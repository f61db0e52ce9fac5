/*
 * A ReloadableMonoBehaviour that refers to a Text and keeps an array of text fields next to an
 * array of their original keys. Apply and UpdateOrigKeys are its public entry points.
 */
using UnityEngine;

public class TextFieldModifier : ReloadableMonoBehaviour {
    public Text text;
    private TextField[] textFields;
    private string[] textFieldOrigKeys;
    private bool enableReady;

    public void Apply() {
    }

    public void UpdateOrigKeys() {
    }

    public void AddMissingTextFieldHack(TextField tf) {
    }

    void Awake() {
    }

	void Start () {
	}
    private void OnEnable() {
    }

    private void OnDisable() {
    }
}
