/*
 * Message box with three modes: a single confirm button, yes/no buttons, or no buttons with an
 * automatic yes after two seconds. SetData sets the texts, picks the buttons and resizes the
 * border for a missing title and a multi-line message. Either button closes the popup first, then
 * calls the stored callback once with true or false.
 */
using UnityEngine;

public class MessagePopup : Popup
{
    public UILabel titleLabel;
    public UILabel messageLabel;
    public UISprite borderSprite;
    public GameObject btnObj;
    public GameObject btnConfirm;
    public GameObject btnNo;
    public GameObject btnYes;
    public UILabel btnConfirmLabel;
    public UILabel btnNoLabel;
    public UILabel btnYesLabel;

    public GameObject titleObj;
    public GameObject simpleBtnObj;

    private MessagePopupCallback thisCallback;

    public override void Start()
    {
        base.Start();
    }

    public void SetData(string title, string message, MessagePopupType type, MessagePopupCallback callback)
    {
        thisCallback = callback;

        titleLabel.text = title;
        messageLabel.text = message;

        switch (type)
        {
            case MessagePopupType.MESSAGE:
                btnObj.SetActive(true);
                simpleBtnObj.SetActive(false);
                btnConfirm.SetActive(true);
                btnNo.SetActive(false);
                btnYes.SetActive(false);
                btnConfirmLabel.text = GameManager.Instance.GetText("confirm");

                break;
            case MessagePopupType.CONFIRM:
                btnObj.SetActive(true);
                simpleBtnObj.SetActive(false);
                btnConfirm.SetActive(false);
                btnNo.SetActive(true);
                btnYes.SetActive(true);

                btnNoLabel.text = GameManager.Instance.GetText("no");
                btnYesLabel.text = GameManager.Instance.GetText("yes");
                break;
            case MessagePopupType.SIMPLE:
                btnObj.SetActive(false);
                simpleBtnObj.SetActive(true);
                // SIMPLE closes itself through OnBtnYes, so its callback receives true.
                Invoke("OnBtnYes", 2);
                break;
        }

        // Without a title, the border is shifted by its vertical gap to the title, and its height
        // changes by the same amount.
        if(string.IsNullOrEmpty(title))
        {
            titleObj.SetActive(false);
            int downY = Mathf.FloorToInt(borderSprite.transform.localPosition.y - titleObj.transform.localPosition.y);

            Vector3 curPos = borderSprite.transform.localPosition;
            borderSprite.transform.localPosition = new Vector3(curPos.x, curPos.y - downY, curPos.z);

            borderSprite.height -= downY;
        }


        int borderHeight = borderSprite.height;

        // Lines beyond the first grow the border and push the buttons down. For example, a printed
        // height of 90 with font size 24 and spacing 6 gives overLine 60.
        int overLine = (int)messageLabel.printedSize.y - (messageLabel.fontSize + messageLabel.spacingY);

        borderSprite.height = borderHeight + overLine;

        if (btnObj.activeSelf)
        {
            Vector3 curPos = btnObj.transform.localPosition;
            btnObj.transform.localPosition = new Vector3(curPos.x, curPos.y - overLine, curPos.z);
        }
    }

    public override void Close()
    {
        // Drops any Close still scheduled by Invoke.
        CancelInvoke("Close");
        base.Close();
    }

    public void OnBtnYes()
    {
        // Stops a pending SIMPLE timer, so a tap and the timer don't both fire.
        CancelInvoke("OnBtnYes");
        Close();
        if (thisCallback != null)
        {
            thisCallback(true);
            // Cleared so the callback runs at most once.
            thisCallback = null;
        }
    }

    public void OnBtnNo()
    {
        Close();
        if (thisCallback != null)
        {
            thisCallback(false);
            thisCallback = null;
        }
    }
}
