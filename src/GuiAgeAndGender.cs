/*
 * Collects the player's age and gender from UI callbacks and enables the accept button only once
 * both are valid. OnAgeSet, OnMale and OnFemale each set their flag, then call CheckAcceptButton,
 * which swaps the button sprite and interactability. OnAccept saves both values to PlayerPrefs,
 * passes them to IxviRo and AnalyticsUtils, starts ResourcesLoader and destroys this object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuiAgeAndGender : MonoBehaviour
{
	private bool ageSet;

	private bool genderSet;

	private int playerAge;

	private string playerGender;

	[SerializeField]
	private Image AcceptButtonBg;

	[SerializeField]
	private Sprite disabledSprite;

	[SerializeField]
	private Sprite enabledSprite;

	[SerializeField]
	private Button AcceptButton;

	[SerializeField]
	private GameObject maleSelected;

	[SerializeField]
	private GameObject femaleSelected;

	public void OnAccept()
	{
		PlayerPrefs.SetString("gender", this.playerGender);
		PlayerPrefs.SetInt("age", this.playerAge);
		int ageLimit = IxviRo.GetInstance().GetIntProperty("age_limit", 13);
		// With the default limit of 13, age 12 passes true and age 13 passes false.
		IxviRo.GetInstance().SetChildDirectedTreatment(this.playerAge < ageLimit);
		IxviRo.GetInstance().InitAdNetworks();
		AnalyticsUtils.SaveEventPlayerAge(this.playerAge);
		AnalyticsUtils.SaveEventPlayerGender(this.playerGender);
		UnityEngine.Object.FindObjectOfType<ResourcesLoader>().Load();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void OnAgeSet(string ageString)
	{
		int age = -1;
		// A failed parse leaves age at 0, so non-numeric text clears ageSet; accepted ages are 1
		// to 119.
		int.TryParse(ageString, out age);
		if (age > 0 && age < 120)
		{
			this.playerAge = age;
			this.ageSet = true;
		}
		else
		{
			this.ageSet = false;
		}
		this.CheckAcceptButton();
	}

	public void OnMale()
	{
		this.maleSelected.SetActive(true);
		this.femaleSelected.SetActive(false);
		this.playerGender = "male";
		this.genderSet = true;
		this.CheckAcceptButton();
	}

	public void OnFemale()
	{
		this.maleSelected.SetActive(false);
		this.femaleSelected.SetActive(true);
		this.playerGender = "female";
		this.genderSet = true;
		this.CheckAcceptButton();
	}

	private void CheckAcceptButton()
	{
		if (this.ageSet && this.genderSet)
		{
			this.AcceptButtonBg.sprite = this.enabledSprite;
			this.AcceptButton.interactable = true;
		}
		else
		{
			this.AcceptButtonBg.sprite = this.disabledSprite;
			this.AcceptButton.interactable = false;
		}
	}

	private void Update()
	{
	}
}
