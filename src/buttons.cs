using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Menu button that on click hides hideObject and shows showObject, e.g. the depot's Back button
/// closes the detail panel and reopens the list that showObject points at.
/// </summary>
public class buttons : MonoBehaviour
{
    public GameObject showObject;
    public GameObject hideObject;

    private Color white = Color.white;
    private Color gray = new Color(0.13f, 0.13f, 0.13f, 1f);

    private void switchObjects()
    {
        hideObject.SetActive(false);
        showObject.SetActive(true);
    }

    /// <summary>
    /// Paints the button as focused: gray background, white text.
    /// </summary>
    public void setButtonGray()
    {
        GetComponent<Image>().color = gray;
        foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>())
        {
            text.color = white;
        }
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(switchObjects);
    }
}
