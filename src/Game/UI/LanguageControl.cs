/*
 * Ties a Dropdown to LanguageManager, using option texts as language names for GetLanguage and
 * SetLanguage.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Logic;

namespace Game.UI
{
    public class LanguageControl
    {
        // Shows the current language on the dropdown and switches to the one picked.
        public void Init(Transform transform)
        {
            Dropdown dropdown = transform.GetComponent<Dropdown>();
            LanguageManager manager = BeanFactory.GetBean<LanguageManager>();
            string language = manager.GetLanguage();
            // Without an exact text match the value stays as it was; with duplicate texts the last
            // match wins.
            for (int i = 0; i < dropdown.options.Count; i++)
            {
                if (dropdown.options[i].text == language)
                {
                    dropdown.value = i;
                }
            }
            // Added after the loop, so setting the starting value does not call SetLanguage.
            dropdown.onValueChanged.AddListener((int index)=>{
                manager.SetLanguage(dropdown.options[index].text);
            });
        }
    }
}
