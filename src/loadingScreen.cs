/*
 * Runs a loading screen that starts hidden. On every enable after the first, it loads the
 * "LevelGenerated" scene asynchronously and widens a bar with the load progress. Meanwhile the
 * logo's alpha pulses in and out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class loadingScreen : MonoBehaviour
{
  public GameObject loadingBar;
  public GameObject logo;
  public gameManager myGameManager;

  float timer = 0f;

  bool bFadeIn = true;

  /// <summary>
  /// The first OnEnable comes before Start hides the object, so it must not start loading; only
  /// later activations do.
  /// </summary>
  bool bDisableOnStart = true;

  IEnumerator loadNextLevel()
  {
    AsyncOperation loadLevel = SceneManager.LoadSceneAsync("LevelGenerated");

    while (!loadLevel.isDone)
    {
      // The bar width is 200 times progress, so progress 0.5 gives 100.
      loadingBar.GetComponent<RectTransform>().sizeDelta = new Vector2(200f * loadLevel.progress, 0f);

      yield return null;
    }
  }

  void Start()
  {
    gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
    gameObject.SetActive(false);
  }

  void OnEnable()
  {
    if (bDisableOnStart)
    {
      bDisableOnStart = false;
    }
    else
    { 
      StartCoroutine(loadNextLevel());
    }
  }

  void Update()
  {
    var from = 0f;
    var to = 1f;

    if (bFadeIn)
    {
      // Fades the logo in over 1.5 seconds, then out over 1.5 seconds, and repeats.
      logo.GetComponent<Image>().color = new Color(1f, 1f, 1f, globalFunctions.EaseInQuad(from, to, timer / 1.5f));
    }
    else
    {
      logo.GetComponent<Image>().color = new Color(1f, 1f, 1f, globalFunctions.EaseOutQuad(to, from, timer / 1.5f));
    }

    if (timer > 1.5f)
    {
      bFadeIn = !bFadeIn;
      timer = 0f;
    }

    timer += Time.deltaTime;
  }
}
