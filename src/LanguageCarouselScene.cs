/*
 * Builds the language carousel from the language service's available languages and preselects the
 * one stored in Prefs. SetLanguage changes the language, and EndScene moves on through the
 * background audio object.
 */
using AssemblyCSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class LanguageCarouselScene : MonoBehaviour {

	ILanguageService _languageService;

	[Inject]
	public void Construct(ILanguageService languageService)
	{
		_languageService = languageService;
	}

	void Start () {

	    int selected = 0;
	    var currentLang = Prefs.GetLanguageValue();

	    IList<String> languageList = _languageService.GetAvailableLanguages();
	    String[] languageNames = new string[languageList.Count];

	    for (int i = 0; i < languageList.Count; i++)
	    {
	        languageNames[i] = languageList[i];
	        // If the stored value matches nothing, index 0 is selected. If it matches more than
	        // once, the last match wins.
	        if (currentLang == languageNames[i])
	        {
	            selected = i;
	        }

	    }

	    LanguageCarousel carousel = (LanguageCarousel)FindObjectOfType(typeof(LanguageCarousel));
        carousel.BuildsPanels(languageNames, selected);
	}

    public void SetLanguage(string lang)
	{
		_languageService.SetNewLanguage (lang);
	}

    public void EndScene()
    {
		PlayBackgroundAudio playBackgroundAudio = (PlayBackgroundAudio)FindObjectOfType (typeof(PlayBackgroundAudio));
            // Needs a PlayBackgroundAudio in the scene, since the result is used without a null
            // check.
            playBackgroundAudio.NextSceneWithoutFade(NavigateOptions.OptionOne);
    }
}
