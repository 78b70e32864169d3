/*
 * Turns the object about its local up axis at rotationSpeed degrees per second.
 */
using UnityEngine;

namespace DanielLochner.Assets.SimpleScrollSnap
{
    public class Rotator : MonoBehaviour
    {
        #region Fields
        [SerializeField] private float rotationSpeed;
        #endregion

        #region Methods
        private void Update()
        {
            // Scaling by Time.deltaTime keeps the turn rate the same at any frame rate.
            transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
        }
        #endregion
    }
}
