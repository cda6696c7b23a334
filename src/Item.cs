using UnityEngine;

/// <summary>
/// Holds only private fields so far.
/// </summary>
public class Item : MonoBehaviour
{
    private string itemtype;
    private string pocketsize;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
