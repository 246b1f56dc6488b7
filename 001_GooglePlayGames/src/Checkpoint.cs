/*
 * Each public method fixes a category name and forwards its arguments to Record, which appends one
 * line to the shared static Calls list. Methods that take no detail or value pass Record's
 * defaults instead.
 */
using System.Collections.Generic;

/// <summary>
/// Stands in for the analytics service: each checkpoint the game reports is kept in memory, in
/// Calls, as "Category eventName detail value", instead of being sent.
/// </summary>
public static class Checkpoint
{
	/// <summary>
	/// Shared by every caller for the life of the program. Record only adds to it, so entries pile
	/// up in call order.
	/// </summary>
	public static readonly List<string> Calls = new List<string>();

	public static void Screen(string name) { Record("Screen", name); }
	public static void Navigation(string eventName, string detail) { Record("Navigation", eventName, detail); }
	public static void Economy(string eventName, string detail, long value = 0) { Record("Economy", eventName, detail, value); }
	public static void Transfer(string eventName, string detail = null, long value = 0) { Record("Transfer", eventName, detail, value); }
	public static void Training(string eventName, string detail, long value) { Record("Training", eventName, detail, value); }
	public static void Draft(string eventName, string detail) { Record("Draft", eventName, detail); }
	/// <summary>
	/// Users and Competitions take any object as detail, and its ToString text goes into the line.
	/// </summary>
	public static void Users(string eventName, object detail) { Record("Users", eventName, detail); }
	public static void Friends(string eventName) { Record("Friends", eventName); }
	public static void Social(string eventName, string detail) { Record("Social", eventName, detail); }
	public static void Challenges(string eventName) { Record("Challenges", eventName); }
	public static void ChallengeMatch(string eventName, string detail) { Record("ChallengeMatch", eventName, detail); }
	public static void Competitions(string eventName, object detail) { Record("Competitions", eventName, detail); }
	public static void Achievements(string eventName, string detail) { Record("Achievements", eventName, detail); }
	public static void PreMatch(string eventName, string detail) { Record("PreMatch", eventName, detail); }
	public static void Match(string eventName, string detail) { Record("Match", eventName, detail); }
	public static void MatchEngine(string eventName, string detail) { Record("MatchEngine", eventName, detail); }

	/// <summary>
	/// Concatenation turns a null detail into nothing and the value into its digits. For example,
	/// Economy("Buy", "Pack", 50) gives "Economy Buy Pack 50", while Screen("Home") gives "Screen
	/// Home  0" with two spaces.
	/// </summary>
	static void Record(string category, string eventName, object detail = null, long value = 0)
	{
		Calls.Add(category + " " + eventName + " " + detail + " " + value);
	}
}
