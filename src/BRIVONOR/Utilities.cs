/*
 * Shared helpers: one random source with boolean and integer draws, array extensions that return a
 * new array instead of changing the source, and one-axis setters for transforms and colors. Each
 * setter reads the whole vector or color, replaces one component and writes it back, since
 * components of these struct properties cannot be assigned in place.
 */
using System;
using UnityEngine;

namespace BRIVONOR
{
    #region Random
    public static class ERandom
    {
        /// <summary>
        /// All ERandom methods draw from this single instance.
        /// </summary>
        static readonly System.Random GlobalRandom = new System.Random();

        /// <summary>
        /// NextDouble lies in [0, 1), so a probability of 0 never returns true, 1 always does, and
        /// 0.5 does about half the time.
        /// </summary>
        public static bool Bool(float probability)
        {
            return GlobalRandom.NextDouble() < probability;
        }

        public static int Range(int max)
        {
            return GlobalRandom.Next(max);
        }

        public static int Range(int min, int max)
        {

            return GlobalRandom.Next(min, max);
        }

        /// <summary>
        /// Both bounds are truncated toward zero and max stays exclusive: (1.9f, 5.7f) becomes
        /// Next(1, 5), giving 1 to 4.
        /// </summary>
        public static int Range(float min, float max)
        {
            return GlobalRandom.Next((int)min, (int)max);
        }
    }
    #endregion

    #region ARRAY
    public static class ArrayExtensions
    {
        /// <summary>
        /// Copies the items before index, then shifts the items after it down by one: for length 5
        /// and index 2, items 0 and 1 stay and items 3 and 4 land at 2 and 3.
        /// </summary>
        public static T[] RemoveElementAt<T>(this T[] source, int index)
        {
            T[] newArray = new T[source.Length - 1];
            if (index > 0)
                Array.Copy(source, 0, newArray, 0, index);

            if (index < source.Length - 1)
                Array.Copy(source, index + 1, newArray, index, source.Length - index - 1);

            return newArray;
        }

        /// <summary>
        /// A null source yields a one-element array holding newElement.
        /// </summary>
        public static T[] AddElement<T>(this T[] source, T newElement)
        {
            T[] newArray;
            if (source != null)
            {
                newArray = new T[source.Length + 1];
                Array.Copy(source, newArray, source.Length);
            }
            else
            {
                newArray = new T[1];
            }

            newArray[newArray.Length - 1] = newElement;
            return newArray;
        }

        /// <summary>
        /// index may equal source.Length, which appends; outside 0..Length the source comes back
        /// unchanged after a warning.
        /// </summary>
        public static T[] AddElementAt<T>(this T[] source, T newElement, int index)
        {
            if (index < 0 || index > source.Length)
            {
                Debug.LogWarning("Index out of bound! Can't add new element to array");
                return source;
            }

            T[] newArray = new T[source.Length + 1];
            Array.Copy(source, newArray, source.Length);

            // Shifts from the end toward index to open a slot: [a,b,c] with index 1 becomes
            // [a,b,c,c], then [a,b,b,c], and slot 1 takes the new element.
            for (int i = newArray.Length - 1; i > index; --i)
            {
                newArray[i] = newArray[i - 1];
            }

            newArray[index] = newElement;
            return newArray;
        }
    }
    #endregion

    #region TRANSFORM
    public static class TransformExtensions
    {
        public static void SetLocalRotationX(this Transform transform, float x)
        {
            Vector3 angles = transform.localEulerAngles;
            transform.localEulerAngles = new Vector3(x, angles.y, angles.z);
        }

        public static void SetLocalX(this Transform transform, float x)
        {
            Vector3 position = transform.localPosition;
            transform.localPosition = new Vector3(x, position.y, position.z);
        }

        public static void SetLocalZ(this Transform transform, float z)
        {
            Vector3 position = transform.localPosition;
            transform.localPosition = new Vector3(position.x, position.y, z);
        }

        public static void SetScaleXY(this Transform transform, float x, float y)
        {
            transform.localScale = new Vector3(x, y, transform.localScale.z);
        }

        /// <summary>
        /// Unlike the Local setters, TranslateY and SetY work in world space.
        /// </summary>
        public static void TranslateY(this Transform transform, float distance)
        {
            transform.position += Vector3.up * distance;
        }

        public static void RotateAroundY(this Transform transform, float angle)
        {
            transform.Rotate(0, angle, 0);
        }

        public static void SetY(this Transform transform, float y)
        {
            Vector3 position = transform.position;
            transform.position = new Vector3(position.x, y, position.z);
        }

        public static void SetRectX(this RectTransform rectTransform, float x)
        {
            rectTransform.anchoredPosition = new Vector2(x, rectTransform.anchoredPosition.y);
        }
    }
    #endregion

    #region COLOR
    public static class ColorExtensions
    {
        /// <summary>
        /// The color is taken by ref, so the caller's variable is replaced; the call needs a
        /// variable, not a property such as a material's color.
        /// </summary>
        public static void SetColorA(ref this Color color, float alpha) { color = new Color(color.r, color.g, color.b, alpha); }
        public static void SetColorB(ref this Color color, float blue) { color = new Color(color.r, color.g, blue, color.a); }
        public static void SetColorR(ref this Color color, float red) { color = new Color(red, color.g, color.b, color.a); }
        public static void SetColorG(ref this Color color, float green) { color = new Color(color.r, green, color.b, color.a); }
    }
    #endregion
}
