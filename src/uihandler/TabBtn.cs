using System;
using component;
using UnityEngine;
using UnityEngine.UI;

namespace uihandler
{
    /// <summary>
    /// One button of a TabGroup. Selected, its image shows picker's sprite and its label
    /// colorPicker's color; otherwise normal and normalColor. A click selects its tab.
    /// </summary>
    public class TabBtn : UIItem
    {
        public Sprite normal;
        public SpritePicker picker;
        public Color normalColor;
        public ColorPicker colorPicker;
        public int idx;

        private Image img;
        private Text txt;
        private Transform txtT;
        private Transform alert;
        private Action<TabBtn> selectAct;

        /// <param name="txtT">The label, when it lies outside the button; else the button's child "Text".</param>
        public TabBtn(Transform transformV, Transform txtT, Transform alert) : base(transformV)
        {
            this.txtT = txtT;
            this.alert = alert;
            img = transform.GetComponent<Image>();
            normal = img.sprite;
            picker = transform.GetComponent<SpritePicker>();
            txt = txtT != null ? txtT.GetComponent<Text>() : GetChild<Text>("Text");
            normalColor = txt.color;
            colorPicker = txt.GetComponent<ColorPicker>();
            UseClick();
        }

        public void SetData(string label, Action<TabBtn> selectAct, int idx)
        {
            txt.text = label;
            this.selectAct = selectAct;
            this.idx = idx;
        }

        public void Select(bool bl)
        {
            img.sprite = bl ? picker.sprite : normal;
            if (colorPicker != null)
            {
                txt.color = bl ? colorPicker.color : normalColor;
            }
        }

        protected override void OnClickHandler()
        {
            if (selectAct != null)
            {
                selectAct(this);
            }
        }

        public override void SetActive(bool bl)
        {
            base.SetActive(bl);
            if (txtT != null)
            {
                txtT.gameObject.SetActive(bl);
            }
            if (alert != null)
            {
                alert.gameObject.SetActive(bl);
            }
        }
    }
}
