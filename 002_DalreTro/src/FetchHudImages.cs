/*
 * An empty MonoBehaviour with no fields and an empty constructor.
 */
using UnityEngine;

public class FetchHudImages : MonoBehaviour {

    public FetchHudImages() {
    }
}
