/*
 * Pairs one merge spot with the element on it and a flag saying whether the spot is free.
 */
using UnityEngine;

[AddComponentMenu("H2/MG/Alchemy Merge Position")]
public class AlchemyMergePosition : MonoBehaviour {

    public AlchemyElement currentElement;

    public bool isEmpty = true;
}
