// Part of the Unity engine stand-in: LayerMask with a fixed table of the layer names the game uses.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers (0-5) and the game's own layers from 8 on.
        static readonly string[] s_Names = BuildTable();

        static string[] BuildTable()
        {
            var names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            string[] own =
            {
                "Terrain", "User", "Player", "Monster", "NPC", "ItemObject", "Avatar", "Effect", "AttachEffect",
                "SceneEffect", "AirWall", "UI_3D", "UI_UP", "UI_DOWN", "UI_UP_2", "UI_DOWN_2", "Shadow_Only",
            };
            for (int i = 0; i < own.Length; i++) names[8 + i] = own[i];
            return names;
        }

        int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>The layer index of a layer name, or -1 if the name is not in the table.</summary>
        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            return Array.IndexOf(s_Names, layerName);
        }
    }
}
