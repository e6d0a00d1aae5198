/*
 * Highlights one list row. Selection, pointer hover and setGameObjectHover paint the background
 * dark gray, while deselecting, pointer exit and clicking paint it black. Every child text label
 * is set to white in all cases. Only pointer hover plays a sound, through the AudioManager fetched
 * in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class collectibleItems : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
  public string code;

  Color white = Color.white;
  /// <summary>
  /// Very dark gray used as the highlighted background, just above the black used for the normal
  /// state.
  /// </summary>
  Color gray = new Color(0.13f, 0.13f, 0.13f, 1f);
  Color black = Color.black;

  private AudioManager audioManager;

  public void OnSelect(BaseEventData eventData)
  {
    GetComponent<Image>().color = gray;

    TextMeshProUGUI[] tmp = transform.GetComponentsInChildren<TextMeshProUGUI>();
    foreach (var children in tmp)
    {
      children.color = white;
    }
  }

  public void OnDeselect(BaseEventData eventData)
  {
    GetComponent<Image>().color = black;

    TextMeshProUGUI[] tmp = transform.GetComponentsInChildren<TextMeshProUGUI>();
    foreach (var children in tmp)
    {
      children.color = white;
    }
  }

  public void OnPointerEnter(PointerEventData eventData)
  {
    GetComponent<Image>().color = gray;

    TextMeshProUGUI[] tmp = transform.GetComponentsInChildren<TextMeshProUGUI>();
    foreach (var children in tmp)
    {
      children.color = white;
    }

    // Keyboard or gamepad selection is silent; only the pointer triggers this sound.
    audioManager.Play("button-hover1");
  }

  public void OnPointerExit(PointerEventData eventData)
  {
    GetComponent<Image>().color = black;

    TextMeshProUGUI[] tmp = transform.GetComponentsInChildren<TextMeshProUGUI>();
    foreach (var children in tmp)
    {
      children.color = white;
    }
  }

  /// <summary>
  /// Lets other scripts apply the highlight without an event, for example to the first row when a
  /// list is shown again.
  /// </summary>
  public void setGameObjectHover()
  {
    GetComponent<Image>().color = gray;

    TextMeshProUGUI[] tmp = transform.GetComponentsInChildren<TextMeshProUGUI>();
    foreach (var children in tmp)
    {
      children.color = white;
    }
  }

  private void resetButton()
  {
    GetComponent<Image>().color = black;

    TextMeshProUGUI[] tmp = transform.GetComponentsInChildren<TextMeshProUGUI>();
    foreach (var children in tmp)
    {
      children.color = white;
    }
  }

  private void Start()
  {
    audioManager = AudioManager.instance;
    // A click turns the row black even if it stays selected.
    GetComponent<Button>().onClick.AddListener(resetButton);
  }
}
