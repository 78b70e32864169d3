using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    // A hidden switch: five taps in a row on the object's button run the action.
    public class HackButtonHandler
    {
        private static readonly int TAPS = 5;

        private int count = 0;

        public HackButtonHandler(Transform transform, Action action)
        {
            Button button = transform.GetComponent<Button>();
            button.onClick.AddListener(()=>{
                count++;
                if (count < TAPS)
                {
                    return;
                }
                count = 0;
                action();
            });
        }
    }
}
