/*
 * A MatchNotification dialog with only the behaviour AutoHidingDialog gives it.
 */
using UnityEngine;
using privivan.MatchSupport;

public class MatchNotification : AutoHidingDialog<MatchNotification>
{
}
