// Stand-in for NGUI's UIInput: a text field. Its value (cut to characterLimit) runs onChange when it
// changes and shows in its label (defaultText while empty); Submit runs onSubmit with UIInput.current
// set. The host types by selecting it (UICamera.selectedObject), setting value, then calling Submit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	/// <summary>The label that shows the text; found among the children when not set.</summary>
	public UILabel label;

	/// <summary>The most characters the value may have; 0 for no limit.</summary>
	public int characterLimit;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";
	[SerializeField] protected string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == mValue) return;
			mValue = v;
			UpdateLabel();
			if (!gameObject.InScene) return;
			UIInput previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = previous;
			}
		}
	}

	/// <summary>The text the label shows while the value is empty.</summary>
	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	/// <summary>Whether the input has the focus (is UICamera.selectedObject).</summary>
	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (isSelected) UICamera.selectedObject = null;
		}
	}

	/// <summary>Runs onSubmit with UIInput.current set to this input.</summary>
	public void Submit()
	{
		UIInput previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onSubmit);
		}
		finally
		{
			current = previous;
		}
	}

	public void RemoveFocus() { isSelected = false; }

	private void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>(true);
		if (label != null && string.IsNullOrEmpty(mDefaultText) && string.IsNullOrEmpty(mValue)) mDefaultText = label.text;
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
