// Stands in for the LetterSpacing UI effect (a community UGUI mesh effect): it only holds the
// spacing, in percent; nothing here draws glyphs. Called members only.
using UnityEngine;

public class LetterSpacing : MonoBehaviour
{
    public float spacing = 0f;
}
