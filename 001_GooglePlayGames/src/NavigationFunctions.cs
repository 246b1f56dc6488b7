/*
 * Button-facing wrappers that open the selected-user dialog or BetaDialog.
 */
using UnityEngine;

public class NavigationFunctions : MonoBehaviour
{
    public void ShowSelectedUserDialog()
    {
        SelectedUserDialog.Instance.Show();
    }
    public void ShowShopDialog()
    {		
        BetaDialog.Show();
    }
}
