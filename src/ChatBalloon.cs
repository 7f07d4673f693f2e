/*
 * Shows a chat balloon whose message appears one character at a time, with a border that grows
 * when the text gets taller than maxLabelHeight. The SetMessage overloads and SetIntroMessage
 * choose the look, reset state and start PrintMessage. PrintMessage reschedules itself with Invoke
 * until the whole message shows, then starts blinking nextArrow. ClickMessage first switches to
 * the faster speed; once printing is complete it closes the popup and runs the stored callback.
 * scrollBottom chooses whether the border grows downward, with a Top pivot and the arrow moving
 * down, or upward, with a Bottom pivot and the labels and line moving up.
 */
using UnityEngine;

public class ChatBalloon : MonoBehaviour {

	public UILabel label1;
	public UILabel label2;
	public UISprite border;
	public UISprite line;
	public UISprite nextArrow;
	public UISprite balloonArrow;

	/// <summary>
	/// Printed text height the body label may reach before the border grows; any excess is added to
	/// borderDefaultHeight.
	/// </summary>
	public int maxLabelHeight = 106;

	public int borderDefaultHeight = 249;
	public int label1DefaultPosY = 215;
	public int label2DefaultPosY = 173;
	public int lineDefaultPosY = 212;
	public int arrowDefaultPosY = 42;

	int lineWidth = 463;

	int currentPrintCount;
	int totalPrintCount;

	string targetMessage;

	/// <summary>
	/// Delay between characters: 0.1 s normally, 0.02 s after a click has sped printing up.
	/// </summary>
	float printSpeed = 0.1f;
	float printSpeedUp = 0.02f;

	float blingTime = 0.5f;

	ChatCallback callback;

	bool speedUp;
	bool complete;

	bool scrollBottom;


	/// <summary>
	/// Undoes growth left by a previous long message: it hides the arrow, restores the default
	/// border height and the default Y of the labels, line and arrow, stops the arrow blink and
	/// clears the body text.
	/// </summary>
	void Init()
	{
		speedUp = false;
		complete = false;
		
		CancelInvoke("BlingArrow");

		if (nextArrow != null)
		{
			nextArrow.gameObject.SetActive(false);
			Vector3 arrowPos = nextArrow.transform.localPosition;
			nextArrow.transform.localPosition = new Vector3(arrowPos.x, arrowDefaultPosY, arrowPos.z);
		}

		//말풍선 크기 제어
		border.height = borderDefaultHeight;

		Vector3 pos = Vector3.zero;

		if (label1 != null)
		{
			pos = label1.transform.localPosition;
			label1.transform.localPosition = new Vector3(pos.x, label1DefaultPosY, pos.z);
		}

		if (line != null)
		{
			pos = line.transform.localPosition;
			line.transform.localPosition = new Vector3(pos.x, lineDefaultPosY, pos.z);
		}

		pos = label2.transform.localPosition;
		label2.transform.localPosition = new Vector3(pos.x, label2DefaultPosY, pos.z);
		label2.text = string.Empty;

	}

	/// <summary>
	/// Player messages use the first border sprite with the tail mirrored on the left; others use
	/// the second with the tail on the right. Init runs afterwards and leaves the sprite choice
	/// alone.
	/// </summary>
	public void SetMessage(bool isPlayer, string name, string message, ChatCallback _callback)
	{
        scrollBottom = false;

        if (isPlayer)
		{
			border.spriteName = "chat window_01";			
			balloonArrow.transform.localPosition = new Vector3(-130, 0, 0);
            balloonArrow.flip = UIBasicSprite.Flip.Horizontally;
        }
		else
		{
			border.spriteName = "chat window_02";
			balloonArrow.transform.localPosition = new Vector3(130, 0, 0);
            balloonArrow.flip = UIBasicSprite.Flip.Nothing;
        }


		Init();

		gameObject.SetActive(true);

		callback = _callback;
		label1.text = name;
		// This is computed after the name is assigned, so the width follows the new name's printed
		// size.
		line.width = lineWidth - (int)label1.printedSize.x;
		targetMessage = message;
		totalPrintCount = targetMessage.Length;
		currentPrintCount = 0;

		PrintMessage();
	}

	/// <summary>
	/// Leaves the border height and label positions as the previous message left them, since Init
	/// is not called; only the speed-up and the arrow blinking start over.
	/// </summary>
	public void SetMessage(string message, ChatCallback _callback)
	{
        scrollBottom = false;
		speedUp = false;
		complete = false;
		CancelInvoke("BlingArrow");
		border.spriteName = "chat window_02";
		gameObject.SetActive(true);

		callback = _callback;
		targetMessage = message;
		totalPrintCount = targetMessage.Length;
		currentPrintCount = 0;

		PrintMessage();
	}
    /// <summary>
    /// Works like the TutorialPosition overload of SetMessage, but also moves the tail 64 units
    /// toward the chosen side and does not activate the object. Positions outside the six listed
    /// leave the tail unchanged.
    /// </summary>
    public void SetMessageTest(TutorialPosition pos, string message, ChatCallback _callback)
    {
        switch (pos)
        {
            case TutorialPosition.LEFT_TOP:
            case TutorialPosition.LEFT_MIDDLE:
            case TutorialPosition.LEFT_BOTTOM:
                balloonArrow.flip = UIBasicSprite.Flip.Horizontally;
                balloonArrow.transform.localPosition = new Vector3(-64, 0, 0);
                break;
            case TutorialPosition.RIGHT_TOP:
            case TutorialPosition.RIGHT_MIDDLE:
            case TutorialPosition.RIGHT_BOTTOM:
                balloonArrow.flip = UIBasicSprite.Flip.Nothing;
                balloonArrow.transform.localPosition = new Vector3(64, 0, 0);
                break;
        }

        scrollBottom = false;
        border.spriteName = "chat-window_03";
        Init();

        callback = _callback;
        targetMessage = message;
        totalPrintCount = targetMessage.Length;
        currentPrintCount = 0;

        PrintMessage();
    }
    public void SetMessage(TutorialPosition pos, string message, ChatCallback _callback)
	{
        switch (pos)
        {
            case TutorialPosition.LEFT_TOP:
            case TutorialPosition.LEFT_MIDDLE:
            case TutorialPosition.LEFT_BOTTOM:
                balloonArrow.flip = UIBasicSprite.Flip.Horizontally;
                break;
            case TutorialPosition.RIGHT_TOP:
            case TutorialPosition.RIGHT_MIDDLE:
            case TutorialPosition.RIGHT_BOTTOM:
                balloonArrow.flip = UIBasicSprite.Flip.Nothing;
                break;
        }

        scrollBottom = false;
		border.spriteName = "chat-window_03";
		Init();

		gameObject.SetActive(true);

		callback = _callback;
		targetMessage = message;
		totalPrintCount = targetMessage.Length;
		currentPrintCount = 0;

		PrintMessage();
	}

	/// <summary>
	/// Skips Init, so the border size and pivot and the label positions carry over from the last
	/// message; only the body text and the arrow are cleared.
	/// </summary>
	public void SetIntroMessage(string message, ChatCallback _callback)
	{
		speedUp = false;
		complete = false;

		CancelInvoke("BlingArrow");

		if (nextArrow != null)
		{
			nextArrow.gameObject.SetActive(false);
		}

		//화면 하단 트리거 고정
		scrollBottom = true;

		callback = _callback;
		targetMessage = message;
		totalPrintCount = targetMessage.Length;
		currentPrintCount = 0;
		label2.text = string.Empty;
		gameObject.SetActive(true);

		PrintMessage();
	}

	/// <summary>
	/// With scrollBottom set, a long message grows the border downward and moves the arrow, not the
	/// labels.
	/// </summary>
	public void SetMessage(string name, string message, ChatCallback _callback)
	{
		//화면 하단 트리거 고정
		scrollBottom = true;

		border.spriteName = "chat-window_03";

        Init();

        gameObject.SetActive(true);

		callback = _callback;
		label1.text = name;
		line.width = lineWidth - (int)label1.printedSize.x;
		targetMessage = message;
		totalPrintCount = targetMessage.Length;
		currentPrintCount = 0;

		PrintMessage();
	}

	void PrintMessage()
	{

		// The count goes up before printing, so the first call shows one character; a call past
		// the end returns without scheduling another.
		currentPrintCount++;

		if (currentPrintCount > targetMessage.Length)
		{
			return;
		}

		string text = targetMessage.Substring(0, currentPrintCount);
		label2.text = text;

		int totalHeight = (int)label2.printedSize.y;
		
		if (totalHeight > maxLabelHeight)
		{
            if(scrollBottom)
            {

				if(border.pivot != UIWidget.Pivot.Top)
				{
					border.pivot = UIWidget.Pivot.Top;
				}
					

                // Example: text printed 150 high gives add = 150 - 106 = 44, so the border becomes
                // 249 + 44 = 293 and the arrow moves to 42 - 44 = -2.
                int add = totalHeight - maxLabelHeight;

                border.height = borderDefaultHeight + add;


                Vector3 pos = nextArrow.transform.localPosition;

                nextArrow.transform.localPosition = new Vector3(pos.x, arrowDefaultPosY - add, pos.z);
            }
            else
            {

				// A Bottom pivot keeps the lower edge fixed, so the extra height pushes the top up
				// and the labels and line move up by add to stay inside.
				if(border.pivot != UIWidget.Pivot.Bottom)
				{
					border.pivot = UIWidget.Pivot.Bottom;
				}

                int add = totalHeight - maxLabelHeight;

				border.height = borderDefaultHeight + add;
                
                Vector3 pos = Vector3.zero;

				if (label1 != null)
				{
					pos = label1.transform.localPosition;
					label1.transform.localPosition = new Vector3(pos.x, label1DefaultPosY + add, pos.z);
				}

				if (line != null)
				{
					pos = line.transform.localPosition;
					line.transform.localPosition = new Vector3(pos.x, lineDefaultPosY + add, pos.z);
				}

                pos = label2.transform.localPosition;
                label2.transform.localPosition = new Vector3(pos.x, label2DefaultPosY + add, pos.z);
            }
        }

		if (currentPrintCount < totalPrintCount)
		{
			// The character just after the shown text is checked; a space is added at once by
			// recursion instead of after a delay, so spaces cause no pause.
			if (targetMessage[currentPrintCount] == ' ')
				PrintMessage();
			else
				Invoke("PrintMessage", speedUp ? printSpeedUp : printSpeed);
		}
		else
		{
			// Setting complete lets the next ClickMessage close the balloon even though speedUp is
			// still set.
			complete = true;
			BlingArrow();
		}
	}

	public void ClickMessage()
	{
		// Clicks during the fast print are ignored until the whole message is shown.
		if (speedUp && !complete)
		{ 
			return ;
		}

		if (currentPrintCount < totalPrintCount)
		{
			CancelInvoke("PrintMessage");
			speedUp = true;
			PrintMessage();
		}
		else
		{
			UIManager.Instance.PopupActive(false);

            HideComplete();
		}
	}

	void BlingArrow()
	{
		if (nextArrow == null)
		{ 
			return ;
		}

		// Stops the blink loop once the balloon has been hidden.
		if (!gameObject.activeSelf)
		{
			return ;
		}

		nextArrow.gameObject.SetActive(!nextArrow.gameObject.activeSelf);

		Invoke("BlingArrow", blingTime);


	}

	/// <summary>
	/// The page check and deactivation come before the callback, so a callback that opens a new
	/// message on this balloon turns it back on.
	/// </summary>
	void HideComplete()
	{
		UIManager.Instance.PageActiveCheck();
		gameObject.SetActive(false);

		if (callback != null)
		{
			callback.Invoke();
		}
	}



}
