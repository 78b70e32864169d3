/*
 * Each frame, sets this object's Text to white when the Toggle on its parent is on and to black
 * otherwise, so the label follows the selection.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DanielLochner.Assets.SimpleScrollSnap
{
    public class FileSelected : MonoBehaviour
    {
        private void Update()
        {
            if (transform.parent.GetComponent<Toggle>().isOn)
            {
                GetComponent<Text>().color = Color.white;
            }
            else
            {
                GetComponent<Text>().color = Color.black;
            }
        }
    }
}
