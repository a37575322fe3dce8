/*
 * Steps through the winning paylines after a spin. ShowPaylines sets the timing and rebuilds the
 * one VectorLine, then FixedUpdate advances a timer and, each time it passes paylinesTimeGap,
 * stops the previous line's symbol animations, dims all symbols and starts GeneratePayline for the
 * next match. GeneratePayline fills currentPaylineSymbolsPos, plays win animations for matching
 * symbols, and CreateLine and CreateBox draw from those positions. After maxPaylineDisplay lines
 * the display stops unless repeatPaylineGeneration, set by SetNormalSpin and cleared by
 * SetFreeAutoSpinMode, loops it back to the first match. While shown, both materials are
 * recoloured along hueCurve and the line width follows lineWidthCurve.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model.Machine;

public class PaylineGeneration : MonoBehaviour
{
  private bool repeatPaylineGeneration;
  /// <summary>
  /// Number of matches shown per pass; ShowPaylines sets it to the match count capped at 5.
  /// </summary>
  private int maxPaylineDisplay = 8;

  public bool isShowingPaylines{ get; private set; }
  public Camera cam;

  Vector3[] currentPaylineSymbolsPos;
  public GameObject[] boxSprites;

  /// <summary>
  /// Every VectorLine made by InitializeLines; DisableLines destroys them all and empties the list.
  /// </summary>
  List<VectorLine> lines = new List<VectorLine>();
  VectorLine line;

  Vector2[] linePoints;
  public float symbolWidth;
  public Material lineMat;
  public Material boxMat;
  public float lineWidthConstant;
  float lineWidth;
  public AnimationCurve lineWidthCurve;
  public AnimationCurve hueCurve;
  float animationTimer = 0;


  int currentMatchDataIndex;

  float paylinesTimeGap;
  float paylineTimer;

  PoolManager pool;

  public void InitializeLines()
  {
    int ccount = SlotMachineBase.columnCount;
    currentPaylineSymbolsPos = new Vector3[ccount];
    // Two more points than columns, because the line runs half a symbol width past the first and
    // last symbol centres (see CreateLine).
    linePoints = new Vector2[ccount + 2];
    line = new VectorLine("Payline", linePoints, lineMat, lineWidthConstant, LineType.Continuous, Joins.Weld);
    line.active = false;
    lines.Add(line);
  }

  public void DisableLines()
  {
    foreach (VectorLine currLine in lines)
    {
      if (currLine == line)
        VectorLine.Destroy(ref line);
      else
      {
        VectorLine.DestroyPointsWithoutRef(currLine);
      }
    }
    lines.Clear();

    for(int i=0; i < boxSprites.Length; i++)
    {
      boxSprites[i].SetActive(false);
    }
  }

  void EnableLines()
  {
    DisableLines();
    InitializeLines();
  }

  public void ShowPaylines()
  {
    SetPool();
    currentMatchDataIndex = -1;
    // With no matches the spin completes at once and the cycle never starts.
    if(SlotMachineBase.matchData.Count == 0)
    {
      NoPaylinesToDisplay();
      return;
    }
	
    GameStatesTypes gamestate = GameController.ControllerInstance.GameStates;

    maxPaylineDisplay = Mathf.Clamp(SlotMachineBase.matchData.Count, 0, 5);
    // The timer starts preloaded and the gap is timer + 0.1, so the first line appears about 0.1 s
    // later either way; afterwards the timer resets to 0, so each line lasts 0.5 s with FastSpin
    // in auto or free spin and 1.4 s otherwise.
    if (gamestate == GameStatesTypes.AutoSpin || gamestate == GameStatesTypes.FreeSpin)
    {
      if (Game.SlotGame.Server.PlayerLocalData.FastSpin)
      {
        paylineTimer = .4f;
      }
      else
      {
        paylineTimer = 1.3f;
      }

    }
    else
    {
      paylineTimer = 1.3f;
    }
    paylinesTimeGap = paylineTimer + 0.1f;

    Audiomanager.Audio.symbolMactchingSound();

    EnableLines();
	// Starting at -1 makes the first FixedUpdate step increment to index 0.
	currentMatchDataIndex = -1;
    isShowingPaylines = true;
    GameController.ControllerInstance.spinStates = SpinStatesTypes.DisplayingPaylines;
  }

  public void NoPaylinesToDisplay()
  {
    isShowingPaylines = false;
    DisableLines();
    EventManager.SpinCompleted();
  }

  IEnumerator GeneratePayline(int matchDataIndex)
  {
    // Drawing waits one frame, and the isShowingPaylines check after it drops the work if the
    // display was stopped in between.
    yield return null;

    if (isShowingPaylines == true)
    {
      int paylineNumber = SlotMachineBase.matchData[matchDataIndex].paylineNumber;

      for (int symbolNumber = 0; symbolNumber < currentPaylineSymbolsPos.Length; symbolNumber++)
      {
        // PaylineGroup maps (payline, column) to a flat cell index, used for
        // visibleSymbolsPosition and for the pool alike.
        currentPaylineSymbolsPos[symbolNumber] = ReelSpinningManager.visibleSymbolsPosition[SlotMachineBase.PaylineGroup[paylineNumber, symbolNumber]];

        if (SlotMachineBase.matchData[matchDataIndex].matching[symbolNumber])
        {
          GameController.ControllerInstance.PlaySymbolWinAnim((SlotMachineBase.PaylineGroup[paylineNumber, symbolNumber]), symbolNumber, paylineNumber);
          // On Gladiator machines with a split present, the matching first-column symbol also
          // plays its split animation.
          if (
              (
                GameController.ControllerInstance.MachineType == MachineType.Gladiator 
                && symbolNumber == 0 && SlotMachineBase.splitExists
              )
            )
          {
            pool.symbolScripts[pool.symbolPointer[SlotMachineBase.PaylineGroup[paylineNumber, symbolNumber]]].PlaySplitAnimation();
          }
        }

      }
      CreateLine();
      CreateBox(matchDataIndex);
    }
  }

  void StopAnimation(int matchDataIndex)
  {
    // -1 means no line has been shown yet.
    if (isShowingPaylines == true && matchDataIndex != -1)
    {
      int paylineNumber = SlotMachineBase.matchData[matchDataIndex].paylineNumber;

      for (int symbolNumber = 0; symbolNumber < currentPaylineSymbolsPos.Length; symbolNumber++)
      {
        int symbolarrayposition = SlotMachineBase.PaylineGroup[paylineNumber, symbolNumber];
        pool.StopAnimation((symbolarrayposition));
      }
    }
  }

  public void SetFreeAutoSpinMode()
  {
    repeatPaylineGeneration = false;
  }
  public void SetNormalSpin()
  {
    repeatPaylineGeneration = true;
  }

  public void StopPaylineDisplay()
  {
    SetPool();
    pool.StopAllAnimation();
    isShowingPaylines = false;
    DisableLines();
    EventManager.SpinCompleted();
  }

  void FixedUpdate()
  {
    if (isShowingPaylines == true && line != null)
    {
      try
      {
        animationTimer += Time.fixedDeltaTime;
        // Hue moves along hueCurve at a tenth of elapsed time and is scaled to degrees for
        // HsvToRgb.
        float hue = hueCurve.Evaluate(animationTimer * 0.1f);
        int r, g, b;
        HsvToRgb(hue * 360, 1, 1, out r, out g, out b);
        // HsvToRgb returns 0–255 integers, so dividing by 255 gives Unity's 0–1 colour range.
        boxMat.SetColor("_Color",new Color(r, g, b, 255) / 255.0f);
        lineMat.SetColor("_Color", new Color(r, g, b, 255) / 255.0f);
        lineWidth = lineWidthCurve.Evaluate(animationTimer) * lineWidthConstant;
        line.lineWidth = lineWidth;
        line.Draw();
        paylineTimer += Time.deltaTime;

        if (paylineTimer > paylinesTimeGap)
        {
          currentMatchDataIndex++;
          // Stops the line shown last; at index 0 it targets the last entry of matchData. With 3
          // matches and repeat on, the indices run 0, 1, 2, 0, and the step back to 0 stops index
          // 2.
          StopAnimation(currentMatchDataIndex != 0 ? currentMatchDataIndex - 1 : SlotMachineBase.matchData.Count - 1);
          // Reaching maxPaylineDisplay ends the display, unless it repeats, in which case it
          // restarts at the first match.
          if (currentMatchDataIndex == maxPaylineDisplay)
          {
            if (!repeatPaylineGeneration)
            {
              StopPaylineDisplay();
              return;
            }
            currentMatchDataIndex = 0;
          }
          paylineTimer = 0;
          // Dims every cell (columnCount * rowCount) before the next line highlights its own
          // symbols.
          for(int i = 0; i < SlotMachineBase.columnCount * SlotMachineBase.rowCount; i++)
          {
            pool.DullSymbol(i);
          }
          StartCoroutine(GeneratePayline(currentMatchDataIndex));
        }
      }
      catch (System.Exception ex)
      {
        // Any exception during the cycle is reported with message and stack trace, and the display
        // is stopped so the spin still completes.
        Game.SlotGame.Server.HttpAPI.ReportClientBug("Payline Hang Error",(ex.Message + " ######### " + ex.StackTrace + " ######## " + ex.InnerException));
        StopPaylineDisplay();
      }
    }
  }
  void CreateBox(int matchDataIndex)
  {
    for (int i = 0; i < boxSprites.Length; i++)
    {
      boxSprites[i].SetActive(false);
    }
    // Boxes are indexed by column, so boxSprites needs at least columnCount entries.
    for (int i = 0; i < SlotMachineBase.columnCount; i++)
    {
      if (SlotMachineBase.matchData[matchDataIndex].matching[i])
      {
        boxSprites[i].transform.position = currentPaylineSymbolsPos[i];
        boxSprites[i].SetActive(true);
      }
    }
  }
  void CreateLine()
  {
    // Five columns give seven points: point 0 lies half a symbolWidth left of column 0's centre,
    // points 1–5 are the centres, and point 6 lies half a width right of the last one.
    linePoints[0] = cam.WorldToScreenPoint(currentPaylineSymbolsPos[0] - Vector3.right * symbolWidth / 2);
    linePoints[linePoints.Length - 1] = cam.WorldToScreenPoint(currentPaylineSymbolsPos[currentPaylineSymbolsPos.Length - 1] + Vector3.right*symbolWidth/2);

    for (int i = 1; i < linePoints.Length - 1; i++)
    {
      linePoints[i] = cam.WorldToScreenPoint(currentPaylineSymbolsPos[i-1]);
      
    }

    line.AddNormals();
    line.Draw();
    line.active = true;
  }
  /// <summary>
  /// Fetches the controller's pool on first use and keeps it.
  /// </summary>
  void SetPool()
  {
    if (pool == null)
      pool = GameController.ControllerInstance.pool;
  }

  void HsvToRgb(float h, float S, float V, out int r, out int g, out int b)
  {
    float H = h;
    while (H < 0) { H += 360; }; while (H >= 360) { H -= 360; };
    float R, G, B;
    if (V <= 0)
    { R = G = B = 0; }
    else if (S <= 0)
    {
      R = G = B = V;
    }
    else
    {
      // hf picks one of six 60-degree sectors and f is the position inside it. For H = 90 and S =
      // V = 1: i = 1, f = 0.5, qv = 0.5, so R = 0.5, G = 1, B = 0.
      float hf = H / 60.0f;
      int i = (int)Mathf.Floor(hf);
      float f = hf - i;
      float pv = V * (1 - S);
      float qv = V * (1 - S * f);
      float tv = V * (1 - S * (1 - f));
      switch (i)
      {
        case 0: R = V; G = tv; B = pv; break;  // Red is the dominant color
        case 1: R = qv; G = V; B = pv; break; // Green is the dominant color
        case 2: R = pv; G = V; B = tv; break;
        // Green is the dominant color
        case 3: R = pv; G = qv; B = V; break; // Blue is the dominant color
        case 4: R = tv; G = pv; B = V; break;
        // Blue is the dominant color
        case 5: R = V; G = pv; B = qv; break; // Red is the dominant color
        // Cases 6 and -1 reuse the colours of sectors 0 and 5.
        case 6: R = V; G = tv; B = pv; break; // Red is the dominant color
        case -1: R = V; G = pv; B = qv; break;  // Red is the dominant color
        default: R = G = B = V; break; // Just pretend its black/white
      }
    }
    // Each channel is scaled to 0–255 and clamped to that range.
    r = Clamp((int)(R * 255.0));
    g = Clamp((int)(G * 255.0));
    b = Clamp((int)(B * 255.0)); 
  }

  int Clamp(int i)
  {
    return Mathf.Clamp(i, 0, 255);
  }
}
