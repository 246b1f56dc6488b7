/*
 * Dialog for selling a player that holds only its message text fields.
 */
using UnityEngine.UI;

public class SellPlayerDialog : Dialog<SellPlayerDialog>
{
    public UIText UIMessage;
    [UnityEngine.SerializeField] private Text Message;
}
