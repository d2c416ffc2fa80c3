/*
 * Manages a row of tab buttons built from the children of a root transform, with optional parallel
 * groups for label texts and alert badges kept in separate hierarchies. The constructor wraps the
 * existing children. SetData clones the first child as a template until there is one button per
 * label, then hides the rest. Select marks one button and reports its index to the callback.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace uihandler
{
    public class TabGroup : UIItem
    {
        public const int SELECTED_NONE = -1;

        public string[] labelList;
        public List<TabBtn> btns;
        private Action<int> selectAct;
        private Transform txtGroup;//文本区组
        private Transform baseTxt;

        private Transform baseTab;
        public Sprite tabNormalSprite;
        public Sprite tabSprite;
        public Color tabNormalColor;
        public Color tabColor;

        private Transform baseAlert;
        private Transform alertGroup;

        /// <summary>
        /// -1 means nothing is selected; Select and ClearSelected are the only methods that change
        /// it.
        /// </summary>
        public int selectIdx = SELECTED_NONE;//选择索引

        /// <param name="transformV">子按钮</param>
        public TabGroup(Transform transformV, Action<int> selectAct,
             Transform txtGroup = null, Transform alertGroup = null) : base(transformV)
        {
            this.selectAct = selectAct;

            int count = transform.childCount;
            this.txtGroup = txtGroup;
            this.alertGroup = alertGroup;
            btns = new List<TabBtn>();
            if (txtGroup != null)
            {
                // The first child of each group is the template SetData clones for extra buttons.
                baseTxt = txtGroup.GetChild(0);
            }

            baseTab = transform.GetChild(0);
            if (alertGroup != null)
            {
                baseAlert = alertGroup.GetChild(0);
            }

            for (int i = 0; i < count; i++)
            {
                Transform aPrefab = null;
                if (alertGroup != null)
                {
                    // Child i of the root is paired with child i of each optional group, so those
                    // groups need at least as many children as the root.
                    aPrefab = alertGroup.GetChild(i);
                }

                Transform txt = txtGroup == null ? null : txtGroup.GetChild(i);
                TabBtn btn = new TabBtn(transform.GetChild(i), txt, aPrefab);
                btns.Add(btn);
                {
                    // Overwritten on every pass, so the sprites and colors kept come from the last
                    // existing button; SetData copies the normal sprite and color onto each clone.
                    tabNormalSprite = btn.normal;
                    tabSprite = btn.picker.sprite;
                    tabNormalColor = btn.normalColor;
                    if (btn.colorPicker != null)
                        tabColor = btn.colorPicker.color;
                }
            }
        }

        public void SetData(string[] labels, float spNumX = 0, float spNumY = 0)
        {
            labelList = labels;
            // Only labels beyond the current button count create clones; buttons are never
            // destroyed, only hidden when unused.
            int len = labels.Length;            
            //按钮生成

            for (int i = btns.Count; i < len; i++)
            {
                // Each clone is placed by its index from the template, not from the previous
                // clone: with spNumX 100, the button at index 3 sits 300 right of the template,
                // and spNumY moves it down the same way.
                var sox = spNumX * i;
                var soy = spNumY * i;
                Transform sp = UnityEngine.Object.Instantiate(baseTab, transform, false);
                Transform txt = null;
                if (baseTxt != null)
                {
                    txt = UnityEngine.Object.Instantiate(baseTxt, txtGroup, false);
                }

                Transform alert = null;
                if (alertGroup != null)
                {
                    alert = GameObject.Instantiate(baseAlert, alertGroup, false);
                    alert.transform.localPosition = new Vector3(baseAlert.transform.localPosition.x + sox,
                                                        baseAlert.transform.localPosition.y - soy, 0);
                }
                sp.transform.localPosition = new Vector3(baseTab.transform.localPosition.x + sox,
                                                         baseTab.transform.localPosition.y - soy, 0);
                if (txt != null)
                    txt.transform.localPosition = new Vector3(baseTxt.transform.localPosition.x + sox,
                                                        baseTxt.transform.localPosition.y - soy, 0);
                TabBtn btn = new TabBtn(sp, txt, alert);
                btn.normal = tabNormalSprite;//为了符合新版本不改而已
                btn.normalColor = tabNormalColor;
                btns.Add(btn);
            }

            for (int i = 0; i < btns.Count; i++)
            {
                TabBtn btn = btns[i];
                if (labels.Length > i)
                {
                    btn.SetActive(true);
                    // Rebinds each visible button's label, click handler and index on every call.
                    btn.SetData(labelList[i], SelectTab, i);
                }
                else { btn.SetActive(false); }
            }
        }

        public bool IsSelectedNone()
        {
            return selectIdx == SELECTED_NONE;
        }

        private void SelectTab(TabBtn btn)
        {
            Select(btn.idx);
        }

        public TabBtn GetSelectedTab()
        {
            return btns[selectIdx];
        }

        public void Select(int idx, bool must = false)
        {
            // Selecting the current tab again is ignored unless must is true, which makes the
            // button states and the callback run again.
            if (selectIdx == idx && (!must)) return;

            selectIdx = idx;
            if (btns == null) return;

            for (int i = btns.Count - 1; i >= 0; i--)
            {
                btns[i].Select(i == idx);
            }

            // The callback runs after every button's state is updated, so it sees the new
            // selection.
            selectAct(idx);
        }

        public void ClearSelected()
        {
            // Clears the visual state and the index without calling the selection callback.
            if (selectIdx != SELECTED_NONE)
            {
                btns[selectIdx].Select(false);
                selectIdx = SELECTED_NONE;
            }
        }

        public override void SetActive(bool bl)
        {
            // Text labels live under a separate parent, so hiding the group must hide them too.
            base.SetActive(bl);
            if (txtGroup != null)
            {
                txtGroup.gameObject.SetActive(bl);
            }
        }
    }
}
