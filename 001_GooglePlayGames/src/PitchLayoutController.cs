/*
 * Lays pooled player-position objects out on a pitch grid of GridWidth columns by GridHeight rows
 * inside a play area rect. AddPlayerPosition takes a pooled or new item and numbers it, then
 * mirrors its grid coordinates for the play direction. It turns the cell bounds into offsets with
 * GetOffset, centres the item and scales it to fill its cell. DiscardUsedPoolItems hides every
 * placed item and hands them back to the pool, ready for the next layout pass.
 */
using System.Collections.Generic;
using static privivan.MatchSupport.Tactics;
using UnityEngine;

public abstract class PitchLayoutController<T> : RebuildableBehaviour where T : PlayerPosition {


  public enum PlayDirections {
    Up,
    Right,
    Left
  }


  public PlayDirections PlayDirection = PlayDirections.Up;


  /// <summary>
  /// Offset (Measured in Cells) to apply to all column lines.
  /// </summary>
  public float ColumnOffset = 0f;
  /// <summary>
  /// Size (Measured in Cells) of each column.
  /// </summary>
  public float ColumnSize = 1f;


  /// <summary>
  /// Offset (Measured in Cells) to apply to all row lines.
  /// </summary>
  public float[] RowOffsets;
  /// <summary>
  /// Size (Measured in Cells) of each row.
  /// </summary>
  public float RowSize = 1f;


  /// <summary>
  /// Keeps players square, using the smaller of their width and height.
  /// </summary>
  public bool PlayersMaintainAspect = false;


  public T PlayerPositionPrefab;
  protected SimplePool<T> playerPositionPool = new SimplePool<T>();
  private readonly int GridWidth;
  private readonly int GridHeight;
  private readonly Vector2 GridOffset = new Vector2(0f, 0f);
  private readonly Vector2 InverseGridSize;


  /// <summary>
  /// RowOffsets gets one entry per grid row, and InverseGridSize holds reciprocals so GetOffset can
  /// multiply rather than divide.
  /// </summary>
  public PitchLayoutController(int gridWidth, int gridHeight)
  {
    GridWidth = gridWidth;
    GridHeight = gridHeight;
    RowOffsets = new float[GridHeight];
    InverseGridSize = new Vector2(1f / GridWidth, 1f / GridHeight);
  }


  protected override RebuildStyles RebuildStyle
  {
    get
    {
      return RebuildStyles.Always;
    }
  }


  private void Start()
  {
    Canvas canvas = GetComponent<Canvas>();
    //Values set in-editor for debugging are overridden here.
    if (canvas != null)
      canvas.enabled = false;
  }

  private void OnValidate()
  {
    // Inspector edits only trigger a rebuild while in play mode.
    if (!Application.isPlaying) return;
    RequestRebuild();
  }


  public IEnumerable<T> GetUsedObjects() {
    return playerPositionPool.GetUsedObjects();
  }


  protected T AddPlayerPosition(Rect playAreaRect, int rowIndex, int columnIndex, privivan.MatchSupport.Tactics.PlayerPosition position, float xAlignment)
  {
    T playerPosition = NextPooledItem();
    // Row 0 always gets index 0, and other rows are numbered column by column. Example: with
    // GridHeight 5, column 2 and row 3 give 2 * 4 + 3 = 11.
    int index = (rowIndex == 0) ? 0 : (columnIndex * (GridHeight - 1)) + rowIndex;
    playerPosition.SetPosition(position, index);

    // Mirroring happens after the index is set, so the index follows the unmirrored grid. Right
    // mirrors columns and flips xAlignment (with GridWidth 5, column 1 becomes 3). Left mirrors
    // rows, and RowOffsets is then read at the mirrored row.
    switch (PlayDirection)
    {
      case PlayDirections.Right:
        columnIndex = (GridWidth - columnIndex - 1);
        xAlignment = -xAlignment;
        break;

      case PlayDirections.Left:
        rowIndex = (GridHeight - rowIndex - 1);
        break;
    }

    RectTransform rectTransform = playerPosition.GetComponent<RectTransform>();

    Vector2 minScaled = GetOffset(playAreaRect, columnIndex + ColumnOffset, rowIndex + RowOffsets[rowIndex], xAlignment);
    Vector2 maxScaled = GetOffset(playAreaRect, columnIndex + ColumnOffset + ColumnSize, rowIndex + RowOffsets[rowIndex] + RowSize, xAlignment);

    Vector2 desiredSize = maxScaled - minScaled;
    // The item's centre is the middle of its cell bounds.
    Vector2 position2D = minScaled + (desiredSize * 0.5f);

    //If we're maintaining aspect ratio, shrink the larger side to match the smaller one
    if (PlayersMaintainAspect)
    {
      // Example: an 80 by 60 cell with aspect kept becomes 60 by 60 around the same centre.
      if (desiredSize.x > desiredSize.y)
      {
        desiredSize.x = desiredSize.y;
      }
      else
      {
        desiredSize.y = desiredSize.x;
      }

      minScaled = position2D - (desiredSize * 0.5f);
      maxScaled = minScaled + desiredSize;
    }

    //Determine how big the player is, scale it relatively to this resolution.
    Vector2 startSize = rectTransform.offsetMax - rectTransform.offsetMin;
    // The item keeps its own start size around the centre, and the scale set below stretches it to
    // desiredSize. Example: a start size of 100 by 100 and a desired size of 60 by 60 give a scale
    // of 0.6 by 0.6, and with aspect kept z is 0.6 too.
    Vector2 halfStartSize = startSize * 0.5f;

    //Center the item.
    rectTransform.offsetMin = position2D - halfStartSize;
    rectTransform.offsetMax = position2D + halfStartSize;

    float scaleZ = 1f;

    if (PlayersMaintainAspect)
    {
      scaleZ = (desiredSize.x / startSize.x);
    }
    else
    {
      Vector3 scale = rectTransform.localScale;
      scaleZ = scale.z;
    }

    rectTransform.localScale = GetScale(startSize, desiredSize, scaleZ);

    return playerPosition;
  }


  private Vector3 GetScale(Vector2 startSize, Vector2 desiredSize, float zScale)
  {
    return new Vector3(desiredSize.x / startSize.x, desiredSize.y / startSize.y, zScale);
  }


  private Vector2 GetOffset(Rect playAreaRect, float x, float y, float xAlignment)
  {
    // For Up, columns run along the width and rows along the height; Right and Left swap the axes.
    // Example: for Up with a play area 500 wide, GridWidth 5, x 2 and no alignment, the result is
    // 500 * 2 / 5 = 200.
    switch (PlayDirection)
    {
      case PlayDirections.Up:
        return new Vector2(playAreaRect.width * (x + GridOffset.x + xAlignment) * InverseGridSize.x, playAreaRect.height * (y + GridOffset.y) * InverseGridSize.y);

      case PlayDirections.Right:
      case PlayDirections.Left:
        return new Vector2(playAreaRect.width * (y + GridOffset.y) * InverseGridSize.y, playAreaRect.height * (x + GridOffset.x + xAlignment) * InverseGridSize.x);

      default:
        DebugEx.LogErrorCat("Unknown Play Direction: ", PlayDirection);
        return Vector2.zero;
    }
  }


  private T NextPooledItem() {
    T item;

    // When the pool has nothing free, a new prefab instance is parented here, given a reset local
    // transform and added before the pop, so the pop has an item to take.
    if (playerPositionPool.IsEmpty()) {
      item = Instantiate(PlayerPositionPrefab);

      item.transform.SetParent(transform);
      item.transform.localPosition = Vector3.zero;
      item.transform.localRotation = Quaternion.identity;
      item.transform.localScale = Vector3.one;

      playerPositionPool.Add(item);
    }

    item = playerPositionPool.Pop();
    item.gameObject.SetActive(true);

    return item;
  }


  protected void DiscardUsedPoolItems() {
    // Every item in use is deactivated before the pool's DiscardAll call.
    foreach(T item in playerPositionPool.GetUsedObjects()) {
      item.gameObject.SetActive(false);
    }

    playerPositionPool.DiscardAll();
  }
}
