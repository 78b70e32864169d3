/*
 * Each Expand call flips the expanded state and passes it to the Animator's "expanded" bool, so
 * alternate calls open and close the panel.
 */
using UnityEngine;

namespace DanielLochner.Assets.SimpleScrollSnap
{
    public class ExpandInformation : MonoBehaviour
    {
        private bool expanded = false;
        #region Methods
        public void Expand()
        {
            expanded = !expanded;
            GetComponent<Animator>().SetBool("expanded", expanded);
        }
        #endregion
    }
}
