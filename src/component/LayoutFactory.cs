/*
 * Repositions this UI object's children whenever its set of children changes.
 * OnTransformChildrenChanged walks the children in order and asks GetPos for each one's anchored
 * position. The first ten fill a staggered two-column grid, and any further children stack in a
 * third column.
 */
using UnityEngine;

namespace component
{
    public class LayoutFactory : MonoBehaviour
    {
        RectTransform rect;
        private void Awake()
        {
            rect = this.gameObject.GetComponent<RectTransform>();
        }

        void OnTransformChildrenChanged()
        {
            int count = transform.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform child = transform.GetChild(i);
                Vector3 pos = GetPos(i, count);
                child.GetComponent<RectTransform>().anchoredPosition = pos;
            }
        }

        int spaceMinX = 90;
        int spaceX = 130;
        int spaceY = 160;
        Vector3 GetPos(int i, int len)
        {
            Vector3 localpos = new Vector3();

            int spaceXNum = spaceX;
            int colIndex;
            int rowIndex;
            // The row count is capped at 5 and centres the grid vertically. For example, len 4
            // gives 2 rows, and child 3 lands at row 1, column 1: x = 260 + 130 = 390, y = -160 +
            // 80 = -80.
            float rows = Mathf.Ceil(len / 2.0f);
            if (rows > 5)
            {
                rows = 5;
            }
            if (i >= 10)
            {
                rowIndex = i - 10;
                colIndex = 2;
            }
            else
            {
                rowIndex = Mathf.CeilToInt((i + 1) / 2.0f) - 1;
                colIndex = i % 2;
            }
            // Rows that also hold a third-column child use the narrower 90 spacing.
            if (len > 10 && rowIndex < len - 10)
            {
                spaceXNum = spaceMinX;
            }
            localpos.x = colIndex * spaceXNum * 2 + rowIndex % 2 * spaceXNum;
            localpos.y = -rowIndex * spaceY + (rows - 1) * spaceY / 2;
            return localpos;
        }

    }

}
