/*
 * Keeps a set of toggles in step with the current locale. When a different toggle is turned on, it
 * switches language, saves the profile and restarts the screen controller without animations.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ChooseLanguageScreen : IScreen
{
	[SerializeField] List<OptionalLanguage> languageToggles = new List<OptionalLanguage>();

	[Serializable]
	private class OptionalLanguage
	{
		public UIToggle toggle;
		public LocaleContainer.Lang language;
	}

	private void Awake()
	{
		foreach (var item in languageToggles)
		{
			var t = item.toggle;
			t.onChange.Clear();
			// t is copied on each iteration, so each handler reports its own toggle.
			t.onChange.Add(new EventDelegate(() =>
				{
					OnSelectLanguage(t);
				}));
		}
		
	}

	void OnDestroy()
	{
		languageToggles.ForEach(a=>a.toggle.onChange.Clear());
	}


	protected override void OnActivateStart()
	{
		var selectedLanguage = LocaleContainer.Instance ? LocaleContainer.Instance.Current : LocaleContainer.Lang.English;
		foreach (var l in languageToggles)
		{
			// Setting value fires onChange, but OnSelectLanguage does nothing when the language
			// already matches, so syncing the toggles does not cause a restart.
			l.toggle.value = (l.language == selectedLanguage);
		}
	}


	private void OnSelectLanguage(UIToggle toggle)
	{

		// Turning a toggle off is ignored; only the toggle being switched on acts.
		if (toggle.value && LocaleContainer.Instance)
		{
			var value = languageToggles.Find(a=>(a.toggle==toggle));
			if (value != null && LocaleContainer.Instance.Current != value.language)
			{
				Debug.Log("Select language: " + value.language);
				LocaleContainer.Instance.SelectLang(value.language);
				PlayerProfile.instance.Save();
				ScreenController.instance.Restart();
				ScreenController.instance.SkipAnimations();
			}
		}
	}
}
