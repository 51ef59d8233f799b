/*
 * Asset holding the textures and fixed colours used by the house scene and the GUI, set per field
 * in the Inspector. Colours are Color32 with channels from 0 to 255 and alpha 255, which is fully
 * opaque. Each "Down" button colour is a darker shade of its normal colour, for example green
 * 7,237,0 against 3,180,0.
 */
using UnityEngine;

public class ColorConfig : ScriptableObject {

    [HeaderAttribute("House - TV Screen")]

        public Texture2D tvScreenContent;
        public Texture2D tvScreenFlimmer;

    [HeaderAttribute("House - Floor Buttons")]

        public Color32 floorButtonDefault = new Color32(93, 255, 0, 255);
        public Color32 floorButtonHighlight = new Color32(163, 255, 111, 255);

    [HeaderAttribute("GUI - Buttons")]

        public Color32 buttonGreen = new Color32(7, 237, 0, 255);
        public Color32 buttonGreenDown = new Color32(3, 180, 0, 255);

        public Color32 buttonOrange = new Color32(255, 138, 0, 255);
        public Color32 buttonOrangeDown = new Color32(208, 113, 0, 255);

    [HeaderAttribute("GUI - Character Select")]

        public Color32 characterSelectLevelDefault = new Color32(255, 255, 255, 255);
        public Color32 characterSelectLevelMax = new Color32(255, 138, 0, 255);

}
