/*
 * Keeps a short on-screen log of chat emojis. Sent emojis are added from the local prefab and
 * received ones from the remote prefab. The handlers stay attached to the server connection only
 * while this component is enabled.
 */
using UnityEngine;
using privivan.gameLobbyLib;

public class MatchChatLog : MonoBehaviour
{
	public MatchChatItem LocalChatItem;
	public MatchChatItem RemoteChatItem;

	private const int MaxItems = 2;

	private void OnEnable()
	{
		if (ManualSingleton<MatchServerConnection>.Exists)
		{
			ManualSingleton<MatchServerConnection>.Instance.OnSentEmoji += OnSentEmoji;
			ManualSingleton<MatchServerConnection>.Instance.OnReceivedEmoji += OnReceivedEmoji;
		}
	}

	private void OnDisable()
	{
		if (ManualSingleton<MatchServerConnection>.Instance != null)
		{
			ManualSingleton<MatchServerConnection>.Instance.OnSentEmoji -= OnSentEmoji;
			ManualSingleton<MatchServerConnection>.Instance.OnReceivedEmoji -= OnReceivedEmoji;
		}
	}

	private void OnSentEmoji(BattleSyncNotice.MESSAGE_CHAT item)
	{
		// Unity's overloaded == treats a destroyed component as null, so callbacks that arrive
		// after destruction are ignored.
		if (this == null)
		{
			return;
		}

		AddItem(LocalChatItem, item);
	}

	private void OnReceivedEmoji(BattleSyncNotice.MESSAGE_CHAT item)
	{
		if (this == null)
		{
			return;
		}

		AddItem(RemoteChatItem, item);
	}

	private void AddItem(MatchChatItem prefab, BattleSyncNotice.MESSAGE_CHAT item)
	{
		MatchChatItem instance = (MatchChatItem)Object.Instantiate(prefab);
		instance.SetMessage(item);
		instance.transform.SetParent(transform, false);

		// Children are trimmed from the front, where the earliest items sit. With three children,
		// count is 1 and child 0 is destroyed.
		int count = transform.childCount - MaxItems;

		for (int i = 0; i < count; ++i)
		{
			Destroy(transform.GetChild(0).gameObject);
		}
	}
}
