/*
 * Underlines a UI Text by cloning it as a child filled with underscores sized to its width, and
 * makes the original a Button that runs the optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace component
{
    public class LinkText
    {
        Action clickAct;
        const string line = "Underline";
        public Text txt;
        public LinkText(Transform transform, Action clickAct = null)
        {
            this.clickAct = clickAct;
            txt = transform.gameObject.GetComponent<Text>();
            if (txt == null) return;
            Text txt1 = GameObject.Instantiate(txt, transform);
            txt1.name = line;
            txt1.rectTransform.anchoredPosition3D = Vector3.zero;
            txt1.text = "_";
            float wid = txt1.preferredWidth;
            // Underscore count nearest the text width, e.g. 100 / 7 rounds to 14; the clone
            // already holds one, so the loop adds len - 1.
            int len = (int)Mathf.Round(txt.preferredWidth / wid);
            for (int i = 1; i < len; i++)
            {
                txt1.text += "_";
            }
            txt.gameObject.AddComponent<Button>().onClick.AddListener(ClickHandler);
        }

        void ClickHandler()
        {
            if (clickAct != null) clickAct();
        }
    }
}
