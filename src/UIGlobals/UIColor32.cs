/*
 * A shared palette of Color32 values kept as public static fields and grouped into team colours,
 * bike background colours and general UI colours. Every entry is built from 0–255 channel values
 * with alpha 255, so all of them are fully opaque. The fields are static and not readonly, so any
 * code can reassign one at runtime and every later read anywhere sees the new value. The class
 * holds no instance state, and its public constructor only produces an empty object.
 */
using UnityEngine;

namespace UIGlobals
{
    public class UIColor32
    {
        /// <summary>
        /// Lagenda, RalleriaOrange and Pumpkin hold the same value, as do LC135 and RalleriaRed;
        /// changing one does not change its twin.
        /// </summary>
        public static Color32 Lagenda = new Color32(211, 84, 0, 255);
        /// <summary>
        /// Obrinor is close to ObrinorBg further down but not equal to it (0,176,155 against
        /// 0,165,154), so changing one leaves the other as it is.
        /// </summary>
        public static Color32 Obrinor = new Color32(0, 176, 155, 255);
        public static Color32 LC135 = new Color32(232, 39, 39, 255);

        public static Color32 RalleriaOrange = new Color32(211, 84, 0, 255);
        public static Color32 RalleriaRed = new Color32(232, 39, 39, 255);
        public static Color32 RalleriaBlack = new Color32(16, 16, 16, 255);
        public static Color32 RalleriaWhite = new Color32(210, 210, 210, 255);
        public static Color32 RalleriaBlue = new Color32(34, 44, 133, 255);

        /// <summary>
        /// A dark grey (50,50,50) that is independent of the team colours around it.
        /// </summary>
        public static Color32 MenuDisabled = new Color32(50, 50, 50, 255);

        // Bike background colors
        public static Color32 LagendaOrangeBg = new Color32(238, 92, 34, 255);
        /// <summary>
        /// The Bg values are separate from the team colours above them; for example LagendaRedBg
        /// (213,41,39) is not the same as LC135 or RalleriaRed (232,39,39).
        /// </summary>
        public static Color32 LagendaRedBg = new Color32(213, 41, 39, 255);
        public static Color32 LagendaWhiteBg = new Color32(102, 174, 221, 255);
        public static Color32 LagendaBlueBg = new Color32(47, 62, 144, 255);

        public static Color32 LC135BlackBg = new Color32(207, 176, 25, 255);
        public static Color32 LC135BlueBg = new Color32(32, 104, 177, 255);
        public static Color32 LC135OrangeBg = new Color32(239, 68, 19, 255);

        public static Color32 ObrinorBg = new Color32(0, 165, 154, 255);

        // UI colors
        public static Color32 Turquoise = new Color32(26, 188, 156, 255);
        public static Color32 GreenSea = new Color32(22, 160, 133, 255);
        public static Color32 Emerald = new Color32(46, 204, 113, 255);
        public static Color32 Nephritis = new Color32(39, 174, 96, 255);
        public static Color32 PeterRiver = new Color32(52, 152, 219, 255);
        public static Color32 BelizeHole = new Color32(41, 128, 185, 255);
        public static Color32 Amethyst = new Color32(155, 89, 182, 255);
        public static Color32 Wisteria = new Color32(142, 68, 173, 255);
        public static Color32 WetAsphalt = new Color32(52, 73, 94, 255);
        public static Color32 MidnightBlue = new Color32(44, 62, 80, 255);
        public static Color32 Sunflower = new Color32(241, 196, 15, 255);
        public static Color32 Orange = new Color32(243, 156, 18, 255);
        public static Color32 Carrot = new Color32(230, 126, 34, 255);
        public static Color32 Pumpkin = new Color32(211, 84, 0, 255);
        public static Color32 Alizarin = new Color32(231, 76, 60, 255);
        public static Color32 Pomegranate = new Color32(192, 57, 43, 255);
        public static Color32 Clouds = new Color32(236, 240, 241, 255);
        public static Color32 Silver = new Color32(189, 195, 199, 255);
        public static Color32 Concrete = new Color32(149, 165, 166, 255);
        public static Color32 Asbestos = new Color32(127, 140, 141, 255);

        /// <summary>
        /// Every field is static, so an instance made here carries no data of its own.
        /// </summary>
        public UIColor32() { }
    }
}
