/*
 * Keeps the player's lobby inbox current by polling a HUD web service: a full load first, then
 * polls from the newest message id seen, and while a friend challenge is live, polls of that one
 * message alone. Each response is sorted into notifications, challenges, received and sent friend
 * requests keyed by the other user's id, and the online friends list; then the static OnUpdated
 * event tells the UI. Poll handlers schedule the next poll after RefreshTime, and refreshRequest
 * blocks a second poll while one is in flight. Challenge and friend-invite actions send their own
 * requests and fold the results back into the same collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using privivan.gameLobbyLib;
using static privivan.gameLobbyLib.HubService;
using privivan.MatchSupport;

using MESSAGE_TYPE = privivan.gameLobbyLib.HubService.MESSAGE_TYPE;
using MESSAGE_STATUS = privivan.gameLobbyLib.HubService.MESSAGE_STATUS;

using gl = privivan.gameLobbyLib;

public class HUDService : ManualSingleton<HUDService>
{
  /// <summary>
  /// Static, so subscribers attach to the class; OnLevelWasLoaded drops them all when a waiting
  /// scene loads.
  /// </summary>
  public static event System.Action OnUpdated;

  /// <summary>
  /// Taken from each successful full or incremental poll response.
  /// </summary>
  public int UnopenedPrizePackCount { get; private set; }

  List<MessageNotification> notifications = new List<MessageNotification>();
  public List<MessageNotification> Notifications { get { return notifications; } }

  List<MessageNotification> challenges = new List<MessageNotification>();
  public List<MessageNotification> Challenges { get { return challenges; } }

  /// <summary>
  /// Invites sent to the local user, keyed by the sender's user id, so each sender holds at most
  /// one entry.
  /// </summary>
  Dictionary<int, MessageNotification> receivedFriendRequest = new Dictionary<int, MessageNotification>();
  public Dictionary<int, MessageNotification> ReceivedFriendRequests { get { return receivedFriendRequest; } }

  /// <summary>
  /// Invites the local user sent, keyed by the recipient's user id.
  /// </summary>
  Dictionary<int, MessageNotification> sentFriendRequests = new Dictionary<int, MessageNotification>();
  public Dictionary<int, MessageNotification> SentFriendRequests { get { return sentFriendRequests; } }

  /// <summary>
  /// Replaced wholesale by the onlineFriends list of each successful poll response.
  /// </summary>
  List<privivan.gameLobbyLib.User> friends = new List<privivan.gameLobbyLib.User>();
  public List<privivan.gameLobbyLib.User> Friends { get { return friends; } }

  /// <summary>
  /// Delay passed to DelayedAction before every retry or next poll.
  /// </summary>
  const float RefreshTime = 5.0f;

  /// <summary>
  /// -1 until a message is seen; afterwards the highest message id so far, which RefreshAll polls
  /// send.
  /// </summary>
  int NewestMessageID = -1;
  /// <summary>
  /// -1 when no challenge is active; otherwise the challenge message that the Challenge state polls
  /// on its own.
  /// </summary>
  int ActiveMessageID = -1;
  /// <summary>
  /// Stored when a received challenge becomes active, so AcceptActiveChallenge can still connect
  /// after ActiveMessageID is cleared.
  /// </summary>
  string ActiveMessageBattleReference;

  /// <summary>
  /// Non-null while a poll request is in flight; Refresh returns early then.
  /// </summary>
  UnityEngine.Coroutine refreshRequest;
  /// <summary>
  /// The scheduled next call to Refresh, stopped when a poll starts sooner.
  /// </summary>
  UnityEngine.Coroutine delayedRefreshRequest;

  /// <summary>
  /// Picks which request Refresh sends: LoadAll fetches everything, RefreshAll passes
  /// NewestMessageID, and Challenge polls the active challenge message alone.
  /// </summary>
  enum States
  {
    LoadAll,
    RefreshAll,
    Challenge,
  };
  States state;

  /// <summary>
  /// Progress of the local side of a challenge; only Refreshing lets Refresh poll, and Canceling
  /// defers a cancel until SendChallengeSuccessful knows the message id.
  /// </summary>
  enum ChallengeStates
  {
    None,
    Sending,
    Canceling,
    Refreshing,
  }
  ChallengeStates challengeState;

  /// <summary>
  /// Without a logged-in user, the first Refresh comes from the login or register handler instead.
  /// </summary>
  void Start()
  {
    RegisterEvents();

    if (GameGlobals.Instance.IsLoggedIn)
    {
      Refresh();
    }
  }

  /// <summary>
  /// Waiting scenes drop every OnUpdated subscriber; other scenes add the login and register
  /// handlers again.
  /// </summary>
  void OnLevelWasLoaded(int level)
  {
    if (Scenes.IsWaiting(level))
    {
      OnUpdated = null;
    }
    else
    {
      RegisterEvents();
    }
  }

  void RegisterEvents()
  {
    GameGlobals.Instance.OnLoginSuccess += ClearAndRefresh;
    GameGlobals.Instance.OnRegisterSuccess += ClearAndRefresh;
  }

  /// <summary>
  /// Stopping both coroutines and nulling their handles first keeps the Refresh at the end from
  /// returning early on a stale in-flight handle.
  /// </summary>
  void ClearAndRefresh()
  {
    if (refreshRequest != null)
    {
      StopCoroutine(refreshRequest);
    }

    if (delayedRefreshRequest != null)
    {
      StopCoroutine(delayedRefreshRequest);
    }

    refreshRequest = null;
    delayedRefreshRequest = null;
    // The next user's messages load in full, and no challenge of the previous user stays active.
    state = States.LoadAll;
    NewestMessageID = -1;
    ActiveMessageID = -1;
    notifications.Clear();
    challenges.Clear();
    receivedFriendRequest.Clear();
    sentFriendRequests.Clear();
    friends.Clear();
    Refresh();
  }

  /// <summary>
  /// First challenge whose sender is the given user, or null when none matches.
  /// </summary>
  public MessageNotification GetChallenge(privivan.gameLobbyLib.User friendUser)
  {
    return Challenges.Find(delegate(MessageNotification message)
    {
      return message.fromUserID == friendUser.id;
    });
  }


  //=============================================================================================
  // refresh process
  //=============================================================================================
  public void Refresh()
  {
    // already a call in flight
    if (refreshRequest != null)
    {
      return;
    }

    // nobody is yet messing with this, so
    // setup the call now
    if (delayedRefreshRequest != null)
    {
      StopCoroutine(delayedRefreshRequest);
      delayedRefreshRequest = null;
    }

    // Offline or logged out: no request is sent, just another try after RefreshTime.
    if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable || !GameGlobals.Instance.IsLoggedIn)
    {
      delayedRefreshRequest = this.DelayedAction(RefreshTime, Refresh);
    }
    else
    {
      switch (state)
      {
        case States.LoadAll:
          refreshRequest = WebRequestHandler.Instance.BeginRequest(GameGlobals.Instance.GetHudServiceURL(), OnHudServiceRequestSuccessful, null, OnHudServiceRequestFailure);
          break;
        case States.RefreshAll:
          refreshRequest = WebRequestHandler.Instance.BeginRequest(GameGlobals.Instance.GetHudServiceURL(NewestMessageID), OnHudServiceRequestSuccessful, null, OnHudServiceRequestFailure);
          break;
        case States.Challenge:
          // In the Challenge state, Sending and Canceling both mean SendChallengeSuccessful has
          // not yet supplied the message id, so this round only waits.
          if (challengeState == ChallengeStates.Refreshing)
          {
            refreshRequest = WebRequestHandler.Instance.BeginRequest(GameGlobals.Instance.GetHudServiceRefreshMessageURL(ActiveMessageID), OnHudServiceRefreshMessageRequestSuccessful, null, OnHudServiceRequestFailure);
          }
          else
          {
            delayedRefreshRequest = this.DelayedAction(RefreshTime, Refresh);
          }
          break;
      }
    }
  }

  void OnHudServiceRequestSuccessful(UnityEngine.Networking.UnityWebRequest www, object param)
  {
    // Unity's equality treats a destroyed component as null, so a response arriving after
    // destruction is dropped.
    if (this == null) { return; }

    var response = JsonManager.Deserialize<HUDResponse>(www.downloadHandler.text);

    UnopenedPrizePackCount = response.unopenedPrizePackCount;

    if (response.clientRefreshNeeded)
    {
      LocalTeamLoader.Instance.Team.RefreshUser();
    }

    foreach (MessageNotification message in response.messages)
    {
      // keep track of the highest message id so we can do faster polling on recent messages
      if (message.messageID > NewestMessageID)
      {
        NewestMessageID = message.messageID;
      }
      switch (message.type)
      {
        case MESSAGE_TYPE.NEW_FRIENDS_CHALLENGE:
          HandleChallenge(message);
          break;
        case MESSAGE_TYPE.NEW_FRIENDS_INVITE:
          // An invite addressed to the local user was received and is keyed by its sender;
          // otherwise the local user sent it, keyed by the recipient.
          if (message.toUserID == GameGlobals.Instance.LocalUser.id)
          {
            UpdateFriendRequest(ReceivedFriendRequests, message, message.fromUserID);
          }
          else
          {
            UpdateFriendRequest(SentFriendRequests, message, message.toUserID);
          }
          break;
        case MESSAGE_TYPE.FRIENDS_INVITE_REJECTED:
        case MESSAGE_TYPE.FRIENDS_INVITE_ACCEPTED:
          // An accept or reject addressed to the local user answers an invite the local user sent,
          // so it goes to the sent map under the replying user's id; otherwise the local user
          // answered, and it goes to the received map under the inviter's id.
          if (message.toUserID == GameGlobals.Instance.LocalUser.id)
          {
            UpdateFriendRequest(SentFriendRequests, message, message.fromUserID);
          }
          else
          {
            UpdateFriendRequest(ReceivedFriendRequests, message, message.toUserID);
          }
          break;
        case gl.HubService.MESSAGE_TYPE.MESSAGE_DELETED:
          MessageDeleted(message);
          break;
        default:
          // Anything that is not a challenge, invite, reply or deletion becomes a plain
          // notification.
          Notifications.Add(message);
          break;
      }

      // Accepted invites are also deleted on the server; OnDeleteSuccess then removes them
      // locally.
      if (message.type == MESSAGE_TYPE.FRIENDS_INVITE_ACCEPTED)
      {
        DeleteMessage(message);
      }
    }

    // sort the notification list by messageID
    Notifications.Sort(delegate(MessageNotification a, MessageNotification b)
    {
      return -a.messageID.CompareTo(b.messageID);
    });

    // With no messages yet, the state stays LoadAll and the next poll fetches everything again.
    if (NewestMessageID >= 0 && state == States.LoadAll)
    {
      state = States.RefreshAll;
    }

    friends = response.onlineFriends;

    if (OnUpdated != null)
    {
      OnUpdated();
    }

    refreshRequest = null;
    // Next poll after RefreshTime, in whatever state the messages above left.
    delayedRefreshRequest = this.DelayedAction(RefreshTime, Refresh);
  }

  /// <summary>
  /// A MESSAGE_DELETED notice carries the removed message's id as its text; text that is not an
  /// integer is ignored.
  /// </summary>
  void MessageDeleted(MessageNotification message)
  {
    int messageID;

    if (int.TryParse(message.message, out messageID))
    {
      MessageDeleted(messageID);
    }
  }

  /// <summary>
  /// Searches all four collections, since |= still calls each search after an earlier hit;
  /// subscribers are told only when something was removed.
  /// </summary>
  public void MessageDeleted(int deleteMessage)
  {
    bool messageRemoved = false;

    messageRemoved |= MessageDeleted(deleteMessage, Notifications);
    messageRemoved |= MessageDeleted(deleteMessage, Challenges);
    messageRemoved |= MessageDeleted(deleteMessage, ReceivedFriendRequests);
    messageRemoved |= MessageDeleted(deleteMessage, SentFriendRequests);

    if (messageRemoved && OnUpdated != null)
    {
      OnUpdated();
    }
  }

  /// <summary>
  /// Removes only the first entry with that id.
  /// </summary>
  bool MessageDeleted(int messageID, List<MessageNotification> list)
  {
    for (int i = 0; i < list.Count; ++i)
    {
      MessageNotification message = list[i];

      if (message.messageID == messageID)
      {
        list.RemoveAt(i);
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Returning right after Remove keeps the foreach from advancing over a changed dictionary.
  /// </summary>
  bool MessageDeleted(int messageID, Dictionary<int, MessageNotification> dict)
  {
    foreach (KeyValuePair<int, MessageNotification> pair in dict)
    {
      if (pair.Value.messageID == messageID)
      {
        dict.Remove(pair.Key);
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Merges an invite message into a map keyed by the other user. An unknown key takes only new
  /// invites, so a reply for a request never seen is dropped. A known key changes only for a higher
  /// message id: with 10 stored, an incoming 14 replaces it, while an incoming 8 or 10 is ignored.
  /// </summary>
  void UpdateFriendRequest(Dictionary<int, MessageNotification> dict, MessageNotification message, int key)
  {
    bool add = !dict.ContainsKey(key);
    bool update = !add && dict[key].messageID < message.messageID;

    if (add)
    {
      if (message.type == MESSAGE_TYPE.NEW_FRIENDS_INVITE)
      {
        dict.Add(key, message);
      }
    }
    else if (update)
    {
      switch (message.type)
      {
        case MESSAGE_TYPE.NEW_FRIENDS_INVITE:
          // since we got a new request, lets be sure to delete it from the server so that the old version doesn't
          // silently remain there for an unlimited amount of time.
          if (dict[key].messageID >= 0)
          {
            RequestRejectFriendInvite(dict[key]);
          }
          dict[key] = message;
          break;
        case MESSAGE_TYPE.FRIENDS_INVITE_ACCEPTED:
        case MESSAGE_TYPE.FRIENDS_INVITE_REJECTED:
          // no need to keep it in local, so just remove it
          dict.Remove(key);
          break;
      }
    }
  }

  /// <summary>
  /// The state is kept, so the retry after RefreshTime sends the same kind of request.
  /// </summary>
  void OnHudServiceRequestFailure(UnityEngine.Networking.UnityWebRequest www, object param)
  {
    refreshRequest = null;
    delayedRefreshRequest = this.DelayedAction(RefreshTime, Refresh);
  }

  /// <summary>
  /// Reply to a single-message poll of the active challenge; ignoreTimedOut is false here, so a
  /// timeout is acted on only through this path, not through full or incremental loads.
  /// </summary>
  void OnHudServiceRefreshMessageRequestSuccessful(UnityEngine.Networking.UnityWebRequest www, object param)
  {
    if (this == null) { return; }

    var message = JsonManager.Deserialize<MessageNotification>(www.downloadHandler.text);

    HandleChallenge(message, false);

    refreshRequest = null;
    delayedRefreshRequest = this.DelayedAction(RefreshTime, Refresh);
  }

  /// <summary>
  /// Keeps one entry per message id in Challenges and reacts only to the active challenge, except
  /// that a new pending challenge becomes active when none is. The sender (fromUserID is the local
  /// user) reacts to accept, reject and busy; the receiver reacts to a cancel.
  /// </summary>
  void HandleChallenge(MessageNotification message, bool ignoreTimedOut = true)
  {
    // A repeat status of the same message from refresh polls replaces the one held.
    Challenges.RemoveAll(m => m.messageID == message.messageID);
    Challenges.Add(message);

    switch (message.status)
    {
      case MESSAGE_STATUS.DEFAULT:
        if (message.messageID == ActiveMessageID)
        {
          break;
        }

        // A pending challenge becomes the active one only when none is, and polling then narrows
        // to it; any other pending challenge gets an automatic BUSY reply.
        if (ActiveMessageID < 0)
        {
          ActiveMessageID = message.messageID;
          ActiveMessageBattleReference = message.battleReference;
          state = States.Challenge;
          challengeState = ChallengeStates.Refreshing;
          message.ShowChallenge();
        }
        else // busy
        {
          MatchCreator.SendChallengeResponse(message.messageID, HubService.CHALLENGE_RESPONSE.BUSY);
        }
        break;
      case MESSAGE_STATUS.FRIENDS_CHALLENGE_ACCEPTED:
        if (message.messageID != ActiveMessageID)
        {
          break;
        }

        // Only the challenger joins here; the receiver joins through AcceptActiveChallenge.
        if (message.fromUserID == GameGlobals.Instance.LocalUser.id)
        {
          CancelChallengePolling();
          message.JoinMatch();
        }
        break;
      case MESSAGE_STATUS.FRIENDS_CHALLENGE_REJECTED:
      case MESSAGE_STATUS.FRIENDS_CHALLENGE_BUSY:
        if (message.messageID != ActiveMessageID)
        {
          break;
        }

        if (message.fromUserID == GameGlobals.Instance.LocalUser.id)
        {
          CancelChallengePolling();
          ManualSingleton<DismissableDialog>.Instance.Show(message.status.GetEnum("TITLE"), message.status.GetEnum(), DialogDisplayStyles.Default);
        }
        break;
      case MESSAGE_STATUS.FRIENDS_CHALLENGE_CANCELED:
        if (message.messageID != ActiveMessageID)
        {
          break;
        }

        if (message.fromUserID != GameGlobals.Instance.LocalUser.id)
        {
          CancelChallengePolling();
          message.HideChallenge();
          ManualSingleton<DismissableDialog>.Instance.Show(message.status.GetEnum("TITLE"), message.status.GetEnum(), DialogDisplayStyles.Default);
        }
        break;
      case MESSAGE_STATUS.FRIENDS_CHALLENGE_TIMEDOUT:
        if (message.messageID != ActiveMessageID)
        {
          break;
        }

        // Logged for every timeout of the active challenge, including those seen in full or
        // incremental polls.
        Checkpoint.Challenges("Challenge_ChallengeTimeOut");

        // The sender sees a dialog, while the receiver just has the challenge hidden.
        if (!ignoreTimedOut)
        {
          CancelChallengePolling();
          if (message.fromUserID == GameGlobals.Instance.LocalUser.id)
          {
            ManualSingleton<DismissableDialog>.Instance.Show(message.status.GetEnum("TITLE"), message.status.GetEnum(), DialogDisplayStyles.Default);
          }
          else
          {
            message.HideChallenge();
          }
        }
        break;
    }
  }

  public void AcceptActiveChallenge()
  {
    // Read before CancelChallengePolling, which sets ActiveMessageID to -1.
    int messageID = ActiveMessageID;
    if (CancelChallengePolling())
    {
      var response = MatchCreator.SendChallengeResponse(messageID, CHALLENGE_RESPONSE.ACCEPTED);

      if (response != null)
      {
        // The cancel does not clear ActiveMessageBattleReference, so it still names the
        // challenge's battle.
        MatchMaking.Instance.ConnectTo(ActiveMessageBattleReference, MatchRules.MatchType.FriendMode);
      }
    }
  }

  public void RejectActiveChallenge()
  {
    int messageID = ActiveMessageID;
    if (CancelChallengePolling())
    {
      MatchCreator.SendChallengeResponse(messageID, CHALLENGE_RESPONSE.REJECTED);
    }
  }

  public void CancelActiveChallenge()
  {
    int messageID = ActiveMessageID;
    if (CancelChallengePolling())
    {
      MatchCreator.SendChallengeResponse(messageID, CHALLENGE_RESPONSE.CANCELED);
    }
  }

  /// <summary>
  /// Returns true only when a challenge was being polled; then ActiveMessageID goes back to -1 and
  /// polling to RefreshAll. While still Sending it marks Canceling and returns false, so
  /// SendChallengeSuccessful finishes the cancel once the id arrives. Every Challenge-state call
  /// removes the waiting indicator.
  /// </summary>
  bool CancelChallengePolling()
  {
    if (state != States.Challenge)
    {
      return false;
    }

    WaitingManager.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE);

    switch (challengeState)
    {
      case ChallengeStates.None:
      case ChallengeStates.Canceling:
        return false;
      case ChallengeStates.Sending:
        challengeState = ChallengeStates.Canceling;
        return false;
      case ChallengeStates.Refreshing:
        ActiveMessageID = -1;
        state = States.RefreshAll;
        return true;
    }
    return false;
  }

  public void SendChallenge(privivan.gameLobbyLib.User user)
  {
    // Only one challenge at a time; the state changes only if MatchCreator returns a request.
    if (state == States.Challenge)
    {
      return;
    }

    var response = MatchCreator.SendChallenge(user.id, SendChallengeSuccessful, SendChallenegeFailed);

    if (response != null)
    {
      state = States.Challenge;
      challengeState = ChallengeStates.Sending;
      WaitingManager.Instance.Add(WaitingFor.WAITING_FOR_RESPONSE);
    }
  }

  void SendChallenegeFailed(UnityEngine.Networking.UnityWebRequest www, object param)
  {
    // Drops back to incremental polling and clears the waiting indicator; the error dialog is
    // shown only when a request object is given.
    state = States.RefreshAll;
    WaitingManager.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE);

    if (www != null)
    {
      WebRequestErrorDialog.ShowError(www, param);
    }
  }

  void SendChallengeSuccessful(UnityEngine.Networking.UnityWebRequest www, object param)
  {
    if (this == null) { Debug.LogError("Why is this == null in SendChallengeSuccessful ?"); WaitingManager.Instance.Remove(WaitingFor.WAITING_FOR_RESPONSE); return; }

    var lastState = challengeState;

    // The reply body is the new challenge's message id, which Refresh then polls once
    // challengeState is Refreshing.
    ActiveMessageID = JsonManager.Deserialize<int>(www.downloadHandler.text);
    challengeState = ChallengeStates.Refreshing;

    // if we were told to cancel before we got the responseID we can do it as soon as we know the messageID
    if (lastState == ChallengeStates.Canceling)
    {
      CancelActiveChallenge();
    }
  }

  /// <summary>
  /// Carries the caller's callback and the target user through the request's param.
  /// </summary>
  private class AddFriend
  {
    public WebRequestHandler.WebRequestCallback successCallback;
    public gl.User friendUser;
  };

  public void SendFriendRequest(User friendUser, WebRequestHandler.WebRequestCallback successCallback)
  {
    AddFriend addFriend = new AddFriend();
    addFriend.friendUser = friendUser;
    addFriend.successCallback = successCallback;

    WebRequestHandler.Instance.BeginRequest(GameGlobals.Instance.GetFriendInviteURL(friendUser.id), SendFriendRequestSuccessful, addFriend);
  }

  void SendFriendRequestSuccessful(UnityEngine.Networking.UnityWebRequest www, object param)
  {
    AddFriend addFriend = param as AddFriend;

    int id = -1;
    // A reply that is not an integer leaves id at -1; the entry is still stored under the
    // recipient's id, replacing any earlier one.
    if (!int.TryParse(www.downloadHandler.text, out id))
    {
      id = -1;
    }

    MessageNotification message = new MessageNotification
    {
      messageID = id,
      fromUserID = GameGlobals.Instance.LocalUser.id,
      toUserID = addFriend.friendUser.id,
      toAvatarColor = addFriend.friendUser.avatarColor,
      toUserName = addFriend.friendUser.userName,
      toAvatarId = addFriend.friendUser.avatar_id,
      toAvatarUrl = addFriend.friendUser.soomla_AvatarLink
    };

    if (!SentFriendRequests.ContainsKey(addFriend.friendUser.id))
    {
      SentFriendRequests.Add(addFriend.friendUser.id, message);
    }
    else
    {
      SentFriendRequests[addFriend.friendUser.id] = message;
    }

    if (addFriend.successCallback != null)
    {
      // The callback gets the same param, which is the AddFriend object.
      addFriend.successCallback(www, param);
    }

    if (OnUpdated != null)
    {
      OnUpdated();
    }
  }

  /// <summary>
  /// The entry leaves the received map and OnUpdated fires at once, before the server answers.
  /// </summary>
  public void AcceptFriendInvite(MessageNotification message)
  {
    Checkpoint.Friends("Friends_RequestAccepted");
    ReceivedFriendRequests.Remove(message.fromUserID);
    WebRequestHandler.Instance.BeginRequest(ServerInfo.GetFriendsInviteAcceptURL(message.messageID), OnFriendInviteAcceptSuccess, message);
    if (OnUpdated != null)
    {
      OnUpdated();
    }
  }

  void OnFriendInviteAcceptSuccess(UnityEngine.Networking.UnityWebRequest www, object param)
  {
    // Starts a poll at once, unless one is in flight, and cancels the scheduled one.
    Refresh();
    DeleteMessage(param as MessageNotification);
  }

  /// <summary>
  /// On success, OnDeleteSuccess removes the message from every local collection.
  /// </summary>
  void DeleteMessage(MessageNotification message)
  {
    WebRequestHandler.Instance.BeginRequest(ServerInfo.GetHudServiceDeleteURL(message.messageID), OnDeleteSuccess, message);
  }

  public void OnDeleteSuccess(UnityEngine.Networking.UnityWebRequest www, object o)
  {
    var message = o as MessageNotification;
    MessageDeleted(message.messageID);
  }

  public void RejectFriendInvite(MessageNotification message)
  {
    Checkpoint.Friends("Friends_RequestRejected");
    RequestRejectFriendInvite(message);
  }

  void RequestRejectFriendInvite(MessageNotification message)
  {
    WebRequestHandler.Instance.BeginRequest(ServerInfo.GetFriendsInviteRejectURL(message.messageID), DeleteMessageOnSuccess, message);
  }

  /// <summary>
  /// Reject and block both end by deleting the invite message too.
  /// </summary>
  void DeleteMessageOnSuccess(UnityEngine.Networking.UnityWebRequest www, object o)
  {
    DeleteMessage(o as MessageNotification);
    if (OnUpdated != null)
    {
      OnUpdated();
    }
  }

  public void BlockFriendInvite(MessageNotification message)
  {
    Checkpoint.Friends("Friends_RequestBlocked");
    WebRequestHandler.Instance.BeginRequest(ServerInfo.GetFriendsInviteBlockURL(message.messageID), DeleteMessageOnSuccess, message);
  }

  /// <summary>
  /// Linear search of the online friends from the last poll; null if absent.
  /// </summary>
  public User GetFriend(int userID)
  {
    for (int i = 0; i < friends.Count; ++i)
    {
      if (friends[i].id == userID)
      {
        return friends[i];
      }
    }

    return null;
  }
}
