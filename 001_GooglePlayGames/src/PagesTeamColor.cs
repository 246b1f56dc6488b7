/*
 * Runs a paged colour picker over 14 colours, with the colour at index ignore left out, so there
 * is one page fewer than there are colours. Scrolling blends the two neighbouring colours for the
 * preview and reports the rounded colour index through onSetColor.
 */
using System;
using Renrivan;
using UnityEngine;
using UnityEngine.UI;
using privivan;

public class PagesTeamColor : MonoBehaviour {
	UIPages pages;
	public Color[] colors;

	public int ignore;
	public int colorNo;

	[HideInInspector]
	public Image showColor;

	public Action<int, Color> onSetColor = null;
	public Team.Types TeamType = Team.Types.Local;

	void Awake() {
		colors = new Color[14];
		for (int i = 0; i < 14; i++) {
			colors[i] = ((int)i).ToString().ToUnityColor();
		}

		pages = GetComponent<UIPages>();
		pages.numPages = colors.Length - 1;
		pages.userData = this;
		pages.onSetScrollPos += OnScroll;
	}

	int GetColorIndex(int pageIndex) {
		// Skips the ignored colour: with ignore = 3, page 3 maps to colour 4.
		if (pageIndex >= ignore) {
			pageIndex++;
		}
		return pageIndex;
	}

	public Color GetColor(int pageIndex) {
		int index = Mathf.Max(0, Mathf.Min(GetColorIndex(pageIndex), colors.Length - 1));
		return colors[index];
	}

	public void SetColor(int col) {
		// Inverse of GetColorIndex: with ignore = 3, colour 5 maps to page 4.
		if (col >= ignore) {
			col--;
		}
		if (pages == null) {
			pages = GetComponent<UIPages>();
		}

		pages.SetTo(col);
	}

	void OnScroll(UIPages pages, float page) {
		int pageFloor = Mathf.FloorToInt(page);
		// A page of 2.25 gives a colour that is 25% of the way from page 2's colour to page 3's.
		Color col = Color.Lerp(GetColor(pageFloor), GetColor(Mathf.CeilToInt(page)), page - pageFloor);
		if (showColor != null) {
			showColor.color = col;
		}

		int colId = Mathf.RoundToInt(page);
		if (colId >= ignore) {
			colId++;
		}

		if (onSetColor != null) {
			onSetColor(colId, col);
		}
	}
}
