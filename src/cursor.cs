/*
 * Sets the hardware cursor every frame. While the game manager is loading and not paused, it
 * cycles through the loading frames; otherwise it shows the default image. UIColor 0 picks the
 * base image set and 1 the green one, and any other value leaves the cursor unchanged.
 */
using UnityEngine;

public class cursor : MonoBehaviour
{
  public gameManager myGameManager;
  public Texture2D cursorDefault;
  public Texture2D[] cursorLoading;
  public Texture2D cursorDefaultGreen;
  public Texture2D[] cursorLoadingGreen;

  CursorMode cursorMode = CursorMode.Auto;
  /// <summary>
  /// The hot spot lies 128 pixels in from the image's top-left corner on both axes.
  /// </summary>
  Vector2 hotSpot = new Vector2(128, 128);

  int cursorLoadingLength;
  int loadingCursorCounter = 0;
  float loadingCursorTimerCounter = 0f;
  /// <summary>
  /// A new frame every 0.066 seconds is about 15 frames per second.
  /// </summary>
  float loadingCursorTick = 0.066f;

  private void rotateLoadingCursor()
  {
    if (loadingCursorTimerCounter >= loadingCursorTick)
    {
      // The counter is incremented after each use, so it can equal the length and must wrap before
      // it is used as an index.
      if (loadingCursorCounter >= cursorLoadingLength)
      {
        loadingCursorCounter = 0;
      }

      switch (myGameManager.UIColor)
      {
        case 0:
          Cursor.SetCursor(cursorLoading[loadingCursorCounter], hotSpot, cursorMode);
          break;
        case 1:
          Cursor.SetCursor(cursorLoadingGreen[loadingCursorCounter], hotSpot, cursorMode);
          break;
      }

      loadingCursorCounter++;

      loadingCursorTimerCounter = 0f;
    }

    loadingCursorTimerCounter += Time.deltaTime;
  }

  private void Start()
  {
    // Only the base array's length is stored, and it also bounds the green array's index, so both
    // arrays need the same frame count.
    cursorLoadingLength = cursorLoading.Length;
  }

  private void Update()
  {
    if (myGameManager.isLoading && !myGameManager.isPaused)
    {
      rotateLoadingCursor();
    }
    else
    {
      switch (myGameManager.UIColor)
      {
        case 0:
          Cursor.SetCursor(cursorDefault, hotSpot, cursorMode);
          break;
        case 1:
          Cursor.SetCursor(cursorDefaultGreen, hotSpot, cursorMode);
          break;
      }
    }
  }
}
