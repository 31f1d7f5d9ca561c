/*
 * Collects small shared helpers: an integer 2D vector with component-wise arithmetic and equality,
 * and static routines that resize NGUI sprites by height, format a time span, clamp a float to
 * [-1, 1] and draw a wireframe cube with Unity debug lines. The helpers hold no state and do not
 * depend on each other, so they can be called in any order.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.UI
{
    #region наша заморочка

    /// <summary>
    /// Value type, so copies are independent. The Vector2 overloads truncate each float toward zero
    /// before adding, e.g. (3,4) + (1.9,-1.9) gives (4,3).
    /// </summary>
    public struct IntVector2
    {
        public int x, y;
        public IntVector2(int x, int y){this.x = x; this.y = y;}
        public static IntVector2 operator + (IntVector2 a, IntVector2 b) {return new IntVector2 (a.x + b.x, a.y + b.y);}
        public static IntVector2 operator + (IntVector2 a, Vector2 b) {return new IntVector2 (a.x + (int)b.x, a.y + (int)b.y);}
        public static IntVector2 operator - (IntVector2 a, IntVector2 b) {return new IntVector2 (a.x - b.x, a.y - b.y);}
        public static IntVector2 operator - (IntVector2 a, Vector2 b) {return new IntVector2 (a.x - (int)b.x, a.y - (int)b.y);}
        public static IntVector2 operator * (IntVector2 a, int b) {return new IntVector2 (a.x * b, a.y * b);}
        public static bool operator == (IntVector2 a, IntVector2 b) {return a.x == b.x && a.y == b.y;}
        public static bool operator != (IntVector2 a, IntVector2 b) {return a.x != b.x || a.y != b.y;}
        private int sqrMagnitude {get {return x * x + y * y;}}
    }

    #endregion
    public static class GameHelper
    {
        /// <summary>
        /// MakePixelPerfect first resets the sprite to its atlas pixel size, then the sprite is
        /// scaled to the requested height with its aspect ratio kept, e.g. a 200x100 sprite at
        /// height 50 becomes 100x50. A positive maxWidth then caps the width and shrinks the height
        /// by the same ratio: with maxWidth 80, 100x50 becomes 80x40. Widths and capped heights are
        /// truncated to int.
        /// </summary>
        public static void SetSpriteSizeByHeight(UISprite sprite, int height, int maxWidth = 0)
        {
            sprite.MakePixelPerfect();
            var scale = height / (float) sprite.height;
            sprite.height = height;
            var width = sprite.width*scale;
            sprite.width = (int)width;
            if (maxWidth > 0 && sprite.width > maxWidth)
            {
                var scale2 = (float) sprite.width/maxWidth;
                sprite.width = maxWidth;
                var normalizedHeight = (int) (sprite.height/scale2);
                sprite.height = normalizedHeight;                
            }
        }

        /// <summary>
        /// Reads only the Hours, Minutes and Seconds components, so whole days are dropped: 1 day 2
        /// h 5 min gives "h: 2 m: 5 s: 0".
        /// </summary>
        public static string GetLocalizedTimeSpan(TimeSpan timeSpan)
        {
            return "h: " + timeSpan.Hours + " m: " + timeSpan.Minutes +
                   " s: " + timeSpan.Seconds;
        }

        /// <summary>
        /// NaN passes through unchanged because both comparisons are false for it.
        /// </summary>
        public static float ConstrainToPlusMinusOne(float inputValue)
        {
            if (inputValue < -1) inputValue = -1;
            if (inputValue > 1) inputValue = 1;
            return inputValue;
        }

        /// <summary>
        /// Draws the 12 edges of an axis-aligned cube of side size centred on pos: four vertical
        /// edges, then the top square, then the bottom square. Debug.DrawLine with no duration
        /// lasts a single frame, so the cube must be drawn every frame to stay visible.
        /// </summary>
        public static void DrawLinedCube(Vector3 pos, float size, Color color)
        {
            float hs = size/2f;
            Debug.DrawLine(new Vector3(pos.x - hs, pos.y - hs, pos.z - hs), new Vector3(pos.x - hs, pos.y + hs, pos.z - hs), color);
            Debug.DrawLine(new Vector3(pos.x + hs, pos.y - hs, pos.z - hs), new Vector3(pos.x + hs, pos.y + hs, pos.z - hs), color);
            Debug.DrawLine(new Vector3(pos.x - hs, pos.y - hs, pos.z + hs), new Vector3(pos.x - hs, pos.y + hs, pos.z + hs), color);
            Debug.DrawLine(new Vector3(pos.x + hs, pos.y - hs, pos.z + hs), new Vector3(pos.x + hs, pos.y + hs, pos.z + hs), color);

            Debug.DrawLine(new Vector3(pos.x - hs, pos.y + hs, pos.z - hs), new Vector3(pos.x + hs, pos.y + hs, pos.z - hs), color);
            Debug.DrawLine(new Vector3(pos.x + hs, pos.y + hs, pos.z - hs), new Vector3(pos.x + hs, pos.y + hs, pos.z + hs), color);
            Debug.DrawLine(new Vector3(pos.x + hs, pos.y + hs, pos.z + hs), new Vector3(pos.x - hs, pos.y + hs, pos.z + hs), color);
            Debug.DrawLine(new Vector3(pos.x - hs, pos.y + hs, pos.z + hs), new Vector3(pos.x - hs, pos.y + hs, pos.z - hs), color);


            Debug.DrawLine(new Vector3(pos.x - hs, pos.y - hs, pos.z - hs), new Vector3(pos.x + hs, pos.y - hs, pos.z - hs), color);
            Debug.DrawLine(new Vector3(pos.x + hs, pos.y - hs, pos.z - hs), new Vector3(pos.x + hs, pos.y - hs, pos.z + hs), color);
            Debug.DrawLine(new Vector3(pos.x + hs, pos.y - hs, pos.z + hs), new Vector3(pos.x - hs, pos.y - hs, pos.z + hs), color);
            Debug.DrawLine(new Vector3(pos.x - hs, pos.y - hs, pos.z + hs), new Vector3(pos.x - hs, pos.y - hs, pos.z - hs), color);

        }

    }

}
