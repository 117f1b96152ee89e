/*
 * When a click or tap is released over its collider, sets NarutuManager's right-guess or
 * wrong-guess flag by this object's name, and tints the first MeshRenderer on it or its children
 * green or red.
 */
using UnityEngine;

public class NarutoRecognition : MonoBehaviour
{

    private const string BraviviaTag = "Bravivia: NarutoRecognition:\t";

    private void OnMouseUp()
    {
        if (this.name.Contains("realNaruto"))
        {
            Debug.Log("correct naruto");

            NarutuManager._guesRight = true;
            this.GetComponentInChildren<MeshRenderer>().material.color = new Color(0, 0.5f, 0, 1.0f);
        }
        else
        {
            Debug.Log("in - correct naruto");
            NarutuManager._wrongGuess = true;
            this.GetComponentInChildren<MeshRenderer>().material.color = new Color(0.5f, 0, 0, 1.0f);
        }
    }
}
