/*
 * Builds a grid of Child copies under the Viewport/Content child and moves that content to scroll.
 * Spacing must be set before ChildCount is assigned, because positions are worked out at that
 * moment. Assigning ChildCount also finds the content, so it must come before SetDetalPos. Each
 * assignment adds that many new items and keeps existing ones.
 */
using UnityEngine;

namespace Assets.UI
{
    /// <summary>
    /// 滚动列表：在Viewport/Content下一次建出ChildCount个Child，并能滚到某一行
    /// </summary>
    public class ScrollList : MonoBehaviour
    {
        public enum Arrangement
        {
            Vertical
        }

        public GameObject Child;
        public Vector2 ViewPort;
        public int MaxPerLine = 1;
        public float setBig;
        private float spaceX;
        private float spaceY;
        private Transform content;

        /// <summary>
        /// 只有纵向排列
        /// </summary>
        public void SetArrangement(Arrangement value)
        {
        }

        /// <summary>
        /// 横向间距
        /// </summary>
        public void SetHorizontal(float space)
        {
            spaceX = space;
        }

        /// <summary>
        /// 纵向间距
        /// </summary>
        public void SetVertical(float space)
        {
            spaceY = space;
        }

        /// <summary>
        /// 赋值时建出这么多个Child，每行MaxPerLine个
        /// </summary>
        public int ChildCount
        {
            set
            {
                content = transform.Find("Viewport/Content");
                Vector2 size = Child.GetComponent<RectTransform>().sizeDelta;
                for (int i = 0; i < value; i++)
                {
                    int line = i / MaxPerLine;
                    int column = i % MaxPerLine;
                    Transform item = Instantiate(Child, content).transform;
                    item.localPosition = new Vector3(column * (size.x + spaceX), -line * (size.y + spaceY), 0);
                }
            }
        }

        /// <summary>
        /// 滚到第index行：内容移到pos（target是行内的第几个）
        /// </summary>
        public void SetDetalPos(int index, Vector2 pos, int target)
        {
            // Only pos is used.
            content.localPosition = pos;
        }
    }
}
