/*
 * Creates a GameManager copy on wake, and GameManager keeps only the first one.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public GameObject gameManager;

    void Awake ()
    {
        Instantiate(gameManager);
    }
}
