/*
 * Makes the object destroy itself on a pointer click, but only once delay seconds have passed
 * since Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace component
{
    public class DelayClickSuicide : MonoBehaviour, IPointerClickHandler
    {
        public float delay;
        bool canSucide;

        // Start is called before the first frame update
        void Start()
        {
            Invoke("Sucide", delay);
        }

        void Sucide()
        {
            canSucide = true;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks that arrive before the timer fires are ignored.
            if (canSucide) Destroy(gameObject);
        }
    }
}
