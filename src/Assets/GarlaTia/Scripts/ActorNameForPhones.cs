/*
 * Sets the TextMeshPro text on this object, once at start, to the localized name of actorName. For
 * "_ar" and "_ir" the name goes through ArabicFixer.
 */
using UnityEngine;
using TMPro;
using ArabicSupport;

namespace Amnesia
{
	public class ActorNameForPhones : MonoBehaviour 
	{
		public string actorName;
		private string nameForActor;
		
		// Use this for initialization
		void Start () 
		{
			// When there is no localized entry, nameForActor stays unset.
			if(GlobalVariables.storyBook.dicActorsData.ContainsKey(actorName) && GlobalVariables.storyBook.dicActorsData[actorName].dicNames.ContainsKey(LanguageManager.chosenLanguage))
				{
					nameForActor = GlobalVariables.storyBook.dicActorsData[actorName].dicNames[LanguageManager.chosenLanguage];
				}
				//Ugly stuf
				if(LanguageManager.chosenLanguage == "_ar" || LanguageManager.chosenLanguage == "_ir")
				{
					nameForActor = ArabicSupport.ArabicFixer.Fix(nameForActor, false, false);
				}
				GetComponent<TextMeshProUGUI>().text = nameForActor;
		}
	}

	
}
