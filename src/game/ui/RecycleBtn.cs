/*
 * Arms a UI image as a hover target: ReadyEat tints it red and enables scaling to 1.3 on pointer
 * enter and back to 1 on exit, and EndEat disarms it and restores white and normal scale, each
 * tween taking 0.3 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace game.ui
{
    public class RecycleBtn : MonoBehaviour , IPointerEnterHandler,IPointerExitHandler
    {
        Image img;
        Color overColor = new Color(1,0.47f,0.47f,1);
        bool useEat = false;

        void Awake()
        {
            // Cached here, so ReadyEat and EndEat assume Awake has already run.
            img = this.gameObject.GetComponent<Image>();
        }

        #region MyRegion
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (useEat)
            {
                transform.DOScale(new Vector3(1.3f,1.3f,1.3f),.3f);
            }
        }


        public void OnPointerExit(PointerEventData eventData)
        {
            if (useEat)
            {
                transform.DOScale(Vector3.one, .3f);
            }
        }
        #endregion
        public void ReadyEat()
        {
            img.DOColor(overColor, .3f);
            useEat=true;
        }

        public void EndEat()
        {
            useEat =false;
            img.DOColor(Color.white, .3f);
            // Resets scale even if the pointer never left, since OnPointerExit ignores disarmed
            // state.
            transform.DOScale(Vector3.one, .3f);
        }

    }
}
