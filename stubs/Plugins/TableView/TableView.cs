// Stand-in for Tacticsoft's Table View for Unity UI: a vertical list whose rows its dataSource
// supplies. Nothing is drawn here, so every row counts as visible: ReloadData builds them all.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tacticsoft
{
    [RequireComponent(typeof(ScrollRect))]
    public class TableView : MonoBehaviour
    {
        private ITableViewDataSource m_dataSource;
        private bool m_requiresReload;
        private float m_scrollY;
        private Transform m_reusableCellContainer;
        private readonly List<TableViewCell> m_cells = new List<TableViewCell>();
        private readonly List<TableViewCell> m_reusableCells = new List<TableViewCell>();
        private readonly List<float> m_rowHeights = new List<float>();

        /// <summary>
        /// Setting the data source reloads the table in the next Update.
        /// </summary>
        public ITableViewDataSource dataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; m_requiresReload = true; }
        }

        /// <summary>
        /// Returns a cell put aside by the last reload under this identifier, or null. The game's
        /// rows are identified by their class or by their prefab's name.
        /// </summary>
        public TableViewCell GetReusableCell(string reuseIdentifier)
        {
            TableViewCell cell = m_reusableCells.Find(c => c != null && (c.reuseIdentifier == reuseIdentifier
                || c.name == reuseIdentifier || c.name == reuseIdentifier + "(Clone)"));
            m_reusableCells.Remove(cell);
            return cell;
        }

        /// <summary>
        /// Puts the current cells aside, then asks the data source for the row count, the height
        /// of each row and its cell, which becomes a child of the content.
        /// </summary>
        public void ReloadData()
        {
            m_requiresReload = false;
            if (m_reusableCellContainer == null)
            {
                // Kept out of the content, whose children are the rows between its paddings.
                m_reusableCellContainer = new GameObject("ReusableCells").transform;
                m_reusableCellContainer.gameObject.SetActive(false);
            }
            foreach (TableViewCell cell in m_cells)
            {
                if (cell != null)
                {
                    cell.transform.SetParent(m_reusableCellContainer, false);
                    m_reusableCells.Add(cell);
                }
            }
            m_cells.Clear();
            m_rowHeights.Clear();
            if (m_dataSource == null)
            {
                return;
            }
            int rows = m_dataSource.GetNumberOfRowsForTableView(this);
            for (int i = 0; i < rows; i++)
            {
                m_rowHeights.Add(m_dataSource.GetHeightForRowInTableView(this, i));
            }
            ScrollRect scrollRect = GetComponent<ScrollRect>();
            Transform content = scrollRect != null && scrollRect.content != null ? scrollRect.content : transform;
            for (int i = 0; i < rows; i++)
            {
                TableViewCell cell = m_dataSource.GetCellForRowInTableView(this, i);
                m_reusableCells.Remove(cell);
                cell.transform.SetParent(content, false);
                // As in Tacticsoft, rows stay above the content's bottom padding where it has one.
                Transform bottom = content.Find("BottomPadding");
                if (bottom != null)
                    cell.transform.SetSiblingIndex(bottom.GetSiblingIndex());
                else
                    cell.transform.SetAsLastSibling();
                m_cells.Add(cell);
            }
            scrollY = m_scrollY;
        }

        public float scrollableHeight
        {
            get
            {
                float height = 0;
                foreach (float h in m_rowHeights)
                {
                    height += h;
                }
                return Math.Max(0, height - ViewHeight);
            }
        }

        public float scrollY
        {
            get { return m_scrollY; }
            set
            {
                float scrollable = scrollableHeight;
                m_scrollY = Math.Max(0, Math.Min(value, scrollable));
                ScrollRect scrollRect = GetComponent<ScrollRect>();
                if (scrollRect != null && scrollable > 0)
                {
                    scrollRect.verticalNormalizedPosition = 1 - m_scrollY / scrollable;
                }
            }
        }

        /// <summary>
        /// Scrolls the least distance that brings the whole row into view.
        /// </summary>
        public void EnsureRowVisible(int row)
        {
            if (row < 0 || row >= m_rowHeights.Count)
            {
                return;
            }
            float top = 0;
            for (int i = 0; i < row; i++)
            {
                top += m_rowHeights[i];
            }
            float bottom = top + m_rowHeights[row];
            if (top < m_scrollY)
            {
                scrollY = top;
            }
            else if (bottom > m_scrollY + ViewHeight)
            {
                scrollY = bottom - ViewHeight;
            }
        }

        public void ScrollViewValueChanged(Vector2 newScrollValue)
        {
            m_scrollY = (1 - newScrollValue.y) * scrollableHeight;
        }

        private float ViewHeight
        {
            get { RectTransform rt = transform as RectTransform; return rt != null ? rt.rect.height : 0; }
        }

        private void OnEnable()
        {
            ScrollRect scrollRect = GetComponent<ScrollRect>();
            if (scrollRect != null)
            {
                scrollRect.onValueChanged.AddListener(ScrollViewValueChanged);
            }
        }

        private void OnDisable()
        {
            ScrollRect scrollRect = GetComponent<ScrollRect>();
            if (scrollRect != null)
            {
                scrollRect.onValueChanged.RemoveListener(ScrollViewValueChanged);
            }
        }

        private void Update()
        {
            if (m_requiresReload)
            {
                ReloadData();
            }
        }
    }
}
