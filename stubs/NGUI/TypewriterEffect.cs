// Stands in for NGUI's TypewriterEffect: types the text of the UILabel on its GameObject a few
// characters at a time, then runs onFinished once.
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	string mShown = "";
	float mCount;
	bool mActive;

	/// <summary>True while the text is still being typed.</summary>
	public bool isActive
	{
		get { return mActive; }
	}

	void OnEnable()
	{
		ResetToBeginning();
	}

	/// <summary>Starts typing again from the first character.</summary>
	public void ResetToBeginning()
	{
		mLabel = GetComponent<UILabel>();
		if (mLabel == null)
		{
			return;
		}
		// The label shows a part of mFullText while typing; otherwise its own text is the whole.
		if (!mActive || mLabel.text != mShown)
		{
			mFullText = mLabel.text ?? "";
		}
		mActive = true;
		mCount = 0f;
		Show(0);
	}

	/// <summary>Shows the whole text at once and ends the typing.</summary>
	public void Finish()
	{
		if (!mActive)
		{
			return;
		}
		TakeNewText();
		Show(mFullText.Length);
		End();
	}

	void Update()
	{
		if (!mActive)
		{
			return;
		}
		TakeNewText();
		mCount += charsPerSecond * Time.deltaTime;
		int count = Mathf.Min((int)mCount, mFullText.Length);
		Show(count);
		if (count >= mFullText.Length)
		{
			End();
		}
	}

	// Code that set the label's text while it was typing starts the typing over with that text.
	void TakeNewText()
	{
		if (mLabel.text != mShown)
		{
			mFullText = mLabel.text ?? "";
			mCount = 0f;
		}
	}

	void Show(int count)
	{
		mShown = mFullText.Substring(0, count);
		mLabel.text = mShown;
	}

	void End()
	{
		mActive = false;
		EventDelegate.Execute(onFinished);
	}
}
