/*
 * Builds the depot's scrolling list from the collectible catalogue, one spawned button per entry
 * showing name, owned amount, price and image. Clicking a button opens the detail page. Start
 * loads the saved loadout and scores, then builds the list once. Later enables reload the saves
 * and refresh only the amounts and the funds label, keeping the existing buttons. Disabling saves
 * both.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class depotCollectible : MonoBehaviour
{
  public gameManager myGameManager;

  public GameObject funds;
  public GameObject listContent;
  public GameObject spawnButton;
  public GameObject collectibleDetail;
  public GameObject collectibleDetailBack;

  private MatsManager matsManager;
  private matsList thisMatsList;

  private bool bInit = false;

  private GameObject thisSpawnedButton;

  /// <summary>
  /// The code is set before the detail page is activated, so its refresh sees the new entry.
  /// Pointing the detail's back button at this page lets that button show this page again.
  /// </summary>
  public void openCollectibleDetail(string code = "")
  {
    collectibleDetail.GetComponent<collectibleDetail>().code = code;

    gameObject.SetActive(false);

    collectibleDetail.SetActive(true);

    collectibleDetailBack.GetComponent<buttons>().showObject = gameObject;
  }

  private void setFunds()
  {
    funds.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(myGameManager.extractedScore);
  }

  private void setCollectibleList()
  {    
    for (int i = 0; i < thisMatsList.list.Count; i++)
    {
      var currentMat = thisMatsList.list[i];

      thisSpawnedButton = Instantiate(spawnButton, listContent.transform, false);

      // Rows are stacked 90 units apart downward, so the third row (i = 2) sits at y = -180.
      thisSpawnedButton.GetComponent<RectTransform>().localPosition = new Vector3(0f, -90f * (i), 0f);

      thisSpawnedButton.GetComponent<collectibleItems>().code = currentMat.code;

      // The spawned button's children are used by index: child 0 holds the name, child 1 holds the
      // amount (0) and price (1) texts, and child 2 holds the image. updateCollectibleList uses
      // the same paths.
      thisSpawnedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = currentMat.name;

      var exists = matsManager.totalMats.Where(totalMats => totalMats.code == currentMat.code);

      if (exists.ToList().Count > 0)
      {
        thisSpawnedButton.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Amount: " + globalFunctions.formatScore(exists.ToList()[0].amount);
      }
      else
      {
        thisSpawnedButton.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Amount: 0";
      }


      thisSpawnedButton.transform.GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>().text = "Price: " + globalFunctions.formatScore(currentMat.cost);
      thisSpawnedButton.transform.GetChild(2).GetComponent<Image>().sprite = currentMat.image;

      // currentMat is declared inside the loop, so each delegate captures its own entry's code.
      thisSpawnedButton.GetComponent<Button>().onClick.AddListener(delegate { openCollectibleDetail(currentMat.code); });
    }

    // Selects the first row, which requires a catalogue with at least one entry.
    GetComponent<setSelectedGameObject>().selectThisGameObject(listContent.transform.GetChild(0).gameObject);

    // The content height is 90 per row less 10: five entries give 440.
    listContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 90f * thisMatsList.list.Count - 10);
  }

  private void updateCollectibleList()
  {
    // Each row is matched to its total by its own stored code, so the amounts stay correct
    // whatever the row order.
    foreach (Transform child in listContent.transform)
    {
      var exists = matsManager.totalMats.Where(totalMats => totalMats.code == child.GetComponent<collectibleItems>().code);

      if (exists.ToList().Count > 0)
      {
        child.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Amount: " + globalFunctions.formatScore(exists.ToList()[0].amount);
      }
      else
      {
        child.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Amount: 0";
      }
    }
  }

  private void OnEnable()
  {
    if (bInit)
    {
      myGameManager.LoadLoadout();
      myGameManager.LoadScores();
      setFunds();
      updateCollectibleList();
      // Highlights the first row again when the page returns from a detail view.
      listContent.transform.GetChild(0).GetComponent<collectibleItems>().setGameObjectHover();
    }
  }

  private void OnDisable()
  {
    myGameManager.SaveLoadout();
    myGameManager.SaveScores();
  }

  private void Start()
  {
    matsManager = MatsManager.instance;
    thisMatsList = matsList.instance;
    myGameManager.LoadLoadout();
    myGameManager.LoadScores();
    setFunds();
    setCollectibleList();
    bInit = true;
  }

  private void Update()
  {
    
  }
}
