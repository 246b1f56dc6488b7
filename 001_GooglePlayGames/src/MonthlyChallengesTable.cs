/*
 * Table data source listing monthly challenges followed by practice challenges, all drawn with the
 * same row prefab and its MonthlyChallengeUI component. Row counts and cell contents are read live
 * from the challenge service. While enabled, the table requests a rebuild whenever either list
 * changes.
 */
using UnityEngine;
using Tacticsoft;

public class MonthlyChallengesTable : TableViewDataSource<TableViewCell>
{
		public TableViewCell MonthlyChallengeRowPrefab;
		public float rowHeight = 110f;

		protected override TableViewCell GetPrefab ()
		{
				return MonthlyChallengeRowPrefab;
		}

		void OnEnable ()
		{
				ManualSingleton<ChallengeService>.Instance.OnChallengesUpdated += RequestRebuild;
				ManualSingleton<ChallengeService>.Instance.OnPracticeChallengesUpdated += RequestRebuild;
				// Also rebuilds on enable, so a table shown after the lists have already loaded
				// still fills.
				RequestRebuild ();
		}

		void OnDisable ()
		{
				if (ManualSingleton<ChallengeService>.Exists) {
						ManualSingleton<ChallengeService>.Instance.OnChallengesUpdated -= RequestRebuild;
						ManualSingleton<ChallengeService>.Instance.OnPracticeChallengesUpdated -= RequestRebuild;
				}
		}

		public override int GetNumberOfRowsForTableView (TableView tableView)
		{
				// Each list counts only when its Available flag is set, e.g. 3 monthly and 2
				// practice challenges give 5 rows.
				int challengeCount = 0;
				if (ManualSingleton<ChallengeService>.Instance.ChallengesAvailable)
						challengeCount += ManualSingleton<ChallengeService>.Instance.ChallengeCount;

				if (ManualSingleton<ChallengeService>.Instance.PracticeChallengesAvailable)
						challengeCount += ManualSingleton<ChallengeService>.Instance.PracticeChallenges.Count;

				return challengeCount;
		}

		public override float GetHeightForRowInTableView (TableView tableView, int rowIndex)
		{
				return rowHeight;
		}

		public override TableViewCell GetCellForRowInTableView (TableView tableView, int rowIndex)
		{
				// Rows 0 to ChallengeCount-1 map straight to monthly challenge indexes.
				if (ManualSingleton<ChallengeService>.Instance.ChallengesAvailable && rowIndex < ManualSingleton<ChallengeService>.Instance.ChallengeCount) {
						TableViewCell monthlyChallengeCell = GetCell (tableView, "MonthlyChallengeUI", MonthlyChallengeRowPrefab);
						MonthlyChallengeUI monthlyChallengeUI = monthlyChallengeCell.GetComponent<MonthlyChallengeUI> ();
						monthlyChallengeUI.SetChallengeIndex (rowIndex);
						return monthlyChallengeCell;
				} else {
						// Shifts the row into a practice list index: with 3 monthly challenges,
						// row 4 becomes practice index 1.
						rowIndex -= ManualSingleton<ChallengeService>.Instance.ChallengeCount;
						if (ManualSingleton<ChallengeService>.Instance.PracticeChallengesAvailable && rowIndex < ManualSingleton<ChallengeService>.Instance.PracticeChallenges.Count) {
								TableViewCell monthlyChallengeCell = GetCell (tableView, "MonthlyChallengeUI", MonthlyChallengeRowPrefab);
								MonthlyChallengeUI monthlyChallengeUI = monthlyChallengeCell.GetComponent<MonthlyChallengeUI> ();
								monthlyChallengeUI.SetPracticeChallenge (ManualSingleton<ChallengeService>.Instance.PracticeChallenges [rowIndex]);
								return monthlyChallengeCell;
						}
						// A row outside both ranges gets a cell that is not set up with any
						// challenge.
						return GetCell (tableView, "MonthlyChallengeUI", MonthlyChallengeRowPrefab);
				}
		}

		private TableViewCell GetCell (TableView tableView, string type, TableViewCell prefab)
		{
				// Every cell uses the same reuse key, so a recycled cell keeps its previous row's
				// data until SetChallengeIndex or SetPracticeChallenge overwrites it.
				TableViewCell cell = tableView.GetReusableCell (type);
				
				if (cell == null) {
						cell = NewItem (prefab);
				} else {
						cell.gameObject.SetActive (true);
				}

				return cell;
		}
}
