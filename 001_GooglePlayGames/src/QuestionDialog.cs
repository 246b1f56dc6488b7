/*
 * A two-button question dialog. Show stores the display style, darkens the screen only for
 * ShowPrevious, fills texts and icon through Change and then opens the dialog, whose DisplayStyle
 * reports the stored style. Buttons call OnButton with their index, which passes it to the
 * callback without closing the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuestionDialog : Dialog<QuestionDialog> 
{
	public UIText title;
	public UIText messageText;
	public UIText button0Text;
	public UIText button1Text;

	public Image Icon;

	public Image Button1Icon;

	public Graphic darkenScreen;

    public UIText ValueText;

	private Action<int> onAnswer;

	DialogDisplayStyles style = DialogDisplayStyles.ShowHeader;

	public void Show(	string message,
							string button0,
							string button1,
							Action<int> onAnswer,
							string titleText,
                            Sprite icon = null,
							DialogDisplayStyles style  =DialogDisplayStyles.ShowPrevious)

	{
		this.style = style;
		darkenScreen.gameObject.SetActive(style == DialogDisplayStyles.ShowPrevious);

		Change(message,button0,button1,onAnswer, titleText, icon);

		Show ();
	}

	protected override DialogDisplayStyles DisplayStyle
	{
		get
		{
			return style;
		}
	}

	protected override void Awake ()
	{
        base.Awake ();
	}

	public void OnButton(int option)
	{
		if(onAnswer !=null)
			onAnswer(option);
    }

	/// <summary>
	/// The answer is not used; the call only hides the dialog.
	/// </summary>
	public void Hide(int answer)

	{
		Hide();
    }

	public void Change(	string message,
							string button0,
							string button1,
							Action<int> onAnswer,
							string titleText,
							Sprite icon = null)
	{
		this.onAnswer = onAnswer;

		title.text = titleText;
		messageText.text = message;
		button0Text.text = button0;
		button1Text.text = button1 ?? string.Empty;
		// A null or empty second label hides the second button's parent object, leaving a
		// one-button dialog.
		button1Text.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(button1));

        if(icon == null)
        {
            Icon.gameObject.SetActive(false);
        }
        else
        {
            Icon.gameObject.SetActive(true);
            Icon.sprite = icon;
        }
	}
}
