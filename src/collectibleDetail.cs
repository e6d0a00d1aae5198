/*
 * Shows one collectible's detail page, picked by the code string, and lets the player buy or sell
 * one unit at a time. setContent looks the code up in the matsList catalogue to get the image,
 * name and cost. It reads the owned amount from MatsManager.totalMats and the funds from the game
 * manager's extractedScore. Buying and selling change the local counters, write them back into
 * totalMats and extractedScore, and refresh the labels. Disabling the page saves the loadout and
 * scores.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class collectibleDetail : MonoBehaviour
{
  public gameManager myGameManager;

  public string code = "";

  public GameObject img;
  public GameObject title;
  public GameObject amount;
  public GameObject pricebuy;
  public GameObject pricesell;
  public GameObject funds;
  public GameObject error;

  /// <summary>
  /// Keeps OnEnable from refreshing until Start has fetched the manager singletons, because the
  /// first OnEnable runs before Start.
  /// </summary>
  private bool bInit = false;

  private MatsManager matsManager;
  private matsList thisMatsList;

  private int amountNumber = 0;
  private int pricebuyNumber = 0;
  private int pricesellNumber = 0;
  private int fundsNumber = 0;

  private string errorText = "";
  private float errorTimer = 0f;

  public void buyCollectible()
  {
    // Funds exactly equal to the price are enough, and the purchase leaves 0.
    if (fundsNumber < pricebuyNumber)
    {
      errorText = "Not enough funds";
    }
    else
    {
      fundsNumber -= pricebuyNumber;
      myGameManager.extractedScore = fundsNumber;
      funds.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(fundsNumber);

      amountNumber += 1;

      // Only the first entry with a matching code gets the new amount. If no entry exists, one is
      // appended, so later purchases update that entry instead of adding duplicates.
      var exists = matsManager.totalMats.Where(totalMats => totalMats.code == code);

      if (exists.ToList().Count > 0)
      {
        exists.ToList()[0].amount = amountNumber;
      }
      else
      {
        var newMat = new MatCollected();
        newMat.code = code;
        newMat.amount = amountNumber;
        matsManager.totalMats.Add(newMat);
      }

      amount.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(amountNumber);
    }
  }

  public void sellCollectible()
  {
    // An owned amount of 0 only sets the error message and leaves funds untouched.
    if (amountNumber > 0)
    {
      amountNumber -= 1;

      var exists = matsManager.totalMats.Where(totalMats => totalMats.code == code);

      if (exists.ToList().Count > 0)
      {
        exists.ToList()[0].amount = amountNumber;
      }
      else
      {
        var newMat = new MatCollected();
        newMat.code = code;
        newMat.amount = amountNumber;
        matsManager.totalMats.Add(newMat);
      }

      amount.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(amountNumber);

      fundsNumber += pricesellNumber;
      myGameManager.extractedScore = fundsNumber;
      funds.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(fundsNumber);
    }
    else
    {
      errorText = "You don't have any";
    }
  }

  private void setContent()
  {
    // An empty code, or one not in the catalogue, leaves every label and counter as it was.
    if (code == "")
    { 
      return;
    }
    else
    {
      var list = thisMatsList.list.Where(list => list.code == code);

      if(list.ToList().Count == 0)
      {
        return;
      }
      
      var current = list.ToList()[0];

      img.GetComponent<Image>().sprite = current.image;
      title.GetComponent<TextMeshProUGUI>().text = current.name;

      pricebuyNumber = current.cost;
      pricebuy.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(pricebuyNumber);

      // The sell price is half the cost, using integer division: a cost of 15 sells for 7, and a
      // cost of 1 sells for 0.
      pricesellNumber = current.cost / 2;
      pricesell.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(pricesellNumber);

      var exists = matsManager.totalMats.Where(totalMats => totalMats.code == code);

      if (exists.ToList().Count > 0)
      {
        amountNumber = exists.ToList()[0].amount;
      }
      else
      {
        amountNumber = 0;
      }

      amount.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(amountNumber);

      // Funds are read again on every refresh, so changes made on other pages show up here.
      fundsNumber = myGameManager.extractedScore;
      funds.GetComponent<TextMeshProUGUI>().text = globalFunctions.formatScore(fundsNumber);
    }
  }

  private void OnEnable()
  {
    if (bInit)
    {
      setContent();
    }
  }

  private void OnDisable()
  {
    // Runs on every disable, including when the page is left through its back button.
    myGameManager.SaveLoadout();
    myGameManager.SaveScores();
  }

  private void Start()
  {
    matsManager = MatsManager.instance;
    thisMatsList = matsList.instance;
    setContent();
    bInit = true;
  }

  private void Update()
  {
    // The timer restarts only on the frame a message appears while the label is empty, so a
    // message stays for about one second. Another error raised while one is still showing does not
    // extend it.
    if (errorText != "" && error.GetComponent<TextMeshProUGUI>().text == "")
    {
      errorTimer = 1f;
    }

    if (errorTimer < 0f)
    {
      errorText = "";
    }

    error.GetComponent<TextMeshProUGUI>().text = errorText;

    errorTimer -= Time.deltaTime;
  }
}
