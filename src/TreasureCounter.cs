using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the treasure count as "x3", for example. It is polled every frame because Game may not
/// exist yet.
/// </summary>
public class TreasureCounter : MonoBehaviour
{
    private Text _text;

	// Use this for initialization
	void Start ()
	{
        _text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Game.Instance != null)
        {
            _text.text = "x" + Game.Instance.TreasureCount;
        }
    }
}
