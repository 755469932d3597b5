/*
 * Array helpers: Fill sets every element to one value; RandomItem picks one uniformly, using
 * Unity's int Range, which excludes its upper bound.
 */
namespace VeldaTix.Happy
{
    public static class EasyArrays
    {
        public static void Fill<T>(T[] array, T value)
        {
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = value;
            }
        }

        public static T RandomItem<T>(this T[] array)
        {
            return array[UnityEngine.Random.Range(0, array.Length)];
        }
    }
}
