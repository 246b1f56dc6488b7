/*
 * Shows where the ball is as one icon in a row of five equal columns across this RectTransform.
 * Rebuild fills all five columns from a pool of prefab instances and leaves them hidden. Each
 * action event from MatchEvents first hides every column. It then fills and reveals the one column
 * the ball position maps to, mirrored left to right when teamInPossession is above zero.
 */
using UnityEngine;

public class MatchActionBar : UIManualSingleton<MatchActionBar>
{
	public MatchBallPosition BallPositionPrefab;

	private const int GridWidth = 5;
	private const int GridHeight = 1;
	private const int MaxPositions = 3;

	private readonly Vector2 InverseGridSize = new Vector2(1.0f / GridWidth, 1.0f / GridHeight);

	private MatchBallPosition[] playerPositions;
	private SimplePool<MatchBallPosition> playerPositionPool = new SimplePool<MatchBallPosition>();

	private void Start()
	{
		ManualSingleton<MatchEvents>.Instance.OnActionEvent += OnActionEvent;
	}

	protected virtual void OnEnable()
	{
		RequestRebuild(gameObject);
	}

	private void OnActionEvent(privivan.MatchSupport.ActionEvent actionEvent)
	{
		// Hide all, then selectively show below
		DeactivateAll();

		if (actionEvent == null)
		{
			return;
		}

		int ballPosition = ((int)actionEvent.ballPosition) - 1; // server index starting at 1

		// A server value of 0 or less gives a negative index, and every column stays hidden.
		if (ballPosition < 0)
		{
			return;
		}

		// Each column covers GridWidth consecutive positions. Server position 7 gives index 6, and
		// column 6 / 5 = 1. With teamInPossession above zero, that becomes 5 - 1 - 1 = 3.
		int x = ballPosition / GridWidth;

		if (actionEvent.teamInPossession > 0)
		{
			x = GridWidth - x - 1;
		}

		playerPositions[x].SetAction(actionEvent);
		playerPositions[x].gameObject.SetActive(true);
	}

	override protected void Rebuild()
	{
		if (playerPositions == null)
		{
			playerPositions = new MatchBallPosition[GridWidth];
		}

		DiscardUsedPoolItems();

		for (int i = 0; i < GridWidth; ++i)
		{
			playerPositions[i] = AddBallPosition(i);
		}
	}

	private MatchBallPosition AddBallPosition(int columnIndex)
	{
		MatchBallPosition instance = NextPooledItem();
		RectTransform playAreaRect = GetComponent<RectTransform>();

		RectTransform rectTransform = instance.GetComponent<RectTransform>();

		// The offsets run from the column's start at zero height to its end at full height,
		// measured from the anchors. With a 500-wide rect, column 2 spans x 200 to 300.
		rectTransform.offsetMin = GetOffset(playAreaRect, columnIndex, 0);
		rectTransform.offsetMax = GetOffset(playAreaRect, columnIndex + 1, 1);

		// NextPooledItem hands items out active, so each is hidden here until an action event
		// picks its column.
		instance.gameObject.SetActive (false);

		return instance;
	}

	private Vector2 GetOffset(RectTransform playAreaRect, int x, int y)
	{
		Rect rect = playAreaRect.rect;

		return new Vector2(
			rect.width * x * InverseGridSize.x,
			playAreaRect.rect.height * y * InverseGridSize.y);
	}

	private MatchBallPosition NextPooledItem()
	{
		if (playerPositionPool.IsEmpty())
		{
			// A new instance is made only when the pool is empty. It is parented here and added to
			// the pool, then popped below.
			MatchBallPosition newInstance = Instantiate(BallPositionPrefab);

			newInstance.transform.SetParent(transform);
			// HACK So things scale OK on ResolutionManager
			newInstance.transform.localScale = Vector3.one;

			playerPositionPool.Add(newInstance);
		}

		MatchBallPosition instance = playerPositionPool.Pop();
		instance.gameObject.SetActive(true);

		return instance;
	}

	private void DiscardUsedPoolItems()
	{
		DeactivateAll();
		playerPositionPool.DiscardAll();
	}

	private void DeactivateAll()
	{
		foreach (var usedObject in playerPositionPool.GetUsedObjects())
		{
			usedObject.gameObject.SetActive(false);
		}
	}
}
