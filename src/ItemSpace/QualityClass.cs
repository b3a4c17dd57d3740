/*
 * Maps each quality level 1 to 5 to its display color in an array ordered by level, so quality q
 * sits at index q - 1.
 */
using UnityEngine;

namespace ItemSpace
{
    //商品品质结构体（静态）
    public static class QualityClass
    {
        public class ItemInfo
        {
            //品质级别
            public int Quality;
            //品质对应颜色
            public Color color;

            public ItemInfo(int Quality,Color color)
            {
                this.Quality = Quality;
                this.color = color;
            }
        }

        static ItemInfo 破败 = new ItemInfo(1, Color.gray);
        static ItemInfo 普通 = new ItemInfo(2, Color.white);
        static ItemInfo 精良 = new ItemInfo(3, Color.blue);
        /// <summary>
        /// Components are 0-255 values divided by 255 to fit Unity's 0-1 color range, e.g. 212f /
        /// 255f ≈ 0.83.
        /// </summary>
        static ItemInfo 史诗 = new ItemInfo(4, new Color(212f / 255f, 55f / 255f, 204f / 255f));
        static ItemInfo 传说 = new ItemInfo(5, new Color(227f / 255f, 194f / 255f, 0));

        static public ItemInfo[] itemsInfo = new ItemInfo[] { 破败, 普通, 精良, 史诗, 传说 };
    }
}
