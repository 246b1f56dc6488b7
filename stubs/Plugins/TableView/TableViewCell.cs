// Stand-in for Tacticsoft's Table View for Unity UI: the base class of a TableView's rows.
using UnityEngine;

namespace Tacticsoft
{
    public class TableViewCell : MonoBehaviour
    {
        /// <summary>
        /// TableView puts unused cells aside under this identifier for GetReusableCell.
        /// </summary>
        public virtual string reuseIdentifier { get { return GetType().Name; } }
    }
}
