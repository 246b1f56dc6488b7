/*
 * Dialog contract: show plainly or with a style, action and navigation flag, or hide.
 */
using System;

public interface IDialog {

    void Show();

    void Show(DialogDisplayStyles displayStyle, Action showAction, bool showNavigation);

    void Hide();

    void Hide(bool goBack);

}
