using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scales the child named Bar horizontally. SetSize takes 0 to 1, where 1 is full width.
/// </summary>
public class HealthBar : MonoBehaviour
{
    private Transform bar;

    // Start is called before the first frame update
    void Start()
    {  
        bar = transform.Find("Bar");
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetSize(float sizeNormalized)
    {

        bar.localScale = new Vector3(sizeNormalized, 1f);
    }

    public void SetColor(Color color)
    {
        // Bar needs a child named BarSprite that carries an Image.
        bar.Find("BarSprite").GetComponent<Image>().color = color;
    }
}
